/*
 * Loads the hero list, picks a selected hero, then sizes the infinity scroll view to rows of cards
 * and fills the right-hand panels for the selection. Rows and cells get a link back to this popup,
 * both on the scroll view's item prefab and on rows already created. RefreshHeroInfo redraws the
 * panels and every active card whenever a hero is selected.
 */
using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;

/// <summary>
/// Hero book (Prefabs/popup/PopupHeroBook): every hero of the Hero table in csPopupHeroBook_Row rows
/// of csPopupHeroBook_Cell cards; the selected hero's stats, skills and story on the right, and the
/// skill panel over mPopupBase.
/// </summary>
public class csPopupHeroBook : csPopup
{
	public GameObject mPopupBase;
	public InfinityScrollView mInfinityScrollView;
	public csPopupHeroBook_CharacterInfo mCharacterInfo;
	public csPopupHeroBook_SkillTab mSkillTab;
	public csPopupHeroBook_StoryTab mStoryTab;
	public csHeroInfo_SkillInfo mSkillInfo;

	[HideInInspector] public List<string> mAllHeroList = new List<string>();
	private string mSelectHeroKey = string.Empty;

	public string GetSelectHeroKey()
	{
		return mSelectHeroKey;
	}

	public void ShowPopup(string _heroKey)
	{
		mAllHeroList = csHeroInfoManager.GetHeroList(false);
		mSkillInfo.gameObject.SetActive(false);
		mPopupBase.SetActive(true);
		foreach (csPopupHeroBook_SkillTabItem item in mSkillTab.mItemList)
		{
			item.mHeroBookPopupController = this;
		}

		// An unknown key falls back to the first hero; an empty list leaves the selection empty
		// and the panels unfilled.
		mSelectHeroKey = mAllHeroList.Contains(_heroKey) ? _heroKey : (mAllHeroList.Count > 0 ? mAllHeroList[0] : string.Empty);
		RefreshList();
		if (mSelectHeroKey != string.Empty)
		{
			RefreshHeroInfo(mSelectHeroKey);
		}
	}

	private void RefreshList()
	{
		// The item prefab is patched as well, so rows the scroll view creates later already point
		// back here.
		csPopupHeroBook_Row template = mInfinityScrollView.itemPrefab != null ? mInfinityScrollView.itemPrefab.GetComponent<csPopupHeroBook_Row>() : null;
		int cellCount = 1;
		if (template != null)
		{
			SetRow(template);
			// Max keeps the divisor at least 1 when the template is missing or has no cells.
			cellCount = Mathf.Max(1, template.mItemContainer.Count);
		}
		foreach (csPopupHeroBook_Row row in mInfinityScrollView.GetComponentsInChildren<csPopupHeroBook_Row>(true))
		{
			SetRow(row);
		}
		// The row count rounds up: 23 heroes at 4 cells a row gives (23+3)/4 = 6 rows.
		mInfinityScrollView.Setup((mAllHeroList.Count + cellCount - 1) / cellCount, -1);
		mInfinityScrollView.InternalReload();
	}

	private void SetRow(csPopupHeroBook_Row _row)
	{
		_row.mPopupController = this;
		foreach (csPopupHeroBook_Cell cell in _row.mItemContainer)
		{
			cell.mPopupController = this;
		}
	}

	public void RefreshHeroInfo(string _heroKey)
	{
		mSelectHeroKey = _heroKey;
		mCharacterInfo.RefreshInfoData(_heroKey);
		mSkillTab.SetSkillInfo(_heroKey);
		mStoryTab.SetStoryInfo(_heroKey);
		// Without includeInactive only active cells are redrawn, and cells with an empty key are
		// skipped.
		foreach (csPopupHeroBook_Cell cell in mInfinityScrollView.GetComponentsInChildren<csPopupHeroBook_Cell>())
		{
			if (cell.mHeroKey != string.Empty)
			{
				cell.RefreshUI();
			}
		}
	}

	public void ShowSkillInfo(string _skillKey)
	{
		mSkillInfo.ShowSkillInfo(_skillKey, 1, mPopupBase);
	}

	public override void ButtonActionEscape()
	{
		// Escape closes the skill panel first, and closes the popup only on the next press.
		if (mSkillInfo.gameObject.activeSelf)
		{
			mSkillInfo.ButtonActionClose();
		}
		else
		{
			CloseObject();
		}
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}
}
