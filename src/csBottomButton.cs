/*
 * Bottom-bar button that holds a hero item and a card item; refreshing passes its tag on to the
 * hero item.
 */
using UnityEngine;
using System.Collections.Generic;

public class csBottomButton : MonoBehaviour
{
	public csSelectCharacterItem	mHeroItem;
	public csSelectCardItem			mCardItem;

	public void SetHeroInfo(Dictionary<string, string> _info)
	{
	}

	public void SetCardInfo(string _cardKey)
	{
	}

	public void RefreshHeroItem(string _refreshTag)
	{
		mHeroItem.RefreshUIState(_refreshTag);
	}
}
