/*
 * Daily delivery panel. Each frame it either counts down to the next delivery or, when one is
 * ready, shows a claim button and spins the 3D box. Claiming marks the delivery claimed, adds
 * cashAmount and shows the reward overlay for two seconds. The panel hides itself and the box
 * whenever any UiBlade exists in the scene.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class UiDailyDelivery : MonoBehaviour
{
    public GameObject box3d;
    public Text txtTime,txtTitle,txtAmount;
    public Button butClaim;
    public GameObject rootShowReward;

    public int cashAmount = 25000;

	void Start()
    {
        rootShowReward.SetActive(false);
	}
	
	void Update()
    {
        // Any UiBlade counts. Hide deactivates this object, so Update stops running until
        // something re-enables it.
        UiBlade blade = FindObjectOfType<UiBlade>();
        if (blade)
        {
            Hide();
            return;
        }

        if (Economy.HasDeliveryReady())
        {
            txtTime.gameObject.SetActive(false);
            butClaim.gameObject.SetActive(true);
            txtTitle.text = "DELIVERY ARRIVED!";
            // Turns -20 degrees per second around Y, independent of frame rate.
            box3d.transform.Rotate(0, -20 * Time.deltaTime, 0);
        }
        else
        {
            txtTime.gameObject.SetActive(true);
            butClaim.gameObject.SetActive(false);

            string time = Economy.GetDeliveryRamainingString();

            txtTitle.text = "DAILY DELIVERY";
            txtTime.text = "TIME TO DELIVERY:\n" + time;
        }
    }

    public void ClaimDelivery()
    {
        txtAmount.text = string.Empty + cashAmount;
        StartCoroutine(RewardDelivery());
    }

    private void Hide()
    {
        box3d.SetActive(false);
        gameObject.SetActive(false);
    }

    private IEnumerator RewardDelivery()
    {
        rootShowReward.SetActive(true);
        // The claim and the cash are applied at once; only the overlay waits the two seconds.
        Economy.ClaimDelivery();
        Economy.AddCash(cashAmount);
        yield return new WaitForSeconds(2f);

        rootShowReward.SetActive(false);
    }
}
