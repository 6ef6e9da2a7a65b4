/*
 * Builds a vertical list of upgrade buttons for the focused weapon each time the panel is enabled.
 * It clones a template once per upgrade, gives each clone its VirtualGoodData, then hides the
 * template.
 */
using System.Collections.Generic;
using UnityEngine;

public class UiWeaponUpgradesBlade : UiBlade
{
    public GameObject upgradeItemTemplate;

    private LoadoutManager _loadout;
    private VirtualGoodData _selected;

    /// <summary>
    /// Clones from the last fill; they are destroyed before the next fill so repeated enables do
    /// not stack lists.
    /// </summary>
    private List<GameObject> listItems = new List<GameObject>();

    void OnEnable()
    {
        if (!_loadout)
        {
            _loadout = FindObjectOfType<LoadoutManager>();
        }

        _selected = _loadout.GetItemFocus();

        FillUiList();
    }

    void FillUiList()
    {
        foreach (var item in listItems)
        {
            Destroy(item);
        }

        listItems.Clear();

        if (_selected)
        {
            // The template is hidden only after a non-null upgrades array is processed.
            if (_selected.upgrades != null)
            {
                int upgradeCount = _selected.upgrades.Length;

                for (int i = 0; i < upgradeCount; i++)
                {
                    var newDesc = Instantiate<GameObject>(upgradeItemTemplate);
                    newDesc.GetComponent<RectTransform>().SetParent(upgradeItemTemplate.GetComponent<RectTransform>().parent, false);
                    // Each clone steps down by the template's height plus 6, scaled by the canvas.
                    // With height 40 and scale 1, the clone at i = 2 sits 92 units below the
                    // template, and the first clone sits on it.
                    newDesc.transform.position = upgradeItemTemplate.transform.position - new Vector3(0,
                                                     (upgradeItemTemplate.GetComponent<RectTransform>().rect.height + 6) *
                                                     FindObjectOfType<Canvas>().scaleFactor * i, 0);
                    newDesc.transform.localScale = upgradeItemTemplate.transform.localScale;
                    newDesc.name = _selected.upgrades[i].itemName;
                    var ugBtn = newDesc.GetComponent<UiUpgradeButton>();
                    ugBtn.virtualGood = _selected.upgrades[i];
                    newDesc.SetActive(true);

                    listItems.Add(newDesc);
                }

                upgradeItemTemplate.SetActive(false);
            }
        }
    }

    void Update()
    {


    }
}
