/*
 * Action that kills a character using either a given clip or the character's own choice of death
 * animation, and can stay running until that dying animation stops playing. OnStart sets
 * animComplete, and OnUpdate polls the character until it turns true.
 */
using System;
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskCategory("FenmeLin.Character")]
	[TaskDescription("Play a custom animation for character")]
	public class Die : Action
	{
		public override void OnStart()
		{
			cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
			animComplete = true;
			if (cc != null)
			{
				if (waitForCompletion.Value == true)
					animComplete = false;
				AnimationClip clip = animationClip.Value as AnimationClip;
				if (clip != null)
				{
					cc.DieWithAnimation(clip, crossFadeTime.Value, duration.Value); // perform dying with this animation
				}
				else
				{
					cc.Die(); // let the character decide the dying animation
					// Without a clip nothing is waited for, so the task succeeds on its first
					// update even when waitForCompletion is set.
					animComplete = true;
				}
			}
			else
			{
				Debug.LogError("FenmeLin.MoveTo error: character not found!");
			}
		}

		public override TaskStatus OnUpdate()
		{
			// A missing character leaves animComplete true, so the task succeeds rather than
			// running forever.
			if (!animComplete && cc != null)
			{
				animComplete = !cc.IsPlayingDyingAnimation();
			}
			return (animComplete == true ? TaskStatus.Success : TaskStatus.Running);
		}

		public override void OnReset()
		{
			character = null;
			animationClip = null;
			crossFadeTime.Value = 0.0f;
			duration.Value = -1f;
			waitForCompletion.Value = true;
		}
		
		public SharedGameObject character;
		public SharedObject animationClip;
		public SharedFloat crossFadeTime = 0f;
		public SharedFloat duration = -1f;
		public SharedBool waitForCompletion = true;
		
		private CharacterControl cc;
		private bool animComplete;
	}
}
