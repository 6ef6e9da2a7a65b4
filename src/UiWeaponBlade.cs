/*
 * Fills a detail panel for the weapon currently focused in LoadoutManager and refreshes it every
 * frame. Owned weapons show effective stats, which include owned upgrades, plus a count of
 * upgrades fitted. Unowned weapons show base stats, the number of available upgrades, and a price
 * with the matching currency icon taken from Economy.
 */
using System;
using CoreX;
using Lexic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UiWeaponBlade : UiBlade
{
    public Text txtWeaponName;
    public Text txtMagSize;
    public Text txtMagCount;
    public Text txtSilenced;

    public Image imgCash;
    public Text txtPrice;
    public Text txtUpgradesButton;
    public Text txtUpgradesNotPurchased;

    private LoadoutManager _loadout;
    private VirtualGoodData _selected;
    private Economy _eco;

    void OnEnable()
    {
        if (!_loadout)
        {
            _loadout = FindObjectOfType<LoadoutManager>();
        }

        if (!_eco)
        {
            _eco = FindObjectOfType<Economy>();
        }

        // Re-read on each enable and in OnRefresh, so the panel follows focus changes.
        _selected = _loadout.GetItemFocus();

        UpdateUI();
    }

    private void OnDisable()
    {
        
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();

        _selected = _loadout.GetItemFocus();
    }

    void Update()
    {
        UpdateUI();
    }

    /// <summary>
    /// Counts upgrades whose stored quantity is above zero; with 2 of 3 owned, the button reads
    /// UPGRADES 2/3.
    /// </summary>
    int GetUpgradesFitted()
    {
        int num = 0;
        foreach (VirtualGoodData upgrade in _selected.upgrades)
        {
            if (upgrade.GetQuantity() > 0)
            {
                num++;
            }
        }

        return num;
    }

    void UpdateUI()
    {
        // Unity's null check; with no focused item, the labels keep their previous contents.
        if (_selected)
        {
            txtWeaponName.text = _selected.itemName.ToUpper();

            if (_selected.GetQuantity() > 0)
            {
                txtMagSize.text = "MAG SIZE: " + _selected.GetEffectiveMagSize();
                // Shows count, size and total rounds; with 3 mags of 12 the text reads MAGS: 3
                // (3x12 = 36).
                txtMagCount.text = "MAGS: " + _selected.GetEffectiveMagCount() + " (" + _selected.GetEffectiveMagCount() + "x" + _selected.GetEffectiveMagSize() +
                                   " = " +
                                   (_selected.GetEffectiveMagCount() * _selected.GetEffectiveMagSize()) + ")";
                txtSilenced.text = "SILENCED: " + (_selected.IsEffectivelySilenced() ? "YES" : "NO");

                txtUpgradesButton.text = "UPGRADES " + GetUpgradesFitted() + "/" + _selected.upgrades.Length;

                // Price widgets matter only for unowned weapons, so they are hidden here and shown
                // in the other branch.
                imgCash.gameObject.SetActive(false);
                txtPrice.gameObject.SetActive(false);
                txtUpgradesNotPurchased.gameObject.SetActive(false);
            }
            else
            {
                txtMagSize.text = "MAG SIZE: " + _selected.magSize;
                txtMagCount.text = "MAGS: " + _selected.magCount + " (" + _selected.magCount + "x" + _selected.magSize + " = " +
                                   (_selected.magCount * _selected.magSize) + ")";
                txtSilenced.text = "SILENCED: " + (_selected.silenced ? "YES" : "NO");

                imgCash.gameObject.SetActive(true);
                txtPrice.gameObject.SetActive(true);
                txtUpgradesNotPurchased.gameObject.SetActive(true);



                txtUpgradesNotPurchased.text = "AVAILABLE UPGRADES: " + _selected.upgrades.Length;

                // The cash price wins when it is set; the diamond price is shown only when priceC1
                // is zero or below.
                if (_selected.priceC1 > 0)
                {
                    txtPrice.text = "" + _selected.priceC1;
                    imgCash.sprite = _eco.spriteCash;
                    imgCash.color = _eco.colorCash;
                }
                else if (_selected.priceC2 > 0)
                {
                    imgCash.sprite = _eco.spriteDiamonds;
                    imgCash.color = _eco.colorDiamonds;

                    txtPrice.text = "" + _selected.priceC2;
                }
            }
        }
    }
}
