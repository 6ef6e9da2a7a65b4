/*
 * Moves a character to another object's transform without navigation, over a set duration and with
 * optional easing, and can wait for the move to end. OnStart finds the CharacterControl on the
 * character, or on the task's own object when none is set, and starts the move once. OnUpdate then
 * asks the component each tick whether it is still moving.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Move a character with Navigation turned OFF"), TaskCategory("FenmeLin.Character")]
	public class MoveNoNavigation : Action
	{
		public SharedGameObject character;
		public SharedGameObject destination;
		public SharedFloat duration = 0.0f;
		public SharedBool easeInOut = false;
		public SharedBool waitForCompletion = true;
		private CharacterControl cc;
		private bool moveComplete;

		public MoveNoNavigation()
		{			
		}

		public override void OnStart()
		{
			cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
			// Starts true, so when no character is found OnUpdate returns Success instead of
			// Running forever.
			moveComplete = true;

			if(cc != null)
			{
				if(waitForCompletion.Value)
				{
					moveComplete = false;
				}

				if(destination.Value != null)
				{
					cc.MoveNoNavigation(destination.Value.transform, duration.Value, easeInOut.Value);
				}
				else
				{
					Debug.LogError("FenmeLin.MoveNoNavigation error: destination not found!");
				}
			}
			else
			{
				Debug.LogError("FenmeLin.MoveNoNavigation error: character not found!");
			}
		}

		public override TaskStatus OnUpdate()
		{
			if(waitForCompletion.Value && cc != null)
			{
				// With waiting on, the task stays Running until IsMovingNoNavigation returns
				// false.
				moveComplete = !cc.IsMovingNoNavigation();
			}

			return moveComplete ? TaskStatus.Success : TaskStatus.Running;
		}

		public override void OnReset()
		{
			character = null;
			destination = null;
			duration.Value = 0.0f;
			easeInOut.Value = false;
			waitForCompletion = true;
		}
	}
}
