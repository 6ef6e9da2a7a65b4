// Stand-in for the Behavior Designer asset: the task base classes the game's tasks derive from.
using System;
using System.Reflection;
using UnityEngine;

namespace BehaviorDesigner.Runtime.Tasks
{
	public enum TaskStatus { Inactive, Failure, Success, Running }

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskDescriptionAttribute : Attribute
	{
		public TaskDescriptionAttribute(string description) { Description = description; }
		public string Description { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Class)]
	public class TaskCategoryAttribute : Attribute
	{
		public TaskCategoryAttribute(string category) { Category = category; }
		public string Category { get; private set; }
	}

	[Serializable]
	public abstract class Task
	{
		protected GameObject gameObject;
		protected Transform transform;

		public BehaviorTree Owner { get; private set; }

		public virtual void OnStart() { }
		public virtual TaskStatus OnUpdate() { return TaskStatus.Success; }
		public virtual void OnEnd() { }
		public virtual void OnReset() { }

		protected GameObject GetDefaultGameObject(GameObject go)
		{
			return go == null ? gameObject : go;
		}

		// A copy for another tree (an instantiated clone of the tree's object), with its own variables.
		internal Task CopyFor(BehaviorTree owner)
		{
			Task copy = (Task)MemberwiseClone();
			for (Type type = GetType(); type != typeof(Task); type = type.BaseType)
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					SharedVariable variable = field.GetValue(this) as SharedVariable;
					if (variable != null)
						field.SetValue(copy, variable.Copy());
				}
			copy.Attach(owner);
			return copy;
		}

		internal void Attach(BehaviorTree owner)
		{
			Owner = owner;
			gameObject = owner.gameObject;
			transform = owner.transform;
		}
	}

	[Serializable]
	public class Action : Task { }

	[Serializable]
	public class Conditional : Task { }
}
