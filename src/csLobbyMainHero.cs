/*
 * Lobby slot for one hero. Init stores the key, rebuilds the character renderer and shows either
 * an owned state, with level and main-hero marker, or a locked state. Clicking the current main
 * hero opens its info; clicking any other hero opens the main-hero selection popup.
 */
using UnityEngine;
using UnityEngine.UI;

using eKingMakerGame.KingContents;

public class csLobbyMainHero : MonoBehaviour
{
	public GameObject		mOnBase;
	public GameObject		mOffBase;
	public GameObject		mSelectBase;
	public GameObject 		mRenderBase;

	private csCharacterRenderer	mHeroRenderer;

	public Text				mLevelText;

	public Transform 		mBalloonPositionTransform;

	private string			mHeroKey = string.Empty;

	public void Init(string _heroKey)
	{
		mHeroKey = _heroKey;

		RefreshRenderer();
		RefreshUIState();
	}

	public string GetHeroKey()
	{
		return mHeroKey;
	}
	
	public void RefreshUIState()
	{
		// A level above zero counts as owned; the locked branch leaves the select marker as it
		// was.
		if(csHeroInfoManager.GetHeroLevel(mHeroKey) > 0)
		{
			mOnBase.SetActive(true);
			mOffBase.SetActive(false);
			mSelectBase.SetActive(csPlayerSecure.GetInstance().GetString("MainHero") == mHeroKey);

			mLevelText.text = string.Format("LV.{0}", csHeroInfoManager.GetHeroLevel(mHeroKey));
		}
		else
		{
			mOnBase.SetActive(false);
			mOffBase.SetActive(true);
		}
	}

	public void ButtonActionClickHero()
	{
		if(csPlayerSecure.GetInstance().GetString("MainHero") == mHeroKey)
		{
			csMainGameController.GetMainGameController().mPopupController.ShowPopupCharacterInfo(mHeroKey, null, false);
		}
		else
		{
			csMainGameController.GetMainGameController().mPopupController.ShowPopupMainHero(mHeroKey);
		}
	}

	public void RefreshRenderer()
	{
		// Destroying the old renderer first keeps repeated refreshes from stacking models.
		if(mHeroRenderer)
		{
			Destroy(mHeroRenderer.gameObject);
		}

		mHeroRenderer = csCharacterFactory.CreateCharacterRenderer(mHeroKey, mRenderBase, false);

		if(mHeroRenderer)
		{
			mHeroRenderer.SetTrigger("Idle", 1.0f);
		}
	}
}
