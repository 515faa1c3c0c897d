using UnityEngine;

/// <summary>
/// After-siege reward window (Prefabs/popup/PopupShowReward): the Infinity team's friendship gain
/// (csShowReward_FriendShip) and the field box count (csShowReward_Reward_Box).
/// </summary>
public class csPopupShowReward : csPopup
{
	public csShowReward_FriendShip mHeroFriendship;
	public csShowReward_Reward_Box mRewardBox;

	public void ShowPopup()
	{
		mHeroFriendship.mShowRewardPopupController = this;
		foreach (csListItemFriendShip item in mHeroFriendship.mHeroContainer)
		{
			item.mShowRewardPopupController = this;
		}
		mHeroFriendship.mRewardItemList.Clear();
		mHeroFriendship.RefreshUI();
	}

	public override void ButtonActionEscape()
	{
		mHeroFriendship.ButtonActionClickBackground();
	}
}
