/*
 * Drives the hero equipment inventory popup. It has a left panel that describes one selected item
 * and a right scroll grid of owned items that can go into the hero slot chosen in the parent
 * popup. Opening the popup or picking a slot fills mItemContainer from the inventory for that
 * slot's category, sorts it, then rebuilds the grid. Grid cells read that list by index and
 * register themselves in mItemSlotList as they are drawn. The selection is kept as a key plus an
 * index, and RefreshLeftInfo redraws the panel from the key. Equipping, unequipping and changing
 * the tab each rebuild the list, then the grid, then the left panel, in that order.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

using OneP.InfinityScrollView;
using Valvivel;

public class csPopupHero_EquipInventory : MonoBehaviour
{
	public csPopupCharacterInfo mHeroInfoPopupController;

	/// <summary>
	/// Key shown in the left panel; empty means nothing is selected. It can hold the item already
	/// in the current equip slot while mCurrentSelectItemIndex stays -1, because RefreshItemList
	/// leaves that item out of the grid list.
	/// </summary>
	private string mCurrentSelectItemKey = string.Empty;
	/// <summary>
	/// Position in mItemContainer of the selected grid cell, or -1 when the selection did not come
	/// from a cell.
	/// </summary>
	private int mCurrentSelectItemIndex = -1;

	/// <summary>
	/// 0 lists the category for equip slot 0, and 1 lists the category shared by slots 1 to 3;
	/// RefreshItemList sets it.
	/// </summary>
	private int mCurrentTabIndex = 0;
	/// <summary>
	/// Sort mode passed to SortItem; ShowPopup resets it to 0.
	/// </summary>
	private int mSortingIndex = 0;

	/// <summary>
	/// Item keys shown in the grid, in display order; the cell with index i shows element i.
	/// </summary>
	private List<string> mItemContainer = new List<string>();
	/// <summary>
	/// Cells drawn since the last rebuild. It is cleared right before each InternalReload, so
	/// lookups by key, index or toggle only see cells of the current grid.
	/// </summary>
	private List<csPopupHero_EquipInventorySlotCell> mItemSlotList = new List<csPopupHero_EquipInventorySlotCell>();
	
	/// <summary>
	/// Index into the parent's mEquipSlotButtonList of the slot being filled.
	/// </summary>
	private int mCurrentEquipSlotIndex = 0;

	/// <summary>
	/// Keys whose cells show a notice mark while this popup is open.
	/// </summary>
	private List<string> mNewEquipList = new List<string>();

#region UI Left
	[Header("-----------------------------------")]
	[Header("[UI Left]")]
	public Text mItemNameText;

	public GameObject mOnBase;

	public Image mItemIconImage;
	public Image mBgIconImage;
	public Image mIconGradeImage;

	public Slider mItemGuageBarSlider;
	public Text mItemGuageBarText;

	public Text mItemGradeText;
	public Text mItemDescText;
	public Text mEquipButtonText;
	
	public Text[] mStatNameTextArr;
	public Text[] mStatValueTextArr;

	public Text mTabNameText;
	public GameObject[] mTabBaseList_On;
	public GameObject[] mTabBaseList_Off;

	public GameObject mStatBase;
	public Text mItemStatDescText;

#endregion

#region UI Right

	[Header("[UI Right]")]
	public Dropdown mDropdowm;
	public InfinityScrollView mItemScrollView;

	public csPopupHero_EquipInventory_EquipItem mEquipPopup;
#endregion

	public int GetCurrentSelectItemIndex()
	{
		return this.mCurrentSelectItemIndex;
	}

	public int GetCurrentEquipSlotIndex()
	{
		return mCurrentEquipSlotIndex;
	}

	public List<string> GetNewEquipList()
	{
		return mNewEquipList;
	}

	/// <summary>
	/// Appends three localized options; SortItem handles sort indices 0 to 2.
	/// </summary>
	void Start()
	{
		List<string> DropdownOptions = new List<string>();
		DropdownOptions.Add(LO.String("Key_0232"));
		DropdownOptions.Add(LO.String("Key_0233"));
		DropdownOptions.Add(LO.String("Key_0234"));

		mDropdowm.AddOptions(DropdownOptions);
	}

	/// <summary>
	/// Resets sorting and loads the grid for the given slot. It then reads the stored
	/// colon-separated notice list, so "a:b" gives two marked keys, and clears that value in
	/// storage after reading it. An empty stored string adds nothing.
	/// </summary>
	public void ShowPopup(int _slotIdx)
	{
		mSortingIndex = 0;
		SetItemKey(_slotIdx);

		mNewEquipList.Clear();

		string NewEquipKeyListOrigin = csPlayerSecure.GetInstance().GetString("NoticeEquipList");
		if(NewEquipKeyListOrigin != string.Empty)
		{
			mNewEquipList.AddRange(NewEquipKeyListOrigin.Split(':'));
		}

		csPlayerSecure.GetInstance().SetString("NoticeEquipList", string.Empty);

		// Skips the main screen's notice mark refresh when no main game controller is found.
		if(csMainGameController.GetMainGameController())
		{
			csMainGameController.GetMainGameController().RefreshButtonNoticeMark("Inventory");
		}

	}

	/// <summary>
	/// With no selection this shows a toast. If the selected item is already in the slot, it
	/// unequips it. If the slot is empty, it equips at once. Otherwise it hides the hero animator
	/// object and opens mEquipPopup with the current hero, the item now in the slot and the
	/// selected item.
	/// </summary>
	public void ButtonActionEquip()
	{
		string ItemKey = this.mCurrentSelectItemKey;

		if(ItemKey == string.Empty)
		{
			mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0148"), 1.5f);

			return;
		}

		csHeroInfo_EquipItem SlotButton = mHeroInfoPopupController.mEquipSlotButtonList[mCurrentEquipSlotIndex];

		if(SlotButton.GetItemKey() != ItemKey)
		{
			if(SlotButton.GetItemKey() == string.Empty)
			{
				OnEquipItem();
			}
			else
			{
				mHeroInfoPopupController.mAnimator.gameObject.SetActive(false);
				
				mEquipPopup.ShowEquipItemPopup(mHeroInfoPopupController.GetCurrentHeroKey(), SlotButton.GetItemKey(), mCurrentSelectItemKey);
			}
		}
		else
		{
			// Unequip path: empties the hero's slot and drops the selection. It then rebuilds the
			// list, which no longer excludes that item because the slot is empty, then the grid,
			// the left panel and the hero's stats.
			csEquipInfoManager.SetEquipItemHero(string.Empty, mHeroInfoPopupController.GetCurrentHeroKey(), mCurrentEquipSlotIndex);
			this.mCurrentSelectItemKey = string.Empty;

			SlotButton.SetItemInfo(string.Empty);

			RefreshItemList(mCurrentTabIndex);
			mItemSlotList.Clear();
			// Row count rounds up for 4 cells per row: 9 items give (9-1)/4+1 = 3 rows, and 0
			// items give 1 row because -1/4 truncates to 0.
			mItemScrollView.Setup((mItemContainer.Count - 1) / 4 + 1, 5);
			mItemScrollView.InternalReload();

			RefreshLeftInfo();

			csHeroInfoManager.RefreshEquipValue(mHeroInfoPopupController.GetCurrentHeroKey());
			mHeroInfoPopupController.RefreshData_HeroInfo();
		}
	}

	/// <summary>
	/// Puts the selected item in the current slot and keeps its key selected. After the rebuild
	/// leaves it out of the grid, the left panel still shows it, with the button label used when
	/// the selection matches the slot.
	/// </summary>
	public void OnEquipItem()
	{
		string ItemKey = this.mCurrentSelectItemKey;

		csEquipInfoManager.SetEquipItemHero(ItemKey, mHeroInfoPopupController.GetCurrentHeroKey(), mCurrentEquipSlotIndex);

		// Turns off the grid cell of the item being equipped before the grid is rebuilt.
		csPopupHero_EquipInventorySlotCell InventoryItem = mItemSlotList.Find((csPopupHero_EquipInventorySlotCell _item)=>{return _item.GetItemKey() == mCurrentSelectItemKey;});

		if(InventoryItem)
		{
			InventoryItem.mToggle.isOn = false;
		}

		this.mCurrentSelectItemKey = ItemKey;

		csHeroInfo_EquipItem SlotButton = mHeroInfoPopupController.mEquipSlotButtonList[mCurrentEquipSlotIndex];
		SlotButton.SetItemInfo(ItemKey);

		RefreshItemList(mCurrentTabIndex);
		mItemSlotList.Clear();
		mItemScrollView.Setup((mItemContainer.Count - 1) / 4 + 1, 5);
		mItemScrollView.InternalReload();

		RefreshLeftInfo();

		// Hero totals are recomputed after the slot changes, then the parent popup redraws them.
		csHeroInfoManager.RefreshEquipValue(mHeroInfoPopupController.GetCurrentHeroKey());
		mHeroInfoPopupController.RefreshData_HeroInfo();
	}

	/// <summary>
	/// Like ButtonActionLevelUp, this forwards the selected key to the parent popup and shows the
	/// same toast when nothing is selected.
	/// </summary>
	public void ButtonActionReinforce()
	{
		string ItemKey = this.mCurrentSelectItemKey;

		if(ItemKey == string.Empty)
		{
			mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0148"), 1.5f);

			return;
		}

		mHeroInfoPopupController.ShowItemReinforce(mCurrentSelectItemKey);
	}

	public void ButtonActionLevelUp()
	{
		string ItemKey = this.mCurrentSelectItemKey;

		if(ItemKey == string.Empty)
		{
			mHeroInfoPopupController.mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0148"), 1.5f);

			return;
		}

		mHeroInfoPopupController.ShowItemPromotion(mCurrentSelectItemKey);
	}

	public List<csPopupHero_EquipInventorySlotCell> GetItemSlotList()
	{
		return this.mItemSlotList;
	}

	public List<string> GetItemContainer()
	{
		return this.mItemContainer;
	}

	public int GetTabIndex()
	{
		return this.mCurrentTabIndex;
	}

	/// <summary>
	/// Each cell calls this as it refreshes. Repeats are ignored, so a cell refreshed again stays
	/// listed once.
	/// </summary>
	public void AddItemSlot(csPopupHero_EquipInventorySlotCell _itemSlot)
	{
		if(mItemSlotList.Contains(_itemSlot) == false)
		{
			mItemSlotList.Add(_itemSlot);
		}
	}

	/// <summary>
	/// An out-of-range index such as -1 is still stored but leaves the key empty, which shows the
	/// empty left panel.
	/// </summary>
	public void SelectInventoryItem(int _index)
	{
		this.mCurrentSelectItemIndex = _index;

		if(_index < 0 || _index >= mItemContainer.Count)
		{
			this.mCurrentSelectItemKey = string.Empty;
		}
		else
		{
			this.mCurrentSelectItemKey = mItemContainer[_index];
		}

		RefreshLeftInfo();
	}

	/// <summary>
	/// Switches to the given equip slot. It clears any toggled cell and preselects the slot's
	/// current item with no cell index. It picks tab 0 for slot 0 and tab 1 for any other slot,
	/// then rebuilds.
	/// </summary>
	public void SetItemKey(int _slotIndex)
	{
		// Searches the cells of the previous grid, since mItemSlotList is cleared only later in
		// this method.
		csPopupHero_EquipInventorySlotCell ToggledSlot = mItemSlotList.Find((csPopupHero_EquipInventorySlotCell _item)=>{return _item.mToggle.isOn;});

		if(ToggledSlot)
		{
			ToggledSlot.mToggle.isOn = false;
		}

		mCurrentEquipSlotIndex = _slotIndex;
		
		mCurrentSelectItemKey = mHeroInfoPopupController.mEquipSlotButtonList[mCurrentEquipSlotIndex].GetItemKey();
		mCurrentSelectItemIndex = -1;

		int TabIndex = 0;
		if(mCurrentEquipSlotIndex == 0)
		{
			TabIndex = 0;
		}
		else
		{
			TabIndex = 1;
		}

		RefreshItemList(TabIndex);
		mItemSlotList.Clear();
		mItemScrollView.Setup((mItemContainer.Count - 1) / 4 + 1, 5);
		mItemScrollView.InternalReload();

		RefreshLeftInfo();
	}

	public void SetSlotEmpty()
	{
		this.mCurrentSelectItemKey = string.Empty;
		this.mCurrentSelectItemIndex = -1;

		RefreshLeftInfo();
	}

	/// <summary>
	/// Changes tab directly, drops the selection and rebuilds; the toggle search afterwards sees
	/// the cells registered during the reload.
	/// </summary>
	public void SetCategory(int _index)
	{
		this.mCurrentTabIndex = _index;

		mTabBaseList_On[0].SetActive(true);
		mTabBaseList_Off[0].SetActive(false);
		
		mTabNameText.text = LO.String(_index == 0 ? "Key_1123" : "Key_1124");
		mCurrentSelectItemKey = string.Empty;
		mCurrentSelectItemIndex = -1;

		RefreshItemList(_index);
		mItemSlotList.Clear();
		mItemScrollView.Setup((mItemContainer.Count - 1) / 4 + 1, 5);
		mItemScrollView.InternalReload();

		csPopupHero_EquipInventorySlotCell ToggledSlot = mItemSlotList.Find((csPopupHero_EquipInventorySlotCell _item)=>{return _item.mToggle.isOn;});

		if(ToggledSlot)
		{
			ToggledSlot.mToggle.isOn = false;
		}

		RefreshLeftInfo();
	}

	/// <summary>
	/// Sorting applies only on tab 0. Choosing the active mode again reverses the current order, so
	/// repeated picks flip it back and forth; a new mode sorts afresh. mItemSlotList is not cleared
	/// here, because the same cells redraw and AddItemSlot ignores repeats.
	/// </summary>
	public void OnSelectDropdown(int _index)
	{
		if(mCurrentTabIndex == 0)
		{
			if(mSortingIndex == _index)
			{
				mItemContainer.Reverse();
			}
			else
			{
				this.mSortingIndex = _index;

				SortItem(mSortingIndex);
			}

			mItemScrollView.Setup((mItemContainer.Count - 1) / 4 + 1, 5);
			mItemScrollView.InternalReload();
		}
	}

	/// <summary>
	/// Sets the tab label and index, then replaces mItemContainer with the inventory list for the
	/// tab. It removes the items this hero already wears in that tab's slots and sorts with the
	/// current mode.
	/// </summary>
	public void RefreshItemList(int _tabIndex)
	{
		mTabNameText.text = LO.String(_tabIndex == 0 ? "Key_1123" : "Key_1124");
		mCurrentTabIndex = _tabIndex;

		mItemContainer.Clear();

		switch(_tabIndex)
		{
			case 0:
				// Tab 0 passes 1 to GetEquipItemList and removes the item in slot 0; tab 1 passes
				// 2 and removes the items in slots 1 to 3.
				string EquippedItemKey = mHeroInfoPopupController.mEquipSlotButtonList[0].GetItemKey();

				mItemContainer = csInventoryManager.GetInstance().GetEquipItemList(1);
				if(mItemContainer.Contains(EquippedItemKey))
				{
					mItemContainer.Remove(EquippedItemKey);
				}

				SortItem(mSortingIndex);
				break;

			case 1:
				mItemContainer = csInventoryManager.GetInstance().GetEquipItemList(2);

				for(int i = 1; i < 4; i++)
				{
					string ItemKey = mHeroInfoPopupController.mEquipSlotButtonList[i].GetItemKey();

					if(mItemContainer.Contains(ItemKey))
					{
						mItemContainer.Remove(ItemKey);
					}
				}

				SortItem(mSortingIndex);
				break;
		}

		// In tutorial mode the key "Eq_040", when present, moves to the front. It then lands in
		// cell 0, which SettingCellInfo hands to the parent as a tutorial object.
		if(mHeroInfoPopupController.mIsTutorialMode)
		{
			if(mItemContainer.Contains("Eq_040"))
			{
				mItemContainer.Remove("Eq_040");
				mItemContainer.Insert(0, "Eq_040");
			}
		}
	}

	/// <summary>
	/// Redraws the left panel from mCurrentSelectItemKey alone; the selected index is not read.
	/// </summary>
	public void RefreshLeftInfo()
	{
		// Nothing selected: shows the default item background, the grade text for an empty grade
		// key, a description and the equip label, and hides the stats.
		if(mCurrentSelectItemKey == string.Empty)
		{
			mOnBase.SetActive(false);

			mItemNameText.gameObject.SetActive(false);

			mBgIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_ItemBg");

			
			mItemGradeText.text = string.Format("<color=#{0}>{1}</color>", csEquipInfoManager.GetGradeColor(string.Empty), LO.String("Key_0140"));
			mItemDescText.text = LO.String("Key_0137");

			mEquipButtonText.text = LO.String("Key_0138");

			
			mStatBase.SetActive(false);
			mItemDescText.gameObject.SetActive(true);
		}
		else
		{
			// The button uses one label when the selection is the item already in the current
			// slot, which ButtonActionEquip then unequips, and another label otherwise.
			if(mCurrentSelectItemKey == mHeroInfoPopupController.mEquipSlotButtonList[mCurrentEquipSlotIndex].GetItemKey())
			{
				mEquipButtonText.text = LO.String("Key_0139");
			}
			else
			{
				mEquipButtonText.text = LO.String("Key_0138");
			}

			mItemNameText.gameObject.SetActive(true);
			mOnBase.SetActive(true);

			
			mStatBase.SetActive(true);
			mItemDescText.gameObject.SetActive(false);

			// Two tables are used here. EquipTable is keyed by item key and gives the icon, name
			// and description. equipTable, further down, is keyed by GetEquipTableKey and gives
			// the description values and stat types.
			Dictionary<string, string> EquipTable = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, mCurrentSelectItemKey);

			mItemIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("iconitem.assetBundle", EquipTable["Icon"]);

			string EquipGradeKey = csEquipInfoManager.GetCurrentEquipGrade(mCurrentSelectItemKey);
			mBgIconImage.sprite = csSolrofenAssetManager.LoadResourcesSolrofen<Sprite>("commonuinew.assetBundle", "Ui_Icon_Itembg_" + EquipGradeKey);

			mItemGradeText.text = string.Format("<color=#{0}>{1}</color>", csEquipInfoManager.GetGradeColor(EquipGradeKey), csEquipInfoManager.GetGradeText(EquipGradeKey));
			mIconGradeImage.sprite = csUIResourcesUtill.Get_Hero_Grade_Icon_Sprite(EquipGradeKey);

			// The stored level minus one is shown as a +N prefix only when it is above zero:
			// stored level 3 shows "+2", and stored level 1 shows no prefix.
			int level = csEquipInfoManager.GetEquipItemLevel(mCurrentSelectItemKey).IntValue() - 1;

			if(level > 0)
			{
			mItemNameText.text = string.Format("<color=#ffba00>+{0}</color> <color=#{1}>{2}</color>", level, csEquipInfoManager.GetGradeColor(EquipGradeKey), LO.String(EquipTable["Name"]));
			}
			else
			{
			mItemNameText.text = string.Format("<color=#{0}>{1}</color>", csEquipInfoManager.GetGradeColor(EquipGradeKey), LO.String(EquipTable["Name"]));
			}

			// The gauge shows the owned count against the Need value from the reinforce row for
			// step 0. The slider is capped at full, so 7 of 5 reads "7/5" with a full bar.
			Dictionary<string, string> equipReinTable = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip_Rein, csEquipInfoManager.GetEquipReinKey(mCurrentSelectItemKey, 0));
			int needCount = csEquipInfoManager.GetEquipItemCount(mCurrentSelectItemKey).IntValue();
			int MaxitemCount = int.Parse(equipReinTable["Need"]);

			mItemGuageBarText.text = string.Format("{0}/{1}", needCount, MaxitemCount);
			mItemGuageBarSlider.value = Mathf.Min((float) needCount / (float) MaxitemCount, 1f);

			Dictionary<string, string> equipTable = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Equip, csEquipInfoManager.GetEquipTableKey(mCurrentSelectItemKey));

			string itemDespText = EquipTable["Desc"];

			// A literal "null" description clears the text. Otherwise placeholders {0} to {3} are
			// replaced by DValue1 to DValue4, so "{0}" takes DValue1.
			if(itemDespText == "null")
			{
				mItemStatDescText.text = string.Empty;
			}
			else
			{
				itemDespText = LO.String(itemDespText);

				for(int i = 0; i < 4; i++)
				{
					string itemValue = equipTable[string.Format("DValue{0}", i + 1)];

					itemDespText = itemDespText.Replace(string.Format("{{{0}}}", i), itemValue);
				}

				mItemStatDescText.text = itemDespText;
			}

			Dictionary<string, int> EquipValueList = csEquipInfoManager.GetEquipValue(mCurrentSelectItemKey);
			string[] EquipValueKeyList = new string[EquipValueList.Keys.Count];
			EquipValueList.Keys.CopyTo(EquipValueKeyList, 0);

			// Stat rows 0 to 3 follow Value1Type to Value4Type. Each code picks a label and a
			// value from GetEquipValue; the last five codes append a percent sign, and "null"
			// blanks the row.
			for(int i = 1; i <= 4; i++)
			{
				string valueType = equipTable[string.Format("Value{0}Type", i)];

				if(valueType != "null")
				{
					switch(valueType)
					{
						case "A":
							mStatNameTextArr[i - 1].text = LO.String("Key_0097");
							mStatValueTextArr[i - 1].text = EquipValueList["AtkDamage"].ToString();
							break;

						case "AS":
							mStatNameTextArr[i - 1].text = LO.String("Key_0098");
							mStatValueTextArr[i - 1].text = EquipValueList["AtkSpeed"].ToString();
							break;

						case "CP":
							mStatNameTextArr[i - 1].text = LO.String("Key_0099");
							mStatValueTextArr[i - 1].text = EquipValueList["CriticalPercent"].ToString();
							break;

						case "H":
							mStatNameTextArr[i - 1].text = LO.String("Key_0100");
							mStatValueTextArr[i - 1].text = EquipValueList["Hp"].ToString();
							break;

						case "SP":
							mStatNameTextArr[i - 1].text = LO.String("Key_0101");
							mStatValueTextArr[i - 1].text = EquipValueList["SkillActivePercentBuffValue"].ToString();
							break;

						case "D":
							mStatNameTextArr[i - 1].text = LO.String("Key_0102");
							mStatValueTextArr[i - 1].text = EquipValueList["Def"].ToString();
							break;
							
						case "CD":
							mStatNameTextArr[i - 1].text = LO.String("Key_0103");
							mStatValueTextArr[i - 1].text = EquipValueList["CriticalValue"].ToString();
							break;

						case "DH":
							mStatNameTextArr[i - 1].text = LO.String("Key_2032");
							mStatValueTextArr[i - 1].text = EquipValueList["NormalAttackBloodsuckingValue"].ToString() + "%";
							break;

						case "DD":
							mStatNameTextArr[i - 1].text = LO.String("Key_2033");
							mStatValueTextArr[i - 1].text = EquipValueList["ReduceValue"].ToString() + "%";
							break;

						case "AA":
							mStatNameTextArr[i - 1].text = LO.String("Key_2034");
							mStatValueTextArr[i - 1].text = EquipValueList["DamageMulAddValue_AD"].ToString() + "%";
							break;

						case "MA":
							mStatNameTextArr[i - 1].text = LO.String("Key_2035");
							mStatValueTextArr[i - 1].text = EquipValueList["DamageMulAddValue_AP"].ToString() + "%";
							break;

						case "HH":
							mStatNameTextArr[i - 1].text = LO.String("Key_2036");
							mStatValueTextArr[i - 1].text = EquipValueList["MulBuffValue_Hp"].ToString() + "%";
							break;
					}
				}
				else
				{
					mStatNameTextArr[i - 1].text	=	string.Empty;
					mStatValueTextArr[i - 1].text	=	string.Empty;
				}
			}

		}
	}
	/// <summary>
	/// Redraws only the drawn cell for the selected index, and does nothing when the index is -1 or
	/// that cell is not in mItemSlotList.
	/// </summary>
	public void RefreshCurrentItemSlot()
	{
		if(mCurrentSelectItemIndex >= 0)
		{
			csPopupHero_EquipInventorySlotCell CurrentSlot = mItemSlotList.Find((csPopupHero_EquipInventorySlotCell _item)=>{return _item.GetIndex() == mCurrentSelectItemIndex;});

			if(CurrentSlot)
			{
				CurrentSlot.RefreshState();
			}
		}
	}

	/// <summary>
	/// Higher grade and higher level come first because the comparers compare B to A. Names compare
	/// A to B, so they run ascending. An index outside 0 to 2 leaves the order unchanged.
	/// </summary>
	public void SortItem(int _sortingIndex)
	{
		switch(_sortingIndex)
		{
			// 등급 → 강화도 → 이름
			case 0:
				mItemContainer.Sort((string _a, string _b)=>
				{
					string GradeKeyA = csEquipInfoManager.GetCurrentEquipGrade(_a);
					string GradeKeyB = csEquipInfoManager.GetCurrentEquipGrade(_b);

					int GradeA = csEquipInfoManager.GetGradeNumber(GradeKeyA);
					int GradeB = csEquipInfoManager.GetGradeNumber(GradeKeyB);

					if(GradeA == GradeB)
					{
						int LevelA = csEquipInfoManager.GetEquipItemLevel(_a).IntValue();
						int LevelB = csEquipInfoManager.GetEquipItemLevel(_b).IntValue();

						if(LevelA == LevelB)
						{
							string ItemNameA = LO.String(csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _a)["Name"]);
							string ItemNameB = LO.String(csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _b)["Name"]);

							return ItemNameA.CompareTo(ItemNameB);
						}

						return LevelB.CompareTo(LevelA);
					}
					// Example: grades 3 for A and 5 for B give 5.CompareTo(3) > 0, so the grade 5
					// item sorts first.
					return GradeB.CompareTo(GradeA);
				});
				break;

			// 강화도 → 등급 → 이름
			case 1:
				mItemContainer.Sort((string _a, string _b)=>
				{
					int LevelA = csEquipInfoManager.GetEquipItemLevel(_a).IntValue();
					int LevelB = csEquipInfoManager.GetEquipItemLevel(_b).IntValue();

					if(LevelA == LevelB)
					{
						string GradeKeyA = csEquipInfoManager.GetCurrentEquipGrade(_a);
						string GradeKeyB = csEquipInfoManager.GetCurrentEquipGrade(_b);

						int GradeA = csEquipInfoManager.GetGradeNumber(GradeKeyA);
						int GradeB = csEquipInfoManager.GetGradeNumber(GradeKeyB);

						if(GradeA == GradeB)
						{
							string ItemNameA = LO.String(csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _a)["Name"]);
							string ItemNameB = LO.String(csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _b)["Name"]);

							return ItemNameA.CompareTo(ItemNameB);
						}

						return GradeB.CompareTo(GradeA);
					}
					return LevelB.CompareTo(LevelA);
				});
				break;

			// 이름
			case 2:
				mItemContainer.Sort((string _a, string _b)=>
				{
					string ItemNameA = LO.String(csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _a)["Name"]);
					string ItemNameB = LO.String(csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Initializing_Equip, _b)["Name"]);

					return ItemNameA.CompareTo(ItemNameB);
				});
				break;
		}
	}
}
