/*
 * A serializable float interval whose check is inclusive, so values equal to Min or Max count as
 * inside.
 */
using System;
using UnityEngine;


namespace FenmeLin.Utillities {
	[Serializable]
	public class Range {
		public float Min;
		public float Max;

		public Range ()
		{
		}

		public bool WithinRange (float value)
		{
			return Min <= value && Max >= value;
		}
	}
}
