using UnityEngine;

/// <summary>
/// Properties helper static class
/// </summary>
public static class PropUtil
{
	/// <summary>
	/// Gets the prop root PropControl searching up in the hierarchy.
	/// </summary>
	/// <returns>The prop root PropControl component, null if not found.</returns>
	/// <param name="go">The source GameObject.</param>
	public static PropControl GetPropRoot (GameObject go)
	{
		// A null input returns null, the same as CharacterUtil.GetCharacterRoot.
		if( go == null ) return null;

		PropControl prop = go.GetComponent<PropControl> ();
		if (prop) {
			return prop;
		}
		
		// Only objects tagged "Prop" search their parents; an untagged child returns null even
		// inside a prop.
		if( go.CompareTag( "Prop") ) {
			Transform parent = go.transform.parent;
			
			while( parent ) {
				prop = parent.gameObject.GetComponent<PropControl> ();
				if( prop ) {
					return prop;
				}
				parent = parent.parent;
			}
		}
		return null;
	}
	
	/// <summary>
	/// Determines whether the specified object is a prop.
	/// </summary>
	/// <returns><c>true</c> if the specified object is a prop; otherwise, <c>false</c>.</returns>
	/// <param name="go">The GameObject.</param>
	public static bool IsProp (GameObject go)
	{
		// Tag test only, so it is true for a tagged child as well as for the tagged root.
		return go.CompareTag( "Prop");
	}

	/// <summary>
	/// Determines whether the specified object is a prop root control.
	/// </summary>
	/// <returns><c>true</c> if the specified object is a prop root control; otherwise, <c>false</c>.</returns>
	/// <param name="go">The GameObject.</param>
	public static bool IsPropRoot (GameObject go)
	{
		return go.GetComponent<PropControl>() != null;
	}

	/// <summary>
	/// Determines whether the specified object is a prop child.
	/// </summary>
	/// <returns><c>true</c> if the specified object is a prop child; otherwise, <c>false</c>.</returns>
	/// <param name="go">The GameObject.</param>
	public static bool IsPropChild (GameObject go)
	{
		return IsProp(go) && ! IsPropRoot(go);
	}
	
	public static GameObject GetNormalizedObject (GameObject targetObject)
	{
		// Forwards to the character version, which checks character tags before the prop tag, so
		// both kinds normalize the same way.
		return CharacterUtil.GetNormalizedObject (targetObject);
	}

}
