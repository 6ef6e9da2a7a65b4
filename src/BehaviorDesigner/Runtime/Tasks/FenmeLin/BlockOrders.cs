/*
 * Action that looks up the character's control component at start. On its first update it sets
 * whether the character blocks incoming orders, optionally cancelling the order already in
 * progress.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Block incoming orders of a character")]
	[TaskCategory("FenmeLin.Character")]
	public class BlockOrders : Action
	{
		public override void OnStart()
		{
			cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
		}

		public override TaskStatus OnUpdate()
		{
			// Fails without changing anything when the object has no character control component.
			if (cc == null)
				return TaskStatus.Failure;
			cc.BlockOrders(block.Value, cancelCurrent.Value);
			return TaskStatus.Success;
		}

		public override void OnReset()
		{
			character = null;
			block = true;
			cancelCurrent = false;
		}

		public SharedGameObject character; // motion character
		public SharedBool block = true;
		public SharedBool cancelCurrent = false;
		private CharacterControl cc;
	}
}
