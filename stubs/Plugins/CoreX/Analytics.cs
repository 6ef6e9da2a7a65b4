// Stand-in for the CoreX analytics service: events are logged and kept in a list the host reads.
using System.Collections.Generic;
using UnityEngine;

namespace CoreX
{
	public class Analytics
	{
		public enum ProgressionStatus { Start, Complete, Fail }

		// Every tracked event, oldest first: "name", "name:value" or "progress:Status:p1:p2:score".
		public readonly List<string> events = new List<string>();

		public void TrackEvent(string eventName)
		{
			Track(eventName);
		}

		public void TrackEvent(string eventName, int value)
		{
			Track(eventName + ":" + value);
		}

		public void TrackGameProgress(ProgressionStatus status, string progression1, string progression2, int score)
		{
			Track("progress:" + status + ":" + progression1 + ":" + progression2 + ":" + score);
		}

		private void Track(string entry)
		{
			events.Add(entry);
			Debug.Log("[core-x] Analytics: " + entry);
		}
	}
}
