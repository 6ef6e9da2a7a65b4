/*
 * Builds a hidden container of mini-map items at startup and shows or hides it together with a
 * switch to the map camera. Awake finds the CameraManager and creates the container, then
 * InitMiniMapItems fills it from every MiniMapSceneItem in the scene and deactivates it. ShowMap
 * toggles the container and switches cameras, and a coroutine later restores the transition
 * camera's culling mask.
 */
using UnityEngine;
using System.Collections;

public class MiniMapManager : MonoBehaviour
{
	private const float ZOOM_TIME = 0.5f;
	public	Camera	mapCamera;
	public	Material	defaultItemMaterial;

	private	bool	_isShowing;
	private  CameraManager _camManager;
	private	GameObject	_rootContent;

	void Awake()
	{
		_camManager = FindObjectOfType<CameraManager> ();
		_rootContent = new GameObject ();
		_rootContent.transform.parent = transform;
		_rootContent.name = "[root-items]";
		InitMiniMapItems ();
	}

	void Update()
	{
	}

	public void AddToMapRoot(GameObject mini)
	{
		// Parenting under the container makes the object appear and disappear with the map.
		mini.transform.parent = _rootContent.transform;
	}

	void InitMiniMapItems()
	{
		MiniMapSceneItem[] items = FindObjectsOfType<MiniMapSceneItem>();
		foreach (MiniMapSceneItem msi in items) {
			// Static scenery is copied so the scene object stays where it is. Other items are
			// moved under the container themselves.
			if (msi.staticScenery) {
				MiniMapSceneItem clonedObject = Instantiate (msi);
				clonedObject.gameObject.layer = 9;
				clonedObject.transform.parent = _rootContent.transform;
				if(msi.linkTo != null) {
					clonedObject.linkTo = msi.linkTo;
					clonedObject.autoHandleLink = msi.autoHandleLink;
				}
				if (clonedObject.GetComponent<Renderer> ()) {
					clonedObject.GetComponent<Renderer> ().material = defaultItemMaterial;
				}
				if (msi.startDisabled) {
					clonedObject.gameObject.SetActive (false);
				}
			} else {
				msi.transform.parent = _rootContent.transform;
				if (msi.startDisabled) {
					msi.gameObject.SetActive (false);
				}
			}
		}
		// The container starts hidden, and only ShowMap(true) activates it.
		_rootContent.SetActive(false);
	}

	public void ShowMap(bool showOn)
	{
		// A call that repeats the current state does nothing, so no extra camera switch or
		// coroutine starts.
		if (showOn != _isShowing) {
			_isShowing = showOn;
			_rootContent.SetActive(_isShowing);
			if(_isShowing) {
				// The transition camera borrows the map camera's culling mask during the switch.
				// ResetTransitionCam puts the old mask back after ZOOM_TIME (0.5 s), the same
				// duration passed to SwitchToCam.
				Camera transCam = _camManager.GetTransitionCamera();
				int oldMask = transCam.cullingMask;
				transCam.cullingMask = mapCamera.cullingMask;
				_camManager.SwitchToCam(mapCamera, ZOOM_TIME);
				StartCoroutine(ResetTransitionCam(oldMask, ZOOM_TIME));
			} else {
				_camManager.SwitchToPrevCam(0, false);
			}
		}
	}

	IEnumerator ResetTransitionCam(int cmask, float delay)
	{
		yield return new WaitForSeconds(delay);
		Camera transCam = _camManager.GetTransitionCamera();
		transCam.cullingMask =cmask;
		yield break;
	}

	public bool IsShowing()
	{
		return _isShowing;
	}
}
