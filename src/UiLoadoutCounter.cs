/*
 * Each frame writes how many items of the chosen loadout type are equipped against that slot's
 * capacity, reading the LoadoutManager found in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiLoadoutCounter : MonoBehaviour
{
    public Text txtLabel; // "1/3"

    public VirtualGoodData.VirtualGoodType type = VirtualGoodData.VirtualGoodType.Upgrade;

    private LoadoutManager _loadout;

    void Awake()
    {
        _loadout = FindObjectOfType<LoadoutManager>();
    }

    void Update()
    {
        // Single-slot types show 0/1 or 1/1; the default Upgrade type has no case, so its label
        // keeps its current text.
        switch (type) {
            case VirtualGoodData.VirtualGoodType.AltWeapon:
                txtLabel.text = ((_loadout.GetAltWeapon() == null) ? "0" : "1") + "/1";
                break;
            case VirtualGoodData.VirtualGoodType.PrimaryPistol:
                txtLabel.text = ((_loadout.GetPistol() == null) ? "0" : "1") + "/1";
                break;
            case VirtualGoodData.VirtualGoodType.Gadget:
                txtLabel.text = _loadout.GetGadgetCount() + "/" + _loadout.GetMaxGadgetCount();
                break;
            case VirtualGoodData.VirtualGoodType.Suite:
                txtLabel.text = ((_loadout.GetSuite() == null) ? "0" : "1") + "/1";
                break;
        }
    }
}
