using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Options window (Prefabs/popup/PopupSetting): background music and sound effects on/off, kept in
/// PlayerPrefs under csStaticGameSetting.GAME_OPTION_* (1 on, 0 off).
/// </summary>
public class csPopupSetting : csPopup
{
	public Toggle mBgmToggle;
	public Toggle mEffectToggle;

	public void ShowPopup()
	{
		mBgmToggle.isOn = csStaticGameSetting.GetGameOptionState(csStaticGameSetting.GAME_OPTION_BGM);
		mEffectToggle.isOn = csStaticGameSetting.GetGameOptionState(csStaticGameSetting.GAME_OPTION_AUDIO_EFFECT);
	}

	public void ToggleActionBgm(bool _isOn)
	{
		PlayerPrefs.SetInt(csStaticGameSetting.GAME_OPTION_BGM, _isOn ? 1 : 0);
	}

	public void ToggleActionEffect(bool _isOn)
	{
		PlayerPrefs.SetInt(csStaticGameSetting.GAME_OPTION_AUDIO_EFFECT, _isOn ? 1 : 0);
	}

	public void ButtonActionClose()
	{
		PlayerPrefs.Save();
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		ButtonActionClose();
	}
}
