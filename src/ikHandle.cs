using UnityEngine;
using System.Collections;

/// <summary>
/// Body part IK handler
/// </summary>
public class ikHandle : MonoBehaviour {
	
	private CharacterControl _cc;
	private RootMotion.FinalIK.FullBodyBipedIK _ik;
	private RootMotion.FinalIK.LookAtIK _ikLook;
	private Transform _bptrans;
	/// <summary>
	/// Set only by _SetSystem.
	/// </summary>
	private bool _system;

	public BodyPart bodyPart = BodyPart.LeftHand;
	
	public enum BodyPart
	{
		HeadLookAt,
		LeftHand,
		RightHand,
		LeftFoot,
		RightFoot
	}
	
	/// <summary>
	/// Takes active control from a body part.
	/// </summary>
	/// <returns><c>true</c>, if control was taken, <c>false</c> otherwise.</returns>
	/// <param name="positionWeight">Final position weight.</param>
	/// <param name="rotationWeight">Final rotation weight.</param>
	/// <param name="startPosition">Start position takes the transform value</param>
	/// <param name="easeIn">Ease in time.</param>
	public bool TakeControl (float positionWeight, float rotationWeight, Transform startPosition, float easeIn)
	{
		// Control is exclusive: a body part whose effector already has any target refuses a second
		// handle.
		if( ! CanTakeControl() ) return false;

		// Unparent first so that setting the world pose below is not later moved by a former
		// parent.
		transform.parent = null;
		
		// Attach zeroes the weights before it binds the target, so the part does not jump before
		// the ease-in.
		Attach();
		
		if( startPosition ) {
			transform.position = startPosition.position;
			transform.rotation = startPosition.rotation;
		} else {
			// With no start transform the handle starts on the bone itself, so blending in begins
			// with no visible jump.
			SetHandleFromBodyPart();
		}
		
		EaseIn( easeIn, positionWeight, rotationWeight );

		return true;
	}
	
	/// <summary>
	/// Takes the control from a body part.
	/// </summary>
	/// <returns><c>true</c>, if control was taken, <c>false</c> otherwise.</returns>
	/// <param name="positionWeight">Final position weight.</param>
	/// <param name="rotationWeight">Final rotation weight.</param>
	public bool TakeControl (float positionWeight, float rotationWeight)
	{
		return TakeControl(positionWeight, rotationWeight, null, 0f );
	}
	
	/// <summary>
	/// Takes the control from a body part.
	/// </summary>
	/// <returns><c>true</c>, if control was taken, <c>false</c> otherwise.</returns>
	public bool TakeControl ()
	{
		return TakeControl(1f, 1f, null, 0f);
	}
	
	/// <summary>
	/// Determines whether this instance can take control.
	/// </summary>
	/// <returns><c>true</c> if this instance can take control; otherwise, <c>false</c>.</returns>
	public bool CanTakeControl ()
	{
		// Any target, this handle or another, blocks taking control.
		return GetCurrentTarget() == null;
	}

	/// <summary>
	/// Determines whether this instance has control.
	/// </summary>
	/// <returns><c>true</c> if this instance has control; otherwise, <c>false</c>.</returns>
	public bool HasControl ()
	{
		Transform target = GetCurrentTarget();

		return target != null && target == transform;
	}
	
	/// <summary>
	/// Releases the control of body part.
	/// </summary>
	/// <param name="easeOut">Ease out.</param>
	public void Release (float easeOut = 0f)
	{
		if (HasControl ()) {
			// Zero or negative ease-out releases at once; otherwise the target is cleared only
			// after the weights reach zero.
			if (easeOut <= 0f) {
				ReleaseFinal ();
			} else {
				EasyOut (easeOut, 0f, 0f, true);
			}
		}
	}
	
	/// <summary>
	/// Gets the position weight.
	/// </summary>
	/// <returns>The position weight.</returns>
	public float GetPositionWeight ()
	{
		float pw = 0f;
		switch (bodyPart) {
		case BodyPart.HeadLookAt:
			pw = _ikLook.solver.IKPositionWeight;
			break;
		case BodyPart.LeftHand:
			pw = _ik.solver.leftHandEffector.positionWeight;
			break;
		case BodyPart.RightHand:
			pw = _ik.solver.rightHandEffector.positionWeight;
			break;
		case BodyPart.LeftFoot:
			pw = _ik.solver.leftFootEffector.positionWeight;
			break;
		case BodyPart.RightFoot:
			pw = _ik.solver.rightFootEffector.positionWeight;
			break;
			
		}
		
		return pw;
	}
	
	/// <summary>
	/// Gets the rotation weight.
	/// </summary>
	/// <returns>The rotation weight.</returns>
	public float GetRotationWeight ()
	{
		// HeadLookAt has no rotation weight, so it reads 0 here.
		float rw = 0f;
		switch (bodyPart) {
		case BodyPart.LeftHand:
			rw = _ik.solver.leftHandEffector.rotationWeight;
			break;
		case BodyPart.RightHand:
			rw = _ik.solver.rightHandEffector.rotationWeight;
			break;
		case BodyPart.LeftFoot:
			rw = _ik.solver.leftFootEffector.rotationWeight;
			break;
		case BodyPart.RightFoot:
			rw = _ik.solver.rightFootEffector.rotationWeight;
			break;
			
		}
		
		return rw;
	}
	
	/// <summary>
	/// Sets the weight of the body part.
	/// </summary>
	/// <param name="pos">Position.</param>
	/// <param name="rot">Rotation.</param>
	public void SetWeights (float pos, float rot)
	{
		switch (bodyPart) {
		case BodyPart.HeadLookAt:
			// Look-at has only a position weight; rot is ignored for the head.
			_ikLook.solver.IKPositionWeight = pos;
			break;
		case BodyPart.LeftHand:
			_ik.solver.SetEffectorWeights (RootMotion.FinalIK.FullBodyBipedEffector.LeftHand, pos, rot);
			break;
		case BodyPart.RightHand:
			_ik.solver.SetEffectorWeights (RootMotion.FinalIK.FullBodyBipedEffector.RightHand, pos, rot);
			break;
		case BodyPart.LeftFoot:
			_ik.solver.SetEffectorWeights (RootMotion.FinalIK.FullBodyBipedEffector.LeftFoot, pos, rot);
			break;
		case BodyPart.RightFoot:
			_ik.solver.SetEffectorWeights (RootMotion.FinalIK.FullBodyBipedEffector.RightFoot, pos, rot);
			break;
			
		}
	}
	
	/// <summary>
	/// Gets the body part transform.
	/// </summary>
	/// <returns>The body part transform.</returns>
	public Transform GetBodyPartTransform ()
	{
		return _bptrans;
	}

	private void _SetSystem ()
	{
		_system = true;
	}

	//SYSTEM USE
	public void _SysTakeControl (float rotationWeight)
	{
		// Unlike TakeControl, this forcibly takes over a part held by another handle.
		if (HasControl ()) {
			return ;
		}
		
		Transform fromTrans = null;
		if (GetCurrentTarget ()) {
			ikHandle h = _cc.GetIkHandle (bodyPart);
			// Read the other handle's bone before ReleaseFinal clears it, so this handle starts
			// from the same pose.
			fromTrans = h.GetBodyPartTransform ();
			h.ReleaseFinal ();
		}
		
		transform.parent = null;
		
		Attach ();
		if (fromTrans) {
			transform.position = fromTrans.position;
			transform.rotation = fromTrans.rotation;
		} else {
			SetHandleFromBodyPart ();
		}
		
		// Always instant and at full position weight.
		EaseIn (0f, 1f, rotationWeight);
	}

	//LOCAL USE
	private void _LinkCharacter (GameObject c)
	{
		_cc = c.GetComponent<CharacterControl> ();
		// Both IK components must sit on the same object as CharacterControl, or the later solver
		// calls throw.
		_ik = _cc.GetComponent<RootMotion.FinalIK.FullBodyBipedIK> ();
		_ikLook = _cc.GetComponent<RootMotion.FinalIK.LookAtIK> ();
	}

	//LOCAL USE
	private Transform GetCurrentTarget ()
	{
		Transform target = null;
		switch (bodyPart) {
		case BodyPart.HeadLookAt:
			target = _ikLook.solver.target;
			break;
		case BodyPart.LeftHand:
			target = _ik.solver.leftHandEffector.target;
			break;
		case BodyPart.RightHand:
			target = _ik.solver.rightHandEffector.target;
			break;
		case BodyPart.LeftFoot:
			target = _ik.solver.leftFootEffector.target;
			break;
		case BodyPart.RightFoot:
			target = _ik.solver.rightFootEffector.target;
			break;
			
		}
		
		return target;
	}

	//LOCAL USE
	public void Attach ()
	{
		SetWeights (0f, 0f);
		
		switch (bodyPart) {
		case BodyPart.HeadLookAt:
			// The head bone comes from the full-body IK references even though the look-at solver
			// drives it.
			_bptrans = _ik.references.head;
			_ikLook.solver.target = transform;
			break;
		case BodyPart.LeftHand:
			_bptrans = _ik.references.leftHand;
			_ik.solver.leftHandEffector.target = transform;
			break;
		case BodyPart.RightHand:
			_bptrans = _ik.references.rightHand;
			_ik.solver.rightHandEffector.target = transform;
			break;
		case BodyPart.LeftFoot:
			_bptrans = _ik.references.leftFoot;
			_ik.solver.leftFootEffector.target = transform;
			break;
		case BodyPart.RightFoot:
			_bptrans = _ik.references.rightFoot;
			_ik.solver.rightFootEffector.target = transform;
			break;
		}
	}
	
	//LOCAL USE
	public void SetHandleFromBodyPart (bool position = true, bool rotation = true)
	{
		if (position) {
			transform.position = _bptrans.position;
		}
		
		if (rotation) {
			transform.rotation = _bptrans.rotation;
		}
	}
	
	/// <summary>
	/// Sets the weights easing interpolation.
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="posWeight">Position weight.</param>
	/// <param name="rotWeight">Rotation weight.</param>
	public void EaseIn (float duration, float posWeight = 1f, float rotWeight = 1f)
	{
		// A zero or negative duration sets the weights at once and avoids dividing by zero below.
		if (duration > 0f) {
			StartCoroutine (_EaseIn (duration, posWeight, rotWeight));
		} else {
			SetWeights (posWeight, rotWeight);
		}
	}
	
	/// <summary>
	/// Releases with interpolation.
	/// </summary>
	/// <param name="duration">Duration.</param>
	/// <param name="posWeight">Position weight.</param>
	/// <param name="rotWeight">Rotation weight.</param>
	/// <param name="release">Release control instance when interpolation ends.</param>
	public void EasyOut (float duration, float posWeight = 0f, float rotWeight = 0f, bool release = false)
	{
		if (duration > 0f) {
			StartCoroutine (_EaseOut (duration, posWeight, rotWeight, release));
		} else {
			SetWeights (posWeight, rotWeight);
			if (release) {
				ReleaseFinal ();
			}
		}
	}
	
	//LOCAL USE
	private IEnumerator _EaseIn (float duration, float posWeight = 1f, float rotWeight = 1f)
	{
		
		float pw = GetPositionWeight ();
		float rw = GetRotationWeight ();
		
		// The step is a fixed share of the whole gap per frame, e.g. gap 1 over 0.5 s at 0.02 s
		// frames gives 0.04 per frame, about 25 frames.
		float pwDiff = posWeight - pw;
		float rwDiff = rotWeight - rw;
		
		// The loop runs while either weight is still short of its goal.
		bool transition = true;
		
		while (transition) {
			if (pw < posWeight) {
				pw += Time.deltaTime / duration * pwDiff;
				if (pw >= posWeight) {
					pw = posWeight;
					transition = false;
				}
			}
			
			if (rw < rotWeight) {
				rw += Time.deltaTime / duration * rwDiff;
				if (rw >= rotWeight) {
					rw = rotWeight;
				} else {
					transition = true;
				}
			}
			
			transition = pw < posWeight || rw < rotWeight;
			SetWeights (pw, rw);
			
			// One step per rendered frame using Time.deltaTime.
			yield return new WaitForEndOfFrame ();
		}
	}
	
	//LOCAL USE
	private void ReleaseFinal ()
	{
		if (HasControl ()) {
			SetWeights (0f, 0f);
			switch (bodyPart) {
			case BodyPart.HeadLookAt:
				_ikLook.solver.target = null;
				break;
			case BodyPart.LeftHand:
				_ik.solver.leftHandEffector.target = null;
				break;
			case BodyPart.RightHand:
				_ik.solver.rightHandEffector.target = null;
				break;
			case BodyPart.LeftFoot:
				_ik.solver.leftFootEffector.target = null;
				break;
			case BodyPart.RightFoot:
				_ik.solver.rightFootEffector.target = null;
				break;
				
			}
			
			_bptrans = null;
			transform.parent = null;
		}
	}

	//LOCAL USE
	private IEnumerator _EaseOut (float duration, float posWeight, float rotWeight, bool release)
	{
		float pw = GetPositionWeight ();
		float rw = GetRotationWeight ();
		
		// Mirror of _EaseIn: a fixed share of the starting gap is taken away each frame.
		float pwDiff = pw - posWeight;
		float rwDiff = rw - rotWeight;
		
		bool transition = true;
		
		while (transition) {
			if (pw > posWeight) {
				pw -= Time.deltaTime / duration * pwDiff;
				if (pw <= posWeight) {
					pw = posWeight;
					transition = false;
				}
			}
			
			if (rw > rotWeight) {
				rw -= Time.deltaTime / duration * rwDiff;
				if (rw <= rotWeight) {
					rw = rotWeight;
				} else {
					transition = true;
				}
			}
			
			transition = pw > posWeight || rw > rotWeight;
			SetWeights (pw, rw);
			
			// Release happens only after the weights have reached their goals, so the limb blends
			// back before the target is cleared.
			if( !transition && release ) {
				ReleaseFinal ();
			}
			
			yield return new WaitForEndOfFrame ();
		}
		
	}
}
