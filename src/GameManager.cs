/*
 * Holds the level's shared state and decides how the level ends. GetCurrentPlayer keeps the first
 * Player-tagged object that has a CharacterControl and fires OnChangePlayer when it finds one; the
 * UI and camera lookups are kept the same way. GameOver and LevelComplete each set a flag, so only
 * the first of the two ever acts. Each hands the outcome to the TheftRandomMissionManager
 * singleton when one exists; otherwise it records the outcome in GameProgress and loads a result
 * scene. Input blocking is a plain flag that InputManager reads, and pause is read from
 * Time.timeScale.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

// The level's game state: current player, input blocking, game over and level complete.
public class GameManager : MonoBehaviour {

	/// <summary>
	/// Set in Awake; StopDragButton reaches the manager through it.
	/// </summary>
	public static GameManager instance;

	public Action<CharacterControl> OnChangePlayer;
	public string restartLevelName;
	public float gameOverDelay = 2f;

	private CharacterControl _player;
	private UiManager _ui;
	private CameraManager _cam;
	private bool _inputBlocked;
	private bool _gameOver;
	private bool _levelComplete;

	void Awake() {
		instance = this;
	}

	public CharacterControl GetCurrentPlayer() {
		// A destroyed player compares equal to null in Unity, so the search runs again, and a
		// player found this way fires OnChangePlayer.
		if (_player == null) {
			foreach (GameObject go in GameObject.FindGameObjectsWithTag("Player")) {
				CharacterControl cc = go.GetComponent<CharacterControl>();
				if (cc) {
					_player = cc;
					if (OnChangePlayer != null) {
						OnChangePlayer(cc);
					}
					break;
				}
			}
		}
		return _player;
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
		if (_ui == null) {
			_ui = FindObjectOfType<UiManager>();
		}
		return _ui;
	}

	public CameraManager GetCameraManager() {
		if (_cam == null) {
			_cam = FindObjectOfType<CameraManager>();
		}
		return _cam;
	}

	public void BlockAllGameInput(bool block) {
		_inputBlocked = block;
	}

	public bool IsAllGameInputBlocked() {
		return _inputBlocked;
	}

	public bool IsPaused() {
		return Time.timeScale == 0;
	}

	public bool IsGameOver() {
		return _gameOver;
	}

	// Acts once, and not after the level was completed.
	public void GameOver() {
		if (_gameOver || _levelComplete) {
			return;
		}
		_gameOver = true;
		if (TheftRandomMissionManager.instance) {
			TheftRandomMissionManager.instance.OnGameOver();
		} else {
			GameProgress.FailMission();
			// A failed mission waits gameOverDelay seconds, 2 by default, before the gameover
			// scene loads, while a completed one loads its scene at once.
			StartCoroutine(LoadLevelDelayed("gameover", gameOverDelay));
		}
	}

	public bool IsLevelComplete() {
		return _levelComplete;
	}

	public void LevelComplete() {
		if (_gameOver || _levelComplete) {
			return;
		}
		_levelComplete = true;
		if (TheftRandomMissionManager.instance) {
			TheftRandomMissionManager.instance.OnLevelComplete();
		} else {
			// A GameProgressBridge must be in the scene to supply the stealth score.
			GameProgress.CompleteMission(FindObjectOfType<GameProgressBridge>().stealthScore);
			Application.LoadLevel("levelcomplete");
		}
	}

	IEnumerator LoadLevelDelayed(string level, float delay) {
		yield return new WaitForSeconds(delay);
		Application.LoadLevel(level);
	}
}
