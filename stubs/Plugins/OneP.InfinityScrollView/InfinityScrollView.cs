// Stand-in for OneP's InfinityScrollView (a recycling scroll list). Nothing scrolls: InternalReload makes one copy of
// itemPrefab under the view per index (Setup's count, at least minItemCount) and calls Reload(view, index) on its
// InfinityBaseItem; a cell past the data hides itself, as the cells do. A template placed under the view is hidden.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace OneP.InfinityScrollView
{
	public class InfinityScrollView : MonoBehaviour
	{
		public GameObject itemPrefab;

		private int mDataCount;
		private int mMinItemCount = -1;
		private readonly List<InfinityBaseItem> mItems = new List<InfinityBaseItem>();

		void Awake()
		{
			HideTemplate();
		}

		void HideTemplate()
		{
			if (itemPrefab != null && itemPrefab.transform.parent == transform && itemPrefab.activeSelf)
				itemPrefab.SetActive(false);
		}

		public void Setup(int dataCount, int minItemCount = -1)
		{
			mDataCount = Math.Max(0, dataCount);
			mMinItemCount = minItemCount;
		}

		public void InternalReload()
		{
			HideTemplate();
			int count = Math.Max(mDataCount, mMinItemCount);
			mItems.RemoveAll(item => item == null);
			while (mItems.Count < count && itemPrefab != null)
			{
				GameObject go = Instantiate(itemPrefab, transform);
				go.SetActive(true);
				InfinityBaseItem item = go.GetComponent<InfinityBaseItem>();
				if (item == null)
				{
					Debug.LogError("InfinityScrollView: itemPrefab has no InfinityBaseItem");
					Destroy(go);
					return;
				}
				mItems.Add(item);
			}
			for (int i = 0; i < mItems.Count; i++)
			{
				if (i < count)
					mItems[i].Reload(this, i);
				else
					mItems[i].gameObject.SetActive(false);
			}
		}
	}
}
