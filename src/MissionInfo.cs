using UnityEngine;

// A mission of a campaign: briefing, map position, level and reward; the statics are the level loadout.
public class MissionInfo : MonoBehaviour {

	public static int gadget_emp = -1;
	public static int gadget_stun = -1;
	public static int gadget_gogglesNight = -1;
	public static int gadget_gogglesThermo = -1;
	public static int gadget_map = -1;
	public static int gadget_kungFu = -1;

	public string title;
	public string description;
	public string primaryObjective;
	public string supportText1;
	public string supportText2;
	public Sprite missionSupport2;
	public bool outOfContent;
	public float xMap;
	public float yMap;
	public float zoomMap;
	public string levelName;
	public int xp;

	public int GetMissionIndex() {
		return transform.GetSiblingIndex();
	}
}
