/*
 * Shows one campaign's title, lock state and progress on a button each time it is enabled. On
 * click, it hands the campaign to the missions manager, which closes the selector and refreshes.
 * An in-progress campaign shows its mission position and blinks its select label through a
 * coroutine.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiCampaignButton : MonoBehaviour
{
    public Text txtTitle;
    public Text txtProgress,txtSelect;
    public Image bgImageSelect;
    public GameObject lockImage, completedImage;
    public CampaignInfo campaignInfo;

    private void OnEnable()
    {
        txtTitle.text = campaignInfo.title;
        
        lockImage.SetActive(campaignInfo.IsLocked());
        completedImage.SetActive(!campaignInfo.IsLocked());
        // Locked campaigns get a gray background; otherwise the existing color is kept.
        bgImageSelect.color = campaignInfo.IsLocked() ? Color.gray :  bgImageSelect.color;

        if (campaignInfo.IsInProgress())
        {
            completedImage.SetActive(false);
            lockImage.SetActive(false);

            // The mission index is zero-based; for example, current mission 2 of 5 reads "3/5".
            txtProgress.text = string.Empty + (campaignInfo.GetCurrentMission() + 1) + "/" + campaignInfo.GetMissionCount();
            // CONTINUE is set only when mission 0 of this campaign is completed; otherwise the
            // label keeps its existing text.
            if (GameProgress.IsCompleted(campaignInfo.GetCampaignIndex(), 0))
            {
                txtSelect.text = "CONTINUE";
            }
            // Unity stops coroutines when the object is deactivated, and this OnEnable starts the
            // blink again.
            StartCoroutine("Highlight");
        }
        else
        {
            if (campaignInfo.IsLocked())
            {
                txtSelect.text = "LOCKED";
            }
            else
            {
                txtSelect.text = "SELECT";
            }
            txtProgress.gameObject.SetActive(false);
        }
        GetComponent<Button>().interactable = !campaignInfo.IsLocked();
    }

    IEnumerator Highlight()
    {
        while(true)
        {
            
            // Toggled every half second, so the label is visible for 0.5 s and hidden for 0.5 s.
            txtSelect.gameObject.SetActive(!txtSelect.gameObject.activeSelf);
            yield return new WaitForSeconds(0.5f);
        }
    }

    public void OnClickButton()
    {
        UiMissionsManager mgr = FindObjectOfType<UiMissionsManager>();
        mgr.selectedCampaign = campaignInfo;
        // Clears the mission choice so no mission from another campaign stays selected.
        mgr.selectedMission = null;
        mgr.CloseCampaignSelector();
        mgr.Refresh();
    }
}
