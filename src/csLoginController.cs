using System;
using System.Collections.Generic;
using System.Text;
using Valvivel;
using Valvivel.JSON;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class csLoginController : csGameControllerBase
{
    public Text mVersionText;

    // 로그인 버튼
    public GameObject mButtonGoogle;
    public GameObject mButtonFacebook;
    public GameObject mButtonGameCenter;
    public GameObject mButtonGuest;

    // 중복 입력 방지
    public bool mIsActiveAction = false;

    // 팝업 관련
    public GameObject mLogInPopup;
    public GameObject mNicknamePopup;
    public InputField mInputField;
    public GameObject mIndicator;

    public Animator mSkipAnimator = null;
    private bool mIsAnimationOver = false;

    public GameObject mMainTitleBaseObject;
    public GameObject mLoadResBaseObject;
    public Slider mLoadProgressSlider;

    public Text mLoadCharNameText;
    public Text mLoadCharDescText;
    public Text mLoadTipText;

    public Image mStandingCharacterImage;
    public GameObject mHeroSmallImgContainer;

    public Image mLoginImageType;

    protected override void Init()
    {
        base.Init();
    }

    void Start()
    {
        csSingleton<csErrorHandler>.GetInstance().Init();

        mVersionText.text = "Ver." + Application.version;

        // 스크린 슬립 시간
        Screen.sleepTimeout = (-1);

        // Listener Action
        csSolrofenAccountManager.GetInstance();

        AudioController.PlayAmbienceSound("BGM_Title", 1.0f);

        // 타이틀 작업
        mMainTitleBaseObject.SetActive(false);
        mLoadResBaseObject.SetActive(true);

        RefreshLoginImage();

        LoadAndInitResource();

        // Read Ad Video
        csMovieAdController.GetInstance().IsReady();
    }

    public void RefreshLoginImage()
    {
        Dictionary<string, string> login_info = csSolrofenAccountManager.GetInstance().GetLoginInfo();
        if (login_info == null)
        {
            mLoginImageType.gameObject.SetActive(false);
            mLoginImageType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Linkage4");
        }
        else
        {
            mLoginImageType.gameObject.SetActive(true);
            string type = login_info["TYPE"];
            if (type == "guest")
            {
                mLoginImageType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Linkage4");

            }
            else
            {
                mLoginImageType.sprite = csSpriteRESManager.GetInstance().GetSprite("Ui_Icon_Linkage5");
            }
        }
    }

    public void LoadAndInitResource()
    {
        var data = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Loading_Text);
        var data2 = data[string.Format("Key_{0:00}", (UnityEngine.Random.Range(0, data.Count) + 1))];

        mLoadCharNameText.text = string.Format("{0} <color=#ffba00><size=30>{1}</size></color>", LO.String(data2["Name_kr"]), data2["Name_en"]);
        mLoadCharDescText.text = LO.String(data2["Introduce"]);

        string image_small = data2["image_small"];
        for (int i = 0; i < mHeroSmallImgContainer.transform.childCount; i++)
        {
            var child_object = mHeroSmallImgContainer.transform.GetChild(i).gameObject;
            child_object.SetActive((child_object.name == image_small) ? true : false);
        }
        mStandingCharacterImage.sprite = Resources.Load<Sprite>("Images/Standing/" + data2["image_big"]);

        var data3 = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Tip_Text);
        var data4 = data3[string.Format("Key_{0:000}", (UnityEngine.Random.Range(0, data3.Count) + 1))];

        mLoadTipText.text = string.Format("<color=#ffba00><size=30><TIP></size></color> {0}", LO.String(data4["Tip"]));

        if (csSpriteRESManager.isLoadingDefaultRes)
        {
            mLoadResBaseObject.SetActive(false);
            mMainTitleBaseObject.SetActive(true);

            RefreshLoginImage();
        }
        else
        {
            csSpriteRESManager.GetInstance().LoadDefaultResource(delegate (int _loadedCount, int _totalCount)
            {
                mLoadProgressSlider.value = (float)_loadedCount / (float)_totalCount;

                if (_loadedCount >= _totalCount)
                { 
                    mLoadResBaseObject.SetActive(false);
                    mMainTitleBaseObject.SetActive(true);

                    RefreshLoginImage();
                }
            });
        }
    }

    public void ButtonActionAnimationSkip()
    {
        if (!mIsAnimationOver)
        {
            AudioController.Play("Basic_Touch");
            mIsAnimationOver = true;
            mSkipAnimator.SetTrigger("Skip");
        }
    }

    public void ButtonActionGooglePlus()
    {
        if (mIsActiveAction)
        {
            return;
        }

        AudioController.Play("Basic_Touch");

        mIsActiveAction = true;
        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_GooglePlus);

        Invoke("TestActionRelease", 2.0f);
    }

    public void ButtonActionFacebook()
    {
        if (mIsActiveAction)
        {
            return;
        }

        mIsActiveAction = true;
        AudioController.Play("Basic_Touch");

        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_Facebook);

        Invoke("TestActionRelease", 2.0f);
    }

    public void ButtonActionGameCenter()
    {
        if (mIsActiveAction)
        {
            return;
        }

        AudioController.Play("Basic_Touch");

        mIsActiveAction = true;
        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_AppleGameCenter);

        Invoke("TestActionRelease", 2.0f);
    }

    public void ButtonActoinLoginGuest()
    {
        if (mIsActiveAction)
        {
            return;
        }

        AudioController.Play("Basic_Touch");

        mIsActiveAction = true;
        csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_Guest);

        Invoke("TestActionRelease", 2.0f);
    }

    public void TestActionRelease()
    {
        mIsActiveAction = false;
    }

    // 로그인 리스너 등록
    void OnEnable()
    {
        csSolrofenAccountManager.OnRequestUserInfo += LoginDoneListener;
        csSolrofenAccountManager.OnRequestUserInfoChage += LoginDoneListener_Change;

        csSolrofenAccountManager.OnRequestUserLoginFail += LoginFailListener;
    }

    // 로그인 리스너 해제
    void OnDisable()
    {
        csSolrofenAccountManager.OnRequestUserInfo -= LoginDoneListener;
        csSolrofenAccountManager.OnRequestUserInfoChage -= LoginDoneListener_Change;

        csSolrofenAccountManager.OnRequestUserLoginFail -= LoginFailListener;
    }

    // 로그인 성공
    public void LoginDoneListener(string _type, string _uid, string _email)
    {
        mIsActiveAction = false;

        // 로그인 기반으로 실행
        StartLoginProcess();
    }

    public void LoginDoneListener_Change(string _type, string _uid, string _email)
    {
        mIsActiveAction = false;

        StartLoginProcess();
    }

    // 로그인 실패
    public void LoginFailListener(string _type)
    {
        mIsActiveAction = false;
    }

    public void TestCouponChecker(string _couponNum)
    {
        string device_unique_key = csStringUtill.GetUniqueKeyCloud();
        string app_key = Application.identifier;
    }

    public void ButtonActionInputNickname()
    {
        AudioController.Play("Basic_Touch");

        string nickname = mInputField.text;
        if (nickname == string.Empty)
        {
            return;
        }

        if (mIndicator != null)
        {
            mIndicator.SetActive(true);
        }

        csSolrofenHttpManager.GetInstance().SetNickname(delegate (JSONObject _resultObject, csSolrofenHttpManager.ResponseStatus _status)
        {
            if (mIndicator != null)
            {
                mIndicator.SetActive(false);
            }

            if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success)
            {
                var status = _resultObject.GetField("status").str;
                var message = _resultObject.GetField("message").str;

                switch (status)
                {
                    case "1":
                        mNicknamePopup.gameObject.SetActive(false);

                        csStringUtill.SetPlayerNickName(nickname);

                        TryToStartSystem();
                        break;
                    case "-3":
                        mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1951"), 1.5f);
                        break;
                    case "-4":
                        mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1952"), 1.5f);
                        break;
                    case "-5":
                        mNicknamePopup.gameObject.SetActive(false);

                        csStringUtill.SetPlayerNickName(nickname);

                        TryToStartSystem();
                        break;
                    default:
                        break;
                }
            }
        }, nickname);
    }

    public void ButtonActionStart()
    {
        if (mIsActiveAction)
        {
            return;
        }


        mIsActiveAction = true;


        string TypeKey = string.Empty;
        string versionKey = string.Empty;

#if UNITY_IPHONE
        TypeKey = "state_i";
        versionKey = "version_i";
#endif
#if UNITY_ANDROID
        TypeKey = "state_a";
        versionKey = "version_a";
#endif

        csSolrofenHttpManager.GetInstance().ServerStateCheck(delegate (JSONObject _resultObject_Status, csSolrofenHttpManager.ResponseStatus _status1)
        {
            string state = _resultObject_Status.GetField(TypeKey).str;

            if (state == "1")
            {
                string version_string = _resultObject_Status.GetField(versionKey).str;
                int version_compare = CompareVersion(version_string, Application.version);

                if (version_compare <= 0)
                {
                    StartLoginProcess();
                }
                else
                {
                    //패치 팝업
                    mPopupController.ShowEndNoticePopup(LO.String("Key_1953"), this, "Update");
                }
            }
            else
            {
                //서버 오픈 체크
                mPopupController.ShowEndNoticePopup(LO.String("Key_1954"), this, "Quit");
            }
        });

        AudioController.Play("Basic_Touch");
    }

    private static int CompareVersion(string _a, string _b)
    {
        string[] a = _a.Split('.');
        string[] b = _b.Split('.');
        for (int i = 0; i < Math.Max(a.Length, b.Length); i++)
        {
            int x = i < a.Length ? int.Parse(a[i]) : 0;
            int y = i < b.Length ? int.Parse(b[i]) : 0;
            if (x != y)
            {
                return x.CompareTo(y);
            }
        }
        return 0;
    }

    public void StartLoginProcess()
    {
        Dictionary<string, string> last_login_info = csSolrofenAccountManager.GetInstance().GetLoginInfo();
        if (last_login_info == null)
        {
            // 처음 시작, 구글 연결 작업
            mNicknamePopup.SetActive(false);

            AudioController.Play("Basic_Touch");
            csSolrofenAccountManager.GetInstance().LoginAccount(csSolrofenAccountManager.LoginType.LoginType_GoogleGameService);
        }
        else
        {
            mLogInPopup.SetActive(false);

            string player_login_type = last_login_info["TYPE"];
            string player_login_uid = last_login_info["UID"];

            if (mIndicator != null)
            {
                mIndicator.SetActive(true);
            }

            csSolrofenHttpManager.GetInstance().CheckPlayerLogin(
                    delegate (JSONObject _result, csSolrofenHttpManager.ResponseStatus _status)
                    {
                        if (mIndicator != null)
                        {
                            mIndicator.SetActive(false);
                        }

                        var result_str = _result.GetField("status").str;
                        if (result_str == "-66")
                        {
                            string player_id = _result.GetField("result").GetField("USER_ID").str;

                            var result_jo = _result.GetField("result");

                            var block_exp_jo = result_jo.GetField("EXP");
                            if (block_exp_jo != null && block_exp_jo.IsString && block_exp_jo.str != string.Empty)
                            {
                                string block_exp = block_exp_jo.str;
                                string str = csSolrofenHttpManager.GetInstance().DecodeEncodedNonAsciiCharacters(block_exp);

                                mPopupController.mToastController.ShowDefaultMessage(str + "[" + player_id + "]", 3.0f);
                            }
                            else
                            {
                                mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1673") + "[" + player_id + "]", 3.0f);
                            }

                            mNicknamePopup.SetActive(false);

                            mIsActiveAction = false;

                            return;
                        }
                        else if (_status == csSolrofenHttpManager.ResponseStatus.ResponseStatus_Success && result_str == "1")
                        {
                            var d = _result.GetField("result").ToDictionary();

                            csSolrofenHttpManager.GetInstance().SetPlayerAccessToken(d["ACCESSTOKEN"]);
                            csSolrofenHttpManager.GetInstance().SetUId(d["USER_ID"]); // 이걸로 서버에 정보를 셋팅해줌

                            string s = d["DATA_VERSION"];

                            csDataReadWriteManager.SetCurrentUserDataVersion(s);

							if(_result.GetField("result").ToDictionary()["__NICK"] == "false")
							{
								mNicknamePopup.SetActive(true);
							}
							else
							{
								TryToStartSystem();
							}
                        }
                        else
                        {
                            mNicknamePopup.SetActive(false);

                            mIsActiveAction = false;
                        }
                    }, player_login_type, player_login_uid);
        }
    }

    public void MoveScene()
    {
        if (csTutorialManager.CheckTutorialState() == csTutorialManager.EnableTutoralState.EnableTutoralState_InGame)
        {
            var ingameInfoJO = csPlayerSecure.GetInstance().GetJsonObject("SiegeSavedData");
            if (ingameInfoJO)
            {
                // 게임 오버에 대한 처리
                if (ingameInfoJO.GetField("IsGameOver").b == false)
                {
                    SetSiegeGameOver(ingameInfoJO);
                }

                MoveScene("SceneMain");
            }
            else
            {
                StartTutorial_Siege();
            }
        }
        else
        {
            MoveScene("SceneMain");

            csEtcFuncController.ShowNaverCafe(0);

            csSolrofenInAppManager.GetInstance().ShowAdpopconNotice("notice");
        }
    }

    public void SetSiegeGameOver(JSONObject _ingameInfoJO)
    {
        csPlayerSecure.GetInstance().SetString("IsFirstGameOver", "Y");

        _ingameInfoJO.SetField("IsGameOver", true);

        // 이곳에 적용을 해줘요
        csPlayerSecure.GetInstance().SetString("IsShowRewardPopup", "Y");
        csPlayerSecure.GetInstance().SetString("IsShowHousePopup", "Y");
        if (_ingameInfoJO.GetField("SpellCardList").Count > 0)
        {
            csPlayerSecure.GetInstance().SetString("IsShowSpellCardPopup", "Y");
        }

        csPlayerSecure.GetInstance().SetJsonObject("SiegeSavedData", _ingameInfoJO);

        //연대기 보상.
        float addDeatValue = (csSingleton<csBuffManager>.GetInstance().GetBuffValue("Buff_29") + csCashItemInfoManager.GetInstance().GetItemCount("SigeAddHonor").IntValue());

        JSONObject rewardInfo = _ingameInfoJO.GetField("Reward");

        AddItemCount(csCashItemInfoManager.GetInstance().GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Gold), (int)rewardInfo.GetField("Gold").GetField("Value").n);
        AddItemCount(csCashItemInfoManager.GetInstance().GetCashStringAtType(csCashItemInfoManager.CashType.CashType_Badge),
                            Mathf.CeilToInt((int)rewardInfo.GetField("Honor").GetField("Value").n * (100.0f + addDeatValue) * 0.01f));

        foreach (var itemData in rewardInfo.GetField("Wealth").list)
        {
            AddItemCount(itemData.GetField("Key").str, (int)itemData.GetField("Count").n);
        }

        // 전투 친화도
        var houseInfo = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
        if (houseInfo && houseInfo.GetField("HeroList"))
        {
            foreach (var houseHeroInfo in houseInfo.GetField("HeroList").list)
            {
                string heroKey = houseHeroInfo.GetField("HeroKey").str;
                if (heroKey == string.Empty)
                {
                    continue;
                }

                bool isSetFriendShip = false;

                if (_ingameInfoJO.GetField("MainHero").GetField("HeroKey").str == heroKey)
                {
                    isSetFriendShip = true;
                }
                else if (_ingameInfoJO.GetField("HeroList").list.Find(_jo => _jo.GetField("HeroKey").str == heroKey))
                {
                    isSetFriendShip = true;
                }

                if (isSetFriendShip)
                {
                    string saveKey = string.Format("{0}_Friendship", heroKey);
                    int addValue = _ingameInfoJO.GetField(saveKey + "_Temp") ? (int)_ingameInfoJO.GetField(saveKey + "_Temp").n : 0;
                    if (addValue > 0)
                    {
                        csCashItemInfoManager.GetInstance().AddItemCount(saveKey, addValue);
                    }
                }
            }
        }
    }

    private void AddItemCount(string _itemKey, int _itemCount)
    {
        string[] sp_info = _itemKey.Split(new char[] { '_' });

        switch (sp_info[0])
        {
            case "Eq":
                csEquipInfoManager.AddEquipItem(_itemKey, _itemCount);
                break;
            default:
                switch (_itemKey)
                {
                    case "PLAYER_GOLD":
                        csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, _itemCount);
                        break;
                    case "PLAYER_BADGE":
                        csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Badge, _itemCount);
                        break;
                    case "PLAYER_GEM":
                        csCashItemInfoManager.GetInstance().AddItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gem, _itemCount);
                        break;
                    default:
                        csCashItemInfoManager.GetInstance().AddItemCount(_itemKey, _itemCount);
                        break;
                }
                break;
        }
    }

    public void StartTutorial_Siege()
    {
        // 초급 영웅 3명에 대한 처리
        List<string> heroList = csHeroInfoManager.GetHeroList();
        foreach (string heroKey in heroList)
        {
            if (csHeroInfoManager.GetCurrentHeroGrade(heroKey) == "C" && csHeroInfoManager.GetHeroLevel(heroKey) <= 0)
            {
                csHeroInfoManager.AcquireHero(heroKey, true, 1);
            }
        }

        if (csHeroInfoManager.GetHeroLevel("Hero_031") <= 0)
        {
            csHeroInfoManager.AcquireHero("Hero_031", true, 1);
        }
        csPlayerSecure.GetInstance().SetString("MainHero", "Hero_031");

        if (csSolrofenTimeSyncManager.GetInstance().IsContainsKey_DestTime("HeroContractRefresh") == false)
        {
            csSolrofenTimeSyncManager.GetInstance().AddTimeTableItem("HeroContractRefresh", 1800);
        }

        csPlayerSecure.GetInstance().SetString("PlayGameMode", "Tutorial_00");
        csPlayerSecure.GetInstance().SetString("CurrentField", csStageController.STAGETYPE.STAGETYPE_GRASS.ToString());

        var gameController = GameObject.Find("GameController");
        if (gameController)
        {
            var baseController = gameController.GetComponent<csGameControllerBase>();
            if (baseController)
            {
                baseController.MoveScene("Prologue");
            }
        }
    }

    private void TryToStartSystem()
    {
        csDataReadWriteManager.GetInstance().TryToStartSaveManager(delegate (csDataReadWriteManager.ResultType _loadStateResult)
        {
            if (_loadStateResult == csDataReadWriteManager.ResultType.Result_Success)
            {
                Input.multiTouchEnabled = false;

                Check_1_2_7();
                Check_1_2_9();

                csHeroInfoManager.StartInit();
                csSolrofenTimeSyncManager.GetInstance().Init();

                mNicknamePopup.SetActive(false);

                MoveScene();
            }
        });
    }

    private void Check_1_2_7()
    {
        if (csPlayerSecure.GetInstance().GetString("Check_1_2_7") == string.Empty)
        {
            csPlayerSecure.GetInstance().SetString("Check_1_2_7", "Y");
            var houseInfo = csPlayerSecure.GetInstance().GetJsonObject("houseHeroList");
            if (houseInfo)
            {
                int addCount = 16 - houseInfo.GetField("HeroList").Count;
                if (addCount > 0)
                {
                    var houseHeroList = houseInfo.GetField("HeroList");
                    for (int i = 0; i < addCount; i++)
                    {
                        var addHeroInfo = new JSONObject();
                        addHeroInfo.AddField("HeroKey", string.Empty);

                        houseHeroList.Add(addHeroInfo);
                    }

                    csPlayerSecure.GetInstance().SetJsonObject("houseHeroList", houseInfo);
                }
            }
            else
            {
                houseInfo = new JSONObject();
                var houseHeroList = new JSONObject(JSONObject.Type.ARRAY);
                for (int i = 0; i < 16; i++)
                {
                    var heroInfo = new JSONObject();
                    heroInfo.AddField("HeroKey", string.Empty);
                    houseHeroList.Add(heroInfo);
                }
                houseInfo.AddField("HeroList", houseHeroList);
            }

            csPlayerSecure.GetInstance().SetJsonObject("houseHeroList", houseInfo);
        }
    }

    private void Check_1_2_9()
    {
        if (csPlayerSecure.GetInstance().GetString("Check_1_2_9") == string.Empty)
        {
            csPlayerSecure.GetInstance().SetString("Check_1_2_9", "Y");
            csPlayerSecure.GetInstance().SetString("IsGetLegendHeroReward", string.Empty);
        }
    }

    public override void Listener(string _tag, Dictionary<string, string> _info = null)
    {
        if (_tag == "Update")
        {
            // 팝업에서 확인버튼 누르면 구글플레이 스토어로
            csAndroidPlugInManager.GetInstance().MoveOtherProcess("market://details?id=com.synorio.sasingo");
        }
        else if (_tag == "Version")
        {
            Application.Quit();
        }
        else if (_tag == "Quit" || _tag == "QuitCancel")
        {
            Application.Quit();
        }
        else if (_tag == "Skip" && !mIsAnimationOver)
        {
            mIsAnimationOver = true;
            mSkipAnimator.SetTrigger("Skip");
        }
    }
}
