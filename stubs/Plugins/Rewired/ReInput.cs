// Stand-in for the Rewired asset: ReInput, its players and the once-a-frame input source update.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public static class ReInput
	{
		public static readonly PlayerHelper players = new PlayerHelper();

		// Raised once a frame, before any player's input is read in that frame.
		public static event Action InputSourceUpdateEvent;

		internal static readonly List<ActionElementMap> actionMaps = new List<ActionElementMap>();
		private static int _updatedFrame = -1;

		static ReInput()
		{
			RewiredHost.SetDefaults();
			EngineStandIn.BeforeUpdate += UpdateIfNeeded; // the frame's start, before the Update messages
		}

		public sealed class PlayerHelper
		{
			internal readonly List<Player> list = new List<Player>();

			public Player GetPlayer(int playerId)
			{
				return playerId >= 0 && playerId < list.Count ? list[playerId] : null;
			}
		}

		// Once a frame: lets the input sources write their values, then every controller takes them
		// as this frame's values (last frame's are kept for Down/Up).
		internal static void UpdateIfNeeded()
		{
			if (_updatedFrame == Time.frameCount)
				return;
			_updatedFrame = Time.frameCount;
			Action handler = InputSourceUpdateEvent;
			if (handler != null)
				handler();
			foreach (Player player in players.list)
				foreach (Controller controller in player.controllers.list)
					controller.TakeFrameValues();
		}

		internal static void Reset()
		{
			InputSourceUpdateEvent = null;
			_updatedFrame = -1;
			players.list.Clear();
			actionMaps.Clear();
		}
	}
}
