using UnityEngine;

/// <summary>
/// Character helper static class.
/// </summary>
public static class CharacterUtil
{
	/// <summary>
	/// Gets the character root CharacterControl searching up in the hierarchy.
	/// </summary>
	/// <returns>The character root CharacterControl component, null if not found.</returns>
	/// <param name="go">The source GameObject.</param>
	public static CharacterControl GetCharacterRoot (GameObject go)
	{
		// A null input returns null rather than throwing, so callers may pass an unchecked
		// reference.
		if( go == null ) return null;

		// The object itself wins first: a root is found even when it carries neither character
		// tag.
		CharacterControl cc = go.GetComponent<CharacterControl> ();
		if (cc) {
			return cc;
		}
		
		// Only tagged objects walk up the parents; an untagged child of a character returns null.
		if( go.CompareTag( "Player" ) || go.CompareTag( "NPC" ) ) {
			Transform parent = go.transform.parent;
			
			while( parent ) {
				cc = parent.gameObject.GetComponent<CharacterControl> ();
				if( cc ) {
					return cc;
				}
				parent = parent.parent;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Determines whether the specified object is a character
	/// </summary>
	/// <returns><c>true</c> if this object is character; otherwise, <c>false</c>.</returns>
	/// <param name="go">The GameObject.</param>
	public static bool IsCharacter (GameObject go)
	{
		// Tag test only: a tagged child and the tagged root both count, so this does not show
		// which one it is.
		return 
			go.CompareTag( "Player") || go.CompareTag("NPC") ;
		}

	/// <summary>
	/// Determines whether the specified object is a character.
	/// </summary>
	/// <returns><c>true</c> if the specified object is a character; otherwise, <c>false</c>.</returns>
	/// <param name="go">The GameObject.</param>
	public static bool IsCharacterRoot (GameObject go)
	{
		return go.GetComponent<CharacterControl>() != null;
	}

	/// <summary>
	/// Determines whether the specified object is a character child.
	/// </summary>
	/// <returns><c>true</c> if the specified object is a character child; otherwise, <c>false</c>.</returns>
	/// <param name="go">The GameObject.</param>
	public static bool IsCharacterChild (GameObject go)
	{
		return IsCharacter(go) && ! IsCharacterRoot(go);
	}

	public static GameObject GetNormalizedObject (GameObject targetObject)
	{
		if (targetObject == null) return null;
		
		GameObject gObject = targetObject;
		
		if (CharacterUtil.IsCharacter (targetObject)) {
			CharacterControl root = CharacterUtil.GetCharacterRoot (targetObject);
			if (root != null) gObject = root.gameObject;
		} else if (PropUtil.IsProp (targetObject)) {
			PropControl root = PropUtil.GetPropRoot (targetObject);
			if (root != null) gObject = root.gameObject;
		}

		// Objects that are neither character nor prop, or have no root above them, come back
		// unchanged.
		return gObject;
	}

}
