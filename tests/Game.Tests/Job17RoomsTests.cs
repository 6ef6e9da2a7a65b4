/*
 * Checks room visibility. A hall that starts as current and a vault, each with Walls and _Roof
 * children, are joined by a trigger on each side of their doorway. The player's collider is sent
 * trigger messages directly. A shown room has its walls on and roof off; a hidden room has the
 * reverse.
 */
using UnityEngine;
using Xunit;

public class Job17RoomsTests : EngineTest
{
	Room hall, vault;
	RoomEntryExitTrigger hallSide, vaultSide;
	Collider player;

	void BuildMuseum()
	{
		EngineStandIn.Build(() =>
		{
			Make<GameManager>("GameManager");
			Make<RoomManager>("RoomManager");
			hall = Make<Room>("Hall");
			hall.startAsCurrent = true;
			vault = Make<Room>("Vault");
			foreach (Room r in new[] { hall, vault })
			{
				Child("Walls", r.transform);
				Child("_Roof", r.transform);
			}
			hallSide = Make<RoomEntryExitTrigger>("HallDoor");
			hallSide.thisRoom = hall;
			hallSide.adjacentRoom = vault;
			vaultSide = Make<RoomEntryExitTrigger>("VaultDoor");
			vaultSide.thisRoom = vault;
			vaultSide.adjacentRoom = hall;
			player = Make<BoxCollider>("Hero");
			player.gameObject.tag = "Player";
			player.gameObject.AddComponent<CharacterControl>();
		});
		EngineStandIn.Step();
	}

	static bool Shown(Room r) { return r.transform.Find("Walls").gameObject.activeSelf && !r.transform.Find("_Roof").gameObject.activeSelf; }
	static bool Hidden(Room r) { return !r.transform.Find("Walls").gameObject.activeSelf && r.transform.Find("_Roof").gameObject.activeSelf; }

	[Fact]
	public void StartRoomShowsThenFirstTriggerPeeksSecondEntersAndLeavingMirrors()
	{
		BuildMuseum();
		Assert.Same(hall, Object.FindObjectOfType<RoomManager>().currentRoom);
		Assert.True(Shown(hall));
		Assert.True(Hidden(vault));

		// Entering the first trigger only peeks into the adjacent room; entering the second counts
		// as being inside it.
		hallSide.SendMessage("OnTriggerEnter", player);
		Assert.True(vault.peeking && Shown(vault));
		vaultSide.SendMessage("OnTriggerEnter", player);
		Assert.True(vault.inRoom);

		// Leaving mirrors this: leaving the hall side hides the hall, and leaving the vault side
		// ends the peek and keeps the vault shown.
		hallSide.SendMessage("OnTriggerExit", player);
		Assert.True(Hidden(hall));
		vaultSide.SendMessage("OnTriggerExit", player);
		Assert.False(hall.peeking);
		Assert.True(Shown(vault));
		EngineStandIn.Step();
		Assert.Empty(Errors);
	}

	[Fact]
	public void OnlyThePlayersCharacterTriggersARoom()
	{
		BuildMuseum();
		// The collider still has CharacterControl and only its tag changes, yet the vault stays
		// hidden.
		player.gameObject.tag = "NPC";
		hallSide.SendMessage("OnTriggerEnter", player);
		Assert.True(Hidden(vault));
	}
}
