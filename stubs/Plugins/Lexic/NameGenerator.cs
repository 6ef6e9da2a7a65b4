// Stand-in for the Lexic asset: a NameGenerator composing random names from word parts.
using UnityEngine;

namespace Lexic
{
	public class NameGenerator : MonoBehaviour
	{
		public string[] firstParts = { "Shadow", "Night", "Silent", "Swift", "Dark", "Ghost", "Iron", "Sly", "Quiet", "Black" };
		public string[] secondParts = { "fox", "blade", "walker", "hawk", "cat", "runner", "wolf", "shade", "step", "claw" };

		public string GetNextRandomName()
		{
			return Pick(firstParts) + Pick(secondParts);
		}

		private static string Pick(string[] parts)
		{
			return parts == null || parts.Length == 0 ? string.Empty : parts[Random.Range(0, parts.Length)];
		}
	}
}
