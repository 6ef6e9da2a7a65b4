/*
 * Shows the results of a finished random daily mission and posts the final score to a BrainCloud
 * leaderboard. Start copies the scores from TheftRandomMissionManager, starts the submit, records
 * analytics and advances the stored daily difficulty. Submission is a callback chain:
 * authenticate, post the score, then fetch the player's leaderboard entry to show score and rank.
 * If that entry has no name, a generated nickname is set. Three panels (connecting, connection
 * failed, buttons) are toggled at each step; a failed authentication or post shows the failed
 * panel, which is handled by SubmitTryAgain and SubmitSkip.
 */
using System;
using BrainCloud;
using CoreX;
using LitJson;
using Lexic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UitRandomMissionComplete : MonoBehaviour
{
    public string leaderboardID;
    public Text txtStealthScore;
    public Text txtTimeScore;
    public Text txtDiffScore;
    public Text txtSubScore;
    public Text txtLabelRetries;
    public Text txtPenalty;
    public Text txtFinalScore;

    public GameObject rootConnecting;
    public GameObject rootConnectionFailed;
    public GameObject rootButtons;

    /// <summary>
    /// Kept so SubmitTryAgain can resend the same score after a failed submit.
    /// </summary>
    private int _finalScore;
    

    void Start()
    {
        // All panels start hidden; the connecting panel is shown only when results exist.
        rootConnecting.SetActive(false);
        rootConnectionFailed.SetActive(false);
        rootButtons.SetActive(false);

        var mission = TheftRandomMissionManager.instance;
        if (mission != null)
        {
            rootConnecting.SetActive(true);
            txtStealthScore.text = "" + mission.resultStealthScore;
            txtTimeScore.text = "" + mission.resultTimeScore;
            txtDiffScore.text = "" + mission.resultDifficultyScore;
            txtSubScore.text = "" + mission.resultSubScore;
            // Counts retries, not attempts: 3 tries shows RETRIES (2):.
            txtLabelRetries.text = "RETRIES (" + (mission.resultTries - 1) + "):";
            txtPenalty.text = "" + mission.resultRetryPenalty;
            txtFinalScore.text = "" + mission.resultFinalScore;

            _finalScore = mission.resultFinalScore;
            
            SubmitScore(mission.resultFinalScore);
     
            // Difficulty defaults to 1 when never stored. Analytics gets the difficulty just
            // completed, and the stored value is then raised by 1.
            int diffTrack = StorageUtil.GetValueInt("random.diff", 1);
            CxApi.Analytics.TrackGameProgress(Analytics.ProgressionStatus.Complete, "daily", "mdiff_ "+diffTrack, _finalScore);
            CxApi.Analytics.TrackEvent("complete-daily", diffTrack);

            diffTrack ++;
            
            StorageUtil.SetValueInt("random.diff", diffTrack);
            // Resets the random.incomplete flag to 0 once this result has been recorded.
            StorageUtil.SetValueInt("random.incomplete", 0);
        }
        else
        {
            Debug.LogError("NO mission manager found in mission result");
            // Without a mission manager there are no results to show, so the scene returns to
            // main.
            Application.LoadLevel("main");
        }
    }

    public void BackToMain()
    {
        FindObjectOfType<UiLoading>().LoadLevel("main", false);
    }

    public void Continue()
    {
        FindObjectOfType<UiLoading>().LoadLevel("main", false);
    }

    public void Leaderboards()
    {
        FindObjectOfType<UiLoading>().LoadLevel("leaderboards", false);
    }

    public void SubmitTryAgain()
    {
        rootConnecting.SetActive(true);
        rootConnectionFailed.SetActive(false);
        rootButtons.SetActive(false);

        SubmitScore(_finalScore);
    }

    public void SubmitSkip()
    {
        rootConnecting.SetActive(false);
        rootConnectionFailed.SetActive(false);
        rootButtons.SetActive(true);
    }

    void SubmitScore(int dailyScore)
    {
        // Authentication comes first, and the post runs only inside its success callback. A
        // failure at either step shows the connection-failed panel and hides the buttons.
        CxApi.Cloud.Authenticate(
             (aresponse, acbObject) =>
             {
                 var service = BrainCloudClient.Instance.SocialLeaderboardService;

                 service.PostScoreToLeaderboard(
                     leaderboardID,
                     dailyScore,
                     "",
                     (response, cbObject) =>
                     {
                         // The player's leaderboard entry is fetched only after a successful post.
                         _LoadStatsPlayer();
                     },
                     (status, reasonCode, jsonError, cbObject) =>
                     {
                         Debug.LogError("failed to post score");
                         rootConnecting.SetActive(false);
                         rootConnectionFailed.SetActive(true);
                         rootButtons.SetActive(false);
                     }, null);
             },
             (status, reasonCode, jsonError, cbObject) =>
             {
                 Debug.LogError("failed to authenticate for post score");
                 rootConnecting.SetActive(false);
                 rootConnectionFailed.SetActive(true);
                 rootButtons.SetActive(false);
             }, null);
    }

    private void _LoadStatsPlayer()
    {
        BrainCloudSocialLeaderboard socialLeaderboardService = BrainCloudClient.Instance.SocialLeaderboardService;
        string profileID = BrainCloudClient.Instance.AuthenticationService.ProfileId;
        // The two zeros request no neighbouring entries, so the code treats entries[0] as the
        // player's own.
        socialLeaderboardService.GetGlobalLeaderboardView(leaderboardID, BrainCloudSocialLeaderboard.SortOrder.HIGH_TO_LOW, 0, 0, false,
                                                          (response, cbObject) =>
                                                          {
                                                              JsonData data = JsonMapper.ToObject(response);
                                                              JsonData entries = data["data"]["leaderboard"];
                                                              if (entries.Count > 0)
                                                              {
                                                                  // The connecting panel's Text is reused to display
                                                                  // score and rank, so it stays visible alongside the
                                                                  // buttons.
                                                                  var txt = rootConnecting.GetComponent<Text>();

                                                                  rootConnecting.SetActive(true);
                                                                  rootConnectionFailed.SetActive(false);
                                                                  rootButtons.SetActive(true);

                                                                  txt.text = "YOUR WEEKLY SCORE: " + entries[0]["score"].ToString();
                                                                  txt.text += "\nYOUR CURRENT RANK: " + entries[0]["rank"].ToString();

                                                                  // An empty name means no nickname is set, so one is
                                                                  // generated and saved.
                                                                  if (string.IsNullOrEmpty(entries[0]["name"].ToString()))
                                                                  {
                                                                      GenerateSetName();
                                                                  }
                                                              }
                                                              else
                                                              {
                                                                  Debug.LogError("unexpected no result in lb after submit score");
                                                                  rootConnecting.SetActive(false);
                                                                  rootConnectionFailed.SetActive(false);
                                                                  rootButtons.SetActive(true);
                                                              }
                                                          },
                                                          (status, reasonCode, jsonError, cbObject) =>
                                                          {
                                                              // Once the score is posted, lookup failures leave
                                                              // the retry panel hidden and just show the buttons,
                                                              // as the empty-result case above does.
                                                              Debug.LogError("failed to load lb after score submit - " + reasonCode);
                                                              rootConnecting.SetActive(false);
                                                              rootConnectionFailed.SetActive(false);
                                                              rootButtons.SetActive(true);
                                                          }, null);
    }

    private void GenerateSetName()
    {
        // Fallback name used when no NameGenerator is in the scene.
        string name = "<unknown player>";
        var ng = FindObjectOfType<NameGenerator>();
        if (ng != null)
        {
            name = ng.GetNextRandomName();
            // Integer Random.Range excludes the upper bound, so the suffix is 1 to 998, as in a
            // generated name followed by 42.
            name += UnityEngine.Random.Range(1, 999);
        }

        _SetNickname(name);
    }

    private void _SetNickname(string name)
    {
        BrainCloudPlayerState playerStateService = BrainCloudClient.Instance.PlayerStateService;
        // Sent without callbacks, so the result of the update is not observed.
        playerStateService.UpdatePlayerName(name, null, null, null);
    }
}
