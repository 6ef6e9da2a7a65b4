/*
 * Plays a one-off animation clip on a character with a cross-fade and a duration, and can wait for
 * it to finish. OnStart finds the CharacterControl and starts the clip. OnUpdate calls
 * IsPlayingCustomAnimation each tick while waiting is on. A missing character is logged, and the
 * task then succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskDescription("Play a custom animation for character"), TaskCategory("FenmeLin.Character")]
	public class PlayCustomAnimation : Action
	{
        public SharedGameObject character;
        public SharedObject animationClip;
        public SharedFloat crossFadeTime = 0.5f;
        /// <summary>
        /// Defaults to -1 and is passed through unchanged; CharacterControl decides what a negative
        /// duration means.
        /// </summary>
        public SharedFloat duration = -1;
        public SharedBool waitForCompletion = true;
        private CharacterControl cc;
        private bool animComplete;


        public PlayCustomAnimation()
        {           

        }

        public override void OnStart()
        {
            cc = GetDefaultGameObject(character.Value).GetComponent<CharacterControl>();
            // Starts true, so a failed character lookup ends in Success rather than endless
            // Running.
            animComplete = true;

            if (cc != null)
            {
                if (waitForCompletion.Value)
                {
                    animComplete = false;
                }

                AnimationClip clip = animationClip.Value as AnimationClip;

                if (clip != null)
                {
                    cc.PlayCustomAnimation(clip, crossFadeTime.Value, duration.Value);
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
            if (waitForCompletion.Value && cc != null)
            {
                // Completion comes only from the component. With waiting on, the task runs until
                // IsPlayingCustomAnimation returns false, even when no clip was started because
                // the clip was missing.
                animComplete = !cc.IsPlayingCustomAnimation();
            }

            return animComplete ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnReset()
        {
            character = null;
            animationClip = null;
            // Restores the same defaults as the field initializers.
            crossFadeTime.Value = 0.5f;
            duration.Value = -1;
            waitForCompletion.Value = true;
        }
	}
}
