/*
 * Switches a character between Normal and Crouch stance and can wait until the character reports
 * the requested stance. OnStart finds the CharacterControl and calls SetStance. While waiting,
 * OnUpdate compares IsCrouched with the request each tick and stays Running until they agree.
 * Without waiting, or with no character found, the task succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Set the stance (Normal or Crouch) of the Character"), TaskCategory("FenmeLin.Character")]
	public class SetStance : Action
	{
        public SharedGameObject character;
        public SharedBool stanceToCrouch = false;
        public SharedBool waitForCompletion = true;
        private CharacterControl cc;
        private bool stanceComplete;


        public SetStance()
        {           

        }

        public override void OnStart()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
            stanceComplete = true;

            if (cc != null)
            {
                if (waitForCompletion.Value)
                {
                    stanceComplete = false;
                }

                // The bool maps to exactly two stances: true gives Crouch and false gives Normal.
                cc.SetStance(stanceToCrouch.Value ? CharacterControl.CharacterStance.Crouch : CharacterControl.CharacterStance.Normal);
            }
            else
            {
                Debug.LogError("FenmeLin.SetStance error: character not found!");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (waitForCompletion.Value && cc != null)
            {
                // Example: asking for Normal while crouched gives IsCrouched true, so
                // stanceComplete is false and the task runs until IsCrouched turns false.
                if (stanceToCrouch.Value)
                {
                    stanceComplete = cc.IsCrouched();
                }
                else
                {
                    stanceComplete = !cc.IsCrouched();
                }
            }

            return stanceComplete ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnReset()
        {
            character = null;
            stanceToCrouch = false;
            waitForCompletion = true;
        }
	}
}
