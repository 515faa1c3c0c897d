/*
 * ShowPopup keeps the valid heroes, points the scroll rows at this popup and sizes the scroll
 * view. Rows register their buttons through AddButton and report taps to Listener, which keeps at
 * most two picks and redraws every button. ButtonActionCompose checks that the picks share a
 * composable grade, swaps them for a random hero of the next grade in csCharacterSelectController
 * and opens the hero gain popup.
 */
using System.Collections.Generic;
using UnityEngine;
using OneP.InfinityScrollView;
using Valvivel.JSON;

/// <summary>
/// Battle reward "hero compose" (Prefabs/popup/PopupHeroCompose): the battle's heroes in
/// csPopupIngameHeroButton_Row rows; two heroes of one grade picked and composed leave the battle
/// and one random hero of the next grade (C, R, E, U) joins it.
/// </summary>
public class csPopupComposeHero_Select : csPopup
{
	public InfinityScrollView mInfinityScrollView;

	private JSONObject mHeroList = new JSONObject(JSONObject.Type.ARRAY);
	private List<csPopupIngameHeroButton> mButtonList = new List<csPopupIngameHeroButton>();
	private List<string> mSelectList = new List<string>();

	/// <summary>
	/// U is last, so U heroes have no next grade and can't be composed.
	/// </summary>
	private static readonly string[] GRADE_ORDER = new string[] { "C", "R", "E", "U" };

	public void ShowPopup(JSONObject _heroList)
	{
		mHeroList = new JSONObject(JSONObject.Type.ARRAY);
		if (_heroList != null && _heroList.list != null)
		{
			foreach (JSONObject hero in _heroList.list)
			{
				// Entries with no or empty HeroKey are dropped, so every listed hero has a key.
				if (hero != null && hero.GetField("HeroKey") != null && hero.GetField("HeroKey").str != string.Empty)
				{
					mHeroList.Add(hero);
				}
			}
		}
		mSelectList.Clear();
		mButtonList.Clear();

		// Both the prefab and existing rows get the back reference, so rows made later and rows
		// reused report here.
		csPopupIngameHeroButton_Row template = mInfinityScrollView.itemPrefab != null ? mInfinityScrollView.itemPrefab.GetComponent<csPopupIngameHeroButton_Row>() : null;
		if (template != null)
		{
			template.mSelectComposeHeroController = this;
		}
		foreach (csPopupIngameHeroButton_Row row in mInfinityScrollView.GetComponentsInChildren<csPopupIngameHeroButton_Row>(true))
		{
			row.mSelectComposeHeroController = this;
		}
		// Six heroes to a row, rounded up: 13 heroes give (13 + 5) / 6 = 3 rows.
		mInfinityScrollView.Setup((mHeroList.Count + 5) / 6, -1);
		mInfinityScrollView.InternalReload();
	}

	public JSONObject GetUnlockedHeroList()
	{
		return mHeroList;
	}

	public void AddButton(csPopupIngameHeroButton _button)
	{
		if (!mButtonList.Contains(_button))
		{
			mButtonList.Add(_button);
		}
	}

	public override void Listener(string _tag, string _value)
	{
		if (_tag != "Select")
		{
			return;
		}
		// A tap toggles a pick; a third pick is ignored while two are held.
		if (mSelectList.Contains(_value))
		{
			mSelectList.Remove(_value);
		}
		else if (mSelectList.Count < 2)
		{
			mSelectList.Add(_value);
		}
		foreach (csPopupIngameHeroButton button in mButtonList)
		{
			// State 1 marks a picked hero, 0 an unpicked one.
			button.RefreshButtonState(mSelectList.Contains(button.GetHeroKey()) ? 1 : 0);
		}
	}

	public void ButtonActionCompose()
	{
		if (mSelectList.Count < 2)
		{
			return;
		}
		string grade = csHeroInfoManager.GetCurrentHeroGrade(mSelectList[0]);
		int gradeIndex = System.Array.IndexOf(GRADE_ORDER, grade);
		// Both picks must share one grade below U; two E heroes draw from the U heroes.
		if (grade != csHeroInfoManager.GetCurrentHeroGrade(mSelectList[1]) || gradeIndex < 0 || gradeIndex + 1 >= GRADE_ORDER.Length)
		{
			mPopupController.mToastController.ShowDefaultMessage(LO.String("Key_0182"), 1.5f);
			return;
		}

		List<string> candidates = new List<string>();
		foreach (string heroKey in csHeroInfoManager.GetHeroList(false))
		{
			if (csHeroInfoManager.GetCurrentHeroGrade(heroKey) == GRADE_ORDER[gradeIndex + 1])
			{
				candidates.Add(heroKey);
			}
		}
		// With no candidate of the next grade, nothing changes and the picks stay.
		if (candidates.Count == 0)
		{
			return;
		}

		csCharacterSelectController selectController = csPlayGameController.GetInstance().mCharacterSelectController;
		selectController.RemoveHero(mSelectList[0]);
		selectController.RemoveHero(mSelectList[1]);
		string newHero = candidates[Random.Range(0, candidates.Count)];
		// Both picks leave before the new hero joins; the returned value chooses the gain popup
		// type.
		int result = selectController.AddHero(newHero, 1);

		CloseObject();
		// -1 shows Change, 1 shows Add, and any other value shows LevelUp_Overlap with that value
		// passed as the level.
		if (result == -1)
			mPopupController.ShowPopupHeroGain(newHero, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_Change, csHeroInfoManager.GetHeroLevel(newHero).IntValue());
		else if (result == 1)
			mPopupController.ShowPopupHeroGain(newHero, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_Add, csHeroInfoManager.GetHeroLevel(newHero).IntValue());
		else
			mPopupController.ShowPopupHeroGain(newHero, csPopupIngameGetHero.GetHeroPopupType.GetHeroPopupType_LevelUp_Overlap, result);
	}

	public void ButtonActionClose()
	{
		CloseObject();
	}
}
