/*
 * Character info popup that closes when a new touch's ray from the UI camera hits a collider not
 * tagged "CharacterInfo"; touches that hit nothing leave it open.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

using eKingMakerGame.KingContents;

public class csCharacterInfo : csPopup
{
	public Camera			mUICamera;

	public Text				mTextCurrentLevel;
	public Text				mTextMaxLevel;
	public Text				mTextPrice;

	// Update is called once per frame
	private void Update ()
	{
		ClickCheck();
	}

	public void ShowCharacterInfo(Dictionary<string, string> _info)
	{
		gameObject.SetActive(true);
	}

	public void ClickCheck()
	{
		if(Input.touchCount > 0)
		{
			Touch touch = Input.GetTouch(0);

			// Only the first touch's Began phase counts, so drags and held touches are ignored.
			if(touch.phase == TouchPhase.Began)
			{
				RaycastHit hit;
				Ray ray = mUICamera.ScreenPointToRay(Input.GetTouch(0).position);
				
				if(Physics.Raycast(ray, out hit, Mathf.Infinity))
				{
					if(hit.collider.tag != "CharacterInfo")
					{
						gameObject.SetActive(false);
					}
				}
			}
		}
	}

	public void ButtonActionUpgrade()
	{
	}

	public void ButtonActionCharacterInfo()
	{
	}
}
