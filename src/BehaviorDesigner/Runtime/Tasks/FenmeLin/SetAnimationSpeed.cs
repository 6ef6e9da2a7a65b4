/*
 * Sets the playback speed of a character's current animation once, in OnStart, through its
 * CharacterControl. OnUpdate then succeeds when the component was found and fails otherwise, so
 * the task always finishes on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskCategory("FenmeLin.Character"), TaskDescription("Set current animation speed of the character")]
	public class SetAnimationSpeed : Action
	{
        public SharedGameObject character;
        /// <summary>
        /// Defaults to 1, and OnReset restores 1. The value is passed through unchecked, so
        /// CharacterControl sets any range rules.
        /// </summary>
        public SharedFloat speed = 1;
        private CharacterControl cc;


        public SetAnimationSpeed()
        {           

        }

        public override void OnStart()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();

            if (cc != null)
            {
                cc.SetAnimationSpeed(speed.Value);
            }
            else
            {
                Debug.LogError("FenmeLin.MoveTo error: character not found!");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (cc != null)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }

        public override void OnReset()
        {
            character = null;
            speed.Value = 1;
        }
	}
}
