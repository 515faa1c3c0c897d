/*
 * Opens a shop detail panel for one product key. It hides four content bases, then invokes the
 * private method whose name equals the key. Each such method fills or hides the shared title row
 * and hands off to one base: Base_1 for the month and most limit keys, Base_2 for rare and epic,
 * Base_3 for the gem and honor month keys, and Base_4 for box1. Every base except Base_4 receives
 * the same key. ButtonActionClose reverses this by hiding every base and then the panel.
 */
using UnityEngine;
using UnityEngine.UI; 

public class csPopupShop_DetailView : MonoBehaviour 
{ 
	public GameObject mTitleType_1;
	public Text mCenterTitleText;
	public Text mLeftTitleText;

	public csPopupShop_DetailView_Base_1 mBase_1 ;
	public csPopupShop_DetailView_Base_2 mBase_2 ;
	public csPopupShop_DetailView_Base_3 mBase_3 ;
	public csPopupShop_DetailView_Base_4 mBase_4 ; 


	/// <summary>
	/// Hiding all four bases first leaves only the base picked by this key visible, and a key that
	/// matches no method leaves every base hidden. The handler is found by name through Invoke with
	/// zero delay rather than called directly, so renaming a handler or changing a key breaks the
	/// match only at runtime, never at compile time.
	/// </summary>
	public void ShowDetailInfo(string _itemKey)
	{
		gameObject.SetActive(true);
		 
		mBase_1.gameObject.SetActive(false) ; 
		mBase_2.gameObject.SetActive(false) ; 
		mBase_3.gameObject.SetActive(false) ; 
		mBase_4.gameObject.SetActive(false) ; 

		Invoke(_itemKey, 0f) ; 
	}

	 
	/// <summary>
	/// Handlers are private yet reachable because Invoke finds them by name. Each Base_1 or Base_2
	/// handler shows the title row, fills both title texts through LO.String, and passes its own
	/// name as the key so the base can dispatch again the same way.
	/// </summary>
	void rush_inapp_month_eq()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0111") ; 
		mLeftTitleText.text = LO.String("Key_0068") ; 
		mBase_1.ShowPopupList ( "rush_inapp_month_eq" );
	} 

	void rush_inapp_month_hero()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0111") ; 
		mLeftTitleText.text = LO.String("Key_0064") ; 
		mBase_1.ShowPopupList ( "rush_inapp_month_hero" );
	} 
	void rush_inapp_month_box()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0111") ; 
		mLeftTitleText.text = LO.String("Key_0066") ; 
		mBase_1.ShowPopupList ( "rush_inapp_month_box" );
	} 
	void rush_inapp_limit_starting()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("00:00:00") ; 
		mLeftTitleText.text = LO.String("Key_0076") ; 
		mBase_1.ShowPopupList ( "rush_inapp_limit_starting" );
	} 
	void rush_inapp_limit_senior()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("00:00:00") ; ;
		mLeftTitleText.text = LO.String("Key_0080") ; 
		mBase_1.ShowPopupList ( "rush_inapp_limit_senior" );
	} 
	void rush_inapp_limit_ranker()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("00:00:00") ; ; 
		mLeftTitleText.text = LO.String("Key_0084") ; 
		mBase_1.ShowPopupList ( "rush_inapp_limit_ranker" );
	} 
	void rush_inapp_limit_colabo()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0112") ; 
		mLeftTitleText.text = LO.String("Key_0082") ; 
		mBase_1.ShowPopupList ( "rush_inapp_limit_colabo" );
	} 
	void rush_inapp_limit_skillup()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0112") ; 
		mLeftTitleText.text = LO.String("Key_0086") ; 
		mBase_1.ShowPopupList ( "rush_inapp_limit_skillup" );
	} 
	void rush_inapp_limit_ptaup()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("00:00:00") ; 
		mLeftTitleText.text = LO.String("Key_0074") ; 
		mBase_1.ShowPopupList ( "rush_inapp_limit_ptaup" );
	} 
	void rush_inapp_limit_rare()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0112") ; 
		mLeftTitleText.text = LO.String("Key_0078") ; 
		mBase_2.ShowPopup ( "rush_inapp_limit_rare" );
	} 
	void rush_inapp_limit_epic()
	{ 
		mTitleType_1.SetActive(true);
		mCenterTitleText.text = LO.String("Key_0112") ; 
		mLeftTitleText.text = LO.String("Key_0088") ; 
		mBase_2.ShowPopup ( "rush_inapp_limit_epic" );
	} 
	/// <summary>
	/// Base_3 and Base_4 products hide the title row instead of filling it, so the center and left
	/// texts are left as they were, just not shown.
	/// </summary>
	void rush_inapp_month_7daygem()
	{ 
		mTitleType_1.SetActive(false);
		mBase_3.ShowPopup ( "rush_inapp_month_7daygem" );
	} 
	void rush_inapp_month_15daygem()
	{ 
		mTitleType_1.SetActive(false);
		mBase_3.ShowPopup ( "rush_inapp_month_15daygem" );
	} 
	 void rush_inapp_month_15dayhonnor()
	{ 
		mTitleType_1.SetActive(false);
		mBase_3.ShowPopup ( "rush_inapp_month_15dayhonnor" );
	} 
	 void rush_inapp_box1()
	{ 
		mTitleType_1.SetActive(false);
		mBase_4.ShowPopup ( );
	} 


	/// <summary>
	/// Bases go first and the panel last; ShowDetailInfo hides the bases again anyway, so reopening
	/// never depends on this having run.
	/// </summary>
	public void ButtonActionClose()
	{
		mBase_1.gameObject.SetActive(false) ; 
		mBase_2.gameObject.SetActive(false) ; 
		mBase_3.gameObject.SetActive(false) ; 
		mBase_4.gameObject.SetActive(false) ; 

		gameObject.SetActive(false);
	}
}   
