/*
 * Paired triggers at a doorway share one count of the triggers the player is inside. The first one
 * entered peeks into adjacentRoom, and a second overlapping one enters thisRoom. For example:
 * enter A (1, peek), enter B (2, enter), leave A (1, A's thisRoom exits), leave B (0, B's
 * adjacentRoom stops peeking).
 */
using UnityEngine;

public class RoomEntryExitTrigger : MonoBehaviour
{
	public	Room	thisRoom;
	public	Room	adjacentRoom;

	private	bool	playerInZone;

	private	RoomManager	_rm;
	/// <summary>
	/// Shared by every instance, and reset to 0 by each instance's Start.
	/// </summary>
	private	static int inTriggerCount;

	// Use this for initialization
	void Start ()
	{
		inTriggerCount = 0;
		_rm = FindObjectOfType<RoomManager> ();
	}

	void Update()
	{
	}

	void OnTriggerEnter(Collider other) {
		if (!playerInZone && other.gameObject.CompareTag ("Player")) {
			CharacterControl p = other.gameObject.GetComponent<CharacterControl>();
			if(p) {
				inTriggerCount++;
				playerInZone = true;
				if(inTriggerCount <= 1){
					adjacentRoom.OnPeek();
				} else {
					thisRoom.OnEnter();
				}
			}
		}
	}

	void OnTriggerExit(Collider other) {
		if(playerInZone && other.gameObject.CompareTag ("Player")) {
			CharacterControl p = other.gameObject.GetComponent<CharacterControl>();
			if(p) {
				inTriggerCount--;
				playerInZone = false;
				if(inTriggerCount <= 0){
					adjacentRoom.OnPeekExit();
				} else {
					thisRoom.OnExit();
				}
			}
		}
	}
}
