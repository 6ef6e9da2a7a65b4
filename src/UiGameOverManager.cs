/*
 * Game-over screen: shows the stored campaign and mission titles, offers a retry through
 * GameProgress, and loads the main menu or shop scene by name. Escape goes to the main menu unless
 * the shop is open.
 */
using UnityEngine;
using UnityEngine.UI;

public class UiGameOverManager : MonoBehaviour
{
    public Text txtCampaign, txtMission;

    void Start()
    {
        txtCampaign.text = StorageUtil.GetValue("gp.last-campaign-title", string.Empty).ToUpper();
        txtMission.text = StorageUtil.GetValue("gp.last-mission-title", string.Empty).ToUpper();
    }

    void Update()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            // A UiShop must exist in the scene for this check.
            if (!FindObjectOfType<UiShop>().IsShopOpen())
            {
                GotoMainMenu();
            }
        }
    }

    public void RetryMission()
    {
        GameProgress.RestartMission();

    }

    public void StartWalkthrough()
    {
    }

    /// <summary>
    /// Loads the scene by name directly, without the UiLoading screen.
    /// </summary>
    public void GotoMainMenu()
    {
        Application.LoadLevel("main");
    }

    public void GotoLoadout()
    {
        Application.LoadLevel("shop");
    }

}
