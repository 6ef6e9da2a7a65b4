using UnityEngine;
using System;
using System.Collections.Generic;

// The level's game state: current player, input blocking, game over and level complete.
public class GameManager : MonoBehaviour {

	public static GameManager instance;

	public Action<CharacterControl> OnChangePlayer;
	public string restartLevelName;
	public float gameOverDelay = 2f;

	public CharacterControl GetCurrentPlayer() {
		throw new System.NotImplementedException();
	}

	public CharacterControl[] GetAlivePlayers() {
		List<CharacterControl> alive = new List<CharacterControl>();
		foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player")) {
			CharacterControl cc = go.GetComponent<CharacterControl>();
			if (cc && cc.IsAlive()) {
				alive.Add(cc);
			}
		}
		return alive.ToArray();
	}

	public UiManager GetUiManager() {
		throw new System.NotImplementedException();
	}

	public CameraManager GetCameraManager() {
		throw new System.NotImplementedException();
	}

	public void BlockAllGameInput(bool block) {
		throw new System.NotImplementedException();
	}

	public bool IsAllGameInputBlocked() {
		throw new System.NotImplementedException();
	}

	public bool IsPaused() {
		throw new System.NotImplementedException();
	}

	public bool IsGameOver() {
		throw new System.NotImplementedException();
	}

	public void GameOver() {
		throw new System.NotImplementedException();
	}

	public bool IsLevelComplete() {
		throw new System.NotImplementedException();
	}

	public void LevelComplete() {
		throw new System.NotImplementedException();
	}
}
