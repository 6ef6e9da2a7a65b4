/*
 * Campaign-complete screen: shows the stored title of the last campaign and a fixed cash reward.
 * Claiming, by button or by Escape while the shop is closed, adds the cash, sets a flag asking the
 * missions screen to show campaigns, and loads the shop scene.
 */
using UnityEngine;
using UnityEngine.UI;
public class UiCampaignCompleteManager : MonoBehaviour
{

    public Text txtCampaign,txtCash;
    public int defaultCashReward = 50000;

    void Start()
    {
        txtCampaign.text = StorageUtil.GetValue("gp.last-campaign-title", string.Empty).ToUpper();
        txtCash.text = string.Empty + defaultCashReward;
    }


    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // Escape is ignored while the shop overlay is open; a UiShop must exist in the scene.
            if (!FindObjectOfType<UiShop>().IsShopOpen())
            {
                OnClaim();
            }
        }
    }

    public void OnClaim()
    {
        Economy.AddCash(defaultCashReward);
        StorageUtil.SetValueInt("missions.show-campaigns",1);
        FindObjectOfType<UiLoading>().LoadLevel("shop", false);
    }
}
