/*
 * Holds a flag marking a door as the player's start or exit.
 */
using UnityEngine;

public class RandomDoor : MonoBehaviour
{
	public bool _isPlayerStart = false;

	public bool IsPlayerStart()
	{
		return _isPlayerStart;
	}

	public void SetPlayerStart()
	{
		_isPlayerStart = true;
	}

	public void SetPlayerExit()
	{
		_isPlayerStart = false;
	}
}
