/*
 * Slides a bottom panel between two fixed anchored heights: 332 when shown and -266 when hidden.
 * It swaps the active and inactive button images and shows one tab at a time. Start snaps the
 * panel to match mIsActive. BottomUISwitch flips the flag and runs a 0.3 second coroutine that
 * sets the images first and then animates the position. The optimize object is turned on before an
 * opening slide and set to the final flag once either slide ends.
 */
using UnityEngine;
using System.Collections;

public class csBottomUIBase : MonoBehaviour
{
	public RectTransform		mRectTransform;
	public bool					mIsActive;

	public GameObject[]			mTabBase;

	public GameObject			mOptimizeBase;

	public GameObject 			mActiveButtonImage;
	public GameObject 			mInactiveButtonImage;

	// Use this for initialization
	private void Start ()
	{
		ActiveStateRefresh();
	}

	/// <summary>
	/// Only the tab whose index matches stays active; an index outside the array hides every tab.
	/// </summary>
	public void ToggleAction(int _index)
	{
		for(int i = 0; i < mTabBase.Length; i++)
		{
			mTabBase[i].SetActive(_index == i);
		}
	}

	public void BottomUISwitch()
	{
		mIsActive = !mIsActive;

		StartCoroutine(MoveAnimationLoop());
	}

	public void ActiveStateRefresh()
	{
		if(mIsActive == true)
		{
			Vector3 curPos = mRectTransform.anchoredPosition;
			curPos.y = 332.0f;
			mRectTransform.anchoredPosition = curPos;

			mActiveButtonImage.SetActive(true);
			mInactiveButtonImage.SetActive(false);
		}
		else
		{
			Vector3 curPos = mRectTransform.anchoredPosition;
			curPos.y = -266.0f;
			mRectTransform.anchoredPosition = curPos;

			mActiveButtonImage.SetActive(false);
			mInactiveButtonImage.SetActive(true);
		}
	}

	IEnumerator MoveAnimationLoop()
	{
		const float ANIMATION_TIME = 0.3f;

		Vector3 moveStartPosition = mRectTransform.anchoredPosition;
		Vector3 moveDestPosition = mRectTransform.anchoredPosition;

		if(mIsActive == true)
		{
			moveStartPosition.y = -266.0f;
			moveDestPosition.y = 332.0f;

			mOptimizeBase.SetActive(true);
		}
		else
		{
			moveStartPosition.y = 332.0f;
			moveDestPosition.y = -266.0f;
		}

		// Called here for the button images; its position snap is overwritten straight away by the
		// start position.
		ActiveStateRefresh();

		mRectTransform.anchoredPosition = moveStartPosition;

		yield return null;

		float valueTime = 0.0f;

		while(true)
		{
			valueTime = valueTime + csTimeManager.deltaTime;

			if(valueTime >= ANIMATION_TIME)
			{
				mRectTransform.anchoredPosition = moveDestPosition;
				break;
			}

			// Each frame covers a growing fraction of the remaining gap; e.g. at 0.15 s it moves
			// half of what remains.
			moveStartPosition += (moveDestPosition - moveStartPosition) * (valueTime / ANIMATION_TIME);
			mRectTransform.anchoredPosition = moveStartPosition;

			yield return null;
		}

		mOptimizeBase.SetActive(mIsActive);
	}
}
