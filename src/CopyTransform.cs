/*
 * Each frame snaps this object's world position and rotation to copyThis.
 */
using UnityEngine;
public class CopyTransform : MonoBehaviour 
{
	public Transform			copyThis;
	
	void Update()
	{
		transform.position		= copyThis.position;
		transform.rotation		= copyThis.rotation;
	}
}
