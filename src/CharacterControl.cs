using UnityEngine;
using System;
using System.Collections.Generic;

// A character (player or NPC): senses, movement, animation, weapons, items, take-down and dragging.
public class CharacterControl : MonoBehaviour {

	private bool _dead;

	public enum CharacterStance {
		Normal,
		Crouch
	}

	public bool complexCollidersEnabled;
	public float visibilityModifier;
	public float visibilityModifier2;
	public Transform takeDownVictimMarker;
	public float takeDownVictimDieDelay;

	public event Action OnChangeItemCount;

	public bool ragdolled {
		get { throw new System.NotImplementedException(); }
		set { throw new System.NotImplementedException(); }
	}

	public bool IsInitialized() {
		throw new System.NotImplementedException();
	}

	public bool IsAlive() {
		return !_dead;
	}

	public void Die() {
		throw new System.NotImplementedException();
	}

	public void DieWithAnimation(AnimationClip clip, float fade, float duration) {
		throw new System.NotImplementedException();
	}

	public bool IsPlayingDyingAnimation() {
		throw new System.NotImplementedException();
	}

	public Vector3 GetPosition() {
		throw new System.NotImplementedException();
	}

	public Vector3 GetPositionHead() {
		throw new System.NotImplementedException();
	}

	public Transform GetHeadTransform() {
		throw new System.NotImplementedException();
	}

	public void SetVisibilityModifier(float v, bool secondary) {
		throw new System.NotImplementedException();
	}

	public void SetSightModifier(float v, bool secondary) {
		throw new System.NotImplementedException();
	}

	public bool CanSee(CharacterControl target) {
		throw new System.NotImplementedException();
	}

	public CharacterControl CanSee(bool alivePlayers, bool deadPlayers, bool aliveNPCs, bool deadNPCs) {
		throw new System.NotImplementedException();
	}

	public void SetStance(CharacterStance stance) {
		throw new System.NotImplementedException();
	}

	public bool IsCrouched() {
		throw new System.NotImplementedException();
	}

	public void MoveNoNavigation(Transform destination, float seconds, bool easeInOut) {
		throw new System.NotImplementedException();
	}

	public bool IsMovingNoNavigation() {
		throw new System.NotImplementedException();
	}

	public void EnableNavigation(bool enable) {
		throw new System.NotImplementedException();
	}

	public bool IsMoving(bool includePending) {
		throw new System.NotImplementedException();
	}

	public void BlockOrders(bool block, bool cancelCurrent) {
		throw new System.NotImplementedException();
	}

	public void TurnTo(Vector3 position) {
		throw new System.NotImplementedException();
	}

	public bool IsTurning(bool includePending) {
		throw new System.NotImplementedException();
	}

	public void PlayCustomAnimation(AnimationClip clip, float fade, float duration) {
		throw new System.NotImplementedException();
	}

	public void PlayCustomAnimationLooped(AnimationClip clip, float fade) {
		throw new System.NotImplementedException();
	}

	public bool IsPlayingCustomAnimation() {
		throw new System.NotImplementedException();
	}

	public void OverrideAnimation(string name, AnimationClip clip) {
		throw new System.NotImplementedException();
	}

	public void SetAnimationSpeed(float speed) {
		throw new System.NotImplementedException();
	}

	public void SelectWeapon(string id) {
		throw new System.NotImplementedException();
	}

	public bool IsWeaponSelected(string id) {
		throw new System.NotImplementedException();
	}

	public bool IsWeaponSelected(bool includePending) {
		throw new System.NotImplementedException();
	}

	public void HolsterWeapon(bool instant) {
		throw new System.NotImplementedException();
	}

	public void AimWeapon(GameObject target) {
		throw new System.NotImplementedException();
	}

	public bool IsAimingWeapon(bool includePending) {
		throw new System.NotImplementedException();
	}

	public bool IsAimingWeaponPending() {
		throw new System.NotImplementedException();
	}

	public bool IsAimingWeaponAt(GameObject target) {
		throw new System.NotImplementedException();
	}

	public void StopAimWeapon() {
		throw new System.NotImplementedException();
	}

	public void UseWeapon() {
		throw new System.NotImplementedException();
	}

	public bool IsUsingWeapon(bool includePending) {
		throw new System.NotImplementedException();
	}

	public void StopUsingWeapon() {
		throw new System.NotImplementedException();
	}

	public CharacterItem GetCurrentWeaponItem() {
		throw new System.NotImplementedException();
	}

	public CharacterItem GetSelectedWeapon() {
		throw new System.NotImplementedException();
	}

	public List<CharacterItem> GetWeaponItems() {
		throw new System.NotImplementedException();
	}

	public int GetWeaponCount() {
		throw new System.NotImplementedException();
	}

	public CharacterItem GetWeaponItemAt(int index) {
		throw new System.NotImplementedException();
	}

	public bool HasWeaponItem(string id) {
		throw new System.NotImplementedException();
	}

	public CharacterItem GetItem(string id) {
		throw new System.NotImplementedException();
	}

	public List<CharacterItem> GetItems(string group) {
		throw new System.NotImplementedException();
	}

	public void DeleteItem(string id) {
		throw new System.NotImplementedException();
	}

	public void TakeDown(CharacterControl target) {
		throw new System.NotImplementedException();
	}

	public bool IsTakeDownPending() {
		throw new System.NotImplementedException();
	}

	public bool IsTakingDown(bool includePending) {
		throw new System.NotImplementedException();
	}

	public CharacterControl GetTakeDownTarget() {
		throw new System.NotImplementedException();
	}

	public bool CanTakeDown(CharacterControl target) {
		throw new System.NotImplementedException();
	}

	public void StopTakeDown() {
		throw new System.NotImplementedException();
	}

	public bool IsDragging(bool includePending) {
		throw new System.NotImplementedException();
	}

	public void StopDrag() {
		throw new System.NotImplementedException();
	}

	public ikHandle GetIkHandle(ikHandle.BodyPart bodyPart) {
		throw new System.NotImplementedException();
	}

	void OnWeaponHit(int damage) {
		throw new System.NotImplementedException();
	}
}
