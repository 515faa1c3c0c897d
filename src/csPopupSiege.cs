using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Siege (Infinity) field choice (Prefabs/popup/PopupSiege): the grass field is always open, each
/// later field once the field before it reached wave UNLOCK_WAVE; the choice opens the hero select
/// of that field (the siege waiting room belongs to the world map).
/// </summary>
public class csPopupSiege : csPopup
{
	public const int UNLOCK_WAVE = 40;
	// field names by STAGETYPE, as the statue names them
	public static readonly string[] sFieldNameKeys = { "Key_0141", "Key_0142", "Key_0143", "Key_0145", "Key_0144" };

	public Text[] mBestWaveTextList = new Text[(int)csStageController.STAGETYPE.STAGETYPE_END];

	public void ShowPopup()
	{
		for (int i = 0; i < mBestWaveTextList.Length; ++i)
		{
			if (mBestWaveTextList[i] != null)
			{
				mBestWaveTextList[i].text = IsOpenField(i) ? GetBestWave(i).ToString() : "LOCK";
			}
		}
	}

	private static int GetBestWave(int _field)
	{
		return csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + (csStageController.STAGETYPE)_field).IntValue();
	}

	private static bool IsOpenField(int _field)
	{
		return _field == 0 || GetBestWave(_field - 1) >= UNLOCK_WAVE;
	}

	public void ButtonActionSelectField(int _field)
	{
		if (_field < 0 || _field >= (int)csStageController.STAGETYPE.STAGETYPE_END)
		{
			return;
		}
		if (IsOpenField(_field) == false)
		{
			mPopupController.mToastController.ShowDefaultMessage(string.Format(LO.String("Key_1995"), LO.String(sFieldNameKeys[_field - 1]), UNLOCK_WAVE), 1.5f);
			return;
		}
		csPlayerSecure.GetInstance().SetString("PlayGameMode", "Infinity");
		CloseObject();
		mPopupController.ShowPopupSelectHero((csStageController.STAGETYPE)_field, false);
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}

	public override void ButtonActionEscape()
	{
		CloseObject();
	}
}
