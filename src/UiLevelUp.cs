/*
 * Shows the level-up panel with a staged reveal of the reward for the reached level, and reports
 * through IsUiActive whether it is open. On claim it hides itself, restores the top back button,
 * and grants cash, diamonds and, once a campaign is unlocked, lives up to the maximum.
 */
using UnityEngine;
using System.Collections;

public class UiLevelUp : MonoBehaviour {
    public AudioClip levelUpAudio;
    public GameObject rootUI;
    public GameObject backButtonTopBar;

    public GameObject rewardRoot;
    public GameObject claim;

    public RectTransform rootRewards;

	private bool _wasBackActive = false;

    public int defaultCashReward = 10000;
    public int defaultDiamondReward = 50;

	// Use this for initialization
	void Start () {
        rootUI.SetActive(false);
        rewardRoot.SetActive(false);
        claim.SetActive(false);
	}

    void Update() {
        if (Input.GetKeyUp(KeyCode.Escape) && !FindObjectOfType<UiShop>().IsShopOpen() && rootUI.activeSelf && claim.activeSelf) {
            OnClaim();
        }
    }

    public bool IsUiActive() {
        return rootUI.activeSelf;
    }

    IEnumerator Appear() {
        FindObjectOfType<AudioSource>().PlayOneShot(levelUpAudio);
        yield return new WaitForSeconds(0.5f);
        rewardRoot.SetActive(true);
        yield return new WaitForSeconds(0.2f);
        claim.SetActive(true);
        yield return new WaitForEndOfFrame();
    }

    void ActiveRewardForXP() {
	    // Level 3 gives index 2, so only the third reward child is shown; a level past the child
	    // count shows none.
	    int last_level = Economy.GetXpLevel() - 1;
	    Debug.Log("XPL = " + last_level);
	    for (int i = 0; i < rootRewards.childCount; i++) {
		    var tr = rootRewards.GetChild(i);
		    tr.gameObject.SetActive(last_level == i);
	    }
    }
	
	public void ShowLevelUpUI() {
		// The guard keeps a second call from overwriting the saved back-button state with the
		// hidden one.
		if (!rootUI.activeSelf) {
			ActiveRewardForXP();
			_wasBackActive = backButtonTopBar.activeSelf;
			backButtonTopBar.SetActive(false);
			rootUI.SetActive(true);
	        StartCoroutine(Appear());
		}
	}

	public void OnClaim() {
	   rootUI.SetActive(false);
	   rewardRoot.SetActive(false);
	   claim.SetActive(false);
	   backButtonTopBar.SetActive(_wasBackActive);

	   Economy.AddCash(defaultCashReward);
	   Economy.AddDiamonds(defaultDiamondReward);

       if(GameProgress.GetCampaignUnlocked() >= 1){
        // This adds only the missing lives: a maximum of 5 with 2 left adds 3.
        Economy.AddLives(Economy.GetMaxLives() - Economy.GetLives());
       }
	}
}
