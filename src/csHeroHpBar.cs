/*
 * Drives an HP gauge from a 0 to 1 ratio: it picks an animator state and blends the fill color
 * across three stops. The shield methods have no body.
 */
using UnityEngine;

using UnityEngine.UI;

public class csHeroHpBar : csPoolObject
{
	public RectTransform mRectTransform;
	public Animator mHpBarAnimator;
	public Image mHpGuageBarImage;
	public Image mShieldGuageBarImage;

	public void SetHPBarValue(float _value)
	{
		if( 1 <= _value)
		{
			mHpBarAnimator.SetTrigger("Disable");
		}
		else
		{
			mHpBarAnimator.SetTrigger("Default");
		}

		mHpGuageBarImage.fillAmount = _value;

		// 칼라 변경
		if(0.5f <= _value)
		{
			Color end = new Color(157/255f, 1, 12/255f);
			Color start = new Color(255/255f, 219/255f, 53/255f);

			mHpGuageBarImage.color = start + (end - start) * (_value - 0.5f) * 2;
		}
		else
		{
			Color end = new Color(255/255f, 219/255f, 53/255f);
			Color start = new Color(255/255f, 48/255f, 48/255f);

			mHpGuageBarImage.color = start + (end - start) * _value * 2;
		}
	}

	public void ShowShieldHpbar()
	{
	}

	public void HideShieldHpBar()
	{
	}

	public void RefreshShieldHpBar(float _current, float _max)
	{
	}
}
