using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Battle reward card choice (Prefabs/popup/PopupSelectReward): each csPopupSelectRewardCard_Item
/// gets a different random card type, from the big-wave cards after a big wave, else from the
/// normal ones; the chosen card does its work and closes this popup. In auto reward mode the card is
/// chosen by the order set in mAutoOrderPopup.
/// </summary>
public class csPopupSelectRewardCard : csPopup
{
	public List<csPopupSelectRewardCard_Item> mItemList = new List<csPopupSelectRewardCard_Item>();
	public csPopupSetAutoOrder mAutoOrderPopup = null;

	private static readonly csPopupSelectRewardCard_Item.REWARD_CARD_TYPE[] NORMAL_CARDS = new csPopupSelectRewardCard_Item.REWARD_CARD_TYPE[]
	{
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_HERO,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_LEVEL_UP,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_MANA_LEVEL_UP,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_TILE,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HEAL,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_BUFF,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_NEW_SPELLCARD,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_WEALTH,
	};

	private static readonly csPopupSelectRewardCard_Item.REWARD_CARD_TYPE[] BIG_WAVE_CARDS = new csPopupSelectRewardCard_Item.REWARD_CARD_TYPE[]
	{
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_HERO_COMPOSE,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_HP,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_ADD_CASTLE_DEF,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_ALL,
		csPopupSelectRewardCard_Item.REWARD_CARD_TYPE.REWARD_CARD_TYPE_LEVEL_UP_SPELLCARD_ALL,
	};

	public void ShowPopup(bool _isBigWave)
	{
		mIsCloseEscapeState = false;
		List<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE> pool = new List<csPopupSelectRewardCard_Item.REWARD_CARD_TYPE>(_isBigWave ? BIG_WAVE_CARDS : NORMAL_CARDS);
		foreach (csPopupSelectRewardCard_Item item in mItemList)
		{
			item.mSelectPopupController = this;
			if (pool.Count == 0)
			{
				item.gameObject.SetActive(false);
				continue;
			}
			int index = Random.Range(0, pool.Count);
			item.gameObject.SetActive(true);
			item.SetRewardCardType(pool[index]);
			pool.RemoveAt(index);
		}
		mAutoOrderPopup.SetInfo();
		if (csPlayGameController.GetInstance().IsSelectRewardAuto())
			AutoSelectCard();
	}

	public void ButtonActionAutoOrder()
	{
		mAutoOrderPopup.ShowPopup();
	}

	public void ButtonActionAutoSelect()
	{
		csPlayGameController.GetInstance().SetSelectRewardAuto(!csPlayGameController.GetInstance().IsSelectRewardAuto());
		if (csPlayGameController.GetInstance().IsSelectRewardAuto())
			AutoSelectCard();
	}

	// Takes the offered card that comes first in the saved order (the first card when none is in it), as a tap would.
	private void AutoSelectCard()
	{
		foreach (csPopupSetAutoOrder_Item order in mAutoOrderPopup.mItemList)
		{
			foreach (csPopupSelectRewardCard_Item item in mItemList)
			{
				if (item.gameObject.activeSelf && item.GetRewardCardType() == order.GetCardType())
				{
					item.ButtonActionSelectCard();
					return;
				}
			}
		}
		mItemList[0].ButtonActionSelectCard();
	}
}
