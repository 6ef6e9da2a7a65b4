/*
 * Replaces the clip used for a named animation on a character, all within a single tick. Unlike
 * the sibling character tasks, the CharacterControl lookup happens in OnUpdate, so each run reads
 * the shared character and clip values again. The task fails when the component or the clip is
 * missing and succeeds right after the override call.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskDescription("Set a new animation clip for standard animation"), TaskCategory("FenmeLin.Character")]
	public class OverrideAnimation : Action
	{
        public SharedGameObject character;
        public SharedString animationName;
        public SharedObject animationClip;
        private CharacterControl cc;


        public OverrideAnimation()
        {           

        }

        public override void OnStart()
        {
            
        }

        public override TaskStatus OnUpdate()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();

            if (cc != null)
            {
                // The as cast gives null for an unset value and for any object that is not an
                // AnimationClip, and both go to the failure branch.
                AnimationClip clip = animationClip.Value as AnimationClip;

                if (clip != null)
                {
                    cc.OverrideAnimation(animationName.Value, clip);
                }
                else
                {
                    Debug.LogError("FenmeLin.OverrideAnimation error: no AnimationClip!");
                    return TaskStatus.Failure;
                }
            }
            else
            {
                Debug.LogError("FenmeLin.OverrideAnimation error: character not found!");
                return TaskStatus.Failure;
            }

            return TaskStatus.Success;
        }

        public override void OnReset()
        {
            character = null;
            animationName = null;
            animationClip = null;
        }
	}
}
