/*
 * Puts a silhouette-diffuse shader effect on a target object through an ObjectShaderFX component,
 * adding the component when it is missing. The colours and outline width are copied first and the
 * effect value is set last. The task succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskCategory("FenmeLin.FX"), TaskDescription("Silhouette Diffuse effect")]
	public class SilhouetteDiffuseEffect : Action
	{
        public SharedGameObject targetObject;
        public SharedColor mainColor = Color.white;
        public SharedColor outlineColor = Color.black;
        /// <summary>
        /// 6/1000 gives a default width of 0.006, and OnReset writes the same expression.
        /// </summary>
        public SharedFloat outlineWidth = 6.0f / 1000f;
        private ObjectShaderFX _objectFX;


        public SilhouetteDiffuseEffect()
        {
        }

        public override void OnStart()
        {
            GameObject go = GetDefaultGameObject(targetObject.Value);

            _objectFX = go.GetComponent<ObjectShaderFX>();

            if (_objectFX == null)
            {
                _objectFX = go.AddComponent<ObjectShaderFX>();
            }
            else
            {
                // A reused component has its effect set to None before the new colours and width
                // are written. SilhouetteDiffuse is set again only after all three values are in
                // place.
                _objectFX.effect = ObjectShaderFX.EffectHandler.None;
            }

            _objectFX.mainColor = mainColor.Value;
            _objectFX.outlineColor = outlineColor.Value;
            _objectFX.outlineWidth = outlineWidth.Value;

            _objectFX.effect = ObjectShaderFX.EffectHandler.SilhouetteDiffuse;
        }

        public override TaskStatus OnUpdate()
        {
            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            targetObject = null;
            mainColor = Color.white;
            outlineColor = Color.black;
            outlineWidth = 6.0f/1000f;
        }
	}
}
