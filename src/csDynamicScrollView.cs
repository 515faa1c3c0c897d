/*
 * Recycles a fixed pool of row objects inside a ScrollRect, so a long list needs only as many live
 * rows as the pool holds. SetInfo stores the data list and its count. Update notices when the
 * count has changed since the last frame, resizes the content, scrolls back to the start and
 * forces a re-layout. RefreshInterval turns a normalized scroll position into the index of the
 * first visible entry, and ItemRefresh_Interval moves each pooled row to its slot and hides rows
 * past the end. The pool must hold at least one row, since every size is read from mItemList[0].
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class csDynamicScrollView : MonoBehaviour 
{
	public enum Scrollview_Axis
	{
		Axis_Vertical			= 0,
		Axis_Horizontal			= 1,
	}

	public RectTransform mRectTransform;
	public int mRealItemCount;
	/// <summary>
	/// Pooled rows; pool slot i shows data entry i + mCurrentInterval.
	/// </summary>
	public List<csDynamicScrollViewItemBase> mItemList = new List<csDynamicScrollViewItemBase>();
	public GameObject mContent;
	public float mContentSize = 0.0f;
	public float mItemOffset_Top;
	public float mItemOffset_Bottom;
	List<Dictionary<string, string>> mItemInfoList = new List<Dictionary<string, string>>();
	/// <summary>
	/// Index of the first data entry shown; -1 means no layout yet, so the next RefreshInterval
	/// always re-lays out.
	/// </summary>
	public int mCurrentInterval = -1;
	/// <summary>
	/// Item count seen in the last Update; starting at -1 makes the first frame run the layout.
	/// </summary>
	public int mLateItemCount = -1;
	public Scrollview_Axis mScrollViewAxis = Scrollview_Axis.Axis_Vertical;

	void Start()
	{
		ScrollRect ss = GetComponent<ScrollRect>();

		// Unity's bool conversion is true only when the ScrollRect exists; a ScrollRect with
		// horizontal on is treated as horizontal, otherwise as vertical.
		if( ss == true )
		{
			if( ss.horizontal == true )
			{
				mScrollViewAxis = Scrollview_Axis.Axis_Horizontal;
			}
			else
			{
				mScrollViewAxis = Scrollview_Axis.Axis_Vertical;
			}
		}
	}

	// Update is called once per frame
	void Update () 
	{
		// Runs only on a frame where the count differs from the last one, including right after
		// SetInfo, which does not touch mLateItemCount.
		if( mLateItemCount != mRealItemCount )
		{
			// Scrolling turns on once the count reaches the pool size minus one: with a pool of 6,
			// 5 entries scroll and 4 do not. Content length is both offsets plus count times the
			// first row's size, e.g. 10 + 20 × 100 + 10 = 2020.
			if( mRealItemCount >= mItemList.Count - 1 )
			{
				if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
				{
					mContentSize = mItemOffset_Top + mRealItemCount * mItemList[0].mRectTransform.sizeDelta.y + mItemOffset_Bottom;
					mContent.GetComponent<RectTransform>().sizeDelta = new Vector2( mContent.GetComponent<RectTransform>().sizeDelta.x, mContentSize);
					GetComponent<ScrollRect>().vertical = true;
				}
				else
				{
					mContentSize = mItemOffset_Top + mRealItemCount * mItemList[0].mRectTransform.sizeDelta.x + mItemOffset_Bottom;
					mContent.GetComponent<RectTransform>().sizeDelta = new Vector2( mContentSize, mContent.GetComponent<RectTransform>().sizeDelta.y);
					GetComponent<ScrollRect>().horizontal = true;
				}
			}
			else
			{
				if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
				{
					GetComponent<ScrollRect>().vertical = false;
				}
				else
				{
					GetComponent<ScrollRect>().horizontal = false;
				}
			}

			// Clearing the cached interval stops RefreshInterval from returning early, so rows are
			// repositioned even if the first visible index is unchanged.
			mCurrentInterval = -1;

			if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
			{
				Vector3 contentPos = mContent.GetComponent<RectTransform>().anchoredPosition;
				contentPos.y = 0;
				mContent.GetComponent<RectTransform>().anchoredPosition = contentPos;
				// A vertical ScrollRect's top is normalized y = 1, while a horizontal one starts
				// at x = 0.
				RefreshInterval( new Vector2( 0, 1));
			}
			else
			{
				Vector3 contentPos = mContent.GetComponent<RectTransform>().anchoredPosition;
				contentPos.x = 0;
				mContent.GetComponent<RectTransform>().anchoredPosition = contentPos;
				RefreshInterval( new Vector2( 0, 0));
			}
		}

		mLateItemCount = mRealItemCount;
	}

	public virtual void SetInfo( List<Dictionary<string, string>> _infoList)
	{
		ScrollRect ss = GetComponent<ScrollRect>();

		if( ss == true )
		{
			if( ss.horizontal == true )
			{
				mScrollViewAxis = Scrollview_Axis.Axis_Horizontal;
			}
			else
			{
				mScrollViewAxis = Scrollview_Axis.Axis_Vertical;
			}
		}

		mRealItemCount = _infoList.Count;
		mItemInfoList = _infoList;
		
		if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
		{
			RefreshInterval( new Vector2( 0, 1));
		}
		else
		{
			RefreshInterval( new Vector2( 0, 0));
		}

		if( mRealItemCount >= mItemList.Count - 1 )
		{
			if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
			{
				GetComponent<ScrollRect>().vertical = true;

				mContentSize = mItemOffset_Top + mRealItemCount * mItemList[0].mRectTransform.sizeDelta.y + mItemOffset_Bottom;
				mContent.GetComponent<RectTransform>().sizeDelta = new Vector2( mContent.GetComponent<RectTransform>().sizeDelta.x, mContentSize);
			}
			else
			{
				GetComponent<ScrollRect>().horizontal = true;

				mContentSize = mItemOffset_Top + mRealItemCount * mItemList[0].mRectTransform.sizeDelta.x + mItemOffset_Bottom;
				mContent.GetComponent<RectTransform>().sizeDelta = new Vector2( mContentSize, mContent.GetComponent<RectTransform>().sizeDelta.y);
			}
		}
		else
		{
			if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
			{
				GetComponent<ScrollRect>().vertical = false;
			}
			else
			{
				GetComponent<ScrollRect>().horizontal = false;
			}
		}

		// Only the first six pooled rows receive data here, whatever the pool or list size.
		for( int i = 0; i < mItemInfoList.Count; i++)
		{
			if( 6 <= i)
				break;

			mItemList[i].SetItemInfo( mItemInfoList[i]);
		}
	}

	public void RefreshInterval( Vector2 _ratio)
	{
		if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
		{
			float viewSize = mRectTransform.sizeDelta.y;
			// Vertical offset is measured down from the top: with content 1000, view 400, row
			// height 100 and y = 0.5, interval is 600 × -0.5 = -300 and intervalCount is 3.
			float interval = (mContentSize - viewSize) * (_ratio.y - 1);
			int intervalCount = -(int)(interval/mItemList[0].mRectTransform.sizeDelta.y);

			// Compared before clamping, so an unchanged raw value skips the re-layout.
			if( mCurrentInterval == intervalCount)
				return;

			if( 0 > intervalCount)
			{
				intervalCount = 0;
			}
			// The cap never goes below 0, so with fewer rows than pool slots the interval stays 0.
			// For example, 3 rows and 6 slots give 0.
			if( intervalCount > (mRealItemCount - mItemList.Count))
			{
				intervalCount = Mathf.Max( 0, mRealItemCount - mItemList.Count);
			}

			mCurrentInterval = intervalCount;
		}
		else
		{
			float viewSize = mRectTransform.sizeDelta.x;
			// Horizontal offset grows with x from the left edge, so no sign flip is needed.
			float interval = (mContentSize - viewSize) * _ratio.x;
			int intervalCount = (int)(interval/mItemList[0].mRectTransform.sizeDelta.x);

			if( mCurrentInterval == intervalCount)
				return;

			if( 0 > intervalCount)
			{
				intervalCount = 0;
			}
			if( intervalCount > (mRealItemCount - mItemList.Count))
			{
				intervalCount = Mathf.Max( 0, mRealItemCount - mItemList.Count);
			}

			mCurrentInterval = intervalCount;
		}

		ItemRefresh_Interval();
	}

	public void ItemRefresh_Interval()
	{
		for( int i = 0; i < mItemList.Count; i++)
		{
			// Example: interval 3 puts slot 0 on entry 3; with row height 100, its y becomes
			// -offsetTop - 300.
			int index = i + mCurrentInterval;

			if(index >= mRealItemCount || index < 0)
			{
				mItemList[i].gameObject.SetActive( false);
			}
			else
			{
				mItemList[i].gameObject.SetActive( true);

				Vector3 pos = mItemList[i].mRectTransform.anchoredPosition;
				if( mScrollViewAxis == Scrollview_Axis.Axis_Vertical )
				{
					pos.y = -mItemOffset_Top - mItemList[i].mRectTransform.sizeDelta.y * (i + mCurrentInterval);
				}
				else
				{
					pos.x = mItemOffset_Top + mItemList[i].mRectTransform.sizeDelta.x * (i + mCurrentInterval);
				}
				mItemList[i].mRectTransform.anchoredPosition = pos;
				// Only position, visibility and mIndex change here; SetItemInfo is not called.
				mItemList[i].mIndex = index;
			}
		}
	}
}
