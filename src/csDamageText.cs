/*
 * Shows a pooled floating number at a world position, jittered slightly, with text, color and
 * scale set by damage type. A coroutine then lifts it and fades it over about one second before
 * returning it to the pool.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;

public class csDamageText : csPoolObject
{
	public Text mText;
	public RectTransform mRectTransform;
	public Animator mAnimator;

	private void OnDisable()
	{
		gameObject.SetActive(false);
		ReturnObject();
	}

	/// <summary>
	/// The size check comes after SetColor because SetColor resets scale to one first. A critical
	/// hit of 1500 ends at (2, 2, 1) times 1.2, which is (2.4, 2.4, 1.2).
	/// </summary>
	public void ShowDamageText(Vector3 _position, int _damage, csStaticValue.DAMAGEFONTTYPE _damageType = csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK)
	{
		Vector3 offset = Vector3.zero;
		offset.x = Random.Range(-0.5f, 0.5f);
		offset.y = Random.Range(-0.3f, 0.3f);
		mRectTransform.position = _position + offset;
		mText.text = _damage.ToString();
		SetColor(_damageType);

		if(_damage >= 1000)
		{
			mTransform.localScale *= 1.2f;
		}
		gameObject.SetActive(true);
		// With an inactive parent the object cannot run a coroutine, so it is switched off again
		// instead of being left half-shown.
		if(gameObject.activeInHierarchy)
		{
			mAnimator.Play(0);
			// Stopping by name first keeps only one fade running if this is called again on a
			// label that is still shown.
			StopCoroutine("DamageLabelLoop");
			StartCoroutine("DamageLabelLoop");
		}
		else
		{
			gameObject.SetActive(false);
		}
	}

	private IEnumerator DamageLabelLoop()
	{
		Color color = mText.color;
		Vector3 startPosition = mRectTransform.anchoredPosition;
		float time = 0;
		// The label moves up 30 anchored units per second while alpha falls as one minus elapsed
		// time. At 0.5 s it is 15 units up at half opacity, and once time passes 1 it is returned.
		yield return null;
		while(true)
		{
			time += csTimeManager.deltaTime;
			mRectTransform.anchoredPosition = startPosition + (Vector3.up * time * 30);
			color.a = 1 - (time);
			mText.color = color;
			if(time > 1)
			{
				break;
			}
			yield return null;
		}

		ReturnObject();
	}

	private void SetColor(csStaticValue.DAMAGEFONTTYPE _damageType)
	{
		mTransform.localScale = Vector3.one;
		Color color = mText.color;
		switch(_damageType)
		{
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK:
			color = Color.white;
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_DEFAULTATTACK_TEAM:
			color = Color.red;
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_HEAL:
			color = Color.green;
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_CRITICAL:
			mTransform.localScale = new Vector3(2, 2, 1);
			color = new Color (1, 0.90588235f, 0.38039216f, 1);
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_BARRIER:
			color = Color.blue;
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_ADD:
			color = new Color(1, 0.58f, 0.05f, 1);
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_BLEEDING:
			color = new Color(0.8f, 0.2f, 0.2f, 1);
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_POISON:
			color = new Color(1, 0.05f, 0.0f, 1);
			break;
		// MISS and immune replace the number text that ShowDamageText has already written.
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_MISS:
			mText.text = "MISS";
			color = Color.gray;
			break;
		case csStaticValue.DAMAGEFONTTYPE.DAMAGETYPE_IMMUNE:
			mText.text = LO.String("Key_2206");
			color = Color.gray;
			break;
		}
		mText.color = color;
	}
}
