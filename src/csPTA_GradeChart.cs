/*
 * Shows one page of a grade chart over the PTA popup and keeps the page index and the popup that
 * opened it. The left and right buttons step the index by one and redraw; closing shows the
 * popup's base again and hides this chart.
 */
using UnityEngine;
using UnityEngine.UI;

using Valvivel;
using Valvivel.JSON;

public class csPTA_GradeChart : MonoBehaviour 
{
	private int mIndex = 0;
	private csPopupPTA mPTAController = null;

	public Image mPTALevelNumberImage_0 = null;
	public Image mPTALevelNumberImage_1 = null;
	public Text mDescText = null;
	public Text mPTAInfoText = null;

	public GameObject mButtonLeft = null;
	public GameObject mButtonRight = null;



	public void SetGradeChartInfo(int _idx, csPopupPTA _PTAController)
	{
		this.gameObject.SetActive( true );
		mPTAController = _PTAController;
		mIndex = _idx;

		RefreshUI();
	}

	private void RefreshUI()
	{
	}

	public void ButtonActionLeft()
	{
		--mIndex;
		RefreshUI();
	}

	public void ButtonActionRight()
	{
		++mIndex; 
		RefreshUI();
	}

	public void ButtonActionClose()
	{
		mPTAController.mPopupBase.SetActive( true );
		this.gameObject.SetActive(false);
	}
}
