using UnityEngine;

// Fixed game settings and the player's option switches (kept in PlayerPrefs, on unless set off).
public static class csStaticGameSetting
{
    public const string GAME_OPTION_BGM = "GAME_OPTION_BGM";
    public const string GAME_OPTION_AUDIO_EFFECT = "GAME_OPTION_AUDIO_EFFECT";

    // Box slots: the first Box_Slot_Min_Count are free, the rest up to the max are bought one by one
    // (Box_Slot_price rows 1 .. Max - Min).
    public static readonly int Box_Slot_Min_Count = 4;
    public static readonly int Box_Slot_Max_Count = 12;

    public static bool GetGameOptionState(string _optionKey)
    {
        return PlayerPrefs.GetInt(_optionKey, 1) == 1;
    }

    // A development build reads the dev tables, a release build the tables of its version.
    public static bool IsTestMODE()
    {
        return Debug.isDebugBuild;
    }
}
