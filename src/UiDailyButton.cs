/*
 * Controls the daily mission button. It starts in a loading state and, one frame later, decides
 * availability from the player's last daily time. The first check in a session, at XP level 5 or
 * higher, authenticates with the cloud service and reads the lastDailyMillis and lastDiff
 * attributes into static fields shared by all instances. Later checks reuse those values until
 * ClearCache. If a last time exists, the button stays locked until 24 hours after it, and Update
 * polls the estimated server time each frame, showing a countdown and then switching to available.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.UI;
using BrainCloud;
using LitJson;
using CoreX;

public class UiDailyButton : MonoBehaviour
{
    public Text txtAvailable;
    public Text txtStart;
    public Image imgStart,imgBorder;
    public Button button;

    /// <summary>
    /// Milliseconds since the Unix epoch of the last daily; 0 means none is recorded and the daily
    /// counts as available.
    /// </summary>
    private static double lastDaily;
    private static int lastDiff;

    private static bool initDone = false;

    private Color memColor;
    private Color memColorBorder;
    private DateTime unlockAt;
    private bool _waiting = false;
    /// <summary>
    /// Makes the next availability check fetch the player attributes again.
    /// </summary>
    public static void ClearCache()
    {
        initDone = false;
        lastDaily = 0;
        lastDiff = 0;
    }
    private IEnumerator Start()
    {
        // Keeps the designer colors so the available state can restore them after the gray states.
        memColor = imgStart.color;
        memColorBorder = imgBorder.color;
        _SetLoadingState();
        yield return new WaitForEndOfFrame();
        _CheckAvailability();
    }

    void Update()
    {
        if (_waiting) _CheckTimeLock();
    }

    private void _SetLoadingState()
    {
        _waiting = false;
        button.interactable = false;
        imgBorder.color = Color.gray;
        imgStart.color = Color.gray;
        txtAvailable.text = "loading...";
        txtStart.text = "...";
    }

    private void _SetWaitState()
    {
        // Unlock is last time plus 24 h; for example, lastDaily 86,400,000 ms is 1970-01-02 00:00
        // UTC, so the unlock is 1970-01-03 00:00 UTC.
        unlockAt = DateTime.SpecifyKind(new DateTime(1970, 1, 1), DateTimeKind.Utc);
        unlockAt = unlockAt.AddMilliseconds(lastDaily).AddHours(24);

        _waiting = true;
        button.interactable = false;
        imgBorder.color = Color.gray;
        imgStart.color = Color.gray;
        txtAvailable.text = "WAITING FOR MISSION";
        txtStart.text = "LOCKED";

        // Checks immediately, so a lock that has already expired switches to available without
        // waiting for Update.
        _CheckTimeLock();
    }

    private void _CheckTimeLock()
    {
        // Uses the estimated server time rather than the device clock.
        if(CxApi.Cloud.serverTimeEstimated > unlockAt){
            _SetAvailableState();
        }else{
            txtAvailable.text = GetRemainingTimeString();
        }
    }

    private void _SetAvailableState()
    {
        _waiting = false;
        button.interactable = true;
        imgBorder.color = memColorBorder;
        imgStart.color = memColor;
        txtStart.text = "START";
        txtAvailable.text = string.Empty;
    }

    private void _CheckAvailability()
    {
        //only once per session
        if (initDone)
        {
            if (lastDaily > 0) _SetWaitState();
            else _SetAvailableState();
        }
        else if (Economy.GetXpLevel() >= 5)
        {
            CxApi.Cloud.Authenticate(
                (response, cbObject) =>
                {
                    var playerState = BrainCloudClient.Instance.PlayerStateService;
                    playerState.GetAttributes(
                        (response2, cbObject2) =>
                        {
                            JsonData json = JsonMapper.ToObject(response2);
                            JsonData attributes = json["data"]["attributes"];
                            lastDaily = 0;
                            lastDiff = 0;

                            // Values that are absent leave both fields at 0, and TryParse also
                            // sets 0 when text does not parse, so either case reads as available.
                            if (attributes.Count > 0)
                            {
                                string lastDailyStr = attributes["lastDailyMillis"].ToString();
                                string lastDiffStr = attributes["lastDiff"].ToString();

                                double.TryParse(lastDailyStr, out lastDaily);
                                int.TryParse(lastDiffStr, out lastDiff);
                            }

                            if (lastDaily > 0) _SetWaitState();
                            else _SetAvailableState();

                            // Set only after a successful read, so a failed request leads to a new
                            // fetch the next time the button starts.
                            initDone = true;
                        },
                        (status, code, error, cbObject2) =>
                        {
                            // On failure the button stays in its non-interactable loading look,
                            // with only this message changed.
                            txtAvailable.text = "connection failed!";
                        },
                        null);
                },
                (status, code, error, cbObject) =>
                {
                    txtAvailable.text = "requires online connection!";
                },
                null);
        }
        else
        {
            txtAvailable.text = "requires XP level 5";
            txtStart.text = "LOCKED";
        }
    }

    public string GetRemainingTimeString()
    {
        int d, h, m, s;
        GetTimeLeft(out d,out h,out m,out s);

        // Zero-pads each part; for example, 5 h 3 m 9 s becomes "05:03:09". Days are not shown.
        string secondsSep = ":" + (s < 10 ? "0" : string.Empty);
        string minutesSep = ":" + (m < 10 ? "0" : string.Empty);
        string hoursPad = string.Empty + (h < 10 ? "0" : string.Empty);
        return "WAITING FOR NEW MISSION: " + hoursPad + h + minutesSep + m + secondsSep + s;
    }

    public void GetTimeLeft(out int days, out int hours, out int minutes, out int seconds)
    {
        TimeSpan span = unlockAt - CxApi.Cloud.serverTimeEstimated;
        // Once the unlock time has passed, the span's parts are negative and are clamped to 0.
        days = Math.Max(0, span.Days);
        hours = Math.Max(0, span.Hours);
        minutes = Math.Max(0, span.Minutes);
        seconds = Math.Max(0, span.Seconds);
    }
}
