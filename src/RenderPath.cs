/*
 * Draws a navigation path with a LineRenderer and an optional destination marker, and hides both
 * once the given character has started moving and then stopped. EnablePath stores the path and the
 * character. Update redraws the path each frame and checks IsMoving(true), and DisablePath clears
 * everything.
 */
using UnityEngine;


public class RenderPath : MonoBehaviour 
{
	public GameObject destinationIndicator;

	private NavMeshPath _path;
	private Vector3 _dest;
	private CharacterControl _cc;

	private LineRenderer line;
	private bool hasStartedToMove = false;
	private GameObject _indicator;

	void Awake ()
	{
		line = gameObject.GetComponent<LineRenderer> ();
		line.enabled = false;
		if (destinationIndicator != null) {
			_indicator = Instantiate (destinationIndicator);
			_indicator.SetActive (false);
		}
	}

	public void EnablePath (NavMeshPath path, Vector3 destination, CharacterControl cc)
	{
		_path = path;
		_dest = destination;
		// Only corner 0 is set here; DrawPath fills in the rest, and leaves the line as it is when
		// the path has fewer than two corners.
		line.SetPosition (0, path.corners[0]); 
		line.enabled = true;

		if (_indicator != null) {
			Vector3 indicatorPos = path.corners [path.corners.Length - 1];
			_indicator.transform.position = indicatorPos;
			_indicator.SetActive (true);
		}

		_cc = cc;

		// If the character is already moving, the path hides when it next stops; otherwise Update
		// first waits to see it start.
		hasStartedToMove = _cc.IsMoving (true);
	}

	public void DisablePath ()
	{
		_path = null;
		_cc = null;
		hasStartedToMove = false;
		line.SetVertexCount (2);
		line.enabled = false;
		if (_indicator != null) {
			_indicator.SetActive (false);
		}
	}

	public bool HasPath ()
	{
		return _path != null;
	}

	void Update ()
	{
		if (HasPath ()) {
			DrawPath (_path);

			if (_cc != null) {
				if (hasStartedToMove) {
					if (!_cc.IsMoving (true)) {
						DisablePath ();
					}
				} else {
					if (_cc.IsMoving (true)) {
						hasStartedToMove = true;
					}
				}
			}
		}
	}

	public void DrawPath (NavMeshPath p)
	{
		if (p.corners.Length < 2) {
			return;
		}
		line.SetVertexCount(p.corners.Length);

		for (var i = 1; i < p.corners.Length; i++) {
			line.SetPosition(i, p.corners[i]);
		}
	}
}
