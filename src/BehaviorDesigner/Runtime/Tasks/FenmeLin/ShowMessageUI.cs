/*
 * Shows an in-game message, with an icon when one is set, through the UiManager held by the
 * GameManager singleton. It can wait until the message is gone. OnStart fetches the UiManager and
 * shows the message, and OnUpdate polls IsShowingMessage only while waiting.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskCategory("FenmeLin"), TaskDescription("Show in-game message.")]
	public class ShowMessageUI : Action
	{        		
        public SharedString message;
        public SharedObject icon;
        public SharedFloat displayTime = 0;
        public SharedBool waitForCompletion = false;
        private bool showComplete;
        private UiManager uim;


        public ShowMessageUI()
        {
            
        }

        public override void OnStart()
        {
            uim = GameManager.instance.GetUiManager();

            if (icon.Value != null)
            {
                // The icon is cast straight to Sprite, so the shared object must hold a Sprite, or
                // the cast throws InvalidCastException.
                uim.ShowMessage((Sprite)icon.Value, message.Value, displayTime.Value);
            }
            else
            {
                uim.ShowMessage(message.Value, displayTime.Value);
            }

            showComplete = true;

            // Waiting applies only to a positive display time. For example, displayTime 0 with
            // waitForCompletion on still completes at once.
            if (waitForCompletion.Value && displayTime.Value > 0)
            {
                showComplete = false;
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (!showComplete)
            {
                showComplete = !uim.IsShowingMessage();
            }

            return showComplete ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnReset()
        {
            message = string.Empty;
            displayTime = 0;
            waitForCompletion = false;
        }
	}
}
