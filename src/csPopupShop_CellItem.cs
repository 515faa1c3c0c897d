/*
 * Fills one row of a shop scroll list from an item key and handles that row's buy buttons. Reload
 * gets the key from mPopupShop by index, and RefreshCell dispatches on it to a per-product setter.
 * Each setter records a purchase category in mCashType and then calls one helper from each layout
 * group: title, middle badge, product icon, description or ticket area, and buy button. The click
 * handlers later read mCashType, mCurrentKey and the price text the setters wrote. They compare
 * that price with the player's gem or gold count and open mBuyPopup or mDetailPopup, so Reload
 * must have run before any handler is used.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using OneP.InfinityScrollView;
using Valvivel;
using StateMachine;
using GCONST;
using GDOL;


/// <summary>
/// Each layout helper sets the active state of every sibling in its group, not only the one it
/// shows, so nothing left over from an earlier Reload of this cell stays visible.
/// </summary>
public class csPopupShop_CellItem : InfinityBaseItem
{
    /// <summary>
    /// Source of item keys; it must be assigned before Reload, which calls GetItemKey on it with no
    /// null check.
    /// </summary>
    public csPopupShop mPopupShop = null;
    /// <summary>
    /// Opened by ButtonActionCashTypeBuy for rush_inapp_box1 and for every category without its own
    /// branch, which includes all "Item" rows.
    /// </summary>
    public csPopupShop_DetailView mDetailPopup = null;
    /// <summary>
    /// Receives the purchase request only after the price check passes: ShowGdolBuyPopup for Gold
    /// and key rows, ShowBoxBuyPopup for box rows and the x1/x10 handlers.
    /// </summary>
    public csPopupShop_BuyPopup mBuyPopup = null;
    public InfinityScrollView mScrollView = null;
    /// <summary>
    /// Stays -1 and mCurrentKey stays empty until the first Reload; the click handlers pass
    /// mCurrentKey to the popups as the product identity.
    /// </summary>
    public int mCurrentIndex = -1;
    public string mCurrentKey = string.Empty;

    [Header("##상단 기본형======")]
    public GameObject mTitleTypeDefault;
    public Image mTitleBgImage;
    public Text mTitleDefaultName;
    public Text mTitleDefaultDesc;
    public Image mTitleDefaultLineImage;
    public Text mTitleDefaultLineDesc;

    [Header("##상단 재화 구입형======")]
    public GameObject mTitleTypeCostGem;
    public Image mTitleCostType;
    public Text mTitleTypeCostPrice;

    [Header("##상단 커스텀타입형======")]
    public GameObject mTitleTypeCustom;
    public Image mBgSubInfoImage;
    public Text mTitleTypeCustomName;
    public Text mTitleTypeCustomDesc;
	
    [Header("##중단 마일리지 ======")]
    public GameObject mMileageObject;
    public Text mMileageText;
    public Image mMileageGuageImage;

    [Header("##중단 모래시계 ======")]
    public GameObject mTimerObject;
    public Text mTimerText;

    [Header("##중단 보너스 ======")]
    public GameObject mBonusObject;
    public Text mBonusText;

    [Header("##중단 티켓&설명 ======")]
    public GameObject mTicketObject;
    public Image mTicket50;
    public Image mTicket100;
    public Text mDescText;

    [Header("##중단 아이콘 이미지======")]	
    public Image mProductIcon_BGLight;
    public Image mProductIcon_Resize;
    public Image mProductIcon;
    public GameObject mProudct_EveryType;

    [Header("##하단 구매버튼 ======")]
    public GameObject mBuyObject;
    public Image mBuyCashImage;
    public Text mBuyPriceCashText;
    public Text mBuyPriceInAppText;
    public Text mBuyShowInfoText;

    public GameObject mBuy_x1_Object;
    public Text mBuy_x1_InfoText;
    public Text mBuy_x1_PriceText;
    public GameObject mBuy_x10_Object;
    public Text mBuy_x10_InfoText;
    public Text mBuy_x10_PriceText;

    public Button mBuy_1_Button;
    public Button mBuy_2_Button;
    public Button mBuy_3_Button;

    public GameObject mDisableCoverObject;

    /// <summary>
    /// Purchase category written by every product setter and read only by ButtonActionCashTypeBuy
    /// to pick a branch: "Box", "Item", "Cash", "Gold", "Key_Gold" or "Key_Gem".
    /// </summary>
    [SerializeField]
    private string mCashType = string.Empty;

	// Use this for initialization
	void Start () {
        
	}
	
	// Update is called once per frame
	void Update () {
        
	}

	/// <summary>
	/// Stores the scroll view, index and resolved key, then rebuilds the whole cell, so the same
	/// object can show a different product on each call.
	/// </summary>
	public override void Reload(InfinityScrollView infinity, int _index)
	{
        mScrollView = infinity;
		mCurrentIndex = _index;
		mCurrentKey = mPopupShop.GetItemKey(_index);

		RefreshCell(mCurrentKey);
	}

	#region 셀정보 셋팅

	/// <summary>
	/// Exact string match on the key; an unmatched key changes nothing, so the cell keeps its
	/// previous visuals and mCashType.
	/// </summary>
	private void RefreshCell( string _itemKey )
	{
		if( _itemKey == "rush_inapp_box1" ){rush_inapp_box1();}
		else if( _itemKey == "rush_inapp_box2" ){rush_inapp_box2();}
		else if( _itemKey == "rush_inapp_box3" ){rush_inapp_box3();}
		else if( _itemKey == "rush_inapp_box4" ){rush_inapp_box4();}
		else if( _itemKey == "rush_inapp_month_7daygem" ){rush_inapp_month_7daygem();}
		else if( _itemKey == "rush_inapp_month_15daygem" ){rush_inapp_month_15daygem();}
		else if( _itemKey == "rush_inapp_month_15dayhonnor" ){rush_inapp_month_15dayhonnor();}
		else if( _itemKey == "rush_inapp_month_eq" ){rush_inapp_month_eq();}
		else if( _itemKey == "rush_inapp_month_hero" ){rush_inapp_month_hero();}
		else if( _itemKey == "rush_inapp_month_box" ){rush_inapp_month_box();}
		else if( _itemKey == "rush_inapp_limit_starting" ){rush_inapp_limit_starting();}
		else if( _itemKey == "rush_inapp_limit_senior" ){rush_inapp_limit_senior();}
		else if( _itemKey == "rush_inapp_limit_ranker" ){rush_inapp_limit_ranker();}
		else if( _itemKey == "rush_inapp_limit_colabo" ){rush_inapp_limit_colabo();}
		else if( _itemKey == "rush_inapp_limit_skillup" ){rush_inapp_limit_skillup();}
		else if( _itemKey == "rush_inapp_limit_ptaup" ){rush_inapp_limit_ptaup();}
		else if( _itemKey == "rush_inapp_limit_rare" ){rush_inapp_limit_rare();}
		else if( _itemKey == "rush_inapp_limit_epic" ){rush_inapp_limit_epic();}
		else if( _itemKey == "rush_inapp_600gem" ){rush_inapp_600gem();}
		else if( _itemKey == "rush_inapp_4000gem" ){rush_inapp_4000gem();}
		else if( _itemKey == "rush_inapp_10000gem" ){rush_inapp_10000gem();}
		else if( _itemKey == "rush_inapp_300000gold" ){rush_inapp_300000gold();}
		else if( _itemKey == "rush_inapp_2000000gold" ){rush_inapp_2000000gold();}
		else if( _itemKey == "rush_inapp_silverKey" ){rush_inapp_silverKey();}
		else if( _itemKey == "rush_inapp_goldKey" ){rush_inapp_goldKey();}
	}

	#region Title
	/// <summary>
	/// The only box row whose button shows text instead of a price, which is why
	/// ButtonActionCashTypeBuy sends it to the detail popup rather than parsing a price.
	/// </summary>
	private void rush_inapp_box1()
	{
		mCashType = "Box";

		InitTitleType_1("Ui_Button_Shop", LO.String("Key_0058"), LO.String("Key_0059") , false);

		// The mileage count is read at each Reload, so the gauge shows the value current at the
		// time the cell was filled.
		BigInteger bMileage = csCashItemInfoManager.GetInstance().GetItemCount("ConsumeGem_MileagePoint");
		// The maximum is fixed at 6600; for example, a count of 3300 gives the text "3300/6600"
		// and a half-filled gauge.
		InitMidUpperType_Mileage("6600", bMileage.ToString());
		InitMidItemIcon("Ui_Bg_RelicBook01", "Ui_Icon_ShopBox01", true );
		
		InitDescText( string.Empty );
		InitBuyBtn_Text( LO.String( "Key_0043" ) );
	}

	private void rush_inapp_box2()
	{
		mCashType = "Box";

		InitTitleType_1("Ui_Button_Shop", LO.String("Key_0060"), LO.String("Key_0061"), false);
		
		InitMidUpperType_NONE();
		InitMidItemIcon("Ui_Bg_RelicBook03", "Ui_Icon_ShopBox03", true );
        
		InitDescText( string.Empty );
		// Uses the two-button layout, so its prices live in mBuy_x1_PriceText and
		// mBuy_x10_PriceText, which the DoubleGemType handlers parse, and not in
		// mBuyPriceCashText.
		InitBuyBtnGemPrice_2( "90", "900", LO.String("Key_0041"), LO.String("Key_0042") );
	}

	private void rush_inapp_box3()
	{
		mCashType = "Box";

		InitTitleType_1("Ui_Button_Shop2", LO.String("Key_0070"), LO.String("Key_0071"), true);
		
		InitMidUpperType_NONE();
        InitMidItemIcon("Ui_Bg_RelicBook02", "Ui_Icon_ShopBox02", true );
		
		InitDescText( LO.String("Key_0050") );
		// Writes "1200" into mBuyPriceCashText, the value the Box branch of
		// ButtonActionCashTypeBuy later parses and checks against the gem count.
		InitBuyBtn_Price_1("1200", "GEM" );
	}

	private void rush_inapp_box4()
	{
		mCashType = "Box";

		InitTitleType_1("Ui_Button_Shop1", LO.String("Key_0062"), LO.String("Key_0063"), true);
		
		InitMidUpperType_NONE();
		InitMidItemIcon("Ui_Bg_RelicBook", "Ui_Icon_ShopBox02", true );
		
		InitDescText( LO.String("Key_0051") );
		InitBuyBtn_Price_1( "1500", "GEM" );
	}

	private void rush_inapp_month_7daygem()
	{
		mCashType = "Item";

		InitTitleType_1("Ui_Button_Shop", LO.String("Key_0056"), LO.String("Key_0057"), false);
		
		InitMidUpperType_NONE();
		// The true flag puts "7 DAY" into the calendar's DateText; the array names the child
		// objects of mProudct_EveryType to show.
		InitMidItemIconEveryType( new string[]{ "GemImage" }, "7 DAY", true );
		
		InitDescText( LO.String("Key_0048") );
		// The button shows whatever price text the in-app manager returns for this key, so no
		// price is parsed for "Item" rows.
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_month_7daygem" ) );
	}

	private void rush_inapp_month_15daygem()
	{
		mCashType = "Item";

		InitTitleType_1("Ui_Button_Shop", LO.String("Key_0054"), LO.String("Key_0055"), false);
		
		InitMidUpperType_NONE();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "HonorImage" }, "15 DAY", true );
		
		InitDescText( LO.String("Key_0048") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_month_15daygem" ) );
	}

	private void rush_inapp_month_15dayhonnor()
	{
		mCashType = "Item";

		InitTitleType_1("Ui_Button_Shop", LO.String("Key_0052"), LO.String("Key_0053"), false);
		
		InitMidUpperType_NONE();
		InitMidItemIconEveryType( new string[]{ "HonorImage" }, "15 DAY", true );
		
		InitDescText( LO.String("Key_0048") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_month_15daygem" ) );
	}

	private void rush_inapp_month_eq()
	{
		mCashType = "Item";

		InitTitleType_1("Ui_Button_Shop2", LO.String("Key_0068"), LO.String("Key_0069"), true);
		
		InitMidUpperType_NONE();
		// With the flag false, the second argument is a sprite name loaded into ProductImage
		// rather than text.
		InitMidItemIconEveryType( new string[]{ "GemImage" }, "Ui_PakageProduct01", false );
		
		InitDescText( LO.String("Key_0049") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_month_eq" ) );
	}

	private void rush_inapp_month_hero()
	{
		mCashType = "Item";

		InitTitleType_1("Ui_Button_Shop1", LO.String("Key_0064"), LO.String("Key_0065"), true);
		
		InitMidUpperType_NONE();
		InitMidItemIconEveryType( new string[]{ "GemImage" }, "Ui_PakageProduct05", false );
		
		InitDescText( LO.String("Key_0049") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_month_hero" ) );
	}

	private void rush_inapp_month_box()
	{
		mCashType = "Item";

		InitTitleType_1("Ui_Button_Shop2", LO.String("Key_0066"), LO.String("Key_0067"), true);
		
		InitMidUpperType_NONE();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "HonorImage" }, "Ui_PakageProduct08", false );
		
		InitDescText( LO.String("Key_0049") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_month_box" ) );
	}

	private void rush_inapp_limit_starting()
	{
		mCashType = "Item";

		// The fourth argument fills the sub-info image; passing it non-empty makes InitTitleType_3
		// show that image.
		InitTitleType_3("UI_Button_Shop3", LO.String("Key_0076"), LO.String("Key_0077"), "Ui_PakageTitle" );
		
		// The timer badge is only made visible here; this cell writes nothing into mTimerText.
		InitMidUpperType_Timer();
		InitMidItemIconEveryType( new string[]{ "GemImage" }, "Ui_PakageProduct", false );
		
		InitDescText( LO.TempString( string.Empty ) );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_starting" ) );
	}

	private void rush_inapp_limit_senior()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop4", LO.String("Key_0080"), LO.String("Key_0081"), "Ui_PakageTitle01" );
		
		InitMidUpperType_Timer();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "LeagueImage" , "CardImage" }, "Ui_PakageProduct01", false );

		InitDescText( LO.TempString( string.Empty ) );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_senior" ) );
	}

	private void rush_inapp_limit_ranker()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop5", LO.String("Key_0084"), LO.String("Key_0085"), "Ui_PakageTitle02" );
		
		InitMidUpperType_NONE();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "LeagueImage" }, "Ui_PakageProduct02", false );

		InitDescText( LO.String("Key_0046") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_ranker" ) );
	}

	private void rush_inapp_limit_colabo()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop4", LO.String("Key_0082"), LO.String("Key_0083"), "Ui_PakageTitle03" );
		
		InitMidUpperType_NONE();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "LeagueImage" }, "Ui_PakageProduct03", false );

		InitDescText( LO.String("Key_0047") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_colabo" ) );
	}

	private void rush_inapp_limit_skillup()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop5", LO.String("Key_0086"), LO.String("Key_0087"), "Ui_PakageTitle04" );
		
		InitMidUpperType_Timer();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "LeagueImage" }, "Ui_PakageProduct04", false );

		InitDescText( LO.String("Key_0047") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_skillup" ) );
	}

	private void rush_inapp_limit_ptaup()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop3", LO.String("Key_0074"), LO.String("Key_0075"), "Ui_PakageTitle05" );
		
		InitMidUpperType_Timer();
		InitMidItemIconEveryType( new string[]{ "GemImage" , "LeagueImage" }, "Ui_PakageProduct05", false );
        
		InitDescText( string.Empty );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_ptaup" ) );
	}

	private void rush_inapp_limit_rare()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop4", LO.String("Key_0078"), LO.String("Key_0079"), "Ui_PakageTitle06" );
		
		InitMidUpperType_Timer();
		InitMidItemIconEveryType( new string[]{ "GemImage" }, "Ui_PakageProduct06", false );
		
		InitDescText( LO.String("Key_0046") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_rare" ) );
	}

	private void rush_inapp_limit_epic()
	{
		mCashType = "Item";

		InitTitleType_3("UI_Button_Shop5", LO.String("Key_0088"), LO.String("Key_0089"), "Ui_PakageTitle07" );
		
		InitMidUpperType_Timer();
		InitMidItemIconEveryType( new string[]{ "GemImage" }, "Ui_PakageProduct07", false );
		
		InitDescText( LO.String("Key_0046") );
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_limit_epic" ) );
	}

	private void rush_inapp_600gem()
	{
		mCashType = "Cash";

		// The cost title shows a currency icon and the amount as preformatted text, commas
		// included.
		InitTitleType_2("UI_Button_Shop", "Ui_Icon_Diamond", "600");

		// For example, "5" becomes an orange size-30 "5" followed by LO.String("Key_0104").
		InitMidUpperType_Bonus("5");
		InitMidItemIcon("Ui_Bg_RelicBook", "Ui_Icon_Shop_Diamond_01", false );

		// Gem rows show coupon tickets in place of the description, which InitTicketObject hides.
		InitTicketObject();
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_600gem" ) );
	}

	private void rush_inapp_4000gem()
	{
		mCashType = "Cash";

		InitTitleType_2("UI_Button_Shop", "Ui_Icon_Diamond", "4,000");

		InitMidUpperType_Bonus("30");
		InitMidItemIcon("Ui_Bg_RelicBook", "Ui_Icon_Shop_Diamond_02", false );

		InitTicketObject();
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_4000gem" ) );
	}

	private void rush_inapp_10000gem()
	{
		mCashType = "Cash";

		InitTitleType_2("UI_Button_Shop", "Ui_Icon_Diamond", "10,000");

		InitMidUpperType_Bonus("80");
		InitMidItemIcon("Ui_Bg_RelicBook", "Ui_Icon_Shop_Diamond_03", false );

		InitTicketObject();
		InitBuyBtn_Text( csSolrofenInAppManager.GetInstance().GetPriceInfo( "rush_inapp_10000gem" ) );
	}

	private void rush_inapp_300000gold()
	{
		// Gold rows are bought with gems: the button below uses the diamond icon, and the Gold
		// branch checks the gem count.
		mCashType = "Gold";

		InitTitleType_2("UI_Button_Shop1", "Ui_Icon_Coin", "30,000");

		InitMidUpperType_Bonus("2");
		InitMidItemIcon("Ui_Bg_RelicBook", "Ui_Icon_Shop_Gold_01", false );

		InitDescText( string.Empty );
		// The price must be plain digits, because the Gold branch parses mBuyPriceCashText with
		// int.Parse and does not strip commas.
		InitBuyBtn_Price_1( "400", "GEM" );
	}

	private void rush_inapp_2000000gold()
	{
		mCashType = "Gold";

		InitTitleType_2("UI_Button_Shop1", "Ui_Icon_Coin", "2,000,000");

		InitMidUpperType_Bonus("10");
		InitMidItemIcon("Ui_Bg_RelicBook", "Ui_Icon_Shop_Gold_02", false );

		InitDescText( string.Empty );
		InitBuyBtn_Price_1( "2100", "GEM" );
	}

	private void rush_inapp_silverKey()
	{
		// "Key_Gold" makes the handler check the gold balance and label the purchase "Gold".
		mCashType = "Key_Gold";

		InitTitleType_2("UI_Button_Shop2", "Ui_Icon_Key", LO.String("Key_0073") );

		InitMidUpperType_NONE();
		InitMidItemIcon("Ui_Bg_RelicBook01", "Ui_Icon_Key", false );

		InitDescText( string.Empty );
		// The comma in "30,000" is stripped by the key branch before parsing, giving 30000.
		InitBuyBtn_Price_1( "30,000", "GOLD" );
	}

	private void rush_inapp_goldKey()
	{
		// "Key_Gem" makes the handler check the gem balance instead.
		mCashType = "Key_Gem";

		InitTitleType_2("UI_Button_Shop2", "Ui_Icon_GoldKey", LO.String("Key_0072") );

		InitMidUpperType_NONE();
		InitMidItemIcon("Ui_Bg_RelicBook01", "Ui_Icon_GoldKey", false );

		InitDescText( string.Empty );
		InitBuyBtn_Price_1( "100", "GEM" );
	}

	/// <summary>
	/// Default title: loads the background from the common bundle and puts the description either
	/// in the plain text or in the line-decorated text, never both.
	/// </summary>
	private void InitTitleType_1( string _bgFileName, string _titleName, string _desc, bool _isEnableLine )
	{
		mTitleTypeDefault.SetActive( true );
		mTitleTypeCostGem.SetActive( false );
		mTitleTypeCustom.SetActive( false );

		mTitleBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _bgFileName );
		mTitleDefaultName.text = _titleName;

		// When true, the plain description is hidden and the line image is shown, with the text
		// going to mTitleDefaultLineDesc.
		if( _isEnableLine )
		{
			mTitleDefaultDesc.gameObject.SetActive( false );
			mTitleDefaultLineImage.gameObject.SetActive( true );
			mTitleDefaultLineDesc.text = _desc;
		}
		else
		{
			mTitleDefaultLineImage.gameObject.SetActive( false );
			mTitleDefaultDesc.gameObject.SetActive( true );
			mTitleDefaultDesc.text = _desc;
		}
	}

	/// <summary>
	/// Cost title: a currency icon sprite plus a value string, for example "Ui_Icon_Coin" and
	/// "2,000,000".
	/// </summary>
	private void InitTitleType_2( string _bgFileName, string _valueType , string _value )
	{
		mTitleTypeDefault.SetActive( false );
		mTitleTypeCostGem.SetActive( true );
		mTitleTypeCustom.SetActive( false );

		// mTitleBgImage is shared by all three title layouts, so each one reloads it.
		mTitleBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _bgFileName );
		mTitleCostType.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _valueType );
		mTitleTypeCostPrice.text = _value;
	}

	/// <summary>
	/// Custom title with an optional second image; the default empty name hides that image.
	/// </summary>
	private void InitTitleType_3( string _bgFileName, string _titleName, string _desc, string _bgFileName2 = "" )
	{
		mTitleTypeDefault.SetActive( false );
		mTitleTypeCostGem.SetActive( false );
		mTitleTypeCustom.SetActive( true );

		mTitleTypeCustomName.text = _titleName;
		mTitleTypeCustomDesc.text = _desc;

		mTitleBgImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _bgFileName );

		// An empty _bgFileName2 hides mBgSubInfoImage so that a sprite from an earlier product
		// does not linger.
		if( _bgFileName2 == string.Empty )
		{
			mBgSubInfoImage.gameObject.SetActive( false );
		}
		else
		{
			mBgSubInfoImage.gameObject.SetActive( true );
			mBgSubInfoImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _bgFileName2 );
		}
	}
	#endregion Title

	#region Mid
	/// <summary>
	/// Hides all three middle badges, for rows that show none.
	/// </summary>
	private void InitMidUpperType_NONE()
	{
		mMileageObject.SetActive(false);
		mTimerObject.SetActive(false);
		mBonusObject.SetActive(false);
	}

	/// <summary>
	/// Both arguments are numeric strings; float.Parse throws on any other text.
	/// </summary>
	private void InitMidUpperType_Mileage( string _maxGuage , string _currentGuage )
	{
		mMileageObject.SetActive(true);
		mTimerObject.SetActive(false);
		mBonusObject.SetActive(false);

		mMileageText.text = _currentGuage + "/" + _maxGuage;
		// The fill is the current value divided by the maximum, e.g. 1650/6600 = 0.25; a current
		// value above the maximum gives more than 1, which fillAmount clamps.
		mMileageGuageImage.fillAmount = float.Parse( _currentGuage ) / float.Parse( _maxGuage );
	}

	/// <summary>
	/// Shows the timer badge and hides the mileage and bonus badges.
	/// </summary>
	private void InitMidUpperType_Timer()
	{
		mMileageObject.SetActive(false);
		mTimerObject.SetActive(true);
		mBonusObject.SetActive(false);
	}

	private void InitMidUpperType_Bonus( string _bonusValue )
	{
		mMileageObject.SetActive(false);
		mTimerObject.SetActive(false);
		mBonusObject.SetActive(true);

		// Unity rich-text tags colour and size only the number; the text from LO.String follows
		// unstyled.
		mBonusText.text = "<color=#ffba00><size=30>" + _bonusValue + "</size></color>" + LO.String( "Key_0104" );
	}

	/// <summary>
	/// Hides both ticket images and shows the description; it is the counterpart of
	/// InitTicketObject, and every setter calls one of the two.
	/// </summary>
	private void InitDescText( string _text )
	{
		mTicket50.gameObject.SetActive( false );
		mTicket100.gameObject.SetActive( false );

		// Reset Desc
		mDescText.gameObject.SetActive( true );
		mDescText.text = _text;
	}

	/// <summary>
	/// Both tickets start hidden, then each is shown on its own, so one, both or neither can
	/// appear.
	/// </summary>
	private void InitTicketObject()
	{
		mTicket50.gameObject.SetActive( false );
		mTicket100.gameObject.SetActive( false );

		BigInteger bTicket_50 = csCashItemInfoManager.GetInstance().GetItemCount( "HalfGemCoupon" );
		// Shown only when the count is greater than zero; a count of zero or less leaves the image
		// hidden.
		if( bTicket_50 > 0 ){ mTicket50.gameObject.SetActive( true ); }

		BigInteger bTicket_100 = csCashItemInfoManager.GetInstance().GetItemCount( "DoubleGemCoupon" );
		if( bTicket_100 > 0 ){ mTicket100.gameObject.SetActive( true ); }

		// The ticket area and the description share space, so the description is hidden whenever
		// tickets are used.
		mDescText.gameObject.SetActive( false );
	}
	#endregion Mid

	#region Buy
	/// <summary>
	/// Button layout for rows whose price is text from the in-app manager or a fixed label.
	/// </summary>
	private void InitBuyBtn_Text( string _text )
	{
		InitBuyBtnState_Common( "Text" );
		mBuyPriceInAppText.text = _text;
	}

	/// <summary>
	/// Single-price button; any _priceType other than "GOLD", e.g. "GEM", gets the diamond icon.
	/// </summary>
	private void InitBuyBtn_Price_1( string _price, string _priceType )
	{
		InitBuyBtnState_Common( "Gem1" );
		// This text is what the Gold, Key and Box branches of ButtonActionCashTypeBuy parse as the
		// price.
		mBuyPriceCashText.text = _price;

		if( _priceType == "GOLD" )
		{
			mBuyCashImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_Icon_Coin" );
		}
		else
		{
			mBuyCashImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , "Ui_Icon_Diamond" );
		}

	}

	/// <summary>
	/// Two-button layout. Prices go straight into the x1/x10 texts, and an empty info string falls
	/// back to "x1" or "x10 + 1".
	/// </summary>
	private void InitBuyBtnGemPrice_2(string _price1, string _price2, string _info1, string _info2)
	{
		InitBuyBtnState_Common( "Gem2" );

		mBuy_x1_PriceText.text = _price1;
		mBuy_x10_PriceText.text = _price2;
		mBuy_x1_InfoText.text = ( _info1 != string.Empty ) ? _info1 : "x1";
		mBuy_x10_InfoText.text = ( _info2 != string.Empty ) ? _info2 : "x10 + 1";
	}


	/// <summary>
	/// Switches between the three button layouts; an unknown _btnType leaves every button object as
	/// it was.
	/// </summary>
	private void InitBuyBtnState_Common( string _btnType )
	{
		// "Text" shows only the in-app text inside the single button.
		if( _btnType == "Text" )
		{
			mBuyObject.SetActive( true );
			mBuy_x1_Object.SetActive( false );
			mBuy_x10_Object.SetActive( false );

			mBuyPriceInAppText.gameObject.SetActive( true );
			mBuyCashImage.gameObject.SetActive( false );
			mBuyPriceCashText.gameObject.SetActive( false );
		}
		else if( _btnType == "Gem1" )
		{
			mBuyObject.SetActive( true );
			mBuy_x1_Object.SetActive( false );
			mBuy_x10_Object.SetActive( false );

			mBuyPriceCashText.gameObject.SetActive( false );
			mBuyPriceInAppText.gameObject.SetActive( false );
			mBuyCashImage.gameObject.SetActive( true );
			mBuyPriceCashText.gameObject.SetActive( true );
		}
		else if( _btnType == "Gem2" )
		{
			// "Gem2" hides the single button entirely and shows the x1 and x10 buttons.
			mBuyObject.SetActive( false );
			mBuy_x1_Object.SetActive( true );
			mBuy_x10_Object.SetActive( true );
		}
	}
	#endregion Buy

	#region Item Icons
	/// <summary>
	/// Single-icon display: hides the multi-icon group, sets the light background and puts the icon
	/// in exactly one of the two Image slots.
	/// </summary>
	private void InitMidItemIcon( string _lightFile, string _itemIconName, bool _isResize )
	{
		mProudct_EveryType.SetActive( false );

		mProductIcon_BGLight.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _lightFile  );

		// True uses the mProductIcon_Resize slot, which the box rows use; false uses mProductIcon.
		if( _isResize )
		{
			mProductIcon_Resize.gameObject.SetActive( true );
			mProductIcon.gameObject.SetActive( false );
			mProductIcon_Resize.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _itemIconName );
		}
		else
		{
			mProductIcon_Resize.gameObject.SetActive( false );
			mProductIcon.gameObject.SetActive( true );
			mProductIcon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _itemIconName );
		}
	}

	/// <summary>
	/// Multi-icon display: shows only the children of mProudct_EveryType whose names are in the
	/// list, then shows either the calendar with text or a product sprite.
	/// </summary>
	private void InitMidItemIconEveryType( string[] _enableItemList, string _etcInfo, bool _isEtcInfoDay )
	{
        // A copy as a list so each child name can be looked up with Contains; names are matched
        // exactly and duplicates have no effect.
        List<string> strList = new List<string>(_enableItemList);
		

		mProductIcon_Resize.gameObject.SetActive( false );
		mProductIcon.gameObject.SetActive( false );

		mProudct_EveryType.SetActive( true );

		// Icon Display
		for( int i=0; i<mProudct_EveryType.transform.childCount; i++ )
		{
			// Every child is toggled on each call, so the set of visible icons depends only on
			// this call's list.
			GameObject childObject = mProudct_EveryType.transform.GetChild(i).gameObject;
			string childObjectName = childObject.name;

            if (strList.Contains(childObjectName))
            {
                childObject.SetActive( true );
            }
            else
            {
                childObject.SetActive( false );
            }
		}

		// These run after the loop, so they override it for these two children. The container must
		// have children with these exact names, because Transform.Find returns null otherwise and
		// the lines below would throw.
		Transform calenderTrans = mProudct_EveryType.transform.Find( "CalenderImage" );
		Transform productTrans = mProudct_EveryType.transform.Find( "ProductImage" );

		if( _isEtcInfoDay )
		{
			calenderTrans.gameObject.SetActive( true );
			productTrans.gameObject.SetActive( false );

			// The calendar must have a DateText child with a Text component, which receives the
			// day label such as "15 DAY".
			Transform dateTextTrans = calenderTrans.transform.Find( "DateText" );
			dateTextTrans.GetComponent<Text>().text = _etcInfo;
		}
		else
		{
			calenderTrans.gameObject.SetActive( false );
			productTrans.gameObject.SetActive( true );

			// In the non-day case, _etcInfo is used as a sprite name in the common bundle.
			productTrans.GetComponent<Image>().sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>( "commonuinew.assetBundle" , _etcInfo );
		}
	}
	#endregion Item Icons
	#endregion 셀정보 셋팅

	#region 버튼

	public void DoubleCouponGem()
	{
	}

	public void HalfCouponGem()
	{
	}

    #region Click Action Button : 클릭 버튼 액션
	/// <summary>
	/// Routes a press by category. When the balance is below the price, the Gold, Key and Box
	/// branches do nothing.
	/// </summary>
	public void ButtonActionCashTypeBuy()
	{
		if( mCashType == "Cash" )
		{
		}
		else if( mCashType == "Gold" )
		{
			// Gold rows are priced in gems; for example, "400" is compared with the gem count and
			// passed on as text with the type "Gem".
			int cashPrice = int.Parse(mBuyPriceCashText.text);
			BigInteger bGem = csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gem );

			if(bGem >= cashPrice)
			{
                mBuyPopup.ShowGdolBuyPopup(mCurrentKey, mBuyPriceCashText.text, "Gem");
            }
		}
		else if( mCashType == "Key_Gold" || mCashType == "Key_Gem" )
		{
			// Key prices can hold thousands separators, e.g. "30,000", so commas are removed and
			// the cleaned text is also what the popup receives.
			string priceText = mBuyPriceCashText.text.Replace( "," , string.Empty );
			int cashPrice = int.Parse( priceText );
			BigInteger bCash = (BigInteger)0;
			string cashTypeText = "Gem";

			// Only "Key_Gem" checks gems; "Key_Gold" checks gold and switches the label to "Gold".
			if( mCashType == "Key_Gem" )
			{
				bCash = csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gem );
			}
			else
			{
				bCash = csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gold );
				cashTypeText = "Gold";
			}

			if(bCash >= cashPrice)
			{
				mBuyPopup.ShowGdolBuyPopup( mCurrentKey , priceText , cashTypeText );
			}
		}
		else if( mCashType == "Box" )
		{
			// Other box rows parse the single-button price; e.g. box3 gives 1200 and requests
			// quantity "1".
			if( mCurrentKey != "rush_inapp_box1" )
			{
				int cashPrice = int.Parse(mBuyPriceCashText.text);
				BigInteger bGem = csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gem );

				if(bGem >= cashPrice)
				{
                    mBuyPopup.ShowBoxBuyPopup(mCurrentKey, "1", cashPrice.ToString(), "Gem");
				}
			}
			else
			{
				// box1's button holds no numeric price, so it opens the detail view instead.
				mDetailPopup.ShowDetailInfo( mCurrentKey );
			}
		}
		else
		{
			// "Item" rows, and any category not matched above, open the detail view and do no
			// balance check here.
			mDetailPopup.ShowDetailInfo( mCurrentKey );
		}
	}

	// 젬아이템 수량설정 1번 버튼 실행
	public void ButtonActionDoubleGemType_1_Buy()
	{
		// Reads the x1 price set by InitBuyBtnGemPrice_2, e.g. "90", and requests quantity "1"
		// only if the gem count covers it.
		int cashPrice = int.Parse( mBuy_x1_PriceText.text );
		BigInteger bGem = csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gem );

		if( bGem >= cashPrice )
		{
			mBuyPopup.ShowBoxBuyPopup( mCurrentKey , "1" , cashPrice.ToString() , "Gem" );
		}
	}

	// 젬아이템 수량설정 2번 버튼 실행
	public void ButtonActionDoubleGemType_2_Buy()
	{
		// Same check for the x10 button, e.g. price "900", with quantity "10" passed to the popup.
		int cashPrice = int.Parse( mBuy_x10_PriceText.text );
		BigInteger bGem = csCashItemInfoManager.GetInstance().GetItemCount_Cash( csCashItemInfoManager.CashType.CashType_Gem );

		if( bGem >= cashPrice )
		{
			mBuyPopup.ShowBoxBuyPopup( mCurrentKey , "10" , cashPrice.ToString() , "Gem" );
		}
	}
	#endregion Click Action Button : 클릭 버튼 액션
    #endregion 버튼
}
