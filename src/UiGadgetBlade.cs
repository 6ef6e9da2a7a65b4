/*
 * Detail blade for the gadget in loadout focus. It shows the name and description. When owned, it
 * shows an upgrades button with the fitted count; when not owned, it shows the price and how many
 * upgrades exist. Focus is read only on enable and in OnRefresh, so Update keeps redrawing the
 * same item until one of those runs again.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGadgetBlade : UiBlade
{
    private LoadoutManager _loadout;
    private VirtualGoodData _selected;
    /// <summary>
    /// Supplies the currency sprites and colors used for the price icon.
    /// </summary>
    private Economy _eco;

    public Text txtGadgetName;
    public Text txtDescription;
    public Image imgCash;
    public Text txtPrice;
    public Text txtUpgradesButton;
    public Text txtUpgradesNotPurchased;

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
        _selected = _loadout.GetItemFocus();
    }

    private void Update()
    {
        UpdateUI();
    }

    /// <summary>
    /// Counts upgrades with quantity above zero; for example, 2 of 3 bought shows "UPGRADES 2/3".
    /// </summary>
    private int GetUpgradesFitted()
    {
        int n = 0;
        foreach (var vg in _selected.upgrades)
        {
            if(vg.GetQuantity() > 0)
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
            txtGadgetName.text = _selected.itemName.ToUpper();
            txtDescription.text = _selected.description;
            if (_selected.GetQuantity() > 0)
            {
                if(_selected.upgrades.Length == 0)
                {
                    // An owned gadget with no upgrades hides the whole upgrades button, meaning
                    // the label's parent.
                    txtUpgradesButton.transform.parent.gameObject.SetActive(false);
                }
                else
                {
                    txtUpgradesButton.transform.parent.gameObject.SetActive(true);
                    txtUpgradesButton.text = "UPGRADES " + GetUpgradesFitted() + "/" + _selected.upgrades.Length;
                }
                imgCash.gameObject.SetActive(false);
                txtPrice.gameObject.SetActive(false);
                txtUpgradesNotPurchased.gameObject.SetActive(false);
            }
            else
            {
                imgCash.gameObject.SetActive(true);
                txtPrice.gameObject.SetActive(true);
                txtUpgradesNotPurchased.gameObject.SetActive(true);
                txtUpgradesNotPurchased.text = "AVAILABLE UPGRADES: " + _selected.upgrades.Length;

                // Cash takes precedence over diamonds; if both prices are 0, the price text and
                // icon keep their previous values.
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
