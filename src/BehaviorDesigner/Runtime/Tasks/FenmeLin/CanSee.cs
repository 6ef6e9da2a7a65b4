/*
 * Condition that resolves the control components of a source and a target character once at start.
 * Each update then asks the source whether it can see the target.
 */
using BehaviorDesigner.Runtime;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;
namespace BehaviorDesigner.Runtime.Tasks.FenmeLin
{
	[TaskDescription("Can a Character see another character")]
	[TaskCategory("FenmeLin.Character")]
	public class CanSee : Conditional
	{
		public override void OnStart()
		{
			_source = GetDefaultGameObject(source.Value).GetComponent<CharacterControl>();
			GameObject targetObject = target.Value;
			_target = null;
			// An unset target leaves _target null, so the update fails instead of falling back to
			// a default object as the source does.
			if (targetObject != null)
			{
				_target = targetObject.GetComponent<CharacterControl>();
			}
		}

		public override TaskStatus OnUpdate()
		{
			if (_source == null)
				return TaskStatus.Failure;
			if (_target == null)
				return TaskStatus.Failure;
			return _source.CanSee(_target) == true ? TaskStatus.Success : TaskStatus.Failure;
		}

		public override void OnReset()
		{
			source = null;
			target = null;
		}

		public SharedGameObject source;
		public SharedGameObject target;
		
		private CharacterControl _source;
		private CharacterControl _target;
	}
}
