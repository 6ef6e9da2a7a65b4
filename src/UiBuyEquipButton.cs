/*
 * Drives one buy/equip/unequip button for a virtual good. The good is either a fixed item set in
 * the inspector or whatever item the loadout manager has in focus. Each frame, Update picks the
 * item and UpdateUI works out owned, equipped and XP-locked flags from its quantity and the
 * loadout, then sets the label, interactability and visibility. A click goes through
 * OnProcessClick to Unequip, Equip or Buy based on those flags, which were computed on the last
 * frame. Buying one unit equips it at once.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiBuyEquipButton : MonoBehaviour
{
    /// <summary>
    /// Found in OnEnable if not already set; Update reads focus from it whenever virtualGood is
    /// unset, so a LoadoutManager must exist in the scene in that case.
    /// </summary>
    private LoadoutManager _loadout;
    /// <summary>
    /// When assigned, this item always wins over the loadout's focused item.
    /// </summary>
    public VirtualGoodData virtualGood;
    public Text txtButtonLabel;
    public GameObject rootActiveWhenOwned;

    private VirtualGoodData _selected;
    private bool _owned;
    private bool _equiped;
    private bool _locked;

    private void OnEnable()
    {
        if (!_loadout) { _loadout = FindObjectOfType<LoadoutManager>(); }
        // Flags are cleared before the first redraw; UpdateUI recomputes them only when an item is
        // already selected.
        _owned = false;
        _equiped = false;
        _locked = false;
        UpdateUI();
    }

    void Update()
    {
        // The focused item may be null, in which case UpdateUI leaves the button as it was.
        if (virtualGood) _selected = virtualGood;
        else _selected = _loadout.GetItemFocus();
        UpdateUI();
    }

    private void UpdateUI()
    {
        if (_selected)
        {
            // Owned means quantity above zero; an unowned item is never equipped, and only unowned
            // items can be XP-locked.
            if (_selected.GetQuantity() > 0)
            {
                _owned = true;
                _equiped = CheckEquiped();
                _locked = false;
            }
            else
            {
                _owned = false;
                _equiped = false;
                _locked = _selected.IsXpLocked();
            }
            if (rootActiveWhenOwned)
            {
                rootActiveWhenOwned.SetActive(_owned);
            }
            // The button is shown again on every pass, so a hidden state left by an Upgrade item
            // does not stick after the selection changes.
            HideButton(false);

            if (_owned)
            {
                // CheckEquiped reports owned upgrades as equipped, so the UNEQUIP label set below
                // stays hidden for them.
                if (_selected.itemType == VirtualGoodData.VirtualGoodType.Upgrade)
                {
                    //its done equiping external from itself
                    HideButton(true);
                }

                if (_equiped)
                {
                    // The Button component is expected on the label's parent object.
                    txtButtonLabel.transform.parent.GetComponent<Button>().interactable = true;
                    txtButtonLabel.text = "UNEQUIP";
                }
                else
                {
                    txtButtonLabel.transform.parent.GetComponent<Button>().interactable = true;
                    txtButtonLabel.text = "EQUIP";
                }

            }
            else if (_locked)
            {
                txtButtonLabel.transform.parent.GetComponent<Button>().interactable = false;
                // A locked item shows its XP requirement and cannot be clicked.
                txtButtonLabel.text = "REQUIRES XP: " + _selected.required_xp;
            }
            else
            {
                txtButtonLabel.transform.parent.GetComponent<Button>().interactable = true;
                txtButtonLabel.text = "BUY";
            }
        }
    }

    private void HideButton(bool hide)
    {
        txtButtonLabel.gameObject.SetActive(!hide);
        // Only the label and this object's Image are toggled; the Button component itself stays as
        // it is.
        GetComponent<Image>().enabled = !hide;
    }

    public void OnProcessClick()
    {
        if (!_selected) return;

        if (_owned)
        {
            if (_equiped) Unequip();
            else Equip();
        }
        else
        {
            if (_locked) return;
            else Buy();
        }
        // Redraw right away so the label shows the new ownership or equip state without waiting
        // for the next Update.
        UpdateUI();
    }

    private void Buy()
    {
        // Buys one unit and equips it. If the item cannot be bought, the shop opens on the Cash
        // tab when priceC1 is positive, otherwise on Diamonds; for example, priceC1 0 and priceC2
        // 20 opens Diamonds.
        if (_selected.CanBuy(1))
        {
            _selected.Buy(1);
            Equip();
        }
        else
        {
            UiShop shop = FindObjectOfType<UiShop>();
            if(shop)
            {
                shop.OpenShopUi(_selected.priceC1 > 0 ? UiShop.ShopUiTab.Cash : UiShop.ShopUiTab.Diamonds);
            }
        }
    }

    private void Equip()
    {
        // Types not listed here, such as Upgrade, pass through without changing the loadout.
        switch (_selected.itemType)
        {
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                _loadout.EquipPistol(_selected);
                break;
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                _loadout.EquipAltWeapon(_selected);
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                _loadout.EquipSuite(_selected);
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                _loadout.EquipGadget(_selected);
                break;
        }
    }

    private void Unequip()
    {
        switch (_selected.itemType)
        {
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                _loadout.UnequipPistol();
                break;
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                _loadout.UnequipAltWeapon();
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                _loadout.UnequipSuite();
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                // Unlike the single-slot types, gadgets are tracked by membership (HasGadget
                // below), so the specific item is passed to remove.
                _loadout.UnequipGadget(_selected);
                break;
        }
    }

    /// <summary>
    /// Compares the item with the matching loadout slot for its type; any type not listed returns
    /// false.
    /// </summary>
    private bool CheckEquiped()
    {
        bool val = false;
        switch (_selected.itemType)
        {
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                val = _loadout.GetPistol() == _selected;
                break;
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                val = _loadout.GetAltWeapon() == _selected ;
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                val = _loadout.GetSuite() == _selected ;
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                val = _loadout.HasGadget(_selected) ;
                break;
            case VirtualGoodData.VirtualGoodType.Upgrade:
                val = true;
                break;
        }
        return val;
    }
}
