/*
 * Behavior tree action that tells the game manager to block or unblock all player input once at
 * start. It then reports success if that manager exists and failure otherwise.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Blocks All Game User Input")]
	[TaskCategory("FenmeLin")]
	public class BlockAllGameInput : Action
	{
		public override void OnStart()
		{
			if (GameManager.instance != null)
				GameManager.instance.BlockAllGameInput(block.Value);
		}

		public override TaskStatus OnUpdate()
		{
			return GameManager.instance != null ? TaskStatus.Success : TaskStatus.Failure;
		}

		public override void OnReset()
		{
			block = true;
		}

		public SharedBool block = true;
	}
}
