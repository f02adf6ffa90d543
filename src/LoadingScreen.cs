/*
 * Shows this screen while a scene loads asynchronously and hides it when loading finishes. The
 * object survives scene changes and starts hidden.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Shown while a scene loads; one instance lives across scene loads.
/// </summary>
public class LoadingScreen : MonoBehaviour
{
	protected static LoadingScreen m_Instance = null;

	void Awake()
	{
		m_Instance = this;
		DontDestroyOnLoad(gameObject);
		gameObject.SetActive(false);
	}

	public static void AsyncLevelLoad(string levelName)
	{
		m_Instance.gameObject.SetActive(true);
		// The object is activated first because a coroutine cannot start on an inactive object.
		// DontDestroyOnLoad keeps it running through the scene switch.
		m_Instance.StartCoroutine(m_Instance.LoadLevel(levelName));
	}

	protected IEnumerator LoadLevel(string levelName)
	{
		AsyncOperation op = SceneManager.LoadSceneAsync(levelName);
		while(!op.isDone)
		{
			yield return null;
		}
		gameObject.SetActive(false);
	}
}
