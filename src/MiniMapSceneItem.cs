/*
 * Places a map icon on its linked object every frame. With autoHandleLink, the icon deactivates
 * itself when the link is missing or inactive, or when the link is a CharacterControl that is no
 * longer alive.
 */
using UnityEngine;

public class MiniMapSceneItem : MonoBehaviour
{
	public	bool staticScenery=true;

	public	GameObject linkTo;
	public	bool rotate;
	public	bool startDisabled;
	public	bool autoHandleLink;

	private CharacterControl _ccLink;

	void Start()
	{
		if (linkTo) {
			_ccLink = linkTo.GetComponent<CharacterControl>();
		}
	}

	void Update()
	{
		if (linkTo != null) {
			transform.position = linkTo.transform.position;
			if(autoHandleLink) {
				if(_ccLink != null) {
					if(!_ccLink.IsAlive()) {
						gameObject.SetActive(false);
					}
				} else {
					if(!linkTo.activeSelf) {
						gameObject.SetActive(false);
					}
				}
			}
		} else {
			if(autoHandleLink) {
				gameObject.SetActive(false);
			}
		}
		if (rotate) {
			// Turns 100 degrees per second by unscaled time, so the icon keeps turning when the
			// time scale is zero.
			transform.Rotate(0, Time.unscaledDeltaTime*100, 0);
		}
	}
}
