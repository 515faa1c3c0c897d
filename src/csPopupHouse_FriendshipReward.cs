/*
 * Shows a panel for one hero with its localized name, its friendship progress bar and the
 * equipment item named in the hero's FriendShip column. ShowPopup activates the panel and reads
 * everything fresh each time. ClosePopup only hides it, so nothing is kept between openings.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// House panel for one hero's friendship: "&lt;hero&gt;_Friendship" against its max (200 for grade A,
/// else 100) and the equipment (Hero.FriendShip) a full bar gives.
/// </summary>
public class csPopupHouse_FriendshipReward : MonoBehaviour
{
	public Text mHeroNameText;
	public Text mFriendshipValueText;
	public Image mFriendshipProgress;
	public Image mRewardIconImage;
	public Text mRewardNameText;

	public void ShowPopup(string _heroKey)
	{
		gameObject.SetActive(true);
		Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		mHeroNameText.text = LO.String(heroInfo["Name"]);

		int max = (csHeroInfoManager.GetCurrentHeroGrade(_heroKey) == "A") ? 200 : 100;
		// The stored count is taken modulo the max, so the bar shows progress within the current
		// round. With a max of 100, a stored 250 shows 50/100 and half a bar, and exactly 100
		// shows 0/100.
		int friendship = csCashItemInfoManager.GetInstance().GetItemCount(_heroKey + "_Friendship").IntValue() % max;
		mFriendshipValueText.text = string.Format("{0}/{1}", friendship, max);
		mFriendshipProgress.fillAmount = Mathf.Clamp01((float)friendship / max);

		Dictionary<string, string> itemInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, heroInfo["FriendShip"]);
		if (itemInfo != null)
		{
			mRewardIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", itemInfo["Icon"]);
			mRewardNameText.text = LO.String(itemInfo["Name"]);
		}
	}

	public void ClosePopup()
	{
		gameObject.SetActive(false);
	}
}
