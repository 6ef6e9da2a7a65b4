/*
 * Each frame, adds up every light's score for each living player, clamps the total to 0..1 and
 * writes it into the player's two visibility modifiers. Security cameras that light a player at
 * full strength report a detection. The light list is collected once in Awake.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using FenmeLin;


public class RoomManager : MonoBehaviour {

	public Room currentRoom; // El que el heroe ve.

	Room[] _rooms;
	LightHandler[] _lights;

	GameManager _gm;
	SecuritySystemManager _ssm;
	
	// Use this for initialization
	void Awake () {
		_rooms = FindObjectsOfType<Room>();
		_lights = FindObjectsOfType<LightHandler>();
		_gm = FindObjectOfType<GameManager>();
		_ssm = FindObjectOfType<SecuritySystemManager>();
	}

	public LightHandler[] GetAllLights() {
		return _lights;
	}


	public void OnChangeRoom(Room room) {		
		currentRoom = room;
	}

	// Calcular exposicion de luz de todos los jugadores.
	void Update () {

		CharacterControl[] allRealPlayers = _gm.GetAlivePlayers();	

		foreach(var cc in allRealPlayers) {
			float exposure = 0;

			foreach(var lightHandler in _lights) {

				float lightIntensity = 0;

				lightIntensity = lightHandler.CalcLightOnPlayer(cc);
				exposure += lightIntensity;

				// A camera reports again on every frame the player stays in its full-strength
				// zone.
				if(lightHandler.isSecurityCam && lightIntensity >= 1) {
					_ssm.OnSecurityCameraDetection(lightHandler.gameObject);
				}				
			}

			UpdateLightVisibilityToCharacter(cc, exposure);
		}

	}

	void UpdateLightVisibilityToCharacter(CharacterControl cc, float intensity) {
		// Two lights scoring 1 and 0.5 sum to 1.5, which clamps to 1, giving visibilityModifier 1
		// and visibilityModifier2 0.
		if(intensity > 1) {
			intensity = 1;
		}
		if(intensity < 0) {
			intensity = 0;
		}
		cc.visibilityModifier = intensity;
		cc.visibilityModifier2 = 1 - intensity;		
	}		

}
