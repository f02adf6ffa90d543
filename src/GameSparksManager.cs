using UnityEngine;

/// <summary>
/// Online sector data, fetched from the game server.
/// </summary>
public static class GameSparksManager
{
	public static void CommsRequestSectorData()
	{
		CommsManager.SendRequest("sectordata", SectorDataReceived);
	}

	static void SectorDataReceived(WWW result)
	{
		if(result.error != null)
			Debug.Log("Sector Data Comms Error: " + result.error);
		else
			Debug.Log("Sector Data: " + result.text);
	}
}
