/*
 * Refills the pool with UI objects: each RectTransform is parented to this container, deactivated
 * and reset to unit scale before it is listed.
 */
using UnityEngine;

public class csUIPoolContainer : csPoolContainer
{
	public override void ChargePoolObject()
	{
		for (int i = 0; i < mInterval; i++)
		{
			RectTransform component = csGameObjectManager.GetInstance().GetGameObjectFromPrefab(mPrefab).GetComponent<RectTransform>();
			component.parent = base.transform;
			component.gameObject.SetActive(false);
			component.localScale = Vector3.one;
			mPoolContainer.Add(component.GetComponent<csPoolObject>());
		}
	}
}
