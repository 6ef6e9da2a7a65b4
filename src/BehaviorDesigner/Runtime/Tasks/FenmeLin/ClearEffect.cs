/*
 * Action that sets the shader effect on the target object, or on the task's own object when none
 * is given, to None, and always succeeds.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Clear any current effect")]
	[TaskCategory("FenmeLin.FX")]
	public class ClearEffect : Action
	{
		public override void OnStart()
		{
			GameObject go = GetDefaultGameObject(targetObject.Value);
			_objectFX = go.GetComponent<ObjectShaderFX>();
			// Objects without the effect component are skipped silently rather than failing the
			// task.
			if (_objectFX)
			{
				_objectFX.effect = ObjectShaderFX.EffectHandler.None;
			}
		}
		
		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}

		public override void OnReset()
		{
			targetObject = null;
		}

		public SharedGameObject targetObject;
		
		private ObjectShaderFX _objectFX;
	}
}
