/*
 * Tracks castle hit points and defense and mirrors them on a slider and texts. Init and the
 * Add*Level methods read base values and per-level increments from the castle level table, and max
 * HP is scaled by the Buff_14 percentage. Heals clamp to the max. SubHP subtracts defense, deals
 * at least 1, and at zero triggers game-over handling that depends on the game mode. A defense
 * info panel toggles and hides itself after three seconds.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using Solrofen;

using eKingMakerGame.KingContents;

public class csCastleHP : MonoBehaviour
{
	public Transform	mDamagePosition;

	public Slider		mSlider;
	public GameObject	mDefBase;
	public Text			mDefText;
	public Text			mHPText;

	int					mCastleHPMax = 1000;
	int					mCastleHP = 1000;
	
	int					mCastleDef;
	int					mCastleHpLevel;
	int					mCastleDefLevel;

    public int GetHp()
    {
        return mCastleHP;
    }

    public int GetHpMax()
    {
        return mCastleHPMax;
    }

    public float GetHpRatio()
    {
        return ((float)mCastleHP) / ((float)mCastleHPMax);
    }

    public int GetDef()
    {
        return mCastleDef;
    }
    
    public int GetHpLevel()
    {
        return mCastleHpLevel;
    }

    public int GetDefLevel()
    {
        return mCastleDefLevel;
    }

    /// <summary>
    /// A castle HP of zero or less, which is the default, starts the castle at full health once max
    /// is computed.
    /// </summary>
    public void Init(string _key, int _hpLevel, int _defLevel, int _castleHp = 0)
	{
		mCastleHP = _castleHp;
		mCastleHpLevel = _hpLevel;
		mCastleDefLevel = _defLevel;

		IDictionary<string, string> tableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, _key);		

		int oldHpMax = mCastleHPMax;

		// Example: base 1000, increment 100, level 3 and buff 20 give (1000+200)*120*0.01 = 1440.
		mCastleHPMax = Mathf.CeilToInt((int.Parse(tableValue["Castle_Hp"]) + int.Parse(tableValue["Castle_Hp_Inc"]) * (_hpLevel - 1)) * (100.0f + Mathf.CeilToInt(csBuffManager.GetInstance().GetBuffValue("Buff_14", string.Empty))) * 0.01f);
		mCastleDef = int.Parse(tableValue["Castle_Def"]) + int.Parse(tableValue["Castle_Def_Inc"]) * (_defLevel - 1);

		mDefText.text = string.Format("{0}%", mCastleDef);

		if(mCastleHP <= 0)
		{
			mCastleHP = mCastleHPMax;
		}
		
		RefreshHPBar();
	}

	public void AddHpLevel(string _key, int _addLevel)
	{
		mCastleHpLevel += _addLevel;

		IDictionary<string, string> tableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, _key);

		int oldHpMax = mCastleHPMax;

		mCastleHPMax = Mathf.CeilToInt((int.Parse(tableValue["Castle_Hp"]) + int.Parse(tableValue["Castle_Hp_Inc"]) * (mCastleHpLevel - 1)) * (100.0f + Mathf.CeilToInt(csBuffManager.GetInstance().GetBuffValue("Buff_14", string.Empty))) * 0.01f);

		// Current HP rises by as much as the max grew, so damage already taken is kept; e.g.
		// 800/1000 with a new max of 1100 becomes 900.
		if(oldHpMax != 0)
		{
			int incHpMax = mCastleHPMax - oldHpMax;
			mCastleHP = mCastleHP + incHpMax;
		}

		if(mCastleHP > mCastleHPMax)
		{
			mCastleHP = mCastleHPMax;
		}

		RefreshHPBar();
	}


	public void AddDefLevel(string _key, int _addLevel)
	{
		mCastleDefLevel += _addLevel;
		
		IDictionary<string, string> tableValue = csGameInfoManager.GetInstance().GetTableData(csGameInfoManager.TABLEKEY.TABLEKEY_Castle_level, _key);
		mCastleDef = int.Parse(tableValue["Castle_Def"]) + int.Parse(tableValue["Castle_Def_Inc"]) * (mCastleDefLevel - 1);
		
		mDefText.text = string.Format("{0}%", mCastleDef);
	}

	public void RefreshHPBar()
	{
		mSlider.value = (float)mCastleHP / (float)mCastleHPMax;

		mHPText.text = string.Format("{0:n0} / {1:n0}", mCastleHP, mCastleHPMax);
	}

	public void HealHP(int _healAmount)
	{
		mCastleHP = mCastleHP + _healAmount;

		if(mCastleHP > mCastleHPMax)
		{
			mCastleHP = mCastleHPMax;
		}

		csPlayGameController.GetInstance().mIngameUIController.ShowDamageText(mDamagePosition.position, _healAmount, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_HEAL);
		RefreshHPBar();
	}

	public void HealHP_Percent(int _healPercent)
	{
		// Percent heal: 10 on a 1440 max adds ceil(144.0) = 144; the floating text shows the
		// percent rather than the amount.
		mCastleHP = mCastleHP + Mathf.CeilToInt(_healPercent * mCastleHPMax * 0.01f);

		if(mCastleHP > mCastleHPMax)
		{
			mCastleHP = mCastleHPMax;
		}

		csPlayGameController.GetInstance().mIngameUIController.ShowDamageText(mDamagePosition.position, _healPercent, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_HEAL);
		RefreshHPBar();
	}

	public bool SubHP(int _damage)
	{
		AudioController.Play("Basic_Castle_Hit");

		// Defense is subtracted flatly; e.g. 50 damage against 30 defense costs 20, and 10 damage
		// still costs 1.
		_damage -= mCastleDef;
		_damage = Mathf.Max(1, _damage);

		mCastleHP -= _damage;

		if(mCastleHP <= 0)
		{
			mCastleHP = 0;
		}

		RefreshHPBar();

		// On defeat the damage number is skipped, and true tells the caller the castle fell.
		if(mCastleHP <= 0)
		{
			NoticeGameOver();
			return true;
		}

		csPlayGameController.GetInstance().mIngameUIController.ShowDamageText(mDamagePosition.position, _damage, csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK);
		return false;
	}

    public void NoticeGameOver()
    {
        // Nothing happens once the stage reports game over; modes other than the three listed do
        // nothing.
        if (!csPlayGameController.GetInstance().mStageController.IsGameOver())
        {
			switch(csPlayGameController.GetInstance().mStageController.GetGameMode())
			{
				case "Infinity":
					csMovieAdController.GetInstance().ShowInterstitialAd(50);
					csPlayGameController.GetInstance().mStageController.NoticeGameOver();
					csPlayGameController.GetInstance().mPopupController.ShowPopupLose();
				break;

				case "Ranking":
					csPlayGameController.GetInstance().mStageController.NoticeGameOver();
				break;

				case "SubDungeon":
					csPlayGameController.GetInstance().mPopupController.ShowPopupLose();
				break;
			}

        }
    }


	public void ButtonActionCastleDefInfo()
	{	
		// Cancelling any pending invoke first means a manual close or reopen restarts the
		// three-second auto-hide.
		if(IsInvoking("ButtonActionCastleDefInfo") == true)
		{
			CancelInvoke("ButtonActionCastleDefInfo");
		}
		
		
		if(mDefBase.active == true)
		{
			mDefBase.SetActive(false);
		}
		else
		{		
			// Opening schedules this same method, which then finds the panel active and closes it.
			Invoke("ButtonActionCastleDefInfo", 3.0f);
			mDefBase.SetActive(true);
		}
	}
}
