/*
 * Shows a room's contents while the player is inside it or peeking into it. Children and externals
 * whose names start with "_" get the opposite state, so they show only while the room is hidden.
 * In Start, a room flagged startAsCurrent becomes the current room only if the RoomManager has
 * none yet.
 */
using UnityEngine;

public class Room : MonoBehaviour
{
	public bool startAsCurrent;
	public GameObject[] externals;

	private RoomManager _rm;
	public	int visbilityCount=0;
	public	bool peeking;
	public	bool inRoom;

	void Start()
	{
		_rm = FindObjectOfType<RoomManager> ();
		if (_rm.currentRoom) {
			startAsCurrent=false;
		}
		if (startAsCurrent) {
			inRoom = true;
		}
		UpdateVisibility ();
		if (startAsCurrent) {
			_rm.OnChangeRoom(this);
		}
	}

	void Update()
	{
	}

	void UpdateVisibility()
	{
		// Either flag is enough to show the room, so ending a peek while still inside keeps the
		// room shown.
		bool show = (inRoom || peeking);
		for(int i = 0 ; i < transform.childCount; i++) {
			Transform child = transform.GetChild(i);
			if(child.gameObject.name.StartsWith("_")) {
				child.gameObject.SetActive(!show);
			} else {
				child.gameObject.SetActive(show);
			}
		}
		foreach(GameObject ext in externals) {
			if(ext.name.StartsWith("_")) {
				ext.SetActive(!show);
			} else {
				ext.SetActive(show);
			}
		}
	}

	public void OnEnter()
	{
		visbilityCount++;
		inRoom = true;
		UpdateVisibility ();
	}

	public void OnExit()
	{
		visbilityCount--;
		inRoom = false;
		UpdateVisibility ();
	}

	public void OnPeek()
	{
		visbilityCount++;
		peeking = true;
		UpdateVisibility();
	}

	public void OnPeekExit()
	{
		visbilityCount--;
		peeking = false;
		UpdateVisibility ();
	}
}
