/*
 * Parses the TextData resource into a dictionary on the first lookup and serves every later lookup
 * from it; the other methods only build keys from enum names and numbers.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Game texts from Resources/TextData, one key=value a line. A missing key shows as the key.
/// </summary>
public static class TextDataManager
{
	private static Dictionary<string, string> m_Texts = null;

	public static string GetText( string key )
	{
		if ( m_Texts == null )
		{
			m_Texts = new Dictionary<string, string>();
			// If the asset is missing, reading .text throws after m_Texts has been set. Later
			// lookups then find an empty dictionary and return their keys.
			foreach ( string line in Resources.Load<TextAsset>( "TextData" ).text.Split( '\n' ) )
			{
				int split = line.IndexOf( '=' );
				// Lines without '=' or starting with it are skipped. Trim drops spaces and a
				// trailing \r, so ' Title = A=B ' gives key Title and value A=B. A repeated key
				// keeps its last value.
				if ( split > 0 )
				{
					m_Texts[line.Substring( 0, split ).Trim()] = line.Substring( split + 1 ).Trim();
				}
			}
		}

		string text;
		if ( m_Texts.TryGetValue( key, out text ) )
		{
			return text;
		}
		Debug.LogWarning( "TextDataManager: missing text " + key );
		return key;
	}

	public static string GetLevelNameText( int campaign, int level, GameMode mode )
	{
		// Enum values turn into their names, so campaign 1, level 3 and a mode named M give
		// LevelName_M_1_3.
		return GetText( "LevelName_" + mode + "_" + campaign + "_" + level );
	}

	public static string GetLevelDescriptionText( int campaign, int level, GameMode mode )
	{
		return GetText( "LevelDesc_" + mode + "_" + campaign + "_" + level );
	}

	public static string GetStructureNameText( StructureType type )
	{
		return GetText( "StructureName_" + type );
	}

	public static string GetStructureDescriptionText( StructureType type )
	{
		return GetText( "StructureDesc_" + type );
	}

	public static string GetStationAbilityNameText( StationAbilityType type )
	{
		return GetText( "StationAbilityName_" + type );
	}

	public static string GetStationAbilityDescriptionText( StationAbilityType type )
	{
		return GetText( "StationAbilityDesc_" + type );
	}

	public static string GetPersistentUpgradeNameText( PersistentUpgradeType type )
	{
		return GetText( "PersistentUpgradeName_" + type );
	}

	public static string GetDailyQuestNameText( DailyQuestType type )
	{
		return GetText( "DailyQuestName_" + type );
	}

	public static string GetDailyQuestDescriptionText( DailyQuestType type )
	{
		return GetText( "DailyQuestDesc_" + type );
	}
}
