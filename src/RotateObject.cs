using UnityEngine;

/// <summary>
/// Rotates the target by rotation times speed degrees per second, using this object if none is set.
/// </summary>
public class RotateObject : MonoBehaviour {

	public GameObject target;
	public Vector3 rotation;
	public float speed;

	// Use this for initialization
	void Start () {
		if(target == null) {
			target = this.gameObject;
		}
	}
	
	// Update is called once per frame
	void Update () {
		target.transform.Rotate(rotation * speed * Time.deltaTime);
	}

}
