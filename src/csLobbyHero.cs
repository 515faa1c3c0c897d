/*
 * Lobby hero that idles and then walks to a random x between two markers, at the left marker's
 * height, pausing 3 to 5 seconds between walks. Update steps it toward the target, sets z from y
 * and x for depth, and keeps an info button above it. SetHeroRenderer swaps the shown character by
 * key; an empty key hides the button.
 */
using UnityEngine;

public class csLobbyHero : MonoBehaviour
{
	public GameObject		mRenderBase;

	public Transform		mTransform;
	public csCharacterRenderer		mCharacterRenderer;

	public Transform		mMovePosition_Left;
	public Transform		mMovePosition_Right;
	public RectTransform	mButtonRectTransform;

	private csBalloon		mBalloon;

	private bool			mIsWalk;
	private bool			mIsLeft;
	private Vector3			mDestPos = Vector3.zero;
	private string			mHeroKey = string.Empty;

	private void Awake()
	{
		mTransform = transform;
	}
	
	// Use this for initialization
	private void Start ()
	{
		mIsWalk = false;

		Vector3 pos = mTransform.position;
		// Depth key z = 10y + x + 0.1, so lower heroes get smaller z; e.g. (2, -1) gives z = -7.9.
		pos.z = pos.y * 10.0f + pos.x + 0.1f;
		mTransform.position = pos;

		Invoke("FindDestPosition", Random.Range(3.0f, 5.0f));

		// Facing is read from the scale sign set in the scene.
		mIsLeft = mTransform.localScale.x >= 0.0f;
	}

	public string GetHeroKey()
	{
		return mHeroKey;
	}

	public void SetBalloon(csBalloon _balloon)
	{
		mBalloon = _balloon;
	}

	public bool GetIsHaveBalloon()
	{
		return (mBalloon != null);
	}

	// Update is called once per frame
	private void Update ()
	{
		if(mIsWalk == false)
			return;

		Vector3 dir = mDestPos.ResetZCoord() - mTransform.position.ResetZCoord();
		dir = dir.normalized;

		// Speed is 0.7 units times the frame delta, along the z-flattened direction.
		Vector3 destPos = mTransform.position + dir * csTimeManager.deltaTime * 0.7f;

		Vector3 distDirVec = (mDestPos.ResetZCoord() - destPos.ResetZCoord()).normalized;

		// If the step would pass the target, the direction to it flips and the dot product drops
		// to zero or below, so the hero snaps to the target, idles and schedules its next walk.
		if(Vector3.Dot(distDirVec, dir) <= 0)
		{
			mIsWalk = false;
			destPos = mDestPos;

			if(mCharacterRenderer)
			{
				mCharacterRenderer.SetTrigger("Idle", 1.0f);
			}

			Invoke("FindDestPosition", Random.Range(3.0f, 5.0f));
		}

		destPos.z = destPos.y * 10.0f + destPos.x + 0.1f;
		mTransform.position = destPos;

		mButtonRectTransform.position = mTransform.position.ResetZCoord();
		// The 65-unit offset is added after placing the button on the hero, so it sits above it.
		mButtonRectTransform.anchoredPosition += new Vector2(0.0f, 65.0f);
	}

	// Next Configuration Method
	public void SetHeroRenderer(string _heroKey)
	{
		mHeroKey = _heroKey;

		if(mCharacterRenderer)
		{
			Destroy(mCharacterRenderer.gameObject);
		}

		if(_heroKey != string.Empty)
		{
			mCharacterRenderer = csCharacterFactory.CreateCharacterRenderer(_heroKey, mRenderBase, true);

			if(mCharacterRenderer)
			{
				if(mIsWalk == true)
				{
					mCharacterRenderer.SetTrigger("Walk", 1.0f);
				}
				else
				{
					mCharacterRenderer.SetTrigger("Idle", 1.0f);
				}
			}

			mButtonRectTransform.localScale = Vector3.one;

			mButtonRectTransform.position = mTransform.position.ResetZCoord();
			mButtonRectTransform.anchoredPosition += new Vector2(0.0f, 65.0f);
		}
		else
		{
			mButtonRectTransform.localScale = Vector3.zero;
		}
	}

	private void FindDestPosition()
	{
		mIsWalk = true;

		if(mCharacterRenderer)
		{
			mCharacterRenderer.SetTrigger("Walk", 1.0f);
		}

		mDestPos = GetDestPosition();

		// Faces right for targets at or to the right of it and mirrors the x scale otherwise.
		if(mDestPos.x - mTransform.position.x >= 0.0f)
		{
			mTransform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		}
		else
		{
			mTransform.localScale = new Vector3(-1.0f, 1.0f, 1.0f);
		}
	}

	private Vector3 GetDestPosition()
	{
		Vector3 newPos = mMovePosition_Left.position;

		Vector3 pos_Left = mMovePosition_Left.position;
		Vector3 pos_Right = mMovePosition_Right.position;

		newPos.x = Random.Range(pos_Left.x, pos_Right.x);

		return newPos;
	}

	public void ButtonActionShowHeroInfo()
	{
		if(mHeroKey != string.Empty)
		{
			csMainGameController.GetMainGameController().mPopupController.ShowPopupCharacterInfo(mHeroKey, csHeroInfoManager.GetHeroList(true), false);
		}
	}
}
