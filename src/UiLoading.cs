/*
 * Shows a loading overlay, can fade the first AudioSource found down to silence, then loads the
 * named scene.
 */
using UnityEngine;
using System.Collections;

public class UiLoading : MonoBehaviour {
    public GameObject rootLoadingUI;

	// Use this for initialization
	void Start () {
        ShowLoadingUI(false);
	}

    public void ShowLoadingUI(bool showUI)
    {
        rootLoadingUI.SetActive(showUI);
    }

	public void LoadLevel(string levelName, bool fadeOutAudio = false)
	{
        StartCoroutine(_LoadLevel(levelName, fadeOutAudio));
	}

    private IEnumerator _LoadLevel(string levelName, bool fadeOutAudio = false)
    {
        ShowLoadingUI(true);

        if(fadeOutAudio){
            AudioSource audioS = FindObjectOfType<AudioSource>();
            if(audioS != null){
                while(audioS.volume > 0f){
                    // Volume falls by 0.5 per second, so a full volume of 1 fades out in about two
                    // seconds; the clamp stops it from going below zero.
                    audioS.volume -= 0.5f * Time.deltaTime;
                    if(audioS.volume <= 0f){
                        audioS.volume = 0f;
                        break;
                    }
                    yield return new WaitForEndOfFrame();
                }
            }
        }
        // One more frame lets the overlay render before the scene load starts.
        yield return new WaitForEndOfFrame();

        Application.LoadLevel(levelName);
    }
}
