/*
 * Draws a PTA level as two digit images and fills an info text from a table row's HP, Sandglass,
 * Ticket_Max and Supply_Level values.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using Valvivel;
using Valvivel.JSON;

public class csPTA_PtaInfo : MonoBehaviour 
{
	public Image mPTALevelNumberImage_0 = null;
	public Image mPTALevelNumberImage_1 = null;
	public Text mPTAInfoText = null;


	
	public void SetGradeChartInfo(int _level, Dictionary<string, string> _info )
	{
		// Tens and units pick the sprites: level 27 loads Ui_Icon_PTA2 and Ui_Icon_PTA7.
		mPTALevelNumberImage_0.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_PTA" + _level/10);
		mPTALevelNumberImage_1.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_PTA" + _level%10);

		mPTAInfoText.text = string.Format( LO.String("Key_0195"), _info["HP"], _info["Sandglass"], _info["Ticket_Max"], _info["Supply_Level"] );
	}



}
