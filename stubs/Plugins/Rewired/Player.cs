// Stand-in for the Rewired asset: a player reads its actions from its controllers through the action map.
using System.Collections.Generic;

namespace Rewired
{
	public class Player
	{
		public Player(int id, string name)
		{
			this.id = id;
			this.name = name;
			controllers = new ControllerHelper();
		}

		public int id { get; private set; }
		public string name { get; private set; }
		public ControllerHelper controllers { get; private set; }

		public float GetAxis(string actionName)
		{
			ReInput.UpdateIfNeeded();
			return Value(actionName, false);
		}

		public bool GetButton(string actionName)
		{
			ReInput.UpdateIfNeeded();
			return Value(actionName, false) > 0f;
		}

		public bool GetButtonDown(string actionName)
		{
			ReInput.UpdateIfNeeded();
			return Value(actionName, false) > 0f && Value(actionName, true) <= 0f;
		}

		public bool GetButtonUp(string actionName)
		{
			ReInput.UpdateIfNeeded();
			return Value(actionName, false) <= 0f && Value(actionName, true) > 0f;
		}

		// The action's value: the sum of its mapped elements (positive or negative pole) on all of
		// the player's controllers, clamped to [-1, 1].
		private float Value(string actionName, bool previousFrame)
		{
			float value = 0f;
			foreach (ActionElementMap map in ReInput.actionMaps)
			{
				if (map.actionName != actionName)
					continue;
				foreach (Controller controller in controllers.list)
					if (controller.GetButtonById(map.elementId, previousFrame))
						value += map.axisContribution;
			}
			return value < -1f ? -1f : (value > 1f ? 1f : value);
		}

		public sealed class ControllerHelper
		{
			internal readonly List<Controller> list = new List<Controller>();

			public T GetControllerWithTag<T>(string tag) where T : Controller
			{
				foreach (Controller controller in list)
					if (controller is T && controller.tag == tag)
						return (T)controller;
				return null;
			}

			// The controller that most recently had a button pressed; null when none ever had.
			public Controller GetLastActiveController()
			{
				ReInput.UpdateIfNeeded();
				Controller last = null;
				foreach (Controller controller in list)
					if (controller.lastActiveStamp > 0 && (last == null || controller.lastActiveStamp > last.lastActiveStamp))
						last = controller;
				return last;
			}
		}
	}
}
