/*
 * Public calls such as TurnTo, SetStance or TakeDown wrap a coroutine in an Order and queue it
 * through Give. RunOrders pops the orders in arrival order and yields each one until it ends, so
 * state like _stance or _aimTarget is set after that coroutine's wait. Query methods such as
 * IsTurning or IsAimingWeapon answer from the running order, the queue, or those state fields.
 * Stop and CancelOrders cut the running coroutine, and Stop restarts the loop when orders remain.
 * Kill clears all orders and marks the character dead, and CanSee checks range, view cone and
 * blocking colliders.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FenmeLin.MultiTag;

// A character (player or NPC): senses, movement, animation, weapons, items, take-down and dragging.
// Orders run one after another; one waiting for those before it is pending.
public class CharacterControl : MonoBehaviour {

	/// <summary>
	/// Set only by Kill and never reset in this class; Give, CanSee and CanTakeDown all check it.
	/// </summary>
	private bool _dead;

	public enum CharacterStance {
		Normal,
		Crouch
	}

	public bool complexCollidersEnabled;
	/// <summary>
	/// How visible this character is to others; CanSee multiplies it by the viewer's sightModifier.
	/// </summary>
	public float visibilityModifier = 1;
	/// <summary>
	/// Second visibility channel, paired with sightModifier2; CanSee uses whichever product is
	/// larger, so at the default 0 it has no effect until set.
	/// </summary>
	public float visibilityModifier2;
	public Transform takeDownVictimMarker;
	/// <summary>
	/// Seconds into the take-down before the victim's Die is called; the rest of the animation
	/// length is waited out afterwards.
	/// </summary>
	public float takeDownVictimDieDelay;

	[Header("Senses")]
	public Transform head;
	/// <summary>
	/// Used for the eye position only when head is unassigned: the feet position plus this many
	/// metres up.
	/// </summary>
	public float headHeight = 1.7f;
	public float sightRange = 10;
	/// <summary>
	/// Full cone angle in degrees; CanSee compares against half of it, so 120 allows 60 either side
	/// of forward.
	/// </summary>
	public float fieldOfView = 120;
	public float sightModifier = 1;
	public float sightModifier2;

	[Header("Orders")]
	public float turnDuration = 0.5f;
	public float stanceDuration = 0.3f;
	public float selectDuration = 0.5f;
	public float holsterDuration = 0.5f;
	public float aimDuration = 0.3f;
	public float useDuration = 0.5f;
	public float takeDownDuration = 1;
	/// <summary>
	/// Metres between the two positions; CanTakeDown checks it before the order is queued, and it
	/// is not checked again while the order runs.
	/// </summary>
	public float takeDownRange = 2;
	public float dragDuration = 0.5f;
	public Transform dragPoint;

	/// <summary>
	/// Raised by DeleteItem after an item is removed and destroyed.
	/// </summary>
	public event Action OnChangeItemCount;

	/// <summary>
	/// Kinds let Find and Stop pick orders by what they do; several orders of one kind can be
	/// queued at once.
	/// </summary>
	enum Kind { Move, Turn, Stance, Animation, Select, Holster, Aim, StopAim, Use, TakeDown, Drag }

	/// <summary>
	/// One queued action: run is the coroutine to yield, while item and target are kept so
	/// GetSelectedWeapon and GetTakeDownTarget can read them before it runs.
	/// </summary>
	class Order {
		public Kind kind;
		public IEnumerator run;
		public CharacterItem item;
		public CharacterControl target;
	}

	/// <summary>
	/// Orders waiting to run, oldest first; the running one is taken out of this list into
	/// _current.
	/// </summary>
	private List<Order> _orders = new List<Order>();
	private Order _current;
	/// <summary>
	/// The RunOrders coroutine, kept so Stop and CancelOrders can halt it.
	/// </summary>
	private Coroutine _co;
	/// <summary>
	/// _takeDownStarted is reset for each order and set after a take-down's first frame, so
	/// IsTakeDownPending can tell a take-down that has not begun from one in progress.
	/// </summary>
	private bool _initialized, _blocked, _ragdolled, _dying, _aiming, _takeDownStarted;
	private CharacterStance _stance;
	/// <summary>
	/// Multiplier on elapsed time inside Wait: 2 halves every timed order, and 0 keeps them waiting
	/// indefinitely.
	/// </summary>
	private float _animSpeed = 1;
	/// <summary>
	/// Set by a looped animation order and cleared when RunOrders starts the next order, which is
	/// how the loop ends.
	/// </summary>
	private AnimationClip _loopClip;
	/// <summary>
	/// Clips by animation name; only the "take-down" entry is read here, for the take-down length.
	/// </summary>
	private Dictionary<string, AnimationClip> _overrides = new Dictionary<string, AnimationClip>();
	/// <summary>
	/// Filled once in Awake; DeleteItem removes from it and nothing here adds to it.
	/// </summary>
	private List<CharacterItem> _items;
	private CharacterItem _weapon;
	private GameObject _aimTarget;
	private DragRigidbodyHelper _dragged;
	private NavMeshAgent _agent;
	private ikHandle[] _ikHandles;

	/// <summary>
	/// Caches components; each ikHandle is sent this character's GameObject so it can link back to
	/// it.
	/// </summary>
	void Awake() {
		_agent = GetComponent<NavMeshAgent>();
		// The true argument includes items under inactive objects, so they are still found by id.
		_items = new List<CharacterItem>(GetComponentsInChildren<CharacterItem>(true));
		_ikHandles = GetComponentsInChildren<ikHandle>();
		foreach (ikHandle h in _ikHandles) {
			h.SendMessage("_LinkCharacter", gameObject);
		}
	}

	/// <summary>
	/// Marks that Start has run; IsInitialized reports it.
	/// </summary>
	void Start() {
		_initialized = true;
	}

	// Runs the orders one after another, until none is left.
	IEnumerator RunOrders() {
		// Each order is removed from the queue before it runs, so the queue holds only waiting
		// orders and Find checks _current separately.
		while (_orders.Count > 0) {
			_current = _orders[0];
			_orders.RemoveAt(0);
			// Starting any order ends a looped animation and clears the previous take-down flag.
			_loopClip = null;
			_takeDownStarted = false;
			// Yielding the IEnumerator runs it as a nested coroutine, and the loop resumes only
			// when it finishes, so orders never overlap.
			yield return _current.run;
		}
		// Cleared so that the next Give starts a fresh loop.
		_current = null;
	}

	// Blocked or dead characters take no orders.
	void Give(Kind kind, IEnumerator run, CharacterItem item = null, CharacterControl target = null) {
		// Orders given while blocked or dead are dropped, not deferred.
		if (!_dead && !_blocked) {
			_orders.Add(new Order { kind = kind, run = run, item = item, target = target });
			// A loop is started only when no order is running; otherwise the running loop reaches
			// this order in turn.
			if (_current == null) {
				_co = StartCoroutine(RunOrders());
			}
		}
	}

	/// <summary>
	/// The running order is checked first; queued ones only when includePending is set, returning
	/// the oldest match.
	/// </summary>
	Order Find(Kind kind, bool includePending) {
		if (_current != null && _current.kind == kind) {
			return _current;
		}
		return includePending ? _orders.Find(o => o.kind == kind) : null;
	}

	/// <summary>
	/// Queued orders of the kind are dropped, and the running one is halted only if it has this
	/// kind. Halting kills the whole loop, so a fresh loop is started for any orders that remain.
	/// </summary>
	void Stop(Kind kind) {
		_orders.RemoveAll(o => o.kind == kind);
		if (Find(kind, false) != null) {
			StopCoroutine(_co);
			_current = null;
			if (_orders.Count > 0) {
				_co = StartCoroutine(RunOrders());
			}
		}
	}

	/// <summary>
	/// Halts the running order mid-wait and keeps whatever it has already set; for example, _weapon
	/// stays null if Selecting is cut during its wait.
	/// </summary>
	void CancelOrders() {
		_orders.Clear();
		if (_current != null) {
			StopCoroutine(_co);
			_current = null;
		}
	}

	// Animation time, scaled by SetAnimationSpeed.
	IEnumerator Wait(float seconds) {
		// Example: 1 second at an _animSpeed of 0.5 takes about 2 real seconds; a zero or negative
		// duration returns without waiting.
		for (float t = 0; t < seconds; t += Time.deltaTime * _animSpeed) {
			yield return null;
		}
	}

	/// <summary>
	/// Turning the ragdoll on makes the child rigidbodies non-kinematic and disables the agent;
	/// turning it off reverses both.
	/// </summary>
	public bool ragdolled {
		get { return _ragdolled; }
		set {
			_ragdolled = value;
			// GetComponentsInChildren also returns this object's own Rigidbody and skips inactive
			// children.
			foreach (Rigidbody rb in GetComponentsInChildren<Rigidbody>()) {
				rb.isKinematic = !value;
			}
			if (_agent) {
				_agent.enabled = !value;
			}
		}
	}

	public bool IsInitialized() {
		return _initialized;
	}

	public bool IsAlive() {
		return !_dead;
	}

	/// <summary>
	/// Shared death step for Die and DieWithAnimation; returning false on a second call keeps them
	/// from ragdolling or starting the dying timer again.
	/// </summary>
	bool Kill() {
		if (_dead) {
			return false;
		}
		CancelOrders();
		// Any body being dragged is let go.
		StopDrag();
		EnableNavigation(false);
		_dead = true;
		// NPC bodies get the "DeadGuard" multi-tag, so Tags.FindGameObjectsWithTag can find them.
		if (CompareTag("NPC")) {
			Tags.AddTag(gameObject, "DeadGuard");
		}
		CharacterSounds sounds = GetComponent<CharacterSounds>();
		AudioSource source = GetComponent<AudioSource>();
		// The death sound plays only when both the clip and an AudioSource exist.
		if (sounds && sounds.audioDie && source) {
			source.PlayOneShot(sounds.audioDie);
		}
		return true;
	}

	public void Die() {
		if (Kill()) {
			ragdolled = true;
		}
	}

	public void DieWithAnimation(AnimationClip clip, float fade, float duration) {
		if (Kill()) {
			// The duration is chosen as in PlayCustomAnimation: a non-negative duration as given,
			// else the clip length, else 0. The dying flag lasts that long.
			StartCoroutine(Dying(duration >= 0 ? duration : clip ? clip.length : 0));
		}
	}

	/// <summary>
	/// Runs outside the order queue, because Kill has cancelled the queue and Give refuses dead
	/// characters.
	/// </summary>
	IEnumerator Dying(float seconds) {
		_dying = true;
		yield return Wait(seconds);
		_dying = false;
	}

	public bool IsPlayingDyingAnimation() {
		return _dying;
	}

	public Vector3 GetPosition() {
		return transform.position;
	}

	public Vector3 GetPositionHead() {
		return head ? head.position : transform.position + Vector3.up * headHeight;
	}

	public Transform GetHeadTransform() {
		return head;
	}

	public void SetVisibilityModifier(float v, bool secondary) {
		if (secondary) {
			visibilityModifier2 = v;
		} else {
			visibilityModifier = v;
		}
	}

	public void SetSightModifier(float v, bool secondary) {
		if (secondary) {
			sightModifier2 = v;
		} else {
			sightModifier = v;
		}
	}

	// The sight reaches sightRange times the better of (visibility x sight) and (secondary visibility
	// x secondary sight), inside the field of view, when nothing but the two characters is on the ray.
	public bool CanSee(CharacterControl target) {
		if (_dead || target == null || target == this) {
			return false;
		}
		Vector3 eye = GetPositionHead();
		Vector3 ray = target.GetPositionHead() - eye;
		// Example: a sightRange of 10, target visibility 0.5 and own sight 1 give 5 metres, unless
		// the secondary pair is larger.
		float range = sightRange * Mathf.Max(target.visibilityModifier * sightModifier, target.visibilityModifier2 * sightModifier2);
		// The angle is measured from the body's forward, not the head's, and in 3D, so height
		// differences also count.
		if (ray.magnitude > range || Vector3.Angle(transform.forward, ray) > fieldOfView / 2) {
			return false;
		}
		// Every hit along the ray is checked, not just the first; colliders of the viewer or the
		// target are skipped, and anything else, including non-character colliders, blocks.
		foreach (RaycastHit hit in Physics.RaycastAll(eye, ray, ray.magnitude)) {
			CharacterControl cc = hit.collider.GetComponentInParent<CharacterControl>();
			if (cc != this && cc != target) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Returns the first wanted and visible character in FindObjectsOfType order, not the nearest;
	/// characters with neither tag are never returned.
	/// </summary>
	public CharacterControl CanSee(bool alivePlayers, bool deadPlayers, bool aliveNPCs, bool deadNPCs) {
		foreach (CharacterControl cc in FindObjectsOfType<CharacterControl>()) {
			// && binds tighter than ||, so this reads as a wanted player or a wanted NPC.
			bool wanted = cc.CompareTag("Player") && (cc.IsAlive() ? alivePlayers : deadPlayers)
				|| cc.CompareTag("NPC") && (cc.IsAlive() ? aliveNPCs : deadNPCs);
			if (wanted && CanSee(cc)) {
				return cc;
			}
		}
		return null;
	}

	public void SetStance(CharacterStance stance) {
		Give(Kind.Stance, ChangingStance(stance));
	}

	/// <summary>
	/// Asking for the current stance costs no time; the stance changes only after the full wait.
	/// </summary>
	IEnumerator ChangingStance(CharacterStance stance) {
		if (stance != _stance) {
			yield return Wait(stanceDuration);
			_stance = stance;
		}
	}

	public bool IsCrouched() {
		return _stance == CharacterStance.Crouch;
	}

	public void MoveNoNavigation(Transform destination, float seconds, bool easeInOut) {
		Give(Kind.Move, MovingNoNavigation(destination, seconds, easeInOut));
	}

	/// <summary>
	/// A straight-line move that bypasses the agent; the destination is read every frame, so a
	/// moving transform is followed, and a duration of 0 or less snaps there at once.
	/// </summary>
	IEnumerator MovingNoNavigation(Transform destination, float seconds, bool easeInOut) {
		Vector3 from = transform.position;
		for (float t = 0; t < seconds; t += Time.deltaTime) {
			transform.position = Vector3.Lerp(from, destination.position, easeInOut ? Mathf.SmoothStep(0, 1, t / seconds) : t / seconds);
			yield return null;
		}
		// Snaps exactly onto the destination, since the loop stops before t reaches seconds.
		transform.position = destination.position;
	}

	public bool IsMovingNoNavigation() {
		return Find(Kind.Move, true) != null;
	}

	public void EnableNavigation(bool enable) {
		if (_agent) {
			_agent.enabled = enable;
		}
	}

	// Navigation moves go through the NavMeshAgent (InputManager sets its destination).
	public bool IsMoving(bool includePending) {
		// Agent moves are not orders, so includePending only affects MoveNoNavigation orders.
		return Find(Kind.Move, includePending) != null || _agent && _agent.enabled && _agent.hasPath;
	}

	/// <summary>
	/// Blocking refuses only new orders; running and queued ones stay unless cancelCurrent is set.
	/// </summary>
	public void BlockOrders(bool block, bool cancelCurrent) {
		_blocked = block;
		if (cancelCurrent) {
			CancelOrders();
		}
	}

	public void TurnTo(Vector3 position) {
		Give(Kind.Turn, Turning(position));
	}

	IEnumerator Turning(Vector3 position) {
		// The direction is flattened to the horizontal; a target straight above or at the same
		// spot gives zero length, and the order ends at once.
		Vector3 dir = position - transform.position;
		dir.y = 0;
		if (dir.sqrMagnitude > 0) {
			Quaternion from = transform.rotation, to = Quaternion.LookRotation(dir);
			for (float t = 0; t < turnDuration; t += Time.deltaTime) {
				transform.rotation = Quaternion.Slerp(from, to, t / turnDuration);
				yield return null;
			}
			transform.rotation = to;
		}
	}

	public bool IsTurning(bool includePending) {
		return Find(Kind.Turn, includePending) != null;
	}

	// A duration below 0 plays the clip once.
	public void PlayCustomAnimation(AnimationClip clip, float fade, float duration) {
		// With no clip and a negative duration, the order takes no time.
		Give(Kind.Animation, Wait(duration >= 0 ? duration : clip ? clip.length : 0));
	}

	// Loops until the next order starts.
	public void PlayCustomAnimationLooped(AnimationClip clip, float fade) {
		Give(Kind.Animation, Looping(clip));
	}

	/// <summary>
	/// Ends at once, so the queue moves on. _loopClip stays set after the queue empties, so
	/// IsPlayingCustomAnimation keeps reporting true until another order is given.
	/// </summary>
	IEnumerator Looping(AnimationClip clip) {
		_loopClip = clip;
		yield break;
	}

	public bool IsPlayingCustomAnimation() {
		return Find(Kind.Animation, true) != null || _loopClip != null;
	}

	public void OverrideAnimation(string name, AnimationClip clip) {
		_overrides[name] = clip;
	}

	public void SetAnimationSpeed(float speed) {
		_animSpeed = speed;
	}

	/// <summary>
	/// Unknown ids and non-weapons are ignored without queueing anything.
	/// </summary>
	public void SelectWeapon(string id) {
		CharacterItem item = GetItem(id);
		if (item && item.IsWeapon()) {
			Give(Kind.Select, Selecting(item), item);
		}
	}

	/// <summary>
	/// The old weapon counts as put away for the whole wait, so IsWeaponSelected(false) reads false
	/// meanwhile; reselecting the weapon already in hand costs nothing.
	/// </summary>
	IEnumerator Selecting(CharacterItem item) {
		if (_weapon != item) {
			_weapon = null;
			_aiming = false;
			yield return Wait(selectDuration);
			_weapon = item;
		}
	}

	public bool IsWeaponSelected(string id) {
		return _weapon && _weapon.id == id;
	}

	public bool IsWeaponSelected(bool includePending) {
		return _weapon || includePending && Find(Kind.Select, true) != null;
	}

	public void HolsterWeapon(bool instant) {
		Give(Kind.Holster, Holstering(instant ? 0 : holsterDuration));
	}

	/// <summary>
	/// An instant holster still goes through the queue, so it waits for the orders before it; only
	/// its own wait is 0.
	/// </summary>
	IEnumerator Holstering(float seconds) {
		if (_weapon) {
			yield return Wait(seconds);
			_weapon = null;
			_aiming = false;
		}
	}

	public void AimWeapon(GameObject target) {
		Give(Kind.Aim, Aiming(target));
	}

	/// <summary>
	/// With no weapon in hand the aim is dropped; aiming while already aimed just swaps the target
	/// with no wait.
	/// </summary>
	IEnumerator Aiming(GameObject target) {
		if (_weapon) {
			if (!_aiming) {
				yield return Wait(aimDuration);
			}
			_aimTarget = target;
			_aiming = true;
		}
	}

	public bool IsAimingWeapon(bool includePending) {
		return _aiming || includePending && Find(Kind.Aim, true) != null;
	}

	public bool IsAimingWeaponPending() {
		return Find(Kind.Aim, true) != null;
	}

	public bool IsAimingWeaponAt(GameObject target) {
		return _aiming && _aimTarget == target;
	}

	// The weapon counts as aimed until it is lowered.
	public void StopAimWeapon() {
		Give(Kind.StopAim, Lowering());
	}

	IEnumerator Lowering() {
		if (_aiming) {
			yield return Wait(aimDuration);
			_aiming = false;
			_aimTarget = null;
		}
	}

	public void UseWeapon() {
		Give(Kind.Use, Using());
	}

	IEnumerator Using() {
		// Fires only when a weapon with a GunWeapon is aimed at a target; otherwise the order ends
		// at once.
		GunWeapon gun = _weapon ? _weapon.weaponObject.GetComponent<GunWeapon>() : null;
		if (gun && _aiming && _aimTarget) {
			gun.Fire(_aimTarget.transform.position);
			yield return Wait(useDuration);
		}
	}

	public bool IsUsingWeapon(bool includePending) {
		return Find(Kind.Use, includePending) != null;
	}

	/// <summary>
	/// A queued use is dropped before it fires; a running one has already fired, and only its wait
	/// is cut.
	/// </summary>
	public void StopUsingWeapon() {
		Stop(Kind.Use);
	}

	public CharacterItem GetCurrentWeaponItem() {
		return _weapon;
	}

	// The weapon in hand once the pending selects and holsters are done.
	public CharacterItem GetSelectedWeapon() {
		CharacterItem weapon = _weapon;
		// Replays the running and queued orders in sequence on top of the weapon in hand. Example:
		// with weapon A in hand, Select B then Holster gives null, while Holster then Select B
		// gives B.
		foreach (Order o in _current != null ? _orders.Prepend(_current) : _orders) {
			if (o.kind == Kind.Select) {
				weapon = o.item;
			} else if (o.kind == Kind.Holster) {
				weapon = null;
			}
		}
		return weapon;
	}

	/// <summary>
	/// Builds a new list on each call, so GetWeaponCount and GetWeaponItemAt scan the items every
	/// time, in _items order.
	/// </summary>
	public List<CharacterItem> GetWeaponItems() {
		return _items.FindAll(i => i.IsWeapon());
	}

	public int GetWeaponCount() {
		return GetWeaponItems().Count;
	}

	public CharacterItem GetWeaponItemAt(int index) {
		return GetWeaponItems()[index];
	}

	public bool HasWeaponItem(string id) {
		CharacterItem item = GetItem(id);
		return item && item.IsWeapon();
	}

	/// <summary>
	/// The first item with that id; null when none matches.
	/// </summary>
	public CharacterItem GetItem(string id) {
		return _items.Find(i => i.id == id);
	}

	// An empty group gives every item.
	public List<CharacterItem> GetItems(string group) {
		return _items.FindAll(i => string.IsNullOrEmpty(group) || i.group == group);
	}

	public void DeleteItem(string id) {
		CharacterItem item = GetItem(id);
		if (item) {
			_items.Remove(item);
			// Deleting the weapon in hand empties the hand and drops aiming.
			if (_weapon == item) {
				_weapon = null;
				_aiming = false;
			}
			Destroy(item.gameObject);
			if (OnChangeItemCount != null) {
				OnChangeItemCount();
			}
		}
	}

	// Pending for at least one frame (PlayerHandler picks the animation then); the victim dies
	// takeDownVictimDieDelay into the "take-down" animation, played at takeDownVictimMarker.
	public void TakeDown(CharacterControl target) {
		if (CanTakeDown(target)) {
			Give(Kind.TakeDown, TakingDown(target), null, target);
		}
	}

	/// <summary>
	/// The first yield keeps the order pending for one frame. The attacker then snaps to the
	/// marker, and the total length is split around the victim's death: with a length of 2 and a
	/// die delay of 0.5, it waits 0.5, kills, then waits 1.5.
	/// </summary>
	IEnumerator TakingDown(CharacterControl victim) {
		yield return null;
		_takeDownStarted = true;
		if (takeDownVictimMarker) {
			transform.position = takeDownVictimMarker.position;
			transform.rotation = takeDownVictimMarker.rotation;
		}
		AnimationClip clip;
		// An override clip's length takes precedence over takeDownDuration.
		float length = _overrides.TryGetValue("take-down", out clip) && clip ? clip.length : takeDownDuration;
		yield return Wait(takeDownVictimDieDelay);
		victim.Die();
		yield return Wait(length - takeDownVictimDieDelay);
	}

	public bool IsTakeDownPending() {
		// Pending means queued, or running but still in its first frame.
		return _orders.Exists(o => o.kind == Kind.TakeDown) || IsTakingDown(false) && !_takeDownStarted;
	}

	public bool IsTakingDown(bool includePending) {
		return Find(Kind.TakeDown, includePending) != null;
	}

	public CharacterControl GetTakeDownTarget() {
		Order o = Find(Kind.TakeDown, true);
		return o != null ? o.target : null;
	}

	/// <summary>
	/// Refused while a take-down is running or queued, so TakeDown never puts a second one in the
	/// queue.
	/// </summary>
	public bool CanTakeDown(CharacterControl target) {
		return target && target != this && target.IsAlive() && !_dead && !_blocked && !IsTakingDown(true)
			&& Vector3.Distance(GetPosition(), target.GetPosition()) <= takeDownRange;
	}

	public void StopTakeDown() {
		Stop(Kind.TakeDown);
	}

	// A dead body is attached with its DragRigidbodyHelper to dragPoint (or this character).
	public void Drag(CharacterControl body) {
		// Only dead bodies can be dragged; the body's helper is found or added after dragDuration.
		if (body && !body.IsAlive()) {
			Give(Kind.Drag, Dragging(body));
		}
	}

	IEnumerator Dragging(CharacterControl body) {
		yield return Wait(dragDuration);
		_dragged = body.GetComponent<DragRigidbodyHelper>();
		if (_dragged == null) {
			_dragged = body.gameObject.AddComponent<DragRigidbodyHelper>();
		}
		// GetComponent gives this character's own Rigidbody, or null when it has none.
		_dragged.Attach(dragPoint ? dragPoint : transform, GetComponent<Rigidbody>());
	}

	public bool IsDragging(bool includePending) {
		return _dragged || includePending && Find(Kind.Drag, true) != null;
	}

	/// <summary>
	/// Removes drag orders, then releases any attached body; Kill also calls it.
	/// </summary>
	public void StopDrag() {
		Stop(Kind.Drag);
		if (_dragged) {
			_dragged.Release();
			_dragged = null;
		}
	}

	// The handle in control of that part, else the first one for it.
	public ikHandle GetIkHandle(ikHandle.BodyPart bodyPart) {
		ikHandle found = null;
		foreach (ikHandle h in _ikHandles) {
			// A later handle replaces an earlier one only when it has control, so if several are
			// in control, the last one wins.
			if (h.bodyPart == bodyPart && (found == null || h.HasControl())) {
				found = h;
			}
		}
		return found;
	}

	// A collider entering this character's trigger is told which character it touched.
	void OnTriggerEnter(Collider other) {
		other.SendMessage("OnCharacterEnter", gameObject, SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Any positive damage kills at once; zero or negative damage is ignored.
	/// </summary>
	void OnWeaponHit(int damage) {
		if (damage > 0) {
			Die();
		}
	}
}
