/*
 * Condition that, on each update, asks the source character for any visible character among the
 * categories enabled by the four flags. It succeeds when one is found and can also write that
 * character to a shared variable.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskCategory("FenmeLin.Character")]
	[TaskDescription("Can a Character see another character from characters in scene")]
	public class CanSeeMultiple : Conditional
	{
		public override void OnStart()
		{
			_source = GetDefaultGameObject(source.Value).GetComponent<CharacterControl>();
		}

		public override TaskStatus OnUpdate()
		{
			if (_source == null)
				return TaskStatus.Failure;
			CharacterControl seen = _source.CanSee(checkAlivePlayers.Value, checkDeadPlayers.Value, checkAliveNPCs.Value, checkDeadNPCs.Value);
			if (seen != null)
			{
				// The seen object is written only when storeSeen is bound to a shared variable;
				// success does not depend on it.
				if (storeSeen.IsShared)
				{
					storeSeen.Value = seen.gameObject;
				}
				return TaskStatus.Success;
			}
			return TaskStatus.Failure;
		}

		public override void OnReset()
		{
			source = null;
			// default
			checkAlivePlayers = true;
			checkDeadPlayers = false;
			checkAliveNPCs = false;
			checkDeadNPCs = false;
			storeSeen = null;
		}
		
		public SharedGameObject source;
		public SharedBool checkAlivePlayers = true;
		public SharedBool checkDeadPlayers = false;
		public SharedBool checkAliveNPCs = false;
		public SharedBool checkDeadNPCs = false;
		public SharedGameObject storeSeen;
		
		private CharacterControl _source;
	}
}
