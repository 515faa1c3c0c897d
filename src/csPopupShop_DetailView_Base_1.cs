/*
 * Fills the first shop detail layout for one product key: a gem or league slot, two item slots, a
 * plain price or a purchase-limit line, a bottom description and a row of two extra items.
 * ShowPopupList, called by the detail view with the product key, resets a few shared widgets and
 * then invokes the private handler named after the key. Each handler toggles the widgets it needs
 * and writes fixed counts, sprites from the asset manager and prices from the in-app manager. Most
 * handlers also write the stored purchase count. Widgets a handler leaves alone keep the state the
 * previous key gave them.
 */
using UnityEngine;
using UnityEngine.UI;

public class csPopupShop_DetailView_Base_1 : MonoBehaviour {


	public csPopupShop_DetailView mDetailBase ; 

	/// <summary>
	/// mPriceText shows a plain price, used only by limit_starting. mLimitCount and mLimitPrice
	/// together show a count and a price, and every handler switches one of these groups on and the
	/// other off.
	/// </summary>
	public Text mPriceText; 
	public Text mLimitCount;
	public Text mLimitPrice;

	/// <summary>
	/// Slot one shows either the gem amount (mGemObj, mGemText) or the league amount
	/// (mLeagueCountObj, mLeagueObj, mLeagueText), depending on the handler.
	/// </summary>
	[Header("##첫번째 슬롯 ======")]
	public GameObject mGemObj;
	public Text mGemText;
	public GameObject mLeagueCountObj;
	public GameObject mLeagueObj;
	public Text mLeagueText;

	[Header("##두번째 슬롯 ======")]
	public Image mSlot_2_ClassImage ; 
	public Image mSlot_2_Image ; 
	public Text mSlot_2_CountText ; 
	public Text mSlot_2_NameText ; 
	public GameObject mFlagObj_2;
	public Text mFlagText_2;

	/// <summary>
	/// Slot three has three alternative images, and every handler activates exactly one of them.
	/// Only mSlot_3_Image_1 gets its sprite assigned here, so Image_2 and Image_3 show whatever
	/// sprite the scene gives them.
	/// </summary>
	[Header("##세번째 슬롯 ======")]
	public Image mSlot_3_ClassImage ; 
	public Image mSlot_3_Image_1 ; 
	public Image mSlot_3_Image_2 ; 
	public Image mSlot_3_Image_3 ; 
	public Text mSlot_3_CountText ; 
	public Text mSlot_3_NameText ; 
	/// <summary>
	/// mHonorObj with mHonorCountText replaces the slot-three name text for the box, colabo,
	/// skillup and ptaup handlers.
	/// </summary>
	public GameObject mHonorObj;
	public Text mHonorCountText ; 
	public GameObject mFlagObj_3;
	public Text mFlagText_3;

	[Header("##하단 설명 ======")]
	public Text mDecObj;

	/// <summary>
	/// The extra-item row holds two icon-and-count pairs. It is switched on by the three month
	/// handlers, colabo and skillup, and off by every other handler.
	/// </summary>
	[Header("##하단 추가 지급 ======")]
	public GameObject mOverlapItemObj;
	public Image mOver_1_Image ; 
	public Text mOber_1_Text ; 
	public Image mOver_2_Image ; 
	public Text mOver_2_Text ; 

	/// <summary>
	/// These resets run before the dispatch because only some handlers change these widgets. Box,
	/// colabo, skillup and ptaup turn the honor counter on and hide the slot-three name, so without
	/// this step a later key would inherit that layout. The flag labels get the same fixed text on
	/// every opening, and whether they show is left to the handlers.
	/// </summary>
	public void ShowPopupList(string _key)
	{
		gameObject.SetActive(true);

		mFlagText_2.text = LO.TempString("+3강화 가능");
		mFlagText_3.text = LO.TempString("+3강화 가능");
		mHonorObj.SetActive (false);
		mSlot_3_NameText.gameObject.SetActive(true);

		// Invoke looks up the private handler by the key string, so each key must equal a method
		// name here exactly. The detail view passes its own handler names, so both classes share
		// one key set for Base_1 products.
		Invoke(_key, 0f) ; 	
	}


	/// <summary>
	/// Month equipment pack: the gem slot shows 2200, slot two one unique item, slot three five
	/// epic items on mSlot_3_Image_1, and the extra row honor and diamond counts.
	/// </summary>
	void rush_inapp_month_eq()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(true);
		mLeagueCountObj.SetActive(false);
		mGemText.text = "2200" ; 
		mOverlapItemObj.SetActive (true);
		mDecObj.gameObject.SetActive(false);

		// The limit line is built from a template: LO.String("Key_0166") is written first, then
		// its {0} placeholder is replaced with the stored count. An empty stored value becomes
		// "0", so the player sees 0 rather than a blank, and any other value, numeric or not, goes
		// in as it is. Replace works on the text just written, so the template must be assigned
		// first.
		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Month_Eq_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 
		// The price text comes from the in-app manager for the same product key the handler is
		// named after.
		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_month_eq") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Unique");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct");
		mSlot_2_CountText.text = "x1"; 
		// The rarity word is substituted into the {0} placeholder of the name template.
		mSlot_2_NameText.text = LO.String("Key_0209").Replace("{0}" , "UNIQUE") ; 

		// Only Image_1 is shown here, and it is the one whose sprite is set below.
		mSlot_3_Image_1.gameObject.SetActive (true) ; 
		mSlot_3_Image_2.gameObject.SetActive (false);
		mSlot_3_Image_3.gameObject.SetActive (false);

		mSlot_3_ClassImage.gameObject.SetActive (true );
		mSlot_3_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_3_Image_1.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct01");

		mSlot_3_CountText.text = "x5"; 
		mSlot_3_NameText.text = LO.String("Key_0209").Replace("{0}" , "EPIC") ; 

		mOver_1_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
		mOber_1_Text.text = "x10000" ; 
		mOver_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
		mOver_2_Text.text = "x1100" ; 
	}

	/// <summary>
	/// Same layout as the equipment pack, differing only in amounts, sprites and name templates:
	/// 1100 gems, then x1 and x10 items.
	/// </summary>
	void rush_inapp_month_hero()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(true);
		mLeagueCountObj.SetActive(false);
		mGemText.text = "1100" ; 
		mOverlapItemObj.SetActive (true);
		mDecObj.gameObject.SetActive(false);

		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Month_Hero_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 
		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_month_hero") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Unique");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct10");
		mSlot_2_CountText.text = "x1"; 
		mSlot_2_NameText.text = LO.String("Key_0155").Replace("{0}" , "UNIQUE") ; 

		mSlot_3_Image_1.gameObject.SetActive (true) ; 
		mSlot_3_Image_2.gameObject.SetActive (false);
		mSlot_3_Image_3.gameObject.SetActive (false);

		mSlot_3_ClassImage.gameObject.SetActive (true );
		mSlot_3_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_3_Image_1.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct09");

		mSlot_3_CountText.text = "x10"; 
		mSlot_3_NameText.text = LO.String("Key_0207").Replace("{0}" , "EPIC") ; 

		mOver_1_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
		mOber_1_Text.text = "x10000" ; 
		mOver_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
		mOver_2_Text.text = "x1100" ; 
	}

	/// <summary>
	/// Box pack switches slot three to Image_2 with the honor counter at 55000 in place of a name.
	/// This is why ShowPopupList resets mHonorObj and the name text before the next key.
	/// </summary>
	void rush_inapp_month_box()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(true);
		mLeagueCountObj.SetActive(false);
		mGemText.text = "7700" ; 
		mOverlapItemObj.SetActive (true);
		mDecObj.gameObject.SetActive(false);

		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Month_Hero_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 
		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_month_box") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Unique");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct08");
		mSlot_2_CountText.text = "x3"; 
		mSlot_2_NameText.text = LO.String("Key_0059") ; 

		mSlot_3_ClassImage.gameObject.SetActive (true );
		mSlot_3_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_3_Image_1.gameObject.SetActive (false) ; 
		mSlot_3_Image_2.gameObject.SetActive (true);
		mSlot_3_Image_3.gameObject.SetActive (false);
		mSlot_3_NameText.gameObject.SetActive(false);

		mHonorObj.SetActive (true);
		mHonorCountText.text = "55000" ;

		mOver_1_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
		mOber_1_Text.text = "x30000" ; 
		mOver_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
		mOver_2_Text.text = "x3300" ; 
	}

	/// <summary>
	/// Starting pack is the one product shown with a plain price. The limit count and limit price
	/// are hidden, no stored count is read, and the bottom description takes the place of the
	/// extra-item row.
	/// </summary>
	void rush_inapp_limit_starting()
	{  
		mPriceText.gameObject.SetActive(true);
		mLimitCount.gameObject.SetActive(false);
		mLimitPrice.gameObject.SetActive(false);
		mGemObj.SetActive(true);
		mLeagueCountObj.SetActive(false);
		mGemText.text = "800" ; 
		mOverlapItemObj.SetActive (false);
		mDecObj.gameObject.SetActive(true);
		mDecObj.text =  LO.String("Key_0115") ; 
		// Every limit handler switches both flag objects on, while the month handlers leave them
		// as they are.
		mFlagObj_2.SetActive(true);
		mFlagObj_3.SetActive(true);

		mPriceText.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_limit_starting") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct09");
		mSlot_2_CountText.text = "x5"; 
		mSlot_2_NameText.text = LO.String("Key_0208").Replace("{0}" , "EPIC") ;

		mSlot_3_ClassImage.gameObject.SetActive (true );
		mSlot_3_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_3_Image_1.gameObject.SetActive (true);
		mSlot_3_Image_2.gameObject.SetActive (false);
		mSlot_3_Image_3.gameObject.SetActive (false);

		mSlot_3_Image_1.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct09");
		mSlot_3_CountText.text = "x5"; 
		mSlot_3_NameText.text = LO.String("Key_0208").Replace("{0}" , "EPIC") ; 

	}

	/// <summary>
	/// Senior pack shows league instead of gems: mGemObj goes off, both league objects go on, and
	/// mLeagueText reads 500.
	/// </summary>
	void rush_inapp_limit_senior()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(false);
		mLeagueObj.SetActive(true);
		mLeagueCountObj.SetActive(true);
		mGemText.text = "1000" ; 
		mLeagueText.text = "500"; 

		mOverlapItemObj.SetActive (false);
		mDecObj.gameObject.SetActive(true);
		mDecObj.text =  LO.String("Key_0115") ; 
		mFlagObj_2.SetActive(true);
		mFlagObj_3.SetActive(true);
		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Limit_Senior_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 


		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_limit_senior") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct09");
		mSlot_2_CountText.text = "x8"; 
		mSlot_2_NameText.text = LO.String("Key_0208").Replace("{0}" , "EPIC") ;

		// Slot three drops its class icon and uses Image_3, whose sprite is not set here, so it
		// shows the scene's sprite with count x2.
		mSlot_3_ClassImage.gameObject.SetActive (false );
		mSlot_3_Image_1.gameObject.SetActive (false);
		mSlot_3_Image_2.gameObject.SetActive (false);
		mSlot_3_Image_3.gameObject.SetActive (true);

		mSlot_3_CountText.text = "x2"; 
		mSlot_3_NameText.text = LO.String("Key_0213");
	}

	/// <summary>
	/// Ranker pack uses the league slot with 1000, one unique item in slot two, and Image_3 with x8
	/// in slot three.
	/// </summary>
	void rush_inapp_limit_ranker()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(false);
		mLeagueCountObj.SetActive(true);
		mGemText.text = "12000" ; 
		mLeagueText.text = "1000"; 
		mOverlapItemObj.SetActive (false);
		mDecObj.gameObject.SetActive(false);
		mFlagObj_2.SetActive(true);
		mFlagObj_3.SetActive(true);
		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Limit_Ranker_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 

		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_limit_ranker") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Unique");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct10");
		mSlot_2_CountText.text = "x1"; 
		mSlot_2_NameText.text = LO.String("Key_0155").Replace("{0}" , "UNIQUE") ; 
		mSlot_3_ClassImage.gameObject.SetActive (false );
		mSlot_3_Image_1.gameObject.SetActive (false);
		mSlot_3_Image_2.gameObject.SetActive (false);
		mSlot_3_Image_3.gameObject.SetActive (true);

		mSlot_3_CountText.text = "x8"; 
		mSlot_3_NameText.text = LO.String("Key_0212");
	}

	/// <summary>
	/// Colabo pack puts a literal word into slot two's name template instead of a rarity. The extra
	/// row swaps the honor icon for a shop box icon with x1.
	/// </summary>
	void rush_inapp_limit_colabo()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(true);
		mLeagueCountObj.SetActive(false);
		mGemText.text = "1100" ; 
		mOverlapItemObj.SetActive (true);
		mDecObj.gameObject.SetActive(false);
		mFlagObj_2.SetActive(true);
		mFlagObj_3.SetActive(true);

		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Limit_Colabo_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 

		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_limit_colabo") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct09");
		mSlot_2_CountText.text = "x8"; 
		mSlot_2_NameText.text = LO.String("Key_0207").Replace("{0}" , "콜라보") ;

		mSlot_3_ClassImage.gameObject.SetActive (false );
		mSlot_3_Image_1.gameObject.SetActive (false) ; 
		mSlot_3_Image_2.gameObject.SetActive (true);
		mSlot_3_Image_3.gameObject.SetActive (false);
		mSlot_3_NameText.gameObject.SetActive(false);

		mHonorObj.SetActive (true);
		mHonorCountText.text = "10000" ;

		mOver_1_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ShopBox04");
		mOber_1_Text.text = "x1" ; 
		mOver_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
		mOver_2_Text.text = "x1100" ; 
	}

	/// <summary>
	/// Skillup pack keeps slot two's class icon but uses a name with no placeholder, and shows
	/// honor 10000 in slot three.
	/// </summary>
	void rush_inapp_limit_skillup()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(true); 
		mLeagueCountObj.SetActive(false);
		mGemText.text = "3300" ; 
		mOverlapItemObj.SetActive (true);
		mDecObj.gameObject.SetActive(false);

		mFlagObj_2.SetActive(true);
		mFlagObj_3.SetActive(true);
		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Limit_Colabo_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 

		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_limit_skillup") ;

		mSlot_2_ClassImage.gameObject.SetActive (true );
		mSlot_2_ClassImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Type_Epic");
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct02");
		mSlot_2_CountText.text = "x30"; 
		mSlot_2_NameText.text = LO.String("Key_0210") ;
		mSlot_3_ClassImage.gameObject.SetActive (false );
		mSlot_3_Image_1.gameObject.SetActive (false) ; 
		mSlot_3_Image_2.gameObject.SetActive (true);
		mSlot_3_Image_3.gameObject.SetActive (false);
		mSlot_3_NameText.gameObject.SetActive(false);

		mHonorObj.SetActive (true);
		mHonorCountText.text = "10000" ;

		mOver_1_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ShopBox04");
		mOber_1_Text.text = "x1" ; 
		mOver_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
		mOver_2_Text.text = "x1100" ; 
	}

	/// <summary>
	/// Ptaup pack hides slot two's class icon and uses a different description key from starting
	/// and senior. It leaves the extra row hidden, so its icons are not set.
	/// </summary>
	void rush_inapp_limit_ptaup()
	{  
		mPriceText.gameObject.SetActive(false);
		mLimitCount.gameObject.SetActive(true);
		mLimitPrice.gameObject.SetActive(true);
		mGemObj.SetActive(true);
		mLeagueCountObj.SetActive(false);
		mGemText.text = "3300" ; 
		mOverlapItemObj.SetActive (false);
		mDecObj.gameObject.SetActive(true);
		mDecObj.text =  LO.String("Key_0114") ; 

		mFlagObj_2.SetActive(true);
		mFlagObj_3.SetActive(true);
		mLimitCount.text = LO.String("Key_0166") ; 
		string _limitCount = csPlayerSecure.GetInstance().GetString("Limit_Colabo_Count"); // 판매제한   
		if(_limitCount == string.Empty)
			_limitCount = "0" ; 
		mLimitCount.text = mLimitCount.text.Replace("{0}" , _limitCount ) ; 

		mLimitPrice.text =  csSolrofenInAppManager.GetInstance().GetPriceInfo ("rush_inapp_limit_ptaup") ;

		mSlot_2_ClassImage.gameObject.SetActive (false );
		mSlot_2_Image.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_PakageProduct06");
		mSlot_2_CountText.text = "x2"; 
		mSlot_2_NameText.text = LO.String("Key_0211") ;
		mSlot_3_ClassImage.gameObject.SetActive (false );
		mSlot_3_Image_1.gameObject.SetActive (false) ; 
		mSlot_3_Image_2.gameObject.SetActive (true);
		mSlot_3_Image_3.gameObject.SetActive (false);
		mSlot_3_NameText.gameObject.SetActive(false);

		mHonorObj.SetActive (true);
		mHonorCountText.text = "30000" ;
	}
}
