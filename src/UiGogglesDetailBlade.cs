/*
 * Detail blade for the goggles item in loadout focus. It shows name and description every frame,
 * plus the price and currency icon while the item is unowned. Focus is read on enable and in
 * OnRefresh, so the blade redraws the same item in between.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGogglesDetailBlade : UiBlade 
{
    private LoadoutManager _loadout;
    private VirtualGoodData _selected;
    private Economy _eco;

    public Text txtUpgradeName;
    public Text txtDescription;
    public Image imgCash;
    public Text txtPrice;

    private void OnEnable()
    {
        if (!_loadout) { _loadout = FindObjectOfType<LoadoutManager>(); }
        if (!_eco) { _eco = FindObjectOfType<Economy>(); }
        _selected = _loadout.GetItemFocus();
        UpdateUI();
    }

    private void OnDisable()
    {
    }

    protected override void OnRefresh()
    {
        base.OnRefresh();
        // Re-reads the focus so the blade follows a new selection after a refresh.
        _selected = _loadout.GetItemFocus();
    }

    private void Update()
    {
        UpdateUI();
    }


    private int GetUpgradesFitted()
    {
        int n = 0;
        foreach (var vg in _selected.upgrades)
        {
            if (vg.GetQuantity() > 0)
            {
                n++;
            }
        }
        return n;
    }

    private void UpdateUI()
    {
        if (_selected)
        {
            txtUpgradeName.text = _selected.itemName.ToUpper();
            txtDescription.text = _selected.description;
            // Owned items show no price at all.
            if (_selected.GetQuantity() > 0)
            {
                imgCash.gameObject.SetActive(false);
                txtPrice.gameObject.SetActive(false);
            }
            else
            {
                imgCash.gameObject.SetActive(true);
                txtPrice.gameObject.SetActive(true);

                // Cash takes precedence over diamonds; with both prices at 0, the last shown price
                // and icon remain.
                if (_selected.priceC1 > 0)
                {
                    txtPrice.text = string.Empty + _selected.priceC1;
                    imgCash.sprite = _eco.spriteCash;
                    imgCash.color = _eco.colorCash;
                }
                else if (_selected.priceC2 > 0)
                {
                    imgCash.sprite = _eco.spriteDiamonds;
                    imgCash.color = _eco.colorDiamonds;
                    txtPrice.text = string.Empty + _selected.priceC2;
                }
            }
        }
    }
}
