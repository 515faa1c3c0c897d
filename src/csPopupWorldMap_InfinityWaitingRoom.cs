using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// World map panel for a field's siege (Infinity): the field's best wave; Start opens the siege
/// waiting room of that field.
/// </summary>
public class csPopupWorldMap_InfinityWaitingRoom : MonoBehaviour
{
	public csPopupController mPopupController;
	public Text mFieldNameText;
	public Text mBestWaveText;

	private csStageController.STAGETYPE mStageType;

	public void ShowWaitingRoom(csStageController.STAGETYPE _stageType)
	{
		mStageType = _stageType;
		gameObject.SetActive(true);
		mFieldNameText.text = _stageType.ToString();
		mBestWaveText.text = csCashItemInfoManager.GetInstance().GetItemCount("BestWave_" + _stageType).ToString();
	}

	public void ButtonActionStart()
	{
		gameObject.SetActive(false);
		mPopupController.ShowPopupInfinityWaitingRoom(mStageType);
	}

	public void ButtonActionClose()
	{
		gameObject.SetActive(false);
	}
}
