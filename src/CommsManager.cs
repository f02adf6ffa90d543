/*
 * Sends requests to the server at m_ServerAddress plus a path, each as a coroutine on the last
 * instance to wake; the callback runs once the response is in. A serverinfo reply is parsed from
 * JSON and kept for GetServerInfoData. The static senders use m_Instance directly, so an instance
 * must have woken before they are called.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Talks to the game server at m_ServerAddress.
/// </summary>
public class CommsManager : MonoBehaviour
{
	[Serializable]
	public class ServerInfoData
	{
		public int[] saleBonus;
		public string newsString;
	}

	public string m_ServerAddress = "http://127.0.0.1:8080/";

	protected ServerInfoData m_ServerInfoData = null;

	protected static CommsManager m_Instance = null;

	void Awake()
	{
		m_Instance = this;
	}

	public static ServerInfoData GetServerInfoData()
	{
		return m_Instance ? m_Instance.m_ServerInfoData : null;
	}

	public static void SendServerInfoRequest()
	{
		SendRequest("serverinfo", m_Instance.ServerInfoReceived);
	}

	public static void SendNotificationDeviceToken(string token, Action<WWW> cb)
	{
		WWWForm form = new WWWForm();
		form.AddField("token", token);
		m_Instance.StartCoroutine(m_Instance.Request(new WWW(m_Instance.m_ServerAddress + "devicetoken", form), cb));
	}

	public static void SendRequest(string path, Action<WWW> cb)
	{
		m_Instance.StartCoroutine(m_Instance.Request(new WWW(m_Instance.m_ServerAddress + path), cb));
	}

	protected IEnumerator Request(WWW www, Action<WWW> cb)
	{
		yield return www;
		cb(www);
	}

	/// <summary>
	/// On an error the earlier data stays, so GetServerInfoData keeps returning null until a reply
	/// parses.
	/// </summary>
	protected void ServerInfoReceived(WWW result)
	{
		if(result.error != null)
		{
			Debug.Log("Server Info Comms Error: " + result.error);
		}
		else
		{
			m_ServerInfoData = JsonUtility.FromJson<ServerInfoData>(result.text);
		}
	}
}
