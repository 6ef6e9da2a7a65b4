/*
 * Each frame the beams turn on only while no props are in the NPC pass zone. Any character in the
 * player zone then reports detection every frame while the lasers are on and not destroyed.
 */
using UnityEngine;
public class DoorLazers : MonoBehaviour 
{
	public GameObject			rootLazers;
	public TriggerZone			tzNPCLazerPass;
	public TriggerZone			tzPlayer;
	
	bool						isDestroyed			= false;
	bool						isOptimizedOff		= false;
	
	bool						isOn				= true;
	
	SecuritySystemManager		_ssm;

	// Use this for initialization
	void Start() 
	{
		_ssm				= FindObjectOfType<SecuritySystemManager>();
	}
	
	// Update is called once per frame
	void Update () 
	{
		TurnOn(tzNPCLazerPass.PropsInZoneCount() == 0);
		if(isOn && !isDestroyed && tzPlayer.CharactersInZoneCount() > 0)
		{
			_ssm.OnSecurityLazerDetection(gameObject);
		}
	}
	
	public void KillLazers(bool killed)
	{
		isDestroyed			= killed;
		UpdateLazersActive();
	}
	
	public void TurnOn(bool turnOn)
	{
		isOn				= turnOn;
		UpdateLazersActive();
	}
	
	void UpdateLazersActive()
	{
		// Destroyed or optimized-off overrides isOn, so TurnOn cannot bring back killed lasers.
		if(isDestroyed || isOptimizedOff)
		{
			rootLazers.SetActive(false);
			return;
		}
		rootLazers.SetActive(isOn);
	}
}
