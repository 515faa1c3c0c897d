/*
 * Popup with no behaviour of its own: ShowPopup only forwards to the base csPopup and Awake is
 * empty, so what it shows comes from the base class and the scene setup.
 */
using UnityEngine;
using UnityEngine.UI;
using Tabomsoft;
using Tabomsoft.JSON;

public class csPopupTreasureBoxContainer : csPopup
{

	void Awake()
	{

	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ Public 함수
	//--------------------------------------------------------------------------------------------------------------------------------
	public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);

	}
}
