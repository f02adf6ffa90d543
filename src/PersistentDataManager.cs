/*
 * Loads the save lazily on the first GetData call, from the XML file if it exists and otherwise as
 * a fresh default object. Every later call returns that same object. Save serialises the current
 * object over the file. Reset replaces it with defaults and writes them at once.
 */
using System.IO;
using System.Xml.Serialization;
using UnityEngine;

/// <summary>
/// Loads the save once and keeps it; Save and Reset write to the current persistent data path.
/// </summary>
public static class PersistentDataManager
{
	private static PersistentData m_Data = null;

	private static string GetFilePath()
	{
		return Application.persistentDataPath + "/PersistentData.xml";
	}

	public static PersistentData GetData()
	{
		if ( m_Data == null )
		{
			if ( File.Exists( GetFilePath() ) )
			{
				using ( FileStream stream = File.OpenRead( GetFilePath() ) )
				{
					m_Data = (PersistentData)new XmlSerializer( typeof( PersistentData ) ).Deserialize( stream );
				}
			}
			else
			{
				m_Data = new PersistentData();
			}
		}
		return m_Data;
	}

	public static void Save()
	{
		// Going through GetData means a Save before any load first loads or creates the data, so
		// an existing file is rewritten with its own contents rather than defaults.
		PersistentData data = GetData();
		using ( FileStream stream = File.Create( GetFilePath() ) )
		{
			new XmlSerializer( typeof( PersistentData ) ).Serialize( stream, data );
		}
	}

	public static void Reset()
	{
		m_Data = new PersistentData();
		Save();
	}
}
