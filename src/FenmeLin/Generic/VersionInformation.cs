/*
 * Holds a named version number, formats it as text such as "Name 1.2.3", and compares it with
 * another version, optionally ignoring the patch number.
 */
using System;

namespace FenmeLin.Generic {
	[Serializable]
	public class VersionInformation {
		public string Name;
		public int Major = 1;
		public int Minor;
		public int Patch;

		public VersionInformation(string name, int major, int minor, int patch)
		{
			Name = name;
			Major = major;
			Minor = minor;
			Patch = patch;
		}

		public override string ToString()
		{
			return string.Format("{0} {1}.{2}.{3}", Name, Major, Minor, Patch);
		}

		/// <summary>
		/// With looseMatch, "Name 1.2.3" matches "Name 1.2.7"; without it, Patch must also be
		/// equal.
		/// </summary>
		public bool Match(VersionInformation other, bool looseMatch)
		{
			if (looseMatch)
				return other.Name == Name && other.Major == Major && other.Minor == Minor;
			return other.Name == Name && other.Major == Major && other.Minor == Minor && other.Patch == Patch;
		}
	}
}
