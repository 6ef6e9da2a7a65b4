/*
 * On each new left click, casts a ray from the pointer into the scene, unless input is blocked,
 * the game is paused or there is no main camera. Clicking an object that has an ObjectInteraction
 * selects it, and a second click on it within doubleTapTime runs the default interaction. Clicking
 * anything else clears the selection and sends the current player there by NavMeshAgent, drawing
 * the path.
 */
using UnityEngine;

// The game's pointer input: taps select objects, double taps interact, other taps move the player.
public class InputManager : MonoBehaviour {

	public float doubleTapTime = 0.3f;

	private GameManager _gm;
	private UiManager _ui;
	private InteractionsUIHandler _interactionsUI;
	private RenderPath _renderPath;
	private GameObject _tapped;
	private float _tapTime;

	void Awake() {
		_gm = FindObjectOfType<GameManager>();
		_ui = FindObjectOfType<UiManager>();
		_interactionsUI = FindObjectOfType<InteractionsUIHandler>();
		_renderPath = FindObjectOfType<RenderPath>();
	}

	void Update() {
		Camera cam = Camera.main;
		if (!Input.GetMouseButtonDown(0) || cam == null || _gm.IsAllGameInputBlocked() || _gm.IsPaused()) {
			return;
		}
		RaycastHit hit;
		if (!Physics.Raycast(cam.ScreenPointToRay(Input.mousePosition), out hit)) {
			return;
		}
		GameObject go = CharacterUtil.GetNormalizedObject(hit.collider.gameObject);
		if (go.GetComponent<ObjectInteraction>() != null) {
			// Example: with 0.3, clicks at 5.0 and 5.25 seconds make a double tap; _tapped is then
			// cleared, so a third click selects the object again.
			if (go == _tapped && Time.time - _tapTime <= doubleTapTime) {
				_tapped = null;
				_interactionsUI.DoDefaultInteraction();
			} else {
				// Selecting clears the interaction buttons, which sends _ClearSelection: the tap
				// is remembered after it.
				_ui.SelectObject(go, hit.point);
				_tapped = go;
				_tapTime = Time.time;
			}
		} else {
			_ui.SelectObject(null);
			MovePlayer(hit.point);
		}
	}

	void MovePlayer(Vector3 point) {
		CharacterControl cc = _gm.GetCurrentPlayer();
		NavMeshAgent agent = cc.GetComponent<NavMeshAgent>();
		NavMeshPath path = new NavMeshPath();
		// The agent moves only when a path to the point exists, so an unreachable click leaves the
		// player where it is.
		if (cc.IsAlive() && agent.CalculatePath(point, path)) {
			agent.SetDestination(point);
			_renderPath.EnablePath(path, point, cc);
		}
	}

	void _ClearSelection() {
		_tapped = null;
	}
}
