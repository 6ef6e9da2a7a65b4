// Stand-in for the Behavior Designer asset: shared variables (a task field bound by Name to its tree's variable).
using System;
using UnityEngine;

namespace BehaviorDesigner.Runtime
{
	[Serializable]
	public abstract class SharedVariable
	{
		[SerializeField] private string mName;
		[SerializeField] private bool mIsShared;

		public string Name { get { return mName; } set { mName = value; } }
		// True once the variable is one of a tree's variables (a task field bound to it by Name).
		public bool IsShared { get { return mIsShared; } internal set { mIsShared = value; } }

		public abstract object GetValue();
		public abstract void SetValue(object value);

		internal SharedVariable Copy() { return (SharedVariable)MemberwiseClone(); }
	}

	[Serializable]
	public abstract class SharedVariable<T> : SharedVariable
	{
		[SerializeField] private T mValue;

		public T Value { get { return mValue; } set { mValue = value; } }

		public override object GetValue() { return Value; }

		public override void SetValue(object value)
		{
			if (value == null)
				Value = default(T);
			else if (value is T)
				Value = (T)value;
			else
				Value = (T)Convert.ChangeType(value, typeof(T));
		}

		public override string ToString()
		{
			return Value == null ? "null" : Value.ToString();
		}
	}

	[Serializable]
	public class SharedBool : SharedVariable<bool>
	{
		public static implicit operator SharedBool(bool value) { return new SharedBool { Value = value }; }
	}

	[Serializable]
	public class SharedInt : SharedVariable<int>
	{
		public static implicit operator SharedInt(int value) { return new SharedInt { Value = value }; }
	}

	[Serializable]
	public class SharedFloat : SharedVariable<float>
	{
		public static implicit operator SharedFloat(float value) { return new SharedFloat { Value = value }; }
	}

	[Serializable]
	public class SharedString : SharedVariable<string>
	{
		public static implicit operator SharedString(string value) { return new SharedString { Value = value }; }
	}

	[Serializable]
	public class SharedGameObject : SharedVariable<GameObject>
	{
		public static implicit operator SharedGameObject(GameObject value) { return new SharedGameObject { Value = value }; }
	}

	[Serializable]
	public class SharedObject : SharedVariable<UnityEngine.Object>
	{
		public static implicit operator SharedObject(UnityEngine.Object value) { return new SharedObject { Value = value }; }
	}

	[Serializable]
	public class SharedVector3 : SharedVariable<Vector3>
	{
		public static implicit operator SharedVector3(Vector3 value) { return new SharedVector3 { Value = value }; }
	}

	[Serializable]
	public class SharedColor : SharedVariable<Color>
	{
		public static implicit operator SharedColor(Color value) { return new SharedColor { Value = value }; }
	}
}
