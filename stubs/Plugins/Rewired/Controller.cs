// Stand-in for the Rewired asset: controllers and the CustomController whose buttons scripts set.
using System.Collections.Generic;

namespace Rewired
{
	public abstract class Controller
	{
		private static long _activityCounter;

		// Values as set (live), as read this frame (taken at this frame's update) and as read last frame.
		private readonly Dictionary<int, bool> _buttons = new Dictionary<int, bool>();
		private Dictionary<int, bool> _current = new Dictionary<int, bool>();
		private Dictionary<int, bool> _previous = new Dictionary<int, bool>();
		internal long lastActiveStamp;

		protected Controller(int id, string name, string tag)
		{
			this.id = id;
			this.name = name;
			this.tag = tag;
		}

		public int id { get; private set; }
		public string name { get; private set; }
		public string tag { get; set; }

		protected void SetButton(int elementId, bool value)
		{
			_buttons[elementId] = value;
			if (value)
				lastActiveStamp = ++_activityCounter;
		}

		internal bool GetButtonById(int elementId, bool previousFrame)
		{
			bool value;
			return (previousFrame ? _previous : _current).TryGetValue(elementId, out value) && value;
		}

		// Called once a frame after the input sources were updated: this frame's values are read from here on.
		internal void TakeFrameValues()
		{
			Dictionary<int, bool> old = _previous;
			_previous = _current;
			old.Clear();
			foreach (KeyValuePair<int, bool> pair in _buttons)
				old[pair.Key] = pair.Value;
			_current = old;
		}
	}

	public class CustomController : Controller
	{
		public CustomController(int id, string name, string tag) : base(id, name, tag) { }

		public void SetButtonValueById(int elementId, bool value)
		{
			SetButton(elementId, value);
		}
	}
}
