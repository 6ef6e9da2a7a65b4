/*
 * Shows a leaderboard screen backed by the brainCloud client. Start authenticates through
 * CxApi.Cloud, fetches the entries around the signed-in player, and falls back to the top 100 when
 * the player has no entry. Each returned entry becomes a clone of a row template. The same
 * response sets a UTC reset deadline that Update turns into a countdown every frame. At zero a
 * reload button appears, which shows the loading panel and reloads the scene after four seconds. A
 * results tab lazily loads a second leaderboard version. A name dialog sends a new nickname and
 * then reloads the scene.
 */
using System;
using System.Collections;
using BrainCloud;
using CoreX;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

public class UiLeaderboards : MonoBehaviour
{
    public string leaderboardID;
    public InputField inputUserName;

    public GameObject rootCurrent;
    public UiLeaderboardEntry lbEntryWeeklyCurrent;
    public Text timeRemaining;

    public GameObject rootResults;
    public UiLeaderboardEntry lbEntryWeeklyResults;

    public GameObject rootLoading;
    public GameObject rootNoConnection;
    public GameObject rootSetName;

    public Button reloadButton;

    /// <summary>
    /// Set by the first successful current-board load; until then Update leaves the countdown text
    /// untouched.
    /// </summary>
    private bool _loadedCurrent;
    private bool _loadedResults;
    /// <summary>
    /// Set when fewer than two leaderboard versions exist, so later visits to the results tab skip
    /// the request.
    /// </summary>
    private bool _noResults;
    /// <summary>
    /// UTC moment the board resets, or default(DateTime) when the reset time could not be read;
    /// that default lies in the past, so the countdown shows zero at once.
    /// </summary>
    private DateTime _timeRemaining;
    /// <summary>
    /// Name on the player's own row from the last load, used to prefill the rename field; stays
    /// null if the player appears on no loaded board.
    /// </summary>
    private string _userName;

    private void Start()
    {
        CxApi.Analytics.TrackEvent("view-leaderboard");
        InitAndLoad();
    }

    private void Update()
    {
        if (_loadedCurrent)
        {
            // Compares against the exact formatted zero, so a deadline that has passed or was
            // never parsed produces "TIME REMAINING: 00:00:00" and swaps the countdown for the
            // reload button.
            timeRemaining.text = GetRemainingTimeString();
            if (timeRemaining.text == "TIME REMAINING: 00:00:00")
            {
                reloadButton.gameObject.SetActive(true);
                timeRemaining.gameObject.SetActive(false);
            }
        }

        // Escape first closes the name dialog if it is open, and only otherwise leaves for the
        // main scene.
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            if (rootSetName.activeSelf)
            {
                CancelName();
            }
            else
            {
                GotoMain();
            }
        }
    }

    /// <summary>
    /// Puts the screen into its loading state before authenticating; leaderboard loading starts
    /// only from the success callback, and failure swaps loading for the no-connection panel.
    /// TryAgain reloads the scene to start over.
    /// </summary>
    private void InitAndLoad()
    {
        reloadButton.gameObject.SetActive(false);
        rootSetName.SetActive(false);
        rootLoading.SetActive(true);
        rootResults.SetActive(false);
        rootCurrent.SetActive(false);
        rootNoConnection.SetActive(false);

        CxApi.Cloud.Authenticate(delegate
        {
            _LoadLeaderboardPlayer();
        }, delegate
        {
            Debug.LogError("failed to bc authentication");
            rootNoConnection.SetActive(true);
            rootLoading.SetActive(false);
        });
    }

    public void ToggleCurrent()
    {
        rootCurrent.SetActive(true);
        rootResults.SetActive(false);
    }

    public void ToggleResults()
    {
        rootCurrent.SetActive(false);
        rootResults.SetActive(true);

        // Requests results at most once per scene, skipping after a successful load or after too
        // few versions were found. A failed request sets neither flag, so reopening the tab tries
        // again.
        if (!_noResults && !_loadedResults)
        {
            CxApi.Analytics.TrackEvent("view-leaderboard-results");
            rootLoading.SetActive(true);
            FindAndLoadResults();
        }
    }

    public void EnterName()
    {
        rootSetName.SetActive(true);
        inputUserName.text = _userName;
    }

    /// <summary>
    /// Disables every child of the name dialog except one named "Panel" and shows loading, so the
    /// input cannot be resubmitted while the request is pending. An empty name skips the request
    /// and just reloads the scene. Longer names are cut to 24 characters, so a 30-character name
    /// keeps its first 24.
    /// </summary>
    public void UpdateName()
    {
        CxApi.Analytics.TrackEvent("change-name");

        rootLoading.SetActive(true);
        for (var i = 0; i < rootSetName.transform.childCount; i++)
        {
            if (rootSetName.transform.GetChild(i).gameObject.name != "Panel")
            {
                rootSetName.transform.GetChild(i).gameObject.SetActive(false);
            }
        }

        if (string.IsNullOrEmpty(inputUserName.text))
        {
            CxApi.Analytics.TrackEvent("change-name-empty");
            Application.LoadLevel("leaderboards");
        }
        else
        {
            var name = inputUserName.text;
            if (name.Length > 24)
            {
                name = name.Substring(0, 24);
            }
            _SetNickname(name);
        }
    }

    public void CancelName()
    {
        rootSetName.SetActive(false);
    }

    public void GotoMain()
    {
        Application.LoadLevel("main");
    }

    public void TryAgain()
    {
        Application.LoadLevel("leaderboards");
    }

    private void FindAndLoadResults()
    {
        var sls = BrainCloudClient.Instance.SocialLeaderboardService;
        // Needs at least two versions and loads the one at index 1 of the returned array; with
        // fewer, _noResults is set and only the loading panel is hidden. A failed call just hides
        // loading.
        sls.GetGlobalLeaderboardVersions(leaderboardID, delegate (string response, object cbObject)
        {
            var data = JsonMapper.ToObject(response);
            var versions = data["data"]["versions"];
            if (versions.Count >= 2)
            {
                var versionID = int.Parse(versions[1]["versionId"].ToString());
                _LoadLeaderboardResults(leaderboardID, versionID, lbEntryWeeklyResults);
            }
            else
            {
                _noResults = true;
                rootLoading.SetActive(false);
            }
        }, delegate
        {
            rootLoading.SetActive(false);
        });
    }

    /// <summary>
    /// Requests entries 0 to 100 of the given version, high to low, and adds one cloned row per
    /// returned entry; success sets _loadedResults so the tab is not reloaded.
    /// </summary>
    private void _LoadLeaderboardResults(string lbID, int versionID, UiLeaderboardEntry lbEntryTemplate)
    {
        var sls = BrainCloudClient.Instance.SocialLeaderboardService;
        var playerId = BrainCloudClient.Instance.AuthenticationService.ProfileId;
        sls.GetGlobalLeaderboardPageByVersion(lbID,
            BrainCloudSocialLeaderboard.SortOrder.HIGH_TO_LOW, 0, 100,
            true,
            versionID,
            delegate (string response, object cbObject)
            {
                var data = JsonMapper.ToObject(response);
                var lb = data["data"]["leaderboard"];

                for (var i = 0; i < lb.Count; i++)
                {
                    // Each clone is reparented beside the template and given its scale. The row
                    // whose playerId matches the signed-in profile is flagged, and its name is
                    // kept for the rename dialog.
                    var entry = Instantiate(lbEntryTemplate);
                    entry.GetComponent<RectTransform>().parent = lbEntryTemplate.GetComponent<RectTransform>().parent;
                    entry.GetComponent<RectTransform>().localScale = lbEntryTemplate.GetComponent<RectTransform>().localScale;
                    entry.txtPlayerName.text = lb[i]["name"].ToString();
                    entry.txtRank.text = lb[i]["rank"] + ".";
                    entry.txtScore.text = lb[i]["score"].ToString();
                    entry.isPlayer = lb[i]["playerId"].ToString() == playerId;
                    if (entry.isPlayer)
                    {
                        _userName = lb[i]["name"].ToString();
                    }
                }

                _loadedResults = true;
                rootLoading.SetActive(false);
            },
            delegate (int status, int reasonCode, string jsonError, object cbObject)
            {
                Debug.LogError("failed to load leaderboard");
                rootLoading.SetActive(false);
            });
    }

    /// <summary>
    /// Fallback used when the view around the player returns nothing. Fetches entries 0 to 100
    /// instead, then fills rows, shows the current panel and sets the reset deadline the same way
    /// _LoadLeaderboardPlayer does.
    /// </summary>
    private void _LoadLeaderboardTop100(string lbID, UiLeaderboardEntry lbEntryTemplate)
    {
        var sls = BrainCloudClient.Instance.SocialLeaderboardService;
        var playerId = BrainCloudClient.Instance.AuthenticationService.ProfileId;
        sls.GetGlobalLeaderboardPage(lbID,
            BrainCloudSocialLeaderboard.SortOrder.HIGH_TO_LOW, 0, 100,
            true,
            delegate (string response, object cbObject)
            {
                var data = JsonMapper.ToObject(response);
                var lb = data["data"]["leaderboard"];

                for (var i = 0; i < lb.Count; i++)
                {
                    var entry = Instantiate(lbEntryTemplate);
                    entry.GetComponent<RectTransform>().parent = lbEntryWeeklyCurrent.GetComponent<RectTransform>().parent;
                    entry.GetComponent<RectTransform>().localScale = lbEntryWeeklyCurrent.GetComponent<RectTransform>().localScale;
                    entry.txtPlayerName.text = lb[i]["name"].ToString();
                    entry.txtRank.text = lb[i]["rank"] + ".";
                    entry.txtScore.text = lb[i]["score"].ToString();
                    entry.isPlayer = lb[i]["playerId"].ToString() == playerId;
                    if (entry.isPlayer)
                    {
                        _userName = lb[i]["name"].ToString();
                    }
                }

                _loadedCurrent = true;
                rootCurrent.SetActive(true);
                rootLoading.SetActive(false);
                try
                {
                    // timeBeforeReset is read as milliseconds from now, so 90000 gives a deadline
                    // 90 seconds after UtcNow; a missing or non-numeric value falls into the
                    // catch.
                    var time = double.Parse(data["data"]["timeBeforeReset"].ToString());
                    _timeRemaining = DateTime.UtcNow;
                    _timeRemaining = _timeRemaining.AddMilliseconds(time);
                }
                catch (Exception)
                {
                    _timeRemaining = default(DateTime);
                }
            },
            delegate (int status, int reasonCode, string jsonError, object cbObject)
            {
                Debug.LogError("failed to load leaderboard");
                rootNoConnection.SetActive(true);
                rootLoading.SetActive(false);
            });
    }

    /// <summary>
    /// Called after authentication and asks for the entries around the player, with the two 10s
    /// bounding how many neighbours come back. An empty list, as for a player without a score,
    /// hands over to _LoadLeaderboardTop100, and the loading panel stays up until that finishes.
    /// </summary>
    private void _LoadLeaderboardPlayer()
    {
        var sls = BrainCloudClient.Instance.SocialLeaderboardService;
        var playerId = BrainCloudClient.Instance.AuthenticationService.ProfileId;
        sls.GetGlobalLeaderboardView(leaderboardID,
            BrainCloudSocialLeaderboard.SortOrder.HIGH_TO_LOW, 10, 10,
            true,
            delegate (string response, object cbObject)
            {
                Debug.Log(response);
                var data = JsonMapper.ToObject(response);
                var lb = data["data"]["leaderboard"];

                for (var i = 0; i < lb.Count; i++)
                {
                    var entry = Instantiate(lbEntryWeeklyCurrent);
                    entry.GetComponent<RectTransform>().parent = lbEntryWeeklyCurrent.GetComponent<RectTransform>().parent;
                    entry.GetComponent<RectTransform>().localScale = lbEntryWeeklyCurrent.GetComponent<RectTransform>().localScale;
                    entry.txtPlayerName.text = lb[i]["name"].ToString();
                    entry.txtRank.text = lb[i]["rank"] + ".";
                    entry.txtScore.text = lb[i]["score"].ToString();
                    entry.isPlayer = lb[i]["playerId"].ToString() == playerId;
                    if (entry.isPlayer)
                    {
                        _userName = lb[i]["name"].ToString();
                    }
                }

                if (lb.Count == 0)
                {
                    _LoadLeaderboardTop100(leaderboardID, lbEntryWeeklyCurrent);
                }
                else
                {
                    _loadedCurrent = true;
                    rootCurrent.SetActive(true);
                    rootLoading.SetActive(false);
                    try
                    {
                        var time = double.Parse(data["data"]["timeBeforeReset"].ToString());
                        _timeRemaining = DateTime.UtcNow;
                        _timeRemaining = _timeRemaining.AddMilliseconds(time);
                    }
                    catch (Exception)
                    {
                        _timeRemaining = default(DateTime);
                    }
                }
            },
            delegate (int status, int reasonCode, string jsonError, object cbObject)
            {
                Debug.LogError("failed to load leaderboard - " + reasonCode);
                rootNoConnection.SetActive(true);
                rootLoading.SetActive(false);
            });
    }

    /// <summary>
    /// Both outcomes reload the leaderboards scene, so the fresh load shows the stored name; only
    /// the analytics event and the log tell the cases apart.
    /// </summary>
    private void _SetNickname(string name)
    {
        var playerStateService = BrainCloudClient.Instance.PlayerStateService;

        playerStateService.UpdatePlayerName(name,
            delegate (string response, object cbObject)
            {
                CxApi.Analytics.TrackEvent("change-name-done");
                Application.LoadLevel("leaderboards");
            },
            delegate (int status, int reasonCode, string jsonError, object cbObject)
            {
                CxApi.Analytics.TrackEvent("change-name-fail");
                Debug.LogError("failed to update name " + reasonCode);
                Application.LoadLevel("leaderboards");
            });
    }

    /// <summary>
    /// Builds the countdown label from GetTimeLeft. Up to one full day, the days are folded into
    /// hours, so 1 day 3 h 5 min 9 s gives "TIME REMAINING: 27:05:09". From two days on, the days
    /// are shown apart, as in "TIME REMAINING: 3 DAYS + 04:00:00". Hours, minutes and seconds below
    /// 10 get a leading zero.
    /// </summary>
    public string GetRemainingTimeString()
    {
        int days, hours, minutes, seconds;
        GetTimeLeft(out days, out hours, out minutes, out seconds);

        if (days <= 1)
        {
            hours += days * 24;
        }

        var secondsSep = ":" + ((seconds < 10) ? ("0") : (string.Empty));
        var minutesSep = ":" + ((minutes < 10) ? ("0") : (string.Empty));
        var hoursPad = string.Empty + ((hours < 10) ? ("0") : (string.Empty));
        var str = "TIME REMAINING: " + hoursPad + hours + minutesSep + minutes + secondsSep + seconds;
        if (days > 1)
        {
            str = "TIME REMAINING: " + days + " DAYS + " + hoursPad + hours + minutesSep + minutes + secondsSep + seconds;
        }

        return str;
    }

    /// <summary>
    /// Splits the time left to the deadline into TimeSpan components and clamps each at zero, so a
    /// past deadline yields 0 for all four instead of negative parts.
    /// </summary>
    public void GetTimeLeft(out int days, out int hours, out int minutes, out int seconds)
    {
        var ts = (_timeRemaining - DateTime.UtcNow);
        days = Math.Max(0, ts.Days);
        hours = Math.Max(0, ts.Hours);
        minutes = Math.Max(0, ts.Minutes);
        seconds = Math.Max(0, ts.Seconds);
    }

    public void ReloadAfterTimeUp()
    {
        StartCoroutine(_ReloadAfterTimeUp());
    }

    /// <summary>
    /// Resets the panels to the loading state, waits four seconds of scaled time, then reloads the
    /// scene so the board is fetched again.
    /// </summary>
    private IEnumerator _ReloadAfterTimeUp()
    {
        reloadButton.gameObject.SetActive(false);
        rootSetName.SetActive(false);
        rootLoading.SetActive(true);
        rootResults.SetActive(false);
        rootCurrent.SetActive(false);
        rootNoConnection.SetActive(false);

        yield return new WaitForSeconds(4f);
        Application.LoadLevel("leaderboards");
    }
}
