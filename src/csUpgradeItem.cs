/*
 * Upgrade-list row for the dynamic scroll view; it holds image and text references, and its
 * SetItemInfo override does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csUpgradeItem : csDynamicScrollViewItemBase 
{
	public Image mCharacterImage;
	public Text mCharacterLevelText;
	public Text mCharacterNameText;
	public Text mCharacterDescText;
	public Text mUpgradePriceText;

	public override void SetItemInfo( Dictionary<string, string> _info)	
	{
	}
}
