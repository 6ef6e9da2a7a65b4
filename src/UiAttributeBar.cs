/*
 * Draws one attribute of an item as a row of segment objects that light up one by one. Each frame
 * it takes the item from vgOverride or, when that is null, from the loadout's focus. A change of
 * item clears the row, and when the target value differs from the lit count, a coroutine fills
 * segments toward it. GetTargetValue picks the label and value by attribute type, resolving
 * Automatic to the first positive stat.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

public class UiAttributeBar : MonoBehaviour {
	public enum AttributeType {
		Automatic = 0,
		Armor = 1,
		StealthSpeed = 2,
		Power = 3,
		Accuracy = 4,
		Range = 5,
		FireRate = 6,
		ReloadTime = 7
	}
	/// <summary>
	/// Automatic is replaced by a concrete type the first time a value is computed, so later items
	/// show that same attribute.
	/// </summary>
	public AttributeType type = AttributeType.Automatic;
    public Text txtLabel;

    public GameObject[] attribsUI;
    float _activeUnit = 0;
    float _targetUnit = 0;

    VirtualGoodData _selected = null;
    public VirtualGoodData vgOverride = null;
    LoadoutManager _loadout;
    bool _inAnimation = false;
    /// <summary>
    /// Set on an item change so the refill runs in batches per frame instead of one segment every
    /// 0.02 seconds.
    /// </summary>
    bool _isSwitchAnim = false;

    void Awake() {
        // Needs a LoadoutManager in the scene, because Update reads its focus every frame.
        _loadout = FindObjectOfType<LoadoutManager>();
        Clear();
    }

    public void Clear() {
        foreach (var e in attribsUI) {
            e.SetActive(false);
        }
        _activeUnit = 0;
    }

	// Update is called once per frame
	void Update () {
        VirtualGoodData curSel = vgOverride == null ? _loadout.GetItemFocus() : vgOverride;

        // This is a reference comparison: selecting a different item, or clearing the selection,
        // hides every segment before the new value animates in.
        if (curSel != _selected) {
            Clear();
            _isSwitchAnim = true;
        }
        _selected = curSel;

        if (_selected) {

            // The target is recomputed every frame, so a stat change on the same item also starts
            // a fill.
            _targetUnit = GetTargetValue();

            if (_targetUnit != _activeUnit && !_inAnimation) {
                _inAnimation = true;
                StartCoroutine(AnimateBar());
            }
        }
	}

    IEnumerator AnimateBar() {
        int batchCount = 0;
        for (float i = _activeUnit; i < _targetUnit; i += VirtualGoodData.attributeUnit) {
            Debug.Log("i="+i);
            // The segment index is the lit count divided by attributeUnit; an index past the end
            // of attribsUI is skipped rather than lit.
            int unit = (int)(_activeUnit/ VirtualGoodData.attributeUnit);

            if (unit < attribsUI.Length)
                attribsUI[unit].SetActive(true);

            _activeUnit++;

            // In switch mode the loop waits one frame after every five segments: batchCount climbs
            // from 0 to 4 over four steps, and the fifth step yields and resets it.
            if (_isSwitchAnim) {
                if (batchCount == 4) {
                    yield return new WaitForEndOfFrame();
                    batchCount = 0;
                }
                else {
                    batchCount++;
                }
            }
            else {
                yield return new WaitForSeconds(0.02f);
            }
        }
        _inAnimation = false;
        _isSwitchAnim = false;
    }

    void SetLabel(string s) {
        if ( txtLabel )
            txtLabel.text = s;
    }

    /// <summary>
    /// Besides returning the value, this sets the label text.
    /// </summary>
    float GetTargetValue() {
        switch (type) {

            // Stats are checked in a fixed order (accuracy, armor, fire rate, power, range, reload
            // time, stealth speed), and the code recurses once into the matching case; an item
            // with no positive stat shows its description and yields 0.
            case AttributeType.Automatic:
                if (_selected.accuracy > 0) {
                    type = AttributeType.Accuracy;
                    return GetTargetValue();
                }
                else if (_selected.armor > 0) {
                    type = AttributeType.Armor;
                    return GetTargetValue();
                }
                else if (_selected.fireRate > 0) {
                    type = AttributeType.FireRate;
                    return GetTargetValue();
                }
				else if (_selected.power > 0) {
					type = AttributeType.Power;
					return GetTargetValue();
				}
                else if (_selected.range > 0) {
                    type = AttributeType.Range;
                    return GetTargetValue();
                }
                else if (_selected.reloadTime > 0) {
                    type = AttributeType.ReloadTime;
                    return GetTargetValue();
                }
                else if (_selected.stealthSpeed > 0) {
                    type = AttributeType.StealthSpeed;
                    return GetTargetValue();
                }
                else {
                    SetLabel(_selected.description);
                }
                break;

			case AttributeType.Power:
                SetLabel("POWER");
                // With a positive quantity the effective value is shown, otherwise the base stat;
                // the same rule holds for every attribute below.
                if (_selected.GetQuantity()>0)
                    return _selected.GetEffectivePower();
                else
                    return _selected.power;

			case AttributeType.Armor:
                SetLabel("ARMOR");
                if (_selected.GetQuantity()>0)
                    return _selected.GetEffectiveArmor();
                else
                    return _selected.armor;

            case AttributeType.Accuracy:
                SetLabel("ACCURACY");
                if (_selected.GetQuantity()>0) 
                    return _selected.GetEffectiveAccuracy();
                else
                    return _selected.accuracy;

            case AttributeType.FireRate:
                SetLabel("FIRE RATE");
                if (_selected.GetQuantity()>0) 
                    return _selected.GetEffectiveFireRate();
                else 
                    return _selected.fireRate;

            case AttributeType.Range:
                SetLabel("RANGE");
                if (_selected.GetQuantity()>0) 
                    return _selected.GetEffectiveRange();
                else 
                    return _selected.range;

            case AttributeType.ReloadTime:
                SetLabel("RELOAD SPEED");
			if (_selected.GetQuantity()>0) 
                    return _selected.GetEffectiveReloadTime();
                else
                    return _selected.reloadTime;

            case AttributeType.StealthSpeed:
                SetLabel("STEALTH-SPEED");
			if (_selected.GetQuantity()>0) 
                    return _selected.GetEffectiveStealthSpeed();
                else 
                    return _selected.stealthSpeed;
        }
		return 0.0f;
    }
}
