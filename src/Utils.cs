/*
 * Static helpers shared across the game: x/y distance, lookups and toggles over MultiComponent
 * arrays, setting a child's UI text, and a day length in seconds.
 */
using UnityEngine;
using UnityEngine.UI;

public static class Utils
{
	public enum COMPONENT_GROUP { BASIC }

	public static float GetXYDistSquared( Vector3 a, Vector3 b )
	{
		float dx = a.x - b.x;
		float dy = a.y - b.y;
		// z is ignored, so (0,0,5) to (3,4,0) gives 25.
		return dx * dx + dy * dy;
	}

	// The first component of the group, or null.
	public static MultiComponent GetMultiComponentWithGroupID( MultiComponent[] comps, int groupID )
	{
		foreach( MultiComponent comp in comps )
		{
			if( comp.m_GroupID == groupID )
			{
				return comp;
			}
		}
		return null;
	}

	public static void MultiComponentSetEnabled( MultiComponent[] comps, bool enabled )
	{
		foreach( MultiComponent comp in comps )
		{
			comp.enabled = enabled;
		}
	}

	public static void FXObjectSetActive( GameObject fxObject, bool active )
	{
		fxObject.SetActive( active );
	}

	public static void UISetTextControl( Transform parent, string childName, string text )
	{
		// Throws if the named child or its Text component is missing.
		parent.Find( childName ).GetComponent<Text>().text = text;
	}

	public static int SystemGetTimeSecondsForOneDay()
	{
		return 86400;
	}
}
