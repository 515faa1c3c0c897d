/*
 * Base for pooled scroll-view rows: caches its RectTransform in Awake and holds an index; both
 * virtual hooks do nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class csDynamicScrollViewItemBase : MonoBehaviour 
{
	public int mIndex;
	public RectTransform mRectTransform;

	void Awake()
	{
		mRectTransform = GetComponent<RectTransform>();
	}

	public virtual void SetItemInfo( Dictionary<string, string> _info)
	{

	}

	public virtual void RefreshUIState( string _refreshTag)
	{
		
	}
}
