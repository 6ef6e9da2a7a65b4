/*
 * Passes a sight modifier value and a secondary-sight flag to a character's CharacterControl, once
 * in OnStart. OnUpdate succeeds if the component was found and fails otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskDescription("Set the sight modifier of the Character"), TaskCategory("FenmeLin.Character")]
	public class SetSightModifier : Action
	{
        public SharedGameObject character;
        public SharedFloat sightModifier = 1;
        public SharedBool setToSecondarySight = false;
        private CharacterControl cc;


        public SetSightModifier()
        {
        }

        public override void OnStart()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();

            if (cc != null)
            {
                cc.SetSightModifier(sightModifier.Value, setToSecondarySight.Value);
            }
            else
            {
                Debug.LogError("FenmeLin.SetSightModifier error: character not found!");
            }
        }

        public override TaskStatus OnUpdate()
        {
            return cc != null ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
            character = null;
            // Assigning a plain number replaces the shared variable with a new one through
            // implicit conversion, rather than setting its Value as other tasks do.
            sightModifier = 1;
            setToSecondarySight = false;
        }
	}
}
