/*
 * Action that fetches the camera manager from the game manager at start and cancels any camera
 * switch through it. It logs an error when no manager is found.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{

	[TaskDescription("Cancel switch between cams.")]
	[TaskCategory("FenmeLin")]
	public class CancelSwitchCamera : Action
	{
		public override void OnStart()
		{
			camMan = GameManager.instance.GetCameraManager();
			if (camMan != null)
			{
				camMan.CancelSwitch();
			}
			else
			{
				Debug.LogError("FenmeLin.CancelSwitchCamera error: no CameraManager found!");
			}
		}
		
		public override TaskStatus OnUpdate()
		{
			// Success only reflects whether a manager was found at start.
			return (camMan != null ? TaskStatus.Success : TaskStatus.Failure);
		}

		public override void OnReset()
		{

		}
		
		private CameraManager camMan;
	}
}
