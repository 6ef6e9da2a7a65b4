/*
 * Action that resolves a character's control component at start. On its first update it turns the
 * character's navigation on or off according to enableNavigation, and it fails when the component
 * is missing.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskCategory("FenmeLin.Character")]
	[TaskDescription("Enables/disables the navigation of a character")]
	public class EnableNavigation : Action
	{
		public override void OnStart()
		{
			cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
		}

		public override TaskStatus OnUpdate()
		{
			if (cc == null)
				return TaskStatus.Failure;
			cc.EnableNavigation(enableNavigation.Value);
			return TaskStatus.Success;
		}

		public override void OnReset()
		{
			character = null;
			// Navigation is enabled by default after a reset.
			enableNavigation = true;
		}

		public SharedGameObject character; // motion character
		public SharedBool enableNavigation = true;
		
		private CharacterControl cc;
	}
}
