/*
 * Tracks mana that refills each frame up to a maximum raised by level-ups, and mirrors it to text,
 * a gauge, a rotating decoration and the character select buttons. Init must run first to set
 * level, max and recovery speed. At max the text turns gold with the Max trigger, and spending or
 * levelling resets it to cyan with Default.
 */
using UnityEngine;

using UnityEngine.UI;

public class csManaController : MonoBehaviour
{
	public csCharacterSelectController mCharacterSelectController;
	
	public Animator mLevelUpAnimator;
	public Animator mAnimator;

	private float mMana;
	private int mLevel = 1;
	private float mMaxMana = 100;
	private float mSpeedRecoveryMana = 1.0f;

	public GameObject mSideBase;
	public Transform mRightSideDecoTransform;
	public Image mManaGuageBarImage;
	public Text mLevelText;
	public Text mManaText;
	public Text mMaxManaText;
	public Button mLVUPButton;

	/// <summary>
	/// This is the integer mana before the current frame's gain, so AddMana refreshes the buttons
	/// only when a whole point is crossed.
	/// </summary>
	private int mManaLastFrame = 0;

	public Transform mManaTextPosition;

	public void Init (float _savedMana, int _savedManaLevel)
	{
		mLevel = _savedManaLevel;
		// Level 3 with 2 shop items gives 15 + 10 + 2 = 27, capped at 99.
		mMaxMana = Mathf.Min(99, 15 + ((mLevel-1) * 5) + csCashItemInfoManager.GetInstance().GetItemCount("Shop_Item_Mana_Level").IntValue());
		mLevelText.text = "LV." + mLevel;
		mManaText.text = mMana.ToString();
		RefreshMaxManaText();
		SetMana(_savedMana);
		RefreshButtonState();
		// The rate is 0.6 per second scaled by the buff percent. A buff of 50 gives 0.9 per
		// second.
		mSpeedRecoveryMana = 0.6f * (1 + (csSingleton<csCardBuffManager>.GetInstance().GetCardBuffValue("Buff_10") * 0.01f));
		if(mMana >= mMaxMana)
		{
			mMana = mMaxMana;
			mManaText.color = new Color(255/255f, 186/255f, 0);
			mAnimator.SetTrigger("Max");
		}
	}

	private void Update()
	{
		// Refill stops once full, so nothing runs per frame at max.
		if(mMaxMana <= mMana)
			return;
		mManaLastFrame = (int)mMana;
		AddMana (csTimeManager.deltaTime* mSpeedRecoveryMana);

	}
	public void RefreshManaRecoverySpeed()
	{
		mSpeedRecoveryMana = 0.6f * (1 + (csSingleton<csCardBuffManager>.GetInstance().GetCardBuffValue("Buff_10") * 0.01f));
	}

	public bool IsAbleLevelUp()
	{
		return mMaxMana < 99;
	}

	public int GetMaxMana()
	{	
		return (int)mMaxMana;
	}
	public int GetMana ()
	{
		return (int)mMana ;
	}
	public int GetManaLevel ()
	{
		return mLevel ;
	}
	public int GetHalfMana()
	{
		return (int)(mMana * 0.5f);
	}
	public int GetManaPercent()
	{
		return (int)((mMana / mMaxMana) * 100);
	}
	public float GetManaRatio()
	{
		return (mMana / mMaxMana);
	}

	/// <summary>
	/// This does not clamp or set the max color; Init handles the at-max state after calling it.
	/// </summary>
	public void SetMana (float _mana)
	{
		mMana = _mana;
		mManaText.text = ((int)mMana).ToString();
		RefreshButtonState();
		_RefreshGuageBar();
	}
	public void SetMaxMana(int _maxMana)
	{
		mMaxMana = _maxMana;
		mMaxManaText.text = ((int)mMaxMana).ToString();
		RefreshButtonState();
		_RefreshGuageBar();
	}

	/// <summary>
	/// This removes a fraction of current mana. With 40 mana and a ratio of 0.5, it subtracts 20
	/// and pops up -20.
	/// </summary>
	public void SubMana_Ratio(float _ratio)
	{
		float subValue = mMana * _ratio;
		
		if(0 < _ratio)
		{
			csManaText text = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csManaText>("ManaText");
			text.ShowValueText(-(int)subValue, mManaTextPosition.position);

			if(mMaxMana <= mMana)
			{
				mAnimator.SetTrigger("Default");
				mManaText.color = new Color(66/255f, 221/255f, 251/255f);
			}
		}

		_ratio = Mathf.Clamp01(_ratio);
		
		mMana -= subValue;
		mManaText.text = ((int)mMana).ToString();

		RefreshButtonState();
		mManaGuageBarImage.fillAmount = (mMana / mMaxMana);
	}
	public void SubMana(int _value)
	{
		if(0 < _value)
		{
			if(mMaxMana <= mMana)
			{
				mAnimator.SetTrigger("Default");
				mManaText.color = new Color(66/255f, 221/255f, 251/255f);
			}
			csManaText text = csPlayGameController.GetInstance().mObjectPoolController.GetDisableObject<csManaText>("ManaText");
			text.ShowValueText(-_value, mManaTextPosition.position);

			mMana -= _value;
			mManaText.text = ((int)mMana).ToString();
			mManaGuageBarImage.fillAmount = (mMana / mMaxMana);
			mManaText.text = ((int)mMana).ToString();
			RefreshButtonState();
			_RefreshGuageBar();

		}
	}
	public void AddMana(float _value)
	{
		if(0 < _value)
		{
			mMana += _value;
			if(mMana >= mMaxMana)
			{
				// Clamping here triggers Max only on the frame the cap is reached, because Update
				// stops adding afterwards.
				mMana = mMaxMana;
				mManaText.color = new Color(255/255f, 186/255f, 0);
				mAnimator.SetTrigger("Max");
			}

			mManaText.text = ((int)mMana).ToString();
			if(mManaLastFrame < (int)mMana)
			{
				mManaText.text = ((int)mMana).ToString();
				RefreshButtonState();
			}
			
			_RefreshGuageBar();
		}

		
	}

	

	public void RefreshMaxManaText()
	{
		mMaxManaText.text = mMaxMana.ToString();
		RefreshButtonState();
	}

	public void RefreshButtonState()
	{
		mCharacterSelectController.RefreshMana(GetMana());
	}

	private void _RefreshGuageBar()
	{
		float rate = mMana / mMaxMana;
		mManaGuageBarImage.fillAmount = rate;
		// The decoration turns clockwise by the filled fraction of a full circle. A rate of 0.25
		// gives -90 degrees.
		mRightSideDecoTransform.localEulerAngles = new Vector3(0, 0, rate* -360);
	}

	/// <summary>
	/// Each level adds 5 max mana, capped at 99. After the cap, IsAbleLevelUp returns false and
	/// further calls do nothing.
	/// </summary>
	public void ManaLevelUp()
	{
		if(mMaxMana < 99)
		{
			if(mMana >= mMaxMana)
			{
				mAnimator.SetTrigger("Default");
			}
			mLevelUpAnimator.SetTrigger("LevelUp");
			mManaText.color = new Color(66/255f, 221/255f, 251/255f);
			mMaxMana += 5;
			if(mMaxMana >= 99)
			{
				mMaxMana = 99;
			}
			mLevel++;
			mLevelText.text = "LV." + mLevel;
			mManaGuageBarImage.fillAmount = (mMana / mMaxMana);
			RefreshMaxManaText();

		}
	}
}
