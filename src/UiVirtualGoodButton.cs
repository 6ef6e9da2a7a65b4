/*
 * Drives one list entry for a single virtual good. Each frame it redraws the name, the equip
 * button's sprite and interactivity, and the highlight color. It also keeps a per-item
 * "selected.<name>" storage flag in step with what LoadoutManager reports as equipped. Clicks go
 * through LoadoutManager: viewing sets the focused item and opens the item blade, and the equip
 * toggle calls the type-specific equip or unequip method. The stored flag is read once, on first
 * enable, to re-equip items that were equipped in an earlier session.
 */
using System;
using CoreX;
using DG.Tweening;
using Lexic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiVirtualGoodButton : MonoBehaviour
{
    public VirtualGoodData virtualGood;
    public UiBlade itemUiBlade;
    public Color colorSelected;
    public Sprite imgLocked;
    public Sprite imgEquiped;
    public Sprite imgUnequiped;

    public Text txtItemName;
    public Button buttonEquip;

    /// <summary>
    /// Found once on first enable. While it is null, the one-time restore in OnEnable has not run
    /// yet.
    /// </summary>
    private LoadoutManager _loadout;
    /// <summary>
    /// Always set to virtualGood. Equip, Unequip and CheckEquiped switch on this field, so it must
    /// be set before any of them runs.
    /// </summary>
    private VirtualGoodData _selected;
    private Color colorNormal;

    private void Awake()
    {
        // Captured before any highlight is applied, so UpdateUI can restore the unselected color.
        colorNormal = GetComponent<Image>().color;
    }

    void OnEnable()
    {
        // Unity's null check on the component; it is true only until the first successful find, so
        // re-enabling the button does not re-equip.
        if (!_loadout)
        {
            _loadout = FindObjectOfType<LoadoutManager>();

            _selected = virtualGood;

            // Restores an equip saved earlier: flag value 1 means equipped, and the default 0
            // covers items never saved.
            if (StorageUtil.GetValueInt("selected." + virtualGood.name, 0) == 1)
            {
                Equip();
            }
        }
    }

    void Update()
    {
        UpdateUI();
    }

    void UpdateUI()
    {
        txtItemName.text = virtualGood.itemName.ToUpper();

        // Ownership is the stored quantity; only owned items can be toggled.
        if (virtualGood.GetQuantity() > 0)
        {
            //owned

            _selected = virtualGood;

            if (CheckEquiped())
            {
                // Writes only when the stored flag differs, so this per-frame call does not
                // rewrite storage on every frame.
                if (StorageUtil.GetValueInt("selected." + virtualGood.name, 0) == 0)
                {
                    StorageUtil.SetValueInt("selected." + virtualGood.name, 1);
                }

                buttonEquip.interactable = true;
                buttonEquip.GetComponent<Image>().sprite = imgEquiped;
            }
            else
            {
                if (StorageUtil.GetValueInt("selected." + virtualGood.name, 0) == 1)
                {
                    StorageUtil.SetValueInt("selected." + virtualGood.name, 0);
                }

                buttonEquip.interactable = true;
                buttonEquip.GetComponent<Image>().sprite = imgUnequiped;
            }
        }
        else
        {
            // Unowned items are never interactable; XP-locked ones show the lock sprite instead of
            // the unequipped one.
            if (virtualGood.IsXpLocked())
            {
                buttonEquip.interactable = false;
                buttonEquip.GetComponent<Image>().sprite = imgLocked;
                buttonEquip.GetComponent<Image>().color = Color.white;
            }
            else
            {
                buttonEquip.GetComponent<Image>().sprite = imgUnequiped;

                buttonEquip.interactable = false;
            }
        }

        // The highlight follows LoadoutManager's focused item, so focusing another entry removes
        // this one's highlight on its next frame.
        if (virtualGood == _loadout.GetItemFocus())
        {
            //selected
            GetComponent<Image>().color = colorSelected;
        }
        else
        {
            //not selected
            GetComponent<Image>().color = colorNormal;
        }
    }

    public void OnClickView()
    {
        _loadout.SetItemFocus(virtualGood);

        itemUiBlade.ShowBlade(true);
    }

    public void OnClickEquipToggle()
    {
        // Unowned items skip the toggle but are still focused and still open the blade.
        if (virtualGood.GetQuantity() > 0)
        {
            if (CheckEquiped())
            {
                Unequip();
            }
            else
            {
                Equip();
            }
        }

        OnClickView();
    }

    void Equip()
    {
        // Each branch sets the stored flag to 1 after equipping. Goggles and Upgrade have no case,
        // so equipping them changes nothing.
        switch (_selected.itemType)
        {
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                _loadout.EquipPistol(_selected);

                StorageUtil.SetValueInt("selected." + _selected.name, 1);
                break;
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                _loadout.EquipAltWeapon(_selected);
                StorageUtil.SetValueInt("selected." + _selected.name, 1);
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                _loadout.EquipSuite(_selected);
                StorageUtil.SetValueInt("selected." + _selected.name, 1);
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                _loadout.EquipGadget(_selected);
                StorageUtil.SetValueInt("selected." + _selected.name, 1);
                break;
        }
    }

    void Unequip()
    {
        switch (_selected.itemType)
        {
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                _loadout.UnequipPistol();
                StorageUtil.SetValueInt("selected." + _selected.name, 0);
                break;
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                _loadout.UnequipAltWeapon();
                StorageUtil.SetValueInt("selected." + _selected.name, 0);
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                _loadout.UnequipSuite();
                StorageUtil.SetValueInt("selected." + _selected.name, 0);
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                // Gadgets are unequipped by item, matching CheckEquiped's membership test through
                // HasGadget; the single-slot types just clear their slot.
                _loadout.UnequipGadget(_selected);
                StorageUtil.SetValueInt("selected." + _selected.name, 0);
                break;
        }
    }

    bool CheckEquiped()
    {
        bool equipped = false;
        // Single-slot types compare the slot's item with this one. Upgrade always counts as
        // equipped, and Goggles keeps the default false.
        switch (_selected.itemType)
        {
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                equipped = (_loadout.GetPistol() == _selected);
                break;
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                equipped = (_loadout.GetAltWeapon() == _selected);
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                equipped = (_loadout.GetSuite() == _selected);
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                equipped = _loadout.HasGadget(_selected);
                break;
            case VirtualGoodData.VirtualGoodType.Upgrade:
                equipped = true;
                break;
        }

        return equipped;
    }
}
