/*
 * Draws editor gizmo shapes: a circle approximated by straight segments, and a line with a
 * two-stroke arrowhead at its end.
 */
using UnityEngine;


namespace FenmeLin.Utillities {
	public static class GizmosExtra {
		public static void GizmosDrawCircle (Vector3 position, Vector3 up, float size, int divisions)
		{
			Vector3 v0 = Quaternion.Euler(new Vector3(90, 0, 0)) * (up * size);
			for (int i = 0; i < divisions; i++) {
				// Each step rotates the previous point by 360/divisions degrees about up, so 4
				// divisions draw a square; 0 divisions draw nothing.
				Vector3 v1 = Quaternion.AngleAxis ((360f / divisions), up) * v0;
				Gizmos.DrawLine (position + v0, position + v1);
				v0 = v1;
			}
		}

		public static void GizmosDrawArrow (Vector3 from, Vector3 to, float arrowSize)
		{
			Gizmos.DrawLine (from, to);

			Vector3 v0 = to - from;
			v0 = v0.normalized * (arrowSize);

			// Both strokes are rotated ±45° about Z only, so the arrowhead opens in the XY plane.
			Gizmos.DrawLine (to, to - (Quaternion.Euler(0, 0, 45) * v0));
			Gizmos.DrawLine (to, to - (Quaternion.Euler(0, 0, -45) * v0));
		}
	}
}
