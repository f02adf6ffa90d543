/*
 * Caches tag search results per tag for one frame, so repeated lookups of the same tag in that
 * frame share one search and one array.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Tag lookups cached for the current frame.
/// </summary>
public static class ObjectCacheManager
{
	private static Dictionary<string, GameObject[]> m_Cache = new Dictionary<string, GameObject[]>();
	private static int m_CacheFrame = -1;

	public static GameObject[] GetObjectsWithTag( string tag )
	{
		// The first call of a new frame drops every entry, so objects created or destroyed since
		// the last frame are seen.
		if( m_CacheFrame != Time.frameCount )
		{
			m_Cache.Clear();
			m_CacheFrame = Time.frameCount;
		}

		GameObject[] objects;
		if( !m_Cache.TryGetValue( tag, out objects ) )
		{
			objects = GameObject.FindGameObjectsWithTag( tag );
			m_Cache[tag] = objects;
		}
		return objects;
	}
}
