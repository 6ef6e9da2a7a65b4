/*
 * Holds the player's equipped items in memory: a pistol, an alternate weapon, a suit, goggles, up
 * to two gadgets, and a focused item that attribute bars read. Equip methods overwrite a slot,
 * unequip methods set it to null, and getters return whatever is stored.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Xml.Linq;
using UnityEngine;

public class LoadoutManager: MonoBehaviour {
    public VirtualGoodData _pistol;
    VirtualGoodData _altWeapon;
    VirtualGoodData _goggles;
    VirtualGoodData _suite;
    /// <summary>
    /// Gadgets are kept in equip order, so index 0 is the oldest and is the one evicted when the
    /// cap is reached.
    /// </summary>
    List<VirtualGoodData> _gadgets = new List<VirtualGoodData>();
    VirtualGoodData _focus;
    public string storageSlot = "slot-1";

    void Start() { }

    void Update() {
    }

    public void Save() {

    }

    public void Load()
    {

    }

    public void EquipPistol(VirtualGoodData item)
    {
        this._pistol = item;
    }

    public void UnequipPistol()
    {
        this._pistol = null;
    }

    public VirtualGoodData GetPistol()
    {
        return this._pistol;
    }

    public void EquipAltWeapon(VirtualGoodData item)
    {
        this._altWeapon = item;
    }

    public void UnequipAltWeapon()
    {
        this._altWeapon = null;
    }

    public VirtualGoodData GetAltWeapon()
    {
        return this._altWeapon;
    }

    public void EquipSuite(VirtualGoodData item)
    {
        this._suite = item;
    }

    public void UnequipSuite()
    {
        this._suite = null;
    }

    public VirtualGoodData GetSuite()
    {
        return this._suite;
    }

    public VirtualGoodData GetGoggles()
    {
        return this._goggles;
    }

    public int GetMaxGadgetCount()
    {
        return 2;
    }

    public bool HasGadget(VirtualGoodData virtualGood)
    {
        return this._gadgets.Contains(virtualGood);
    }

    /// <summary>
    /// Reports at most GetMaxGadgetCount(), even if the list holds more entries than that.
    /// </summary>
    public int GetGadgetCount()
    {
        if (this._gadgets.Count > this.GetMaxGadgetCount())
            return this.GetMaxGadgetCount();
        return this._gadgets.Count;
    }

    public VirtualGoodData GetGadget(int ndx)
    {
        return this._gadgets[ndx];
    }

    /// <summary>
    /// Returns the list object itself, so changes made by a caller change the loadout directly.
    /// </summary>
    public List<VirtualGoodData> GetGadgets()
    {
        return this._gadgets;
    }

    /// <summary>
    /// A gadget already equipped is ignored. When the list is full, the oldest is dropped first:
    /// with A and B equipped, equipping C removes A and leaves B, C.
    /// </summary>
    public void EquipGadget(VirtualGoodData gadget)
    {
        if (!this._gadgets.Contains(gadget))
        {
            if ((this._gadgets.Count + 1) > this.GetMaxGadgetCount())
                this._gadgets.Remove(this._gadgets[0]);

            this._gadgets.Add(gadget);
        }
    }

    public void UnequipGadget(VirtualGoodData gadget)
    {
        if (this._gadgets.Contains(gadget))
        {
            this._gadgets.Remove(gadget);
        }
    }

    /// <summary>
    /// The focus is separate from the equipment slots; it is the item that attribute bars show when
    /// they have no override.
    /// </summary>
    public void SetItemFocus(VirtualGoodData focus)
    {
        _focus = focus;
    }

    public VirtualGoodData GetItemFocus()
    {
        return _focus;
    }
}
