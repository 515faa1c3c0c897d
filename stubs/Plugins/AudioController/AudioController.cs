// Stand-in for the audio toolkit's AudioController. There is no sound device: it keeps which sounds play, the
// ambience (background music) and whether it is enabled, and each category's volume. A sound plays until stopped.
using System.Collections.Generic;
using UnityEngine;

public class AudioController : SingletonMonoBehaviour<AudioController>
{
	private static readonly HashSet<string> sPlaying = new HashSet<string>();
	private static readonly Dictionary<string, float> sCategoryVolume = new Dictionary<string, float>();
	private static string sAmbience;
	private static bool sAmbienceEnabled = true;

	public static void Play(string audioID)
	{
		sPlaying.Add(audioID);
	}

	public static void Stop(string audioID)
	{
		sPlaying.Remove(audioID);
		if (audioID == sAmbience) sAmbience = null;
	}

	public static bool IsPlaying(string audioID)
	{
		return sPlaying.Contains(audioID) || (sAmbienceEnabled && audioID == sAmbience);
	}

	public static void PlayAmbienceSound(string audioID, float volume = 1f, float delay = 0f, float startTime = 0f)
	{
		sAmbience = audioID;
	}

	public static void PlayAmbienceSound(string audioID, Transform parentObj)
	{
		sAmbience = audioID;
	}

	public static void EnableAmbienceSound(bool b)
	{
		sAmbienceEnabled = b;
	}

	public static void SetCategoryVolume(string name, float volume)
	{
		sCategoryVolume[name] = volume;
	}
}
