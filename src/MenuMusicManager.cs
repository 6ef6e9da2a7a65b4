/*
 * Keeps one menu music player alive across scene loads: the first instance survives loading and
 * starts its audio source after 0.7 seconds, while any later instance destroys itself. DestoyMusic
 * ends it either at once or after fading the volume to zero.
 */
using System.Collections;
using UnityEngine;

public class MenuMusicManager : MonoBehaviour {
    static MenuMusicManager theOne;
    AudioSource _as;

    void Start() {
        if (theOne == null) {
            theOne = this;
            DontDestroyOnLoad(gameObject);
            _as = GetComponent<AudioSource>();
            StartCoroutine(_startMusic());
        } else
            Destroy(gameObject);
    }

    public void DestoyMusic(bool smooth = true) {
        if ( smooth )
            StartCoroutine(_stopMusicSmooth());
        else {
            Destroy(gameObject);
            theOne = null;
        }
    }

    IEnumerator _startMusic() {
        yield return new WaitForSeconds(0.7f);
        _as.Play();
    }

    IEnumerator _stopMusicSmooth() {
        var audioS = _as;
        if ( audioS != null ) {
            // Volume drops by 0.5 per second, so a full-volume track fades out in about two
            // seconds; clearing theOne afterwards lets a new instance take over.
            const float FADEOUT_SPEED = 0.5f;
            while (audioS.volume > 0) {
                audioS.volume -= FADEOUT_SPEED * Time.deltaTime;
                if (audioS.volume <= 0) {
                    audioS.volume = 0;
                    break;
                }
                yield return new WaitForEndOfFrame();
            }
        }
        Destroy(gameObject);
        theOne = null;
    }
}
