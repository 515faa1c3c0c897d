/*
 * Drives the hero info window for one hero at a time, taken from the list it was opened with.
 * ShowPopup points every child panel back at this popup, hides the sub panels and loads the hero,
 * and RefreshData then redraws the name, level and equip slots. Reinforce, promotion and the
 * upgrade result change saved data first and then call RefreshData, so the open panels show the
 * new values. Sub panels hide mAnimator's object while they show and bring it back on close, and
 * ButtonActionEscape closes them one at a time before the popup itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Hero info window (Prefabs/popup/PopupCharacterInfo): the hero's stats, skills and avatars
/// (csHeroInfo_Right), four equip slots (csHeroInfo_EquipItem) with the equip inventory, the skill
/// panel, item reinforce (Equip_Rein) / promotion (Equip_Advan), avatar panels and the upgrade
/// result panel. mAnimator's object is the main panel that the sub panels hide while they show.
/// </summary>
public class csPopupCharacterInfo : csPopup
{
	public Animator mAnimator;
	public csHeroInfo_Right mRightInfo;
	public List<csHeroInfo_EquipItem> mEquipSlotButtonList = new List<csHeroInfo_EquipItem>();
	public csPopupHero_EquipInventory mHeroItemInventoryController;
	public csHeroInfo_SkillPopup mSkillPopup;
	public csPopupHouse_CheckPopup mBuySlotCheckPopup;
	public GameObject mheroReinforceController;
	public Text mHeroNameText;
	public Text mHeroLevelText;

	[Header("Avatar")]
	public GameObject mAvatarPopupBase;
	public Text mAvatarNameText;
	public Text mAvatarDescText;

	[Header("Upgrade result")]
	public GameObject mUpgradeResultBase;
	public Text mUpgradeResultText;

	[HideInInspector] public bool mIsTutorialMode = false;
	[HideInInspector] public GameObject mTutorialObject3;

	private string mHeroKey = string.Empty;
	private List<string> mHeroList = new List<string>();
	/// <summary>
	/// The panel hidden by ShowHeroUpgradeResultPopup, reactivated when the result closes.
	/// </summary>
	private GameObject mUpgradeResultHiddenObject;

	public string GetCurrentHeroKey()
	{
		return mHeroKey;
	}

	public void ShowPopup(string _heroKey, List<string> _heroList, bool _isTutorialMode)
	{
		mHeroKey = _heroKey;
		// A copy is kept, so later changes to the caller's list don't alter browsing.
		mHeroList = _heroList != null ? new List<string>(_heroList) : new List<string>();
		mIsTutorialMode = _isTutorialMode;

		// Back references are set on each open, so the child panels report to this instance.
		mRightInfo.mHeroInfoPopup = this;
		mRightInfo.mAvatarBaseController.mPopupController = this;
		mSkillPopup.mHeroInfoPopupController = this;
		mHeroItemInventoryController.mHeroInfoPopupController = this;
		for (int i = 0; i < mEquipSlotButtonList.Count; ++i)
		{
			mEquipSlotButtonList[i].mHeroInfoPopupController = this;
			// Slot index follows list order, matching the index into the equipped list in
			// RefreshData.
			mEquipSlotButtonList[i].mSlotIndex = i;
		}

		mSkillPopup.gameObject.SetActive(false);
		mBuySlotCheckPopup.gameObject.SetActive(false);
		mHeroItemInventoryController.gameObject.SetActive(false);
		mAvatarPopupBase.SetActive(false);
		mUpgradeResultBase.SetActive(false);
		mheroReinforceController.SetActive(false);
		mAnimator.gameObject.SetActive(true);

		// The true flag is passed only on a hero change; RefreshData then calls SettingKey again
		// without it.
		mRightInfo.SettingKey(mHeroKey, true);
		RefreshData();
	}

	public void RefreshData()
	{
		RefreshData_HeroInfo();
		List<string> equipped = csEquipInfoManager.GetEquippedOnHero(mHeroKey);
		for (int i = 0; i < mEquipSlotButtonList.Count; ++i)
		{
			// Slot i shows the i-th equipped item, or an empty key when fewer are equipped; with 2
			// items and 4 slots, slots 2 and 3 get empty keys.
			mEquipSlotButtonList[i].SetItemInfo(i < equipped.Count ? equipped[i] : string.Empty);
		}
	}

	public void RefreshData_HeroInfo()
	{
		Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
		// Without a table row, the raw hero key is shown as the name.
		mHeroNameText.text = heroInfo != null ? LO.String(heroInfo["Name"]) : mHeroKey;
		mHeroLevelText.text = "LV " + csHeroInfoManager.GetHeroLevel(mHeroKey).ToString();
		mRightInfo.SettingKey(mHeroKey);
	}

	/// <summary>
	/// Browses the hero list the popup was opened with.
	/// </summary>
	public void ButtonActionNextHero(int _step)
	{
		int index = mHeroList.IndexOf(mHeroKey);
		// Browsing needs the current hero in the list and at least two heroes.
		if (index < 0 || mHeroList.Count < 2)
		{
			return;
		}
		// Wraps around both ends: with 4 heroes at index 0 and a step of -1, (0 - 1 + 4) % 4 = 3,
		// the last hero.
		mHeroKey = mHeroList[(index + _step + mHeroList.Count) % mHeroList.Count];
		mRightInfo.SettingKey(mHeroKey, true);
		RefreshData();
	}

	public void ShowEquipInventory(int _slotIndex)
	{
		mHeroItemInventoryController.gameObject.SetActive(true);
		mHeroItemInventoryController.ShowPopup(_slotIndex);
	}

	/// <summary>
	/// Opens the skill panel for the hero's skill slot (Sk1..Sk5) that holds _skillKey.
	/// </summary>
	public void ShowSkillInfo(string _skillKey, int _level)
	{
		Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, mHeroKey);
		int slot = 0;
		for (int i = 0; i < 5; ++i)
		{
			// The first of Sk1..Sk5 equal to _skillKey gives the slot, numbered from 1.
			if (heroInfo["Sk" + (i + 1)] == _skillKey)
			{
				slot = i + 1;
				break;
			}
		}
		// An unknown skill leaves the main panel shown and opens nothing.
		if (slot == 0)
		{
			return;
		}
		mAnimator.gameObject.SetActive(false);
		mSkillPopup.ShowPopup(mHeroKey, _skillKey, slot);
	}

	/// <summary>
	/// Uses spare copies of the item (Equip_Rein "&lt;grade&gt;_&lt;level&gt;".Need) to raise its level by one.
	/// </summary>
	public void ShowItemReinforce(string _itemKey)
	{
		Dictionary<string, string> rein = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip_Rein, csEquipInfoManager.GetEquipReinKey(_itemKey, 0));
		if (rein == null)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1340"), 1.5f);
			return;
		}
		int need = int.Parse(rein["Need"]);
		// Too few spare copies shows a toast and changes nothing.
		if (csEquipInfoManager.GetEquipItemCount(_itemKey).IntValue() < need)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1859"), 1.5f);
			return;
		}
		// Copies are taken before the level is raised, then stats and panels are redrawn.
		csEquipInfoManager.SubEquipItem(_itemKey, need);
		csEquipInfoManager.AddEquipItemLevel(_itemKey, 1);
		RefreshEquippedItem(_itemKey);
	}

	/// <summary>
	/// Raises the item one grade for Equip_Advan[grade].Need spare copies and .Gold.
	/// </summary>
	public void ShowItemPromotion(string _itemKey)
	{
		string grade = csEquipInfoManager.GetCurrentEquipGrade(_itemKey);
		Dictionary<string, string> advan = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip_Advan, grade);
		// Promotion stops when the grade has no table row or no next grade.
		if (advan == null || csEquipInfoManager.GetNextGrade(_itemKey, grade) == string.Empty)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1340"), 1.5f);
			return;
		}
		int need = int.Parse(advan["Need"]);
		int gold = int.Parse(advan["Gold"]);
		if (csEquipInfoManager.GetEquipItemCount(_itemKey).IntValue() < need)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_1859"), 1.5f);
			return;
		}
		// Every check passes before anything is charged; gold, copies and grade then change in
		// that order.
		if (csCashItemInfoManager.GetInstance().GetItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold) < gold)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0037"), 1.5f);
			return;
		}
		csCashItemInfoManager.GetInstance().SubItemCount_Cash(csCashItemInfoManager.CashType.CashType_Gold, gold);
		csEquipInfoManager.SubEquipItem(_itemKey, need);
		csEquipInfoManager.AddEquipGrade(_itemKey);
		RefreshEquippedItem(_itemKey);
	}

	private void RefreshEquippedItem(string _itemKey)
	{
		string hero = csEquipInfoManager.GetEquippedHero(_itemKey);
		// Hero stats are recalculated only when the item is equipped on someone.
		if (hero != string.Empty)
		{
			csHeroInfoManager.RefreshEquipValue(hero);
		}
		mHeroItemInventoryController.RefreshLeftInfo();
		RefreshData();
	}

	public void ShowAvatarPopup(string _avatarKey)
	{
		ShowAvatarInfo(_avatarKey, false);
	}

	public void ShowAvatarShowPopup(string _avatarKey)
	{
		ShowAvatarInfo(_avatarKey, true);
	}

	private void ShowAvatarInfo(string _avatarKey, bool _isOwnedView)
	{
		Dictionary<string, string> avatar = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Avatar, _avatarKey);
		if (avatar == null)
		{
			return;
		}
		mAnimator.gameObject.SetActive(false);
		mAvatarPopupBase.SetActive(true);
		mAvatarNameText.text = LO.String(avatar["Name"]);
		// The suffix is added when the saved string under the avatar key isn't "Y".
		string owned = csPlayerSecure.GetInstance().GetString(_avatarKey) == "Y" ? string.Empty : " (" + LO.String("Key_0189") + ")";
		// The suffix is shown only in the non-owned view.
		mAvatarDescText.text = avatar["Equip_Type"] + (_isOwnedView ? string.Empty : owned);
	}

	public void ButtonActionCloseAvatarPopup()
	{
		mAvatarPopupBase.SetActive(false);
		mAnimator.gameObject.SetActive(true);
	}

	/// <summary>
	/// Shows the result of a hero upgrade (_type: "Reinforce", ...) over the hidden _hideObject.
	/// </summary>
	public void ShowHeroUpgradeResultPopup(string _heroKey, string _type, bool _isSuccess, GameObject _hideObject)
	{
		mUpgradeResultHiddenObject = _hideObject;
		if (_hideObject != null)
		{
			_hideObject.SetActive(false);
		}
		Dictionary<string, string> heroInfo = csSingleton<csGameInfoManager>.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Hero, _heroKey);
		mUpgradeResultBase.SetActive(true);
		// A row-less hero shows its key, e.g. "Name Reinforce OK" or "key Reinforce FAIL".
		mUpgradeResultText.text = string.Format("{0} {1} {2}", heroInfo != null ? LO.String(heroInfo["Name"]) : _heroKey, _type, _isSuccess ? "OK" : "FAIL");
		csHeroInfoManager.RefreshEquipValue(_heroKey);
		// Hero stats are recalculated and the popup redrawn while the result is showing.
		RefreshData();
	}

	public void ButtonActionCloseUpgradeResult()
	{
		mUpgradeResultBase.SetActive(false);
		if (mUpgradeResultHiddenObject != null)
		{
			mUpgradeResultHiddenObject.SetActive(true);
		}
		mUpgradeResultHiddenObject = null;
	}

	public override void ButtonActionEscape()
	{
		// Escape closes the topmost panel first: upgrade result, buy-slot check, skill, avatar,
		// inventory, and only then the popup.
		if (mUpgradeResultBase.activeSelf) ButtonActionCloseUpgradeResult();
		else if (mBuySlotCheckPopup.gameObject.activeSelf) mBuySlotCheckPopup.ButtonActionCancel();
		else if (mSkillPopup.gameObject.activeSelf) mSkillPopup.ButtonActionClose();
		else if (mAvatarPopupBase.activeSelf) ButtonActionCloseAvatarPopup();
		else if (mHeroItemInventoryController.gameObject.activeSelf) mHeroItemInventoryController.gameObject.SetActive(false);
		else CloseObject();
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}
}
