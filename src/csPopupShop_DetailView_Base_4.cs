/*
 * Shows and spends the gem mileage: RefreshUI reads the ConsumeGem_MileagePoint count into the
 * text, the gauge and the open button. Opening checks the count again, takes off MILEAGE_MAX
 * points and opens one Box_3 equip box.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Detail layout of the mileage box (rush_inapp_box1): spent gems fill ConsumeGem_MileagePoint;
/// at MILEAGE_MAX points the box can be opened, which uses up MILEAGE_MAX points.
/// </summary>
public class csPopupShop_DetailView_Base_4 : MonoBehaviour
{
	public const int MILEAGE_MAX = 6600;

	public csPopupShopNew mShopPopup;
	public Text mMileageText;
	public Image mMileageGuageImage;
	public Button mOpenButton;

	public void ShowPopup()
	{
		gameObject.SetActive(true);
		RefreshUI();
	}

	private void RefreshUI()
	{
		int mileage = csCashItemInfoManager.GetInstance().GetItemCount("ConsumeGem_MileagePoint").IntValue();
		mMileageText.text = mileage + "/" + MILEAGE_MAX;
		// Clamp keeps the gauge in 0..1. 3300 points fill it to 0.5, while 8000 points fill it
		// fully and turn on the button.
		mMileageGuageImage.fillAmount = Mathf.Clamp01((float)mileage / MILEAGE_MAX);
		mOpenButton.interactable = mileage >= MILEAGE_MAX;
	}

	public void ButtonActionOpenBox()
	{
		// The count is read again here, since the button state was set at the last refresh and may
		// no longer match the stored count.
		if (csCashItemInfoManager.GetInstance().GetItemCount("ConsumeGem_MileagePoint").IntValue() < MILEAGE_MAX)
		{
			mShopPopup.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0043"), 1.5f);
			return;
		}
		// Only MILEAGE_MAX points are taken, so the rest carries over: 7000 points leave 400.
		csCashItemInfoManager.GetInstance().SubItemCount("ConsumeGem_MileagePoint", MILEAGE_MAX);
		RefreshUI();
		Dictionary<string, int> rewards = csSingleton<csBoxController>.GetInstance().GetReward("Box_3", 1, true);
		mShopPopup.mPopupController.ShowPopupOpenBox(rewards, csPopupBoxOpen.BoxType.BoxType_Equip_Miracle, null);
	}
}
