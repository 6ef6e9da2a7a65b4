// Stand-in for the Rewired asset: its UI input module; "Submit" from the Rewired players clicks the
// selected button (pointer and navigation events are not simulated).
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace Rewired.Integration.UnityUI
{
	public class RewiredStandaloneInputModule : BaseInputModule
	{
		public bool UseAllRewiredGamePlayers { get; set; }
		public bool allowActivationOnMobileDevice { get; set; }
		public bool allowMouseInputIfTouchSupported { get; set; }
		public bool MoveOneElementPerAxisPress { get; set; }

		public override void Process()
		{
			EventSystem eventSystem = GetComponent<EventSystem>();
			GameObject selected = eventSystem != null ? eventSystem.currentSelectedGameObject : null;
			Button button = selected != null ? selected.GetComponent<Button>() : null;
			if (button == null || !button.isActiveAndEnabled || !button.IsInteractable())
				return;
			int count = UseAllRewiredGamePlayers ? ReInput.players.list.Count : 1;
			for (int i = 0; i < count; i++)
			{
				Player player = ReInput.players.GetPlayer(i);
				if (player != null && player.GetButtonDown("Submit"))
				{
					button.onClick.Invoke();
					return;
				}
			}
		}
	}
}
