/*
 * Applies the default quality level and frame rate, and logs the name of the active quality level.
 */
using UnityEngine;

public static class PlatformManager
{
	public const int DEFAULT_QUALITY_LEVEL	= 2;
	public const int DEFAULT_FRAME_RATE		= 60;

	public static void GfxSettingsInitDefault()
	{
		QualitySettings.SetQualityLevel(DEFAULT_QUALITY_LEVEL);
		Application.targetFrameRate = DEFAULT_FRAME_RATE;
	}

	public static void GfxSettingsDebugLogQualityLevel()
	{
		Debug.Log("Quality Level: " + QualitySettings.names[QualitySettings.GetQualityLevel()]);
	}
}
