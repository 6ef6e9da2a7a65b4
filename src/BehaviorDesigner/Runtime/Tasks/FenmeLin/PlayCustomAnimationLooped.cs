/*
 * Starts a looped animation clip on a character with a cross-fade and returns without waiting for
 * it. OnUpdate succeeds whenever the CharacterControl was found in OnStart and fails otherwise. A
 * missing clip is only logged and still ends in Success, because the status depends on the
 * component alone.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskCategory("FenmeLin.Character"), TaskDescription("Play a LOOPED custom animation for character")]
	public class PlayCustomAnimationLooped : Action
	{
        public SharedGameObject character;
        public SharedObject animationClip;
        public SharedFloat crossFadeTime = 0.5f;
        private CharacterControl cc;
        private bool animComplete;


        public PlayCustomAnimationLooped()
        {           

        }

        public override void OnStart()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
            animComplete = true;

            if (cc != null)
            {
                AnimationClip clip = animationClip.Value as AnimationClip;

                if (clip != null)
                {
                    // Called only when both the component and a real AnimationClip are present;
                    // the cross-fade time is passed unchecked.
                    cc.PlayCustomAnimationLooped(clip, crossFadeTime.Value);
                }
                else
                {
                    Debug.LogError("FenmeLin.PlayCustomAnimation error: no AnimationClip!");
                }
            }
            else
            {
                Debug.LogError("FenmeLin.MoveTo error: character not found!");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (cc != null)
            {
                return TaskStatus.Success;
            }

            return TaskStatus.Failure;
        }

        public override void OnReset()
        {
            character = null;
            animationClip = null;
            crossFadeTime.Value = 0.5f;
        }
	}
}
