/*
 * Tells a character to stop aiming its weapon and can wait until it no longer reports aiming.
 * OnStart finds the CharacterControl and calls StopAimWeapon. While waiting, OnUpdate polls
 * IsAimingWeapon(true) and succeeds once it returns false. A missing character is logged, and the
 * task succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskCategory("FenmeLin.Character"), TaskDescription("Stop Aim character weapon")]   
	public class StopAimWeapon : Action
	{
        public SharedGameObject character;
        public SharedBool waitForCompletion = true;
        private CharacterControl cc;
        private bool aimStopped;


        public StopAimWeapon()
        {           

        }

        public override void OnStart()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
            // Starts true, so a failed lookup, or waiting turned off, ends in Success.
            aimStopped = true;

            if (cc != null)
            {
                if (waitForCompletion.Value)
                {
                    aimStopped = false;
                }

                cc.StopAimWeapon();
            }
            else
            {
                Debug.LogError("FenmeLin.StopAimWeapon error: character not found!");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (waitForCompletion.Value && cc != null)
            {
                aimStopped = !cc.IsAimingWeapon(true);
            }

            return aimStopped ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnReset()
        {
            character = null;
            waitForCompletion.Value = true;
        }
	}
}
