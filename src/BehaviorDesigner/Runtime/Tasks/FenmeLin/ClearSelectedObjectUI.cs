/*
 * Action that finds the scene's UI manager at start and clears its selected object by selecting
 * null. It succeeds whether or not a manager was found.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskCategory("FenmeLin.UI")]
	[TaskDescription("Clear any selected scene object.")]
	public class ClearSelectedObjectUI : Action
	{
		public override void OnStart()
		{
			_ui = GameObject.FindObjectOfType<UiManager>();
			if (_ui != null)
			{
				_ui.SelectObject(null);
			}
		}

		public override TaskStatus OnUpdate()
		{
			return TaskStatus.Success;
		}
		
		private UiManager _ui;
	}
}
