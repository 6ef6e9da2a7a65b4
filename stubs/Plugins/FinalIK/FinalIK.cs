// Stand-in for the Final IK asset: the IK components hold their targets and weights; no bones are solved.
using System;
using UnityEngine;

namespace RootMotion.FinalIK
{
	/// <summary>
	/// Only the four limb effectors exist here, while Final IK's enum also names the body,
	/// shoulders and thighs.
	/// </summary>
	public enum FullBodyBipedEffector { LeftHand, RightHand, LeftFoot, RightFoot }

	[Serializable]
	public class IKEffector
	{
		public Transform target;
		public float positionWeight;
		public float rotationWeight;
	}

	[Serializable]
	public class IKSolverFullBodyBiped
	{
		public IKEffector leftHandEffector = new IKEffector();
		public IKEffector rightHandEffector = new IKEffector();
		public IKEffector leftFootEffector = new IKEffector();
		public IKEffector rightFootEffector = new IKEffector();

		public void SetEffectorWeights(FullBodyBipedEffector effector, float positionWeight, float rotationWeight)
		{
			IKEffector e = effector == FullBodyBipedEffector.LeftHand ? leftHandEffector
				: effector == FullBodyBipedEffector.RightHand ? rightHandEffector
				: effector == FullBodyBipedEffector.LeftFoot ? leftFootEffector
				: rightFootEffector;
			e.positionWeight = Mathf.Clamp(positionWeight, 0f, 1f);
			e.rotationWeight = Mathf.Clamp(rotationWeight, 0f, 1f);
		}
	}

	[Serializable]
	public class BipedReferences
	{
		public Transform head;
		public Transform leftHand;
		public Transform rightHand;
		public Transform leftFoot;
		public Transform rightFoot;
	}

	public class FullBodyBipedIK : MonoBehaviour
	{
		public BipedReferences references = new BipedReferences();
		public IKSolverFullBodyBiped solver = new IKSolverFullBodyBiped();
	}

	[Serializable]
	public class IKSolverLookAt
	{
		public Transform target;
		public float IKPositionWeight;
	}

	public class LookAtIK : MonoBehaviour
	{
		public IKSolverLookAt solver = new IKSolverLookAt();
	}
}
