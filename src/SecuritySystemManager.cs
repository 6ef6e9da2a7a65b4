/*
 * Runs the alarm state. Detection callbacks start a countdown, swap ambient audio for a siren,
 * turn lights red and show a flashing alarm UI, and the game ends when the countdown drops below
 * zero. Awake looks up the UI objects by name and then hides them, so they must exist and be
 * active at that point. StartAlarm does the full setup only on its first call, and later calls can
 * only add score hits. OnContinueAlarm restores a running alarm with a given time but skips the
 * siren, lights and behavior tree.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using BehaviorDesigner.Runtime;

public class SecuritySystemManager : MonoBehaviour
{
	public	int secondsToCloseDown = 120;
	public	AudioClip audioAmbientStealth;
	public	AudioClip audioAmbientAlarmed;
	public	AudioSource audioAlarm;

	public	BehaviorTree onAlarmed;

	private	AudioSource _as;
	private	RoomManager	_rm;
	private	GameObject	_rootAlarmedUI;
	private	Text _alarmedTitle;
	private Text _alarmedTime;
	private	bool _alarmOn;
	[HideInInspector]
	public	float	timeRemaining;
	private	bool	blockScoreImpact;

	private	GameManager _gm;

	private string alarmedInfo = "DETECTED BY SECURITY CAM";
	// Use this for initialization
	void Awake ()
	{
		_gm = FindObjectOfType<GameManager> ();
		_as = GetComponent<AudioSource> ();
		_rm = FindObjectOfType<RoomManager> ();
		_rootAlarmedUI = GameObject.Find ("AlarmedUI");
		_alarmedTitle = GameObject.Find ("AlarmedUI_Title").GetComponent<Text> ();
		_alarmedTime = GameObject.Find ("AlarmedUI_Time").GetComponent<Text> ();
		_rootAlarmedUI.SetActive (false);
		PlayAudioStealth ();
	}

	void Update()
	{
		if (_alarmOn) {
			// The countdown runs only while the game is neither over, complete nor paused.
			if(!_gm.IsGameOver() && !_gm.IsLevelComplete() && !_gm.IsPaused()) {
				timeRemaining -= Time.deltaTime;
				_alarmedTime.text = FormatTimeRemaining ();
			}
			if (timeRemaining < 0 && !_gm.IsGameOver() && !_gm.IsLevelComplete()) {
				_gm.GameOver();
			}
		}
	}

	/// <summary>
	/// Produces mm:ss text. For example, 125.7 gives 2 minutes and 5 seconds, "02:05"; 9.4 gives
	/// "00:09"; and negatives give "00:00". Values up to 60 take the seconds-only branch.
	/// </summary>
	string FormatTimeRemaining()
	{
		string res = "";
		if (timeRemaining > 60) {
			int min= (int)(timeRemaining/60);
			if(min < 10){
				res += "0";
			}
			res += min;
			res += ":";
			int sec = (int)(timeRemaining - min*60);
			if(sec < 10) {
				res += "0";
			}
			res += sec;
		} else {
			if(timeRemaining < 0) {
				res ="00:00";
			} else {
				res = "00:";
				if(timeRemaining < 10) {
					res += "0";
				}
				res += (int)timeRemaining;
			}
		}

		return res;
	}

	/// <summary>
	/// Blocks further stealth score hits for 5 seconds after one is taken.
	/// </summary>
	IEnumerator WaitScoreImpact()
	{
		blockScoreImpact = true;
		yield return new WaitForSeconds (5);
		blockScoreImpact = false;
	}

	/// <summary>
	/// After 1.5 s, the title alternates with alarmedInfo every 1.5 s for 15 switches, about 24 s
	/// in all, and then the original title is restored.
	/// </summary>
	IEnumerator ToggleAlarmInfo()
	{
		string txt = _alarmedTitle.text;

		yield return new WaitForSeconds (1.5f);

		bool infoOn=true;
		for (int i=0; i<15; i++) {
			_alarmedTitle.text = infoOn ? alarmedInfo : txt;
			infoOn = !infoOn;
			yield return new WaitForSeconds (1.5f);
		}
		_alarmedTitle.text = txt;
	}

	void PlayAudioAlarm()
	{
	}

	void PlayAudioStealth()
	{
		_as.Stop();
		if (audioAmbientStealth) {
			_as.clip = audioAmbientStealth;
			_as.loop = true;
			_as.Play();
		}
	}

	void PlayAudioAlarmed()
	{
		StartCoroutine (_PlayAudioAlarmed ());
	}

	IEnumerator _PlayAudioAlarmed()
	{
		_as.Stop();
		yield return new WaitForEndOfFrame();

		audioAlarm.Play ();
		audioAlarm.volume = 1;


		SetLightsToAlarmed ();
		yield return new WaitForSeconds(2);

		if (audioAmbientAlarmed) {
			_as.clip = audioAmbientAlarmed;
			_as.loop = true;
			_as.Play();
		}
		yield return new WaitForSeconds(2);
		// Fades the siren from 1 by 0.02 every 0.1 s, about 5 s in all, before stopping it.
		while (audioAlarm.volume > 0) {
			audioAlarm.volume -= 0.02f;
			yield return new WaitForSeconds(0.1f);
		}
		audioAlarm.Stop ();
	}

	void SetLightsToAlarmed()
	{
		LightHandler[] lights = _rm.GetAllLights ();
		foreach(LightHandler lh in lights) {
			// Lights marked blockAlarmEffect keep their normal look.
			if(lh != null && !lh.blockAlarmEffect) {
				lh.attachedLight.color = Color.red;
				lh.intensityWobble=0.5f;
				lh.intensityWobbleSpeed = 5;
				lh.OnAlarmed();
			}
		}
	}

	void StartAlarm()
	{
		// A score hit is taken on each detection outside the 5-second block, even while the alarm
		// is already running.
		if(!blockScoreImpact) {
			blockScoreImpact=true;
			GameProgressBridge pb = FindObjectOfType<GameProgressBridge>();
			pb.StealthScoreHit(true);
			StartCoroutine(WaitScoreImpact());
		}
		if (!_alarmOn) {
			if (onAlarmed != null) {
				onAlarmed.EnableBehavior();
			}
			timeRemaining = secondsToCloseDown;
			_alarmOn = true;
			_rootAlarmedUI.SetActive (true);
			PlayAudioAlarmed ();
			StartCoroutine (ToggleAlarmInfo ());
		}
	}

	public	void OnSecurityCameraDetection(GameObject lh)
	{
		StartAlarm ();
	}

	public void OnSecurityLazerDetection(GameObject lh)
	{
		// Each caller sets alarmedInfo before StartAlarm. Camera detection keeps whatever text was
		// set last, which starts as the security camera message.
		alarmedInfo = "DETECTED BY LASERS";
		StartAlarm ();
	}

	public void OnGuardDetection(GameObject guard)
	{
		CharacterControl cc = guard.GetComponent<CharacterControl> ();
		if (cc.IsAlive ()) {
			alarmedInfo = "DETECTED BY GUARD";
			StartAlarm ();
		}
	}

	public void OnGuardBodyDetection(GameObject guard)
	{
		CharacterControl cc = guard.GetComponent<CharacterControl> ();
		if (cc.IsAlive ()) {
			alarmedInfo="BODY FOUND";
			StartAlarm ();
		}
	}

	public void OnGuardSuspision(GameObject guard)
	{
		CharacterControl cc = guard.GetComponent<CharacterControl> ();
		if (cc.IsAlive ()) {
			GameProgressBridge pb = FindObjectOfType<GameProgressBridge>();
			pb.StealthScoreHit(false);
		}
	}

	public void OnContinueAlarm(float remaing)
	{
		alarmedInfo = string.Empty;
		timeRemaining = remaing;
		_alarmOn = true;
		_rootAlarmedUI.SetActive (true);
		_as.Stop ();
		if (audioAmbientAlarmed) {
			_as.clip = audioAmbientAlarmed;
			_as.loop = true;
			_as.Play();
		}
	}
}
