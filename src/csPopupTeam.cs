/*
 * Team-setup popup that shows the heroes in the team being edited and a scrolling list of owned
 * heroes to pick from. ShowPopup gets the current team index from csHeroInfoManager. It resets the
 * sort choice and the usable-only toggle, rebuilds the owned list through SortingHeros, and then
 * calls RefreshData to repaint the middle slots and the team label. The previous and next buttons
 * move the index within 0..2, write it back to csHeroInfoManager and repaint. The bottom selection
 * window is drawn by a csPopupSelectTeam component on the same object.
 */
using System.Collections.Generic;
using UnityEngine;

using System;
using Tabomsoft.JSON;
using UnityEngine.UI;
using OneP.InfinityScrollView;

public class csPopupTeam : csPopup
{
	//---------------------------------------------------------------------------------------ㅁ
	[Header("▶ UI ")]
	public InfinityScrollView mScrollView; //하단 용병 선택 스크롤 뷰
	public Text mCurrentTeamText; //몇팀?
	public Button mPrevTeamButton; //이전 팀 버튼
	public Button mNextTeamButton; //다음 팀 버튼
	public Dropdown mSortingDropdown; //정렬 드롭다운
	public GameObject mBottomContentContainer; //하단 전체 컨텐츠 컨테이너
	//---------------------------------------------------------------------------------------ㅁ
	public bool mIsInitedData;
	public bool mIsUsableHeroOnly;
	public Toggle mShowOnlyUsableHeroToggle; //보유 캐릭터만 보기 토글
	//---------------------------------------------------------------------------------------ㅁ
	//선택된 캐릭터 컨테이너
	[Header("▶ ETC ")]
	public List<csPopupTeam_Mid_Cell> mSelectedHeroContainer = new List<csPopupTeam_Mid_Cell>(); //중단 슬롯들
	/// <summary>
	/// Owned hero keys without the "Ex" grade, sorted by the current sort index; replaced on every
	/// SortingHeros call.
	/// </summary>
	public List<string> mHaveHeroContainer = new List<string>();
	public GameObject mSelectHeroWindow;
	//---------------------------------------------------------------------------------------ㅁ
	int mCurrentTeamIndex; //현재 설정중인 팀(0,1,2)
	int mSortIndex;
	//---------------------------------------------------------------------------------------ㅁ
	void Start()
	{
		//드롭다운 연동
		List<string> optionList = new List<string>();
		optionList.Add(LO.String("Key_0140"));
		optionList.Add(LO.String("Key_0977"));
		optionList.Add(LO.String("Key_0976"));
		optionList.Add(LO.String("Key_0978"));

		// The order of the options gives dropdown indices 0..3; ShowPopup resets the dropdown to
		// index 0.
		mSortingDropdown.AddOptions(optionList);
	}

	public override void ShowPopup(csPopupController _popupController, csEventReceiver _listener = null, string _tag = "")
	{
		base.ShowPopup(_popupController, _listener, _tag);

		mSelectHeroWindow.SetActive(false); //소환 캐릭터 선택창 OFF
		mCurrentTeamIndex = csHeroInfoManager.GetCurrentUsingTeamIndex(); //현재 설정된 팀의 인덱스번호를 받아옴.
		mSortingDropdown.value = 0;
		// Called directly so the list is rebuilt even when the dropdown was already 0 and setting
		// the value raised no change event.
		SortingHeros(0);
		mShowOnlyUsableHeroToggle.isOn = mIsUsableHeroOnly = false;

		RefreshData();
	}

	public int GetCurrentTeamIndex()
	{
		return mCurrentTeamIndex;
	}

	public void ButtonActionSetting()
	{
		mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0182"), 1.5f);
	}

	public void SortingHeros(int _idx)
	{
		mSortIndex = _idx;
		mHaveHeroContainer.Clear();

		//보유 중인 캐릭터 리스트
		mHaveHeroContainer = csHeroInfoManager.GetHeroList(true);

		// i advances only when nothing was removed, because Remove shifts later items down; for
		// [A(Ex), B], A is removed at i=0 and B, now at index 0, is checked next.
		for (int i = 0; i < mHaveHeroContainer.Count; )
		{
			string name = mHaveHeroContainer[i];
			if (csHeroInfoManager.GetCurrentHeroGrade(name) == "Ex")
			{
				mHaveHeroContainer.Remove(name);
			}
			else
			{
				++i;
			}
		}

		csStaticValue.SortHeroList(ref mHaveHeroContainer, _idx);

		// Row count is the ceiling of count/5: 12 heroes give 11/5+1 = 3 rows, 10 give 2, and 0
		// give (-1)/5+1 = 1 row, since integer division truncates toward zero.
		mScrollView.Setup((mHaveHeroContainer.Count - 1) / 5 + 1, -1);
		mScrollView.InternalReload();
	}

	//UI 갱신
	public void RefreshData()
	{
		RefreshMidState();

		// The label is 1-based, so index 0 shows 1 followed by the localized suffix.
		mCurrentTeamText.text = (mCurrentTeamIndex + 1) + LO.String("Key_0113"); //중앙 팀 번호 텍스트 갱신

		mPrevTeamButton.gameObject.SetActive(mCurrentTeamIndex > 0); //맨 앞의 팀일 때는 비활성화 처리
	}

	//중간 부분 갱신
	public void RefreshMidState()
	{
		Dictionary<string, Dictionary<string, string>> heroDataContainer = csSingleton<csGameInfoManager>.GetInstance().GetTableDataContainer(csGameInfoManager.TABLEKEY.TABLEKEY_Hero);
		List<string> teamKeyList = csHeroInfoManager.GetTeamHeroKeyList(string.Empty);
		// Sorted with mode 4 regardless of the dropdown choice, so the slot order does not follow
		// the bottom list's sorting.
		csStaticValue.SortHeroList(ref teamKeyList, 4);

		// Slot i shows team hero i, and slots past the team size get an empty name and null data.
		// Every team key must exist in the Hero table, because the indexer lookup throws for a
		// missing key.
		for (int i = 0; i < mSelectedHeroContainer.Count; ++i)
		{
			csPopupTeam_Mid_Cell targetMidCell = mSelectedHeroContainer[i];

			//선택된 용병이 있으면.
			if (teamKeyList.Count > i)
			{
				targetMidCell.gameObject.SetActive(true);
				string heroName = teamKeyList[i];
				targetMidCell.SettingData(heroName, heroDataContainer[heroName]);
			}
			//선택된 용병이 없다면.
			else
			{
				targetMidCell.SettingData(string.Empty, null);
			}
		}
	}

	//하단 갱신
	public void RefreshBottomState()
	{
		// GetComponent finds the csPopupSelectTeam on this same GameObject; the bottom list is
		// drawn there, not in this class.
		GetComponent<csPopupSelectTeam>().ShowPopup();
	}

	//--------------------------------------------------------------------------------------------------------------------------------
	//                                                  ▶ 버튼 이벤트
	//--------------------------------------------------------------------------------------------------------------------------------

	//이전 팀 버튼
	public void ButtonActionPrevTeam()
	{
		if (mCurrentTeamIndex <= 0)
		{
			return;
		}

		--mCurrentTeamIndex;

		// The index is stored in the manager before RefreshData, so both sides agree on the
		// current team when the view repaints.
		csHeroInfoManager.SetCurrentUsingTeamIndex(mCurrentTeamIndex);
		RefreshData();
	}

	//다음 팀 버튼
	public void ButtonActionNextTeam()
	{
		if (mCurrentTeamIndex >= 2)
		{
			return;
		}

		++mCurrentTeamIndex;

		csHeroInfoManager.SetCurrentUsingTeamIndex(mCurrentTeamIndex);
		RefreshData();
	}

	//보유한 용병만 보기 버튼 (false = 전체보기, true = 해금유닛만 보기)
	public void ButtonActionShowOnlyUsableHero(bool _isTrue)
	{
		// The flag is set before both refreshes so they see the new filter state.
		mIsUsableHeroOnly = _isTrue;
		RefreshData();
		RefreshBottomState();
	}

	public void ShowBottomPopup()
	{
		// The window is activated before RefreshBottomState fills it.
		mSelectHeroWindow.SetActive(true);
		RefreshBottomState();
	}

	public override void CloseObject()
	{
		base.CloseObject();
	}
}
