/*
 * Runs panels that slide in as a chain, where each blade may name a parent and becomes that
 * parent's child while it is shown. Showing and hiding run as coroutines guarded by bladeState, so
 * calls made during a transition are ignored. A pushing child slides left to its parent's position
 * and shifts every ancestor by the same step. Hiding first hides the child, then slides the parent
 * chain back to the right.
 */
using System.Collections;
using UnityEngine;

public class UiBlade : MonoBehaviour {
    public enum BladeState { SHOW_IDLE, HIDE_IDLE, IN_TRANSITION, IN_RESTORE_TRANSITION }

    public bool startVisible = false;
    public UiBlade parentBlade = null;
    public bool pushParent;
    /// <summary>
    /// SHOW_IDLE and HIDE_IDLE are the resting states; either transition state blocks ShowBlade and
    /// ToggleShowBlade.
    /// </summary>
    BladeState bladeState;
    Vector3 startPos;
    RectTransform rectTransform;
    UiBlade childBlade;

    // Use this for initialization
    void Start() {
        rectTransform = GetComponent<RectTransform>();
        startPos = rectTransform.position;
		if ( startVisible ) {
			ShowBlade(true);
		}
		else {
			gameObject.SetActive(false);
			bladeState = BladeState.HIDE_IDLE;
		}
    }

    // Update is called once per frame
    void Update() {

    }

    protected virtual void OnRefresh() {
        //empty
    }

    public void Refresh() {
        OnRefresh();
    }

    /// <summary>
    /// Skips all animation, unlinks from the parent when registered as its child, and hides at
    /// once.
    /// </summary>
    public void CloseInstant() {
        rectTransform.position = startPos;
        childBlade = null;
        if (parentBlade && parentBlade.childBlade == this) {
            parentBlade.childBlade = null;
        }
        gameObject.SetActive(false);
        bladeState = BladeState.HIDE_IDLE;
    }

    public bool IsInTransition() {
        return bladeState == BladeState.IN_TRANSITION || bladeState == BladeState.IN_RESTORE_TRANSITION;
    }

    public void ToggleShowBlade() {
        if (IsInTransition())
            return;

        ShowBlade(!IsShowing());
    }

    public void ShowBlade(bool show) {

        if (IsInTransition())
            return;

        // Hiding a hidden blade does nothing; showing a shown blade only calls Refresh, which lets
        // a subclass update its contents.
        if (!show && !IsShowing()) {
            return;
        }
        else if (show && IsShowing()) {
            Refresh();
            return;
        }

        bladeState = BladeState.IN_TRANSITION;
        if (show) {
            gameObject.SetActive(true);
            StartCoroutine(ShowBlade());
        }
        else {
            StartCoroutine(HideBlade());
        }
    }

    public bool IsShowing() {
        return bladeState == BladeState.SHOW_IDLE;
    }

    private void RestoreTo(Vector3 moveTo) {
        bladeState = BladeState.IN_TRANSITION;
        StartCoroutine(_RestoreTo(moveTo));
    }

    private IEnumerator ShowBlade() {
        rectTransform.position = startPos;
        bladeState = BladeState.IN_TRANSITION;
        // Registering as the parent's child lets the parent's HideBlade close this blade first.
        if (parentBlade) {
            parentBlade.childBlade = this;
        }

        yield return StartCoroutine(_Appear());

        if (parentBlade && pushParent) {
            yield return StartCoroutine(_PushLeft());
        }

        bladeState = BladeState.SHOW_IDLE;
    }

    private IEnumerator HideBlade() {
        bladeState = BladeState.IN_TRANSITION;
        if (childBlade) {
            // Hiding goes depth first: the child hides and then asks this blade to restore, which
            // puts this blade into IN_RESTORE_TRANSITION.
            yield return StartCoroutine(childBlade.HideBlade());
        }

        // Waits until that restore slide ends, since the slide sets SHOW_IDLE when it finishes,
        // before taking the state back to IN_TRANSITION.
        while (bladeState == BladeState.IN_RESTORE_TRANSITION)
            yield return new WaitForEndOfFrame();

        bladeState = BladeState.IN_TRANSITION;

        if (parentBlade) {
            parentBlade.childBlade = null;
        }

        yield return StartCoroutine(_Hide());

        if (parentBlade && pushParent) {
            // The parent slides back to this blade's current x, which after a push equals the
            // parent's x before that push.
            parentBlade.RestoreTo(rectTransform.position);
        }

        bladeState = BladeState.HIDE_IDLE;
        gameObject.SetActive(false);
    }

    private IEnumerator _Appear() {
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator _Hide() {
        yield return new WaitForEndOfFrame();
    }

    private IEnumerator _PushLeft() {
        yield return new WaitForEndOfFrame();
        // The target x is the parent's position when the slide starts, and the loop moves this
        // blade left until it reaches that x.
        RectTransform rtParent = parentBlade.rectTransform;
        RectTransform rtThis = rectTransform;
        var posTarget = rtParent.position;
        var pos = rtThis.position;
        // At 2000 units per second and a 0.016 second frame, each step is 32 units; the last step
        // is clamped so the blade stops exactly on the target.
        var speed = 2000.0f;
        while (rtThis.position.x > posTarget.x) {
            var xstep = speed * Time.deltaTime;
            if ((rtThis.position.x - xstep) < posTarget.x) {
                xstep = rtThis.position.x - posTarget.x;
            }
            pos.x -= xstep;
            rtThis.position = pos;


            // Walks up the parentBlade chain and moves each ancestor by the same step, so the
            // whole stack shifts together.
            rtParent = parentBlade.GetComponent<RectTransform>();
            while (rtParent) {
                var posParent = rtParent.position;
                posParent.x -= xstep;
                rtParent.position = posParent;
                if (rtParent.GetComponent<UiBlade>().parentBlade) {
                    rtParent = rtParent.GetComponent<UiBlade>().parentBlade.GetComponent<RectTransform>();
                }
                else {
                    rtParent = null;
                }
            }
            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator _RestoreTo(Vector3 moveTo) {
        bladeState = BladeState.IN_RESTORE_TRANSITION;
        yield return new WaitForEndOfFrame();
        Vector3 posTarget = moveTo;
        var pos = rectTransform.position;
        // This mirrors _PushLeft but moves right at 3000 units per second, about 48 units per
        // 0.016 second frame, with the last step clamped; this blade's ancestors shift by the same
        // amount.
        var speed = 3000.0f;
        while (rectTransform.position.x < posTarget.x) {
            var xstep = speed * Time.deltaTime;
            if ((rectTransform.position.x + xstep) > posTarget.x) {
                xstep = posTarget.x - rectTransform.position.x;
            }
            pos.x += xstep;
            rectTransform.position = pos;


            if (parentBlade) {
                RectTransform rtParent = parentBlade.rectTransform;
                while (rtParent) {
                    var posParent = rtParent.position;
                    posParent.x += xstep;
                    rtParent.position = posParent;
                    if (rtParent.GetComponent<UiBlade>().parentBlade) {
                        rtParent = rtParent.GetComponent<UiBlade>().parentBlade.GetComponent<RectTransform>();
                    }
                    else {
                        rtParent = null;
                    }
                }
            }

            yield return new WaitForEndOfFrame();
        }

        bladeState = BladeState.SHOW_IDLE;
    }
}
