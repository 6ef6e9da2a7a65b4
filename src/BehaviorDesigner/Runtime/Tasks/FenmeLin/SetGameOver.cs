/*
 * Tells the GameManager singleton that the game is over, once per run in OnStart. OnUpdate checks
 * the singleton again and fails the branch only when no GameManager instance exists.
 */
using UnityEngine;
using BehaviorDesigner.Runtime;

namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
    [TaskCategory("FenmeLin"), TaskDescription("Set Game Over")]
    public class SetGameOver : Action
	{
        public SetGameOver()
        {
        }

        public override void OnStart()
        {
            if (GameManager.instance != null)
            {
                GameManager.instance.GameOver();
            }
        }

        public override TaskStatus OnUpdate()
        {
            // if there's no GameManager, fail this branch

            return GameManager.instance != null ? TaskStatus.Success : TaskStatus.Failure;
        }

        public override void OnReset()
        {
        }
	}
}
