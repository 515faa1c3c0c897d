/*
 * Handles the toggle for one relic slot page: switching it on selects page mIndex in the popup,
 * and both states update the on/off visuals.
 */
using UnityEngine;

public class csPopupRelic_SelectSlotPageToggle : MonoBehaviour
{
	public csPopupRelic mCardPopupController= null;
	public GameObject mOnBase = null;
	public GameObject mOffBase = null;

	public int mIndex = 0;

	public void ToggleActionSelectSlotPageIndex(bool _bool)
	{
		// Switching off never calls SelectSlotPage; only the toggle that turns on changes the
		// page.
		if(_bool)
		{
			mCardPopupController.SelectSlotPage(mIndex);
		}

		mOnBase.SetActive(_bool);
		mOffBase.SetActive(!_bool);
	}
}
