using UnityEngine;

/// <summary>
/// Helper class to manage body part IK
/// </summary>
public class ikHandleManager : MonoBehaviour {
	public CharacterControl character;

	public ikHandle.BodyPart bodyPart = ikHandle.BodyPart.LeftHand;
	
	public float easeIn = 0.5f;
	public float positionWeight = 1f;
	public float rotationWeight = 1f;
	public bool takePositionOfPart;
	public bool keepTrying;
	
	private ikHandle handle;
	
	void Start () 
	{
		// With no character assigned, the manager does nothing until another caller sets the
		// handle.
		if (character) {
			handle = character.GetIkHandle (bodyPart);
			if( handle.CanTakeControl() ) {
				TakeControl ();
			}
		}
	}
	
	void OnDestroy ()
	{
		Release ();
	}
	
	/// <summary>
	/// Takes control using the manager options
	/// </summary>
	public void TakeControl ()
	{
		if (handle && handle.CanTakeControl ()) {
			// When takePositionOfPart is set, the handle starts on the bone; otherwise it starts
			// on this manager's transform.
			handle.TakeControl (positionWeight, rotationWeight, (takePositionOfPart) ? null : transform, easeIn);
			// Parent after TakeControl, which itself unparents the handle, so the handle then
			// follows this object.
			handle.transform.parent = transform;
		}
	}

	/// <summary>
	/// Releases using the manager options
	/// </summary>
	/// <param name="easeOut">Release interpolation.</param>
	public void Release(float easeOut = 0f)
	{
		if (handle && handle.HasControl ()) {
			handle.Release (easeOut);
			handle.transform.parent = null;
			// Dropping the handle means keepTrying in Update stops after a release.
			handle = null;
		}
	}
		
	void Update () 
	{
		if (handle && keepTrying) {
			if (! handle.HasControl () && handle.CanTakeControl () ) {
				TakeControl ();
			}
		}
	}
}
