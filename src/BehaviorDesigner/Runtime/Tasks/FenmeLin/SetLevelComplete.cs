/*
 * Reports level completion to the GameManager singleton in OnStart. OnUpdate then succeeds, or
 * fails the branch when GameManager.instance is null. The task has no inputs, so it has no OnReset
 * override.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskCategory("FenmeLin"), TaskDescription("Set Level Complete")]
    public class SetLevelComplete : Action
	{
        public SetLevelComplete()
        {
        }

        public override void OnStart()
        {
            if (GameManager.instance != null)
            {
                GameManager.instance.LevelComplete();
            }
        }

        public override TaskStatus OnUpdate()
        {
            // if there's no GameManager, fail this branch

            return GameManager.instance != null ? TaskStatus.Success : TaskStatus.Failure;
        }
	}
}
