// Stand-in for the Rewired asset: the host's side (not Rewired's API): the players, their controllers
// and the action map that Rewired's editor data would hold.
using System.Collections.Generic;

namespace Rewired
{
	internal sealed class ActionElementMap
	{
		internal string actionName;
		internal int elementId;
		internal float axisContribution; // +1: positive pole, -1: negative pole
	}

	public static class RewiredHost
	{
		public const string FallbackControllerTag = "CoreX_Fallback";

		// Back to the default setup: player 0 with a CustomController tagged "CoreX_Fallback", the
		// default action map (0 Down / 1 Up: "Vertical", 2 Left / 3 Right: "Horizontal", 4 "Submit"),
		// no InputSourceUpdateEvent handlers.
		public static void Reset()
		{
			ReInput.Reset();
			SetDefaults();
		}

		public static Player AddPlayer(string name)
		{
			Player player = new Player(ReInput.players.list.Count, name);
			ReInput.players.list.Add(player);
			return player;
		}

		public static CustomController AddCustomController(Player player, string tag)
		{
			CustomController controller = new CustomController(player.controllers.list.Count, "Custom Controller", tag);
			player.controllers.list.Add(controller);
			return controller;
		}

		public static void ClearActionMap()
		{
			ReInput.actionMaps.Clear();
		}

		// A button element that drives the action (its positive pole).
		public static void MapButton(string actionName, int elementId)
		{
			ReInput.actionMaps.Add(new ActionElementMap { actionName = actionName, elementId = elementId, axisContribution = 1f });
		}

		// Two button elements that drive the action as an axis: -1 and +1.
		public static void MapAxis(string actionName, int negativeElementId, int positiveElementId)
		{
			ReInput.actionMaps.Add(new ActionElementMap { actionName = actionName, elementId = negativeElementId, axisContribution = -1f });
			MapButton(actionName, positiveElementId);
		}

		internal static void SetDefaults()
		{
			AddCustomController(AddPlayer("Player0"), FallbackControllerTag);
			ClearActionMap();
			MapAxis("Vertical", 0, 1);
			MapAxis("Horizontal", 2, 3);
			MapButton("Submit", 4);
		}
	}
}
