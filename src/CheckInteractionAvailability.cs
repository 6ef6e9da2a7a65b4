/*
 * Decides whether a weapon interaction on this object can be used now and, if not, which short
 * reason to show. OnEnable hooks OnCheck to the availability event of every ObjectInteraction on
 * the object, and OnDisable unhooks it. OnCheck works out the weapon group the target needs and
 * passes a matching weapon to _CheckWeaponBasics. Characters need a gun, and objects with a
 * LightHandler need an EMP.
 */
using UnityEngine;
public class CheckInteractionAvailability : MonoBehaviour
{
	private const string NEED_WEAPON = "need to select weapon";
	private const string NEED_EMP_WEAPON = "need to select emp";
	private const string OUT_OF_AMMO = "out of ammo";
	private const string OUT_OF_RANGE = "out of range";
	private const string LINE_OF_SIGHT = "no clear shot";

	/// <summary>
	/// Cached on the first enable, so later disable and enable cycles unsubscribe and resubscribe
	/// the same components.
	/// </summary>
	private ObjectInteraction[] _ois;

	// Use this for initialization
	void Start()
	{
	}

	void OnEnable()
	{
		if (_ois == null)
		{
			_ois = gameObject.GetComponents<ObjectInteraction>();
		}
		foreach (ObjectInteraction oi in _ois)
			oi.OnCheckAvailibility += OnCheck;
	}

	void OnDisable()
	{
		foreach (ObjectInteraction oi in _ois)
			oi.OnCheckAvailibility -= OnCheck;
	}

	// Update is called once per frame
	void Update()
	{
	}

	/// <summary>
	/// Ammo is checked before range, so an empty weapon reports out of ammo even when the target is
	/// also too far away. A range of zero or below means no limit. With range 10 and distance 12
	/// the target is out of range, and with range 0 it is available at any distance.
	/// </summary>
	void _CheckWeaponBasics(ObjectInteraction target, CharacterItem ci)
	{
		if (ci.GetWeaponRemainingAmmo() > 0)
		{
			if (ci.weaponRange > 0f && ci.weaponRange < Vector3.Distance(ci.transform.position, target.transform.position))
			{
				target.shortMessage = OUT_OF_RANGE;
				target.SetAvailibility(ObjectInteraction.AvailabilityState.AvailableDisabled);
			}
			else
			{
				target.SetAvailibility(ObjectInteraction.AvailabilityState.Available);
			}
		}
		else
		{
			target.shortMessage = OUT_OF_AMMO;
			target.SetAvailibility(ObjectInteraction.AvailabilityState.AvailableDisabled);
		}
	}

	void OnCheck(ObjectInteraction target)
	{
		// Cleared first so an earlier reason does not linger once the target becomes available.
		// Non-weapon interactions stop here with their state untouched.
		target.shortMessage = string.Empty;
		if (target is UseWeaponInteraction)
		{
			CharacterControl source = target.GetSource().GetComponent<CharacterControl>();
			CharacterItem selWeapon = source.GetSelectedWeapon();
			if (selWeapon != null)
			{
				if (CharacterUtil.IsCharacter(target.gameObject))
				{
					if (selWeapon.group == "gun")
					{
						_CheckWeaponBasics(target, selWeapon);
					}
					else
					{
						target.shortMessage = NEED_WEAPON;
						target.SetAvailibility(ObjectInteraction.AvailabilityState.AvailableDisabled);
					}
				}
				else
				{
					// A target that is not a character counts only if it has a LightHandler, and
					// that needs an EMP rather than a gun.
					LightHandler lh = target.gameObject.GetComponent<LightHandler>();
					if (lh != null)
					{
						if (selWeapon.group == "emp")
						{
							_CheckWeaponBasics(target, selWeapon);
						}
						else
						{
							target.shortMessage = NEED_EMP_WEAPON;
							target.SetAvailibility(ObjectInteraction.AvailabilityState.AvailableDisabled);
						}
					}
					else
					{
						target.shortMessage = NEED_WEAPON;
						target.SetAvailibility(ObjectInteraction.AvailabilityState.AvailableDisabled);
					}
				}
			}
			else
			{
				// With no weapon selected, the hint still names the kind of weapon this target
				// would need.
				target.shortMessage = target.gameObject.GetComponent<LightHandler>() != null ? NEED_EMP_WEAPON : NEED_WEAPON;
				target.SetAvailibility(ObjectInteraction.AvailabilityState.AvailableDisabled);
			}
		}
	}
}
