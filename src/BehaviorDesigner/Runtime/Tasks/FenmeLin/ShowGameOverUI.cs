/*
 * Shows or hides the game-over UI. OnStart searches the scene for a UiManager and passes it the
 * show flag, so false hides the UI. OnUpdate succeeds when the search found one and fails the
 * branch otherwise.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Show GameOver UI - uncheck to hide"), TaskCategory("FenmeLin.UI")]
	public class ShowGameOverUI : Action
	{
        public SharedBool show = true;
        private UiManager _ui;


        public ShowGameOverUI()
        {
            
        }

        public override void OnStart()
        {
            _ui = GameObject.FindObjectOfType<UiManager>();

            if (_ui != null)
            {
                _ui.ShowGameOverUI(show.Value);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // if there's no UI manager, fail this branch

            return _ui != null ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
            show = true;
        }
	}
}
