/*
 * Shows one buff icon with its level and forwards a tap on it to the play controller, using the
 * buff key stored when the icon was shown.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csIngameBuffIcon : MonoBehaviour 
{
	public Image mIconImage;
	public Text mLevelText;

	string mBuffKey = string.Empty;

	public void ShowBuffIcon( string _buffKey, string _count)
	{
		gameObject.SetActive( true);
		mBuffKey = _buffKey;

		Dictionary<string,string> info = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Buff_Card, mBuffKey);

		// The table row for the buff must contain an Icon entry naming the sprite in the in-game
		// UI bundle.
		mIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "ingameui.assetBundle", info["Icon"]);
		mLevelText.text = string.Format("+{0}", _count);
	}

	public void ButtonActionShowDetail()
	{
		csPlayGameController.GetInstance().ButtonActionBuffDesc( mBuffKey);
	}
}
