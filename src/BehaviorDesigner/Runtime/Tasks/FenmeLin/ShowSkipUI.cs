using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    /// <summary>
    /// Shows or hides the skip button, and passes along objects to switch when skip is pressed.
    /// </summary>
    [TaskCategory("FenmeLin"), TaskDescription("Show Skip UI - uncheck to hide")]
    
	public class ShowSkipUI : Action
	{
        public SharedBool show = true;
        // disable this behavior if skip UI button is pressed
        public SharedGameObject disableBehaviorOnSkip;
        // enable this behavior if skip UI button is pressed
        public SharedGameObject enableBehaviorOnSkip;

        private UiManager _ui;
        private GameObject _disable;
        private GameObject _enable;


        public ShowSkipUI()
        {
            
        }

        public override void OnStart()
        {
            // Only the disable target falls back to this task's own GameObject when null; the
            // enable target stays null.
            _disable = GetDefaultGameObject(disableBehaviorOnSkip.Value);
            _enable = enableBehaviorOnSkip.Value;
            _ui = GameObject.FindObjectOfType<UiManager>();

            if (_ui != null)
            {
                _ui.ShowSkipUI(show.Value, _disable, _enable);
            }
        }

        public override TaskStatus OnUpdate()
        {
            // if there's no UI manager, fail this branch

            return _ui != null ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
            disableBehaviorOnSkip = null;
            enableBehaviorOnSkip = null;
            show = true;
        }
	}
}
