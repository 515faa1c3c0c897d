/*
 * Runs a seven-slot attendance reward cycle driven by a stored counter taken modulo 7. Opening the
 * popup or pressing the reward button grants the current slot's fixed reward once through
 * GetItemToday, which shows a reward panel and sends the reward as local mail. The counter is then
 * incremented and the PlayerAttendReward_GET flag set. RefershState redraws the seven cells so
 * that slots before the current one appear checked. Nothing in this class clears the flag.
 */
using System.Collections.Generic;
using Valvivel;
using UnityEngine;
using UnityEngine.UI;

public class csPopupEvent_Attend : csPopup
{
    public Text         mPopupTitleText;
    public Text         mPopupMessageText;
    public Text         mPopupTextRewardInfo2;

    public GameObject       mBaseObject;
    public GameObject       mGetReward_Base;

    public Text             mGetRewardTitle;

    public GameObject       mGetReward_Char;

    public GameObject       mHeroBase;
    /// <summary>
    /// Renderer of the hero model currently spawned under mHeroBase. ShowHero destroys it before
    /// spawning another.
    /// </summary>
    csCharacterRenderer     mHeroRenderer;

    public Image            mGetReward_Char_Rank;

    public GameObject       mGetReward_Item;
    public Image            mGetReward_Item_BG;
    public Image            mGetReward_Item_OutLine;
    public Image            mGetReward_Item_Icon;
    public Text             mGetReward_Item_Count;



    public Animator         mGetEffectAnimator;

    /// <summary>
    /// Seven cells are expected: the reward index never exceeds 6, and index 6 is drawn as the
    /// special last slot.
    /// </summary>
    public List<csPopupEvent_Attend_Cell>   mRewardItemCell = new List<csPopupEvent_Attend_Cell>();

    int currentIndex = 0;

    // Use this for initialization
    void Start ()
    {
		
	}

    /// <summary>
    /// Opening the popup claims the reward automatically when the flag is empty. The reward panel
    /// is then shown instead of the cell grid.
    /// </summary>
    public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
    {
        base.ShowPopup(_popupController, _listener, _tag);

        mPopupTitleText.text = LO.TempString("출석 체크");
        mPopupMessageText.text = LO.TempString("출석체크 보상!");
        mPopupTextRewardInfo2.text = LO.TempString("출석보상은 우편함으로 지급됩니다. ");

        string sGetFlag = csPlayerSecure.GetInstance().GetString("PlayerAttendReward_GET");
        if(sGetFlag == string.Empty)
        {
            // The index is read before the counter increments, so the reward matches the slot that
            // was current when the popup opened.
            int nRewardItemIndex = GetRewardItemIndex();
            GetItemToday(nRewardItemIndex);

            // 보상 받은 후에는 바로 현재 인덱스를 증가시켜 보여준다.
            ++currentIndex;

            // 카운트 증가
            csCashItemInfoManager.GetInstance().AddItemCount("PlayerAttendReward_COUNT", (BigInteger)1);

            // 보상 획득 처리
            csPlayerSecure.GetInstance().SetString("PlayerAttendReward_GET", "Y");
        }

        // Runs after the increment, so the slot just claimed is already drawn as checked.
        RefershState();
    }

    public void RefershState()
    {
        // Cells below the index are checked. With a counter of 9 the index is 2, so cells 0 and 1
        // show the check and shadow, and cell 2 gets the highlight.
        int nRewardItemIndex = GetRewardItemIndex();

        for(int i = 0; i < mRewardItemCell.Count; ++i)
        {
            csPopupEvent_Attend_Cell cell = mRewardItemCell[i];

            bool bCheckFlag = i < nRewardItemIndex;
            cell.mCheckImage.gameObject.SetActive(bCheckFlag);
            cell.mShadowCoverObject.SetActive(bCheckFlag);

            // check 표시가 활성된 아이템은 모양 조정
            if(bCheckFlag)
            {
                // 일곱번째 슬롯일경우
                if(i == 6)
                {
                    // Slot 6 has its own pair of backgrounds, AttendSlot01 when claimed and
                    // AttendSlot when unclaimed. Other slots use AttendSlot03 and AttendSlot02.
                    cell.mBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_AttendSlot01");
                }
                else
                {
                    cell.mBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_AttendSlot03");
                }

                cell.mDecoLightImage.SetActive(false);
            }
            else
            {
                // 일곱번째 슬롯일경우
                if(i == 6)
                {
                    cell.mBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_AttendSlot");
                }
                else
                {
                    cell.mBackgroundImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Bg_AttendSlot02");
                }

                // Only the current, unclaimed slot gets the highlight light.
                cell.mDecoLightImage.SetActive(i == nRewardItemIndex);
            }
        }
    }

    /// <summary>
    /// Runs the same grant sequence as ShowPopup but redraws only after a grant. If the flag is
    /// already set, it shows a toast instead.
    /// </summary>
    public void ButtonActionGetReward()
    {
        string sGetFlag = csPlayerSecure.GetInstance().GetString("PlayerAttendReward_GET");
        if(sGetFlag == string.Empty)
        {
            int nRewardItemIndex = GetRewardItemIndex();
            GetItemToday(nRewardItemIndex);

            // 보상 받은 후에는 바로 현재 인덱스를 증가시켜 보여준다.
            ++currentIndex;

            // 카운트 증가
            csCashItemInfoManager.GetInstance().AddItemCount("PlayerAttendReward_COUNT", (BigInteger)1);

            // 보상 획득 처리
            csPlayerSecure.GetInstance().SetString("PlayerAttendReward_GET", "Y");

            RefershState();
        }
        else
        {
            mPopupController.mToastController.ShowDefaultMessage(LO.TempString("이미 오늘의 보상을 받았습니다."), 1.5f);
        }
    }

    public int GetRewardItemIndex()
    {
        BigInteger nCount = csCashItemInfoManager.GetInstance().GetItemCount("PlayerAttendReward_COUNT");
        // The counter is converted to int through its string form. A counter of 7 wraps to slot 0
        // and starts a new cycle.
        int nRewardItemIndex = int.Parse(nCount.ToString()) % 7;

        return nRewardItemIndex;
    }

    public void ButtonActionClose()
    {
    }

    public void ButtonActionCloseRewardInfo()
    {
        // Returns from the reward panel to the cell grid, reversing the first two steps of
        // GetItemToday.
        mBaseObject.SetActive(true);
        mGetReward_Base.SetActive(false);
    }

    public void ButtonActionBuyDouble()
    {
    }

    /// <summary>
    /// Indexes 0 to 5 map to fixed rewards and amounts; for example, index 2 gives 5 of Item_03.
    /// The panel shows the item, and the same type and amount go out as local mail. Any index
    /// outside 0 to 6 only swaps the panels.
    /// </summary>
    public void GetItemToday(int _index)
    {
        mBaseObject.SetActive(false);
        mGetReward_Base.SetActive(true);

        if(_index == 0)
        {
            ShowItem("PLAYER_GOLD", "3000");

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), "PLAYER_GOLD", "3000");
        }
        else if (_index == 1)
        {
            ShowItem("PLAYER_BADGE", "1500", string.Empty);

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), "PLAYER_BADGE", "1500");
        }
        else if (_index == 2)
        {
            // Material and book rewards reach ShowItem's default case, which needs the icon name
            // and an equip grade for the frame.
            ShowItem("Item_03", "5", "Ui_Icon_Material_35");

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), "Item_03", "5");
        }
        else if (_index == 3)
        {
            ShowItem("Item_27", "5", "Ui_Icon_Book");

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), "Item_27", "5");
        }
        else if (_index == 4)
        {
            ShowItem( "PLAYER_GEM", "50");

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), "PLAYER_GEM", "50");
        }
        else if (_index == 5)
        {
            ShowItem("PLAYER_KEY_SILVER", "20");

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), "PLAYER_KEY_SILVER", "20");
        }
        else if (_index == 6)
        {
            // Slot 6 picks one random hero whose Rating is L and shows its model instead of an
            // item icon.
            var TableData = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero);

            // L 랭크 영웅만 준다.
            List<string> RandomKeys = new List<string>();

            foreach(var key in TableData.Keys)
            {
                var rowData = TableData[key];
                if(rowData["Rating"] != "L")
                    continue;


                RandomKeys.Add(key);
            }


            // The exclusive upper bound keeps the index within the list.
            int nRandIndex = UnityEngine.Random.Range(0, RandomKeys.Count);
            string sRewardType = RandomKeys[nRandIndex];

            ShowHero(sRewardType, "1");

            csMailController.CreateLocalMail(LO.TempString("출석보상"),  LO.TempString("언제나 애용해 주셔서 감사해요!!"), sRewardType, "1");
        }
    }

    /// <summary>
    /// Switches the reward panel to hero mode, sets the grade icon from the hero's current grade
    /// and fires the hero animation trigger. It then spawns the UI prefab named by the key plus _UI
    /// under mHeroBase.
    /// </summary>
    public void ShowHero(string _heroKey, string _count = "1")
    {
        mGetReward_Char_Rank.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(csHeroInfoManager.GetCurrentHeroGrade(_heroKey));

        mGetRewardTitle.text = LO.TempString("영웅 획득");

        mGetReward_Char.SetActive(true);
        mGetReward_Item.SetActive(false);

        mGetEffectAnimator.SetTrigger("hero");

        // Destroys the earlier model so repeated calls do not stack models.
        if(mHeroRenderer)
            Destroy(mHeroRenderer.gameObject);

        GameObject cloneObject = csSolrofenAssetManager.CreateGameObjectForLoadedPrefab("Hero_UI", _heroKey + "_UI", mHeroBase);
        if(cloneObject)
        {
            // Resets the transform so the model sits at the origin of mHeroBase at unit scale.
            cloneObject.transform.localPosition = Vector3.zero;
            cloneObject.transform.localScale = Vector3.one;

            mHeroRenderer = cloneObject.GetComponent<csCharacterRenderer>();
        }

        if(mHeroRenderer)
        {
            // Idle is triggered only when a renderer was found.
            mHeroRenderer.SetTrigger("Idle", 1f);
        }      
    }

    /// <summary>
    /// Switches the panel to item mode and fires the item animation trigger. The sprite and frame
    /// are chosen by item key.
    /// </summary>
    public void ShowItem(string _item, string _count = "1", string _iconString = "")
    {
        mGetRewardTitle.text = LO.TempString("획득");

        mGetReward_Char.SetActive(false);
        mGetReward_Item.SetActive(true);

        mGetEffectAnimator.SetTrigger("item");

        // Shows the count as x followed by the raw string, for example x3000.
        mGetReward_Item_Count.text = "x" + _count;

        switch(_item)
        {
            case "PLAYER_GOLD":
                // Currency-like types show only the icon, with background and outline hidden.
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Coin");
                break;

            case "PLAYER_BADGE":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Honor");
                break;

            case "PLAYER_GEM":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Diamond");
                break;

            case "PLAYER_KEY_SILVER":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Key");
                break;

            case "PLAYER_KEY_GOLD":
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_GoldKey");
                break;

            case "SubDungeonClearTicket" :
                mGetReward_Item_BG.gameObject.SetActive(false);
                mGetReward_Item_OutLine.gameObject.SetActive(false);
                mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "UI_Icon_Sweep");
                break;

            default:
                {
                    // Any other key is treated as equipment-like: its grade is the suffix for the
                    // background and outline sprite names, and the icon comes from the iconitem
                    // bundle by _iconString.
                    string sCurrentGrade = csEquipInfoManager.GetCurrentEquipGrade(_item);

                    mGetReward_Item_BG.gameObject.SetActive(true);
                    mGetReward_Item_OutLine.gameObject.SetActive(true);
                    mGetReward_Item_Icon.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", _iconString);
                    mGetReward_Item_BG.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + sCurrentGrade);
                    mGetReward_Item_OutLine.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itemoutline_" + sCurrentGrade);             
                }
                break;
        }
    }

    public override void ButtonActionEscape()
    {
        base.ButtonActionEscape();

        // Escape first closes the reward panel if it is showing, returning to the grid. Otherwise
        // it closes the popup.
        if(mGetReward_Base.activeSelf)
        {
            ButtonActionCloseRewardInfo();
        }
        else
        {
            CloseObject();
        }
    }
}
