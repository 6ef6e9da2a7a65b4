using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	/// <summary>
	/// Selects the object through the UI as if the user had clicked it.
	/// </summary>
	[TaskCategory("FenmeLin.UI"), TaskDescription("Select object to be highlighted in UI (as if user clicked item)")]
	public class SelectObjectUI : Action
	{
        public SharedGameObject selectObject;
        private UiManager _ui;
        private bool _selected;


        public SelectObjectUI()
        {
            
        }

        public override void OnStart()
        {
            _ui = GameObject.FindObjectOfType<UiManager>();
            _selected = false;

            if (_ui != null)
            {
                // The UI manager's own result decides Success or Failure. With no UI manager, the
                // task fails.
                _selected = _ui.SelectObject(GetDefaultGameObject(selectObject.Value));
            }
        }

        public override TaskStatus OnUpdate()
        {
            // if there's no UI manager, fail this branch

            return _selected ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
            selectObject = null;
        }
    }
}
