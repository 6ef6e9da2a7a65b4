using UnityEngine;
using System.Collections;

//! @brief Interactions user interface handler. Handles showing and animation of the sub ui components
//! @ingroup Interactions
public class InteractionsUIHandler : MonoBehaviour {

	//! References to the game objects containing all the ui components
	public GameObject[] interactionsUI;
    public StopDragButton stopInteractionUI; 

	//! @cond PRIVATE
	ObjectInteraction[] interactions;

	/// <summary>
	/// Next free button slot; the Add methods return early once it reaches the number of buttons.
	/// </summary>
	int addHere = 0;
	int activeCount = 0;

	float waitShowUI;
	//! @endcond

	//! Search for the input component and read the double tap time value
	void Start() {
		// Starts with every button hidden and the slot counters at zero.
		ClearUI();
		InputManager im = GameObject.FindObjectOfType<InputManager>();
		// Needs an InputManager in the scene.
		waitShowUI = im.doubleTapTime;
	}
	
    void Update()
    {
        if (stopInteractionUI)
        {
            // Hidden every frame and shown again only while its check passes and the game is
            // neither paused nor over.
            stopInteractionUI.gameObject.SetActive(false);
            if (stopInteractionUI.CheckForActive() && !GameManager.instance.IsPaused() && !GameManager.instance.IsGameOver()) 
            {
                stopInteractionUI.gameObject.SetActive(true);
            }
        }
    }
// simulate a press of the first interaction button
    public void DoDefaultInteraction()
    {
        // Only the first slot is pressed, and only when its interaction allows default activation.
        if (interactions != null && interactions.Length > 0 && interactions[0].allowDefaultActivation)
        {
            interactionsUI[0].SendMessage("DoInteraction");
        }
    }
	
	//! Coroutine for animated showing of ui components
	IEnumerator ShowButtonDelayed(GameObject uiObject) {
		// Example: with a double tap time of 0.3 s, a button appears after 0.15 s and grows by 0.2
		// every 0.03 s, reaching full size after about five steps.
		yield return new WaitForSeconds(waitShowUI * 0.5f);
		float time = waitShowUI * 0.5f * 0.2f;
		uiObject.transform.localScale = Vector3.zero;
		Vector3 size = Vector3.zero;
		while(size.x < 1.0f) {
			size += new Vector3(.2f, .2f, .2f);
			// Float rounding can overshoot 1; the clamp makes the final scale exactly one.
			if(size.z > 1.0f) {
				size = Vector3.one;
			}
			uiObject.transform.localScale = size;
			yield return new WaitForSeconds(time);
		}		
	}

	//! Adds an ObjectInteraction to the handler. Instance of ObjectInteraction class or subclass
	public void AddInteractionItem(ObjectInteraction oi, GameObject source, Vector3 pos) {
		if(interactions == null) {
			// Sized like interactionsUI, so each interaction shares its index with its button.
			interactions = new ObjectInteraction[interactionsUI.Length];
		}
		if(addHere >= interactions.Length) {
			return;
		}
		InteractionButtonUI iu = interactionsUI[addHere].GetComponent<InteractionButtonUI>();
		if(iu) {
			iu.SetInteraction(oi, source, pos);
		}
		// Scale is zeroed before activation so the button does not show at full size before the
		// delayed grow.
		interactionsUI[addHere].transform.localScale = Vector3.zero;
		interactionsUI[addHere].SetActive(true);
		StartCoroutine(ShowButtonDelayed(interactionsUI[addHere]));
		interactions[addHere] = oi;
		addHere++;
	}

	//! Adds an ObjectInteraction to the handler for canceling actions. Same as AddInteractionItem but sets ui for canceling actions
	public void AddInteractionCancel(ObjectInteraction oi) {
		if(interactions == null) {
			interactions = new ObjectInteraction[interactionsUI.Length];
		}
		if(addHere >= interactions.Length) {
			return;
		}
		InteractionButtonUI iu = interactionsUI[addHere].GetComponent<InteractionButtonUI>();
		if(iu) {
			iu.SetCancelInteraction(oi);
		}
		interactionsUI[addHere].transform.localScale = Vector3.zero;
		interactionsUI[addHere].SetActive(true);
		StartCoroutine(ShowButtonDelayed(interactionsUI[addHere]));
		interactions[addHere] = oi;
		addHere++;
	}
	
	//! Adds another cancel button
	public void AddCancelUI() {
		// Relies on interactions having been allocated by an earlier Add call; this slot records
		// no interaction.
		if(addHere >= interactions.Length) {
			return;
		}
		InteractionButtonUI iu = interactionsUI[addHere].GetComponent<InteractionButtonUI>();
		if(iu) {
			iu.SetCancelUI();
		}
		interactionsUI[addHere].transform.localScale = Vector3.zero;
		interactionsUI[addHere].SetActive(true);
		StartCoroutine(ShowButtonDelayed(interactionsUI[addHere]));
		addHere++;
	}
	
	//! Clears all user interface
	public void ClearUI() {
		foreach(GameObject uiOb in interactionsUI) {
			uiOb.SetActive(false);
		}
		addHere = 0;
		activeCount = 0;
		// Needs an InputManager in the scene; its selection is cleared along with the buttons.
		InputManager im = GameObject.FindObjectOfType<InputManager>();
		im.gameObject.SendMessage("_ClearSelection");
	}
}
