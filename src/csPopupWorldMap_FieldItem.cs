using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Field marker of the world map: the time left of the field's event (seconds), or idle when none.
/// </summary>
public class csPopupWorldMap_FieldItem : MonoBehaviour
{
	public Text mRestTimeText;
	public GameObject mActiveBase;

	public void SetItemState(float _restTime)
	{
		bool isActive = _restTime > 0;
		mActiveBase.SetActive(isActive);
		int seconds = Mathf.Max(0, (int)_restTime);
		mRestTimeText.text = isActive ? string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60) : string.Empty;
	}
}
