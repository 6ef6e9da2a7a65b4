/*
 * Carries the player's gadget counts, alarm countdown and stealth score across scene loads in
 * static fields, so a reloaded level can resume where play left off. Awake fills these statics
 * from MissionInfo, or from a fixed test loadout, unless a continuation is flagged.
 * PersistLevelData and PersistForRandomRestart write them back from the live scene before a
 * reload. Start waits until the CharacterControl on the same object reports it is initialized,
 * then InitLevelData applies the statics to the weapons, the security system and the score bridge.
 * A weapon count of -2 means the weapon is held with no ammo, while 0 means it is removed.
 */
using UnityEngine;
using System.Collections;

public class InitScenePersistence : MonoBehaviour
{
	private CharacterControl _player;
	public CharacterItem empWeapon;
	public CharacterItem stunWeapon;

    // Info about how many critical items are left
    public static int stun = 0;
	public static int emp = 0;
    public static int night = 0;
    public static int thermo = 0;
    public static int map = 0;
    public static int kungFu = 0;

    public static float alarm = 0.0f;
    public static int stealthScore;

    /// <summary>
    /// Only PersistLevelData sets this true, and while it is true Awake leaves every static as it
    /// was, so the saved state survives the reload.
    /// </summary>
    public static bool isContinuation = false;
    public static bool isCheckpointRestart = false;

    void Awake()
    {
		// Load test loadout only if not a continuation and not proper level loadout were assigned (editor debug only)
		if(!isContinuation && MissionInfo.gadget_emp < 0)
		{
			// A negative MissionInfo EMP count is taken to mean no mission loadout was assigned;
			// clearing the root-level key then makes Start hand GameManager an empty restart level
			// name.
			LoadTestLoadout();
            StorageUtil.SetValue("gp.root-level", string.Empty);
        }
        else if(!isContinuation)
        {
            // This branch differs from the one below only in keeping the stealthScore that
            // PersistForRandomRestart stored.
            if(isCheckpointRestart)
            {
                // Take over what was cached in memory
                emp = MissionInfo.gadget_emp;
                stun = MissionInfo.gadget_stun;
                night = MissionInfo.gadget_gogglesNight;
                thermo = MissionInfo.gadget_gogglesThermo;
                map = MissionInfo.gadget_map;
                kungFu = MissionInfo.gadget_kungFu;
                alarm = 0.0f;
                // Keep current score
            }
            else
            {
                // Normal restart from main menu
                emp = MissionInfo.gadget_emp;
                stun = MissionInfo.gadget_stun;
                night = MissionInfo.gadget_gogglesNight;
                thermo = MissionInfo.gadget_gogglesThermo;
                map = MissionInfo.gadget_map;
                kungFu = MissionInfo.gadget_kungFu;
                alarm = 0.0f;
                stealthScore = 100;
            }
        }
    }

    public void PersistLevelData()
    {
        // Check level-specific items
        if (_player.HasWeaponItem(empWeapon.id))
        {
            InitScenePersistence.emp = empWeapon.GetWeaponRemainingAmmo();
            // Without -2, an emptied weapon would read as 0, and InitLevelData would deactivate
            // and delete it instead of keeping it with no ammo.
            if(InitScenePersistence.emp == 0)
                InitScenePersistence.emp = -2; // Signal emp exists but no ammo
        }
        else
        {
            InitScenePersistence.emp = 0;
        }

        if (_player.HasWeaponItem(stunWeapon.id))
        {
            InitScenePersistence.stun = stunWeapon.GetWeaponRemainingAmmo();
            if(InitScenePersistence.stun == 0)
                InitScenePersistence.stun = -2;
        }
        else
        {
            InitScenePersistence.stun = 0;
        }

        // Alarm time
        SecuritySystemManager manager = FindObjectOfType<SecuritySystemManager>();
        InitScenePersistence.alarm = manager.timeRemaining;

        // SCORE
        var bridge = FindObjectOfType<GameProgressBridge>();
        InitScenePersistence.stealthScore = bridge.stealthScore;

        // Awake must see this flag on the next load, so ClearPersistLevel has to be called when a
        // fresh start is wanted.
        InitScenePersistence.isContinuation = true;
    }

	/// <summary>
	/// The gadget statics are not touched here, so Awake's checkpoint branch reloads them from
	/// MissionInfo while the score carries over.
	/// </summary>
	public static void PersistForRandomRestart()
	{
		// Just save score, everything else comes from pre-level inventory
		var bridge = FindObjectOfType<GameProgressBridge>();
		InitScenePersistence.stealthScore = bridge.stealthScore;
		InitScenePersistence.isCheckpointRestart = true;
		InitScenePersistence.isContinuation = false;
	}

    public static void ClearPersistLevel()
    {
        InitScenePersistence.isContinuation = false;
        InitScenePersistence.isCheckpointRestart = false;
    }

    private void LoadTestLoadout()
    {
        InitScenePersistence.emp = 2;
        InitScenePersistence.stun = 2;
        InitScenePersistence.night = 1;
        InitScenePersistence.thermo = 1;
        InitScenePersistence.map = 1;
        InitScenePersistence.kungFu = 1;
        InitScenePersistence.alarm = 0.0f;
        InitScenePersistence.stealthScore = 100;
    }

    IEnumerator Start()
	{
        // Store level name for continue loading
        var gm = FindObjectOfType<GameManager>();
        gm.restartLevelName = StorageUtil.GetValue("gp.root-level", string.Empty);

        _player = GetComponent<CharacterControl>();
        // Polls once per frame, so InitLevelData's DeleteItem calls only run on an initialized
        // player.
        while (!_player.IsInitialized())
		{
            yield return new WaitForEndOfFrame();
        }

        InitLevelData();
    }
	
	private void InitLevelData()
	{
        // With 0 or any negative value other than -2, the weapon falls through to the deactivate
        // branch.
        if (InitScenePersistence.emp > 0)
		{
			GunWeapon gunWeapon = empWeapon.weaponObject.GetComponent<GunWeapon>();
            gunWeapon.MaxBulletAmmo = InitScenePersistence.emp;
            // More EMP ammo = longer range
            if (InitScenePersistence.emp >= 2)
            {
                // This scales the weapon's current range. For example, an EMP count of 3 with a
                // range of 20 gives MaxBulletAmmo 3 and a range of 30.
                gunWeapon.RaycastMaxLength = gunWeapon.RaycastMaxLength * 1.5f;
            }
        }
        else if(InitScenePersistence.emp == -2)
		{
            GunWeapon gunWeapon = empWeapon.weaponObject.GetComponent<GunWeapon>();
            gunWeapon.MaxBulletAmmo = 0;
        }
        else
		{
			// Deactivate
            empWeapon.weaponObject.gameObject.SetActive(false);
            _player.DeleteItem(empWeapon.id);
		}

		if (InitScenePersistence.stun > 0)
		{
			GunWeapon gunWeapon = stunWeapon.weaponObject.GetComponent<GunWeapon>();
			gunWeapon.MaxBulletAmmo = InitScenePersistence.stun;
		}
        else if (InitScenePersistence.stun == -2)
        {
            GunWeapon gunWeapon = stunWeapon.weaponObject.GetComponent<GunWeapon>();
            gunWeapon.MaxBulletAmmo = 0;
        }
        else
		{
			// Deactivate
            stunWeapon.weaponObject.gameObject.SetActive(false);
            _player.DeleteItem(stunWeapon.id);
        }

        // Activate alarm if exists
		if(InitScenePersistence.alarm > 0.0f)
		{
			SecuritySystemManager manager = FindObjectOfType<SecuritySystemManager>();
            manager.OnContinueAlarm(InitScenePersistence.alarm);
		}

        // SCORE
        var bridge = FindObjectOfType<GameProgressBridge>();
        // Runs after any weapon deletions, overwriting the bridge's score with the persisted or
        // freshly reset value.
        bridge.stealthScore = InitScenePersistence.stealthScore;
    }
}
