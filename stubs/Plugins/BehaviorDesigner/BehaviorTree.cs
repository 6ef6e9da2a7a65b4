// Stand-in for the Behavior Designer asset: a BehaviorTree component running its tasks as one sequence.
using System;
using System.Collections.Generic;
using System.Reflection;
using BehaviorDesigner.Runtime.Tasks;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	public class BehaviorTree : MonoBehaviour
	{
		// The tree: its tasks, run in order (what the Behavior Designer editor would have built).
		public List<Task> tasks = new List<Task>();

		[SerializeField] private List<SharedVariable> mVariables = new List<SharedVariable>();
		private int _current;
		private bool _currentStarted;
		private int _run;

		public TaskStatus ExecutionStatus { get; private set; }

		// An instantiated copy of a tree starts out sharing its original's task objects: it takes copies.
		private void Awake()
		{
			for (int i = 0; i < tasks.Count; i++)
			{
				if (tasks[i] != null && tasks[i].Owner != null && tasks[i].Owner != this)
					tasks[i] = tasks[i].CopyFor(this);
				else if (tasks[i] != null)
					tasks[i].Attach(this);
			}
		}

		public void EnableBehavior()
		{
			if (ExecutionStatus == TaskStatus.Running)
				return;
			BindTasks();
			_run++;
			_current = 0;
			_currentStarted = false;
			ExecutionStatus = TaskStatus.Running;
		}

		public void DisableBehavior()
		{
			if (ExecutionStatus != TaskStatus.Running)
				return;
			ExecutionStatus = TaskStatus.Inactive;
			if (_currentStarted)
			{
				_currentStarted = false;
				tasks[_current].OnEnd();
			}
		}

		public SharedVariable GetVariable(string name)
		{
			BindTasks();
			return Find(name);
		}

		private SharedVariable Find(string name)
		{
			foreach (SharedVariable variable in mVariables)
				if (variable != null && variable.Name == name)
					return variable;
			return null;
		}

		public void SetVariable(string name, SharedVariable item)
		{
			SharedVariable old = Find(name);
			if (old != null)
				mVariables.Remove(old);
			item.Name = name;
			item.IsShared = true;
			mVariables.Add(item);
			BindTasks();
		}

		public void SetVariableValue(string name, object value)
		{
			SharedVariable variable = GetVariable(name);
			if (variable == null)
			{
				variable = CreateVariableFor(value);
				if (variable == null)
				{
					Debug.LogWarning("BehaviorTree: no shared variable type for " + value.GetType().Name + " (" + name + ")");
					return;
				}
				SetVariable(name, variable);
			}
			variable.SetValue(value);
		}

		/// <summary>
		/// This stub ticks its own tree from Update and runs tasks one after another in the same
		/// frame until one returns Running, a task fails or the list ends, unlike Behavior
		/// Designer, where a BehaviorManager ticks the trees.
		/// </summary>
		private void Update()
		{
			int run = _run;
			try
			{
				while (ExecutionStatus == TaskStatus.Running && run == _run)
				{
					if (_current >= tasks.Count)
					{
						ExecutionStatus = TaskStatus.Success;
						return;
					}
					Task task = tasks[_current];
					if (!_currentStarted)
					{
						BindTask(task);
						_currentStarted = true;
						task.OnStart();
						if (ExecutionStatus != TaskStatus.Running || run != _run)
							return; // the task disabled or restarted its own tree
					}
					TaskStatus status = task.OnUpdate();
					if (status == TaskStatus.Running || ExecutionStatus != TaskStatus.Running || run != _run)
						return;
					_currentStarted = false;
					task.OnEnd();
					if (status != TaskStatus.Success)
					{
						ExecutionStatus = TaskStatus.Failure;
						return;
					}
					_current++;
				}
			}
			catch (Exception)
			{
				if (run == _run)
				{
					ExecutionStatus = TaskStatus.Failure;
					_currentStarted = false;
				}
				throw;
			}
		}

		private void BindTasks()
		{
			foreach (Task task in tasks)
				BindTask(task);
		}

		// Gives the task its owner and fills its SharedVariable fields: a missing one gets a fresh
		// local variable, a named one is replaced by the tree's variable of that name.
		private void BindTask(Task task)
		{
			if (task == null)
				return;
			task.Attach(this);
			for (Type type = task.GetType(); type != null && type != typeof(Task); type = type.BaseType)
			{
				foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!typeof(SharedVariable).IsAssignableFrom(field.FieldType) || field.FieldType.IsAbstract)
						continue;
					SharedVariable variable = (SharedVariable)field.GetValue(task);
					if (variable == null)
					{
						field.SetValue(task, Activator.CreateInstance(field.FieldType));
						continue;
					}
					if (string.IsNullOrEmpty(variable.Name))
						continue;
					SharedVariable treeVariable = Find(variable.Name);
					if (treeVariable == null)
					{
						variable.IsShared = true;
						mVariables.Add(variable);
					}
					else if (treeVariable != variable)
					{
						if (field.FieldType.IsInstanceOfType(treeVariable))
							field.SetValue(task, treeVariable);
						else
							Debug.LogWarning("BehaviorTree: variable " + variable.Name + " is a " + treeVariable.GetType().Name + ", not a " + field.FieldType.Name);
					}
				}
			}
		}

		private static SharedVariable CreateVariableFor(object value)
		{
			if (value is bool) return new SharedBool();
			if (value is int) return new SharedInt();
			if (value is float) return new SharedFloat();
			if (value is string) return new SharedString();
			if (value is Vector3) return new SharedVector3();
			if (value is Color) return new SharedColor();
			if (value is GameObject) return new SharedGameObject();
			if (value == null || value is UnityEngine.Object) return new SharedObject();
			return null;
		}
	}
}
