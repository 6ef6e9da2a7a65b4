// Stand-in for the Heavy-Duty Inspector asset: its inspector attributes (inspector-only, no run-time behaviour).
using System;

namespace HeavyDutyInspector
{
	public enum CommentType { None, Info, Warning, Error }

	[AttributeUsage(AttributeTargets.Field, AllowMultiple = true)]
	public class HideConditionalAttribute : Attribute
	{
		public HideConditionalAttribute(string conditionalVariableName, bool visibleState)
		{
			ConditionalVariableName = conditionalVariableName;
			VisibleState = visibleState;
		}

		public HideConditionalAttribute(string conditionalVariableName, params int[] enumValues)
		{
			ConditionalVariableName = conditionalVariableName;
			EnumValues = enumValues;
		}

		public string ConditionalVariableName { get; private set; }
		public bool VisibleState { get; private set; }
		public int[] EnumValues { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class ButtonAttribute : Attribute
	{
		public ButtonAttribute(string buttonText, string buttonFunction, bool hideVariable = false)
		{
			ButtonText = buttonText;
			ButtonFunction = buttonFunction;
			HideVariable = hideVariable;
		}

		public string ButtonText { get; private set; }
		public string ButtonFunction { get; private set; }
		public bool HideVariable { get; private set; }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class CommentAttribute : Attribute
	{
		public CommentAttribute(string comment, CommentType messageType = CommentType.Info)
		{
			Comment = comment;
			MessageType = messageType;
		}

		public string Comment { get; private set; }
		public CommentType MessageType { get; private set; }
	}
}
