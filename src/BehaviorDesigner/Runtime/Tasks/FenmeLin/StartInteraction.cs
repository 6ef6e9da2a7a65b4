/*
 * Triggers an ObjectInteraction on an interaction object for a source object at a given position,
 * and can wait while the interaction is busy. OnStart picks the component and then calls Interact
 * with the source and position. With no id set, it takes what GetComponent returns; otherwise it
 * takes the first component whose interactionId matches. While waiting, OnUpdate polls IsBusy each
 * tick. When nothing matches, the error is logged and the task succeeds on its first update.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskCategory("FenmeLin"), TaskDescription("Starts an Interaction")]
	public class StartInteraction : Action
	{
        public SharedGameObject source;
        public SharedVector3 position;
        public SharedGameObject interaction;
        public SharedString interactionId;
        public SharedBool waitForCompletion = true;
        private ObjectInteraction _oi;
        private GameObject _source;
        private bool _waitComplete;


        public StartInteraction()
        {            
        }

        public override void OnStart()
        {
            // Falls back to the task's own object when no source is set.
            _source = GetDefaultGameObject(source.Value);

            // Cleared on each start so a restarted task never keeps a component found in an
            // earlier run.
            _oi = null;

            if(interaction.Value != null)
            {
                // Example: with components whose ids are "a" and "b", id "b" selects the second
                // one through the loop. An empty or null id skips id matching.
                if(string.IsNullOrEmpty(interactionId.Value) == true)
                {
                    _oi = interaction.Value.GetComponent<ObjectInteraction>();
                }
                else
                {
                    ObjectInteraction[] ois = interaction.Value.GetComponents<ObjectInteraction>();

                    foreach(ObjectInteraction oi in ois)
                    {
                        if(oi.interactionId == interactionId.Value)
                        {
                            _oi = oi;

                            break;
                        }
                    }
                }
            }

            _waitComplete = true;

            if (_oi != null)
            {
                if (waitForCompletion.Value)
                {
                    _waitComplete = false;
                }

                _oi.Interact(_source, position.Value);
            }
            else
            {
                Debug.LogError("FenmeLin.Interaction error: Interaction not found!");
            }
        }

        public override TaskStatus OnUpdate()
        {
            if (waitForCompletion.Value && _oi != null)
            {
                _waitComplete = !_oi.IsBusy();
            }

            return _waitComplete ? TaskStatus.Success : TaskStatus.Running;
        }

        public override void OnReset()
        {
            source = null;
            position = null;
            interaction = null;
            interactionId = null;
            waitForCompletion = true;
        }
	}
}
