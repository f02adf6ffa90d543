/*
 * Plays scripted camera moves for campaign dialogs. A static table of CameraMove entries is keyed
 * by campaign, level and dialog ID. TriggerCameraMoveForDialog reads the selected campaign, level
 * and game mode from persistent data, finds the first matching entry and passes it to
 * TriggerCameraMove. That method takes its target either from a named scene object, which it also
 * pings on radar, or from a fixed position, and then starts a camera lerp with the entry's zoom.
 */
using UnityEngine;

/// <summary>
/// One camera move step. Each constructor sets only one kind of target: the name form leaves
/// m_TargetPosition at zero, and the position form leaves m_TargetObjectName null.
/// TriggerCameraMove tests that null to decide whether to use the fixed position.
/// </summary>
public class CameraMove
{
	public int m_ID;
	public string m_TargetObjectName;
	public int m_Campaign = 1;
	public int m_Level = 1;
	
	public Vector3 m_TargetPosition = Vector3.zero;
	public float m_TargetZoom = 1.0f;
	
	public CameraMove( int campaign, int level, int id, string targetObjectName, float zoom )
	{
		m_Campaign = campaign;
		m_Level = level;
		m_ID = id;
		m_TargetObjectName = targetObjectName;
		m_TargetZoom = zoom;
	}
	
	public CameraMove( int campaign, int level, int id, Vector3 targetPosition, float zoom )
	{
		m_Campaign = campaign;
		m_Level = level;
		m_ID = id;
		m_TargetPosition = targetPosition;
		m_TargetZoom = zoom;
	}
}

public static class CameraMoveData
{
	/// <summary>
	/// Searched in order, so if two entries shared the same campaign, level and ID, only the
	/// earlier one would fire. Dialog IDs with no entry, such as ID 1 in level 0, trigger no move.
	/// </summary>
	private static CameraMove[] m_CampaignCameraMoves =
	{
		new CameraMove( 1, 0, 2, Vector3.zero, 0.4f ),
		new CameraMove( 1, 0, 3, "AsteroidObjective", 0.5f ),
		new CameraMove( 1, 0, 4, "RailgunTurretObjective", 0.5f ),
		new CameraMove( 1, 0, 6, Vector3.zero, 1.0f ),
		
		new CameraMove( 1, 1, 5, "MinerObjective", 0.4f ),
		new CameraMove( 1, 1, 14, Vector3.zero, 0.9f ),
		new CameraMove( 1, 1, 21, "MinerObjective", 0.4f ),
		new CameraMove( 1, 1, 33, Vector3.zero, 1.0f ),
		
		new CameraMove( 1, 2, 2, "AsteroidObjective", 0.5f ),
		new CameraMove( 1, 2, 4, "LaserTurretObjective2", 0.8f ),
		
		new CameraMove( 1, 3, 2, "ShipyardObjective", 0.6f ),
		
		new CameraMove( 1, 4, 1, "RepairStationObjective", 0.5f ),
		new CameraMove( 1, 4, 3, new Vector3(5.0f,0.0f,0.0f), 1.0f ),
		
		new CameraMove( 1, 5, 1, "FriendlyOutpostObjective", 0.5f ),
		new CameraMove( 1, 5, 3, "AsteroidObjective", 0.8f ),
		new CameraMove( 1, 5, 4, new Vector3(5.0f,0.0f,0.0f), 1.0f ),
		
		new CameraMove( 1, 6, 3, "MissileTurretObjective", 0.4f ),
		
		new CameraMove( 1, 7, 3, "InterceptorTurretObjective1", 0.4f ),
		new CameraMove( 1, 7, 4, "InterceptorTurretObjective2", 0.4f ),
		new CameraMove( 1, 7, 5, Vector3.zero, 1.0f ),
		
		new CameraMove( 1, 8, 3, "FriendlyOutpostObjective", 0.5f ),
		new CameraMove( 1, 8, 4, Vector3.zero, 0.9f ),
		
		new CameraMove( 1, 9, 2, "EnemyStationObjective", 0.5f ),
		new CameraMove( 1, 9, 4, "PowerGeneratorObjective1", 0.8f ),
		
		new CameraMove( 1, 10, 2, "RefineryObjective", 0.8f ),
		new CameraMove( 1, 10, 3, Vector3.zero, 1.0f ),
		
		new CameraMove( 1, 11, 2, "BeamTurretObjective", 0.4f ),
		new CameraMove( 1, 11, 4, Vector3.zero, 1.0f ),
		
		new CameraMove( 1, 13, 2, "AsteroidObjective", 1.2f ),
		new CameraMove( 1, 13, 4, "EnemyStationObjective", 1.3f ),
		new CameraMove( 1, 13, 5, Vector3.zero, 1.0f ),
		
		new CameraMove( 1, 14, 5, "RailgunTurretObjective", 0.8f ),
		new CameraMove( 1, 14, 7, Vector3.zero, 1.0f ),
	};

	public static void TriggerCameraMoveForDialog( int dialogID )
	{
		PersistentData data = PersistentDataManager.GetData();
		int campaign = data.SelectedCampaignGet();
		int level = data.SelectedLevelGet();
		
		// Moves play only in campaign mode; in every other mode the table is not searched.
		if( data.SelectedGameModeGet() != GameMode.Campaign )
		{
			return;
		}
		
		for( int i = 0; i < m_CampaignCameraMoves.Length; i++ )
		{
			// Example: campaign 1, level 1, dialog 21 matches the MinerObjective entry at zoom
			// 0.4, and the loop returns there.
			if( m_CampaignCameraMoves[i].m_Campaign == campaign && m_CampaignCameraMoves[i].m_Level == level && m_CampaignCameraMoves[i].m_ID == dialogID )
			{
				TriggerCameraMove( m_CampaignCameraMoves[i] );
				return;
			}
		}
	}
	
	private static void TriggerCameraMove( CameraMove moveData )
	{
		Vector3 targetPosition = Vector3.zero;
		if( moveData.m_TargetObjectName != null )
		{
			GameObject targetObject = GameObject.Find( moveData.m_TargetObjectName );
			// If the named object is missing, the camera still moves, toward the origin, because
			// targetPosition keeps its zero default; only the radar ping is skipped.
			if( targetObject != null )
			{
				targetPosition = targetObject.transform.position;
				FXManager.SpawnRadarPing( targetObject.transform, 5.0f );
			}
			else
			{
				Debug.Log( "Camera Move Target not found: " + moveData.m_TargetObjectName );
			}
		}
		else
		{
			targetPosition = moveData.m_TargetPosition;
		}
		
		GameCameraController.StartCameraLerp( targetPosition, moveData.m_TargetZoom );
	}
}
