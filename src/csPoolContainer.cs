/*
 * Keeps a list of inactive pooled objects built from one prefab, hands them out on request and
 * takes them back. Setup stores the prefab, the refill size and the pool type, then preloads
 * objects. GetDisablePoolObject refills by mInterval when the list is empty, stamps the handed-out
 * object with a new increasing mID and activates it. ReturnObject sets mID to -1, deactivates the
 * object and lists it again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class csPoolContainer : MonoBehaviour
{
	public enum POOLTYPE
	{
		POOLTYPE_DEFAULT,
		POOLTYPE_CHARACTERBASE
	}

	public POOLTYPE mPoolType;

	public int mPoolIndex;

	public int mInterval = 1;

	public List<csPoolObject> mPoolContainer = new List<csPoolObject>();

	public UnityEngine.Object mPrefab;

	/// <summary>
	/// Same as SetPoolContainer, except it waits one frame after each preloaded object so creation
	/// is spread across frames.
	/// </summary>
	public IEnumerator SetPoolContainerCoroutine(UnityEngine.Object _prefab, int _interval, int _preLoadCount, POOLTYPE _poolType = POOLTYPE.POOLTYPE_DEFAULT)
	{
		mPrefab = _prefab;
		GameObject prefabObject = _prefab as GameObject;
		if (prefabObject != null)
		{
			prefabObject.SetActive(false);
			prefabObject.transform.parent = base.transform;
			prefabObject.transform.localScale = Vector3.one;
		}
		mInterval = _interval;
		mPoolType = _poolType;
		for (int i = 0; i < _preLoadCount; i++)
		{
			AddPoolObject();
			yield return null;
		}
	}

	public void SetPoolContainer(UnityEngine.Object _prefab, int _interval, int _preLoadCount, POOLTYPE _poolType = POOLTYPE.POOLTYPE_DEFAULT)
	{
		mPrefab = _prefab;
		GameObject gameObject = _prefab as GameObject;
		if (gameObject != null)
		{
			gameObject.SetActive(false);
			gameObject.transform.parent = base.transform;
			gameObject.transform.localScale = Vector3.one;
		}
		mInterval = _interval;
		mPoolType = _poolType;
		for (int i = 0; i < _preLoadCount; i++)
		{
			AddPoolObject();
		}
	}

	public csPoolObject GetDisablePoolObject()
	{
		// An empty pool grows by mInterval objects. mInterval must be at least 1 here, or
		// mPoolContainer[0] throws.
		if (mPoolContainer.Count <= 0)
		{
			ChargePoolObject();
		}
		csPoolObject csPoolObject = mPoolContainer[0];
		// Post-increment: the first handout gets the starting mPoolIndex and each later handout
		// gets the next number.
		csPoolObject.mID = mPoolIndex++;
		csPoolObject.gameObject.SetActive(true);
		mPoolContainer.Remove(csPoolObject);
		return csPoolObject;
	}

	public virtual void ChargePoolObject()
	{
		for (int i = 0; i < mInterval; i++)
		{
			AddPoolObject();
		}
	}

	private void AddPoolObject()
	{
		switch (mPoolType)
		{
		// This type ignores mPrefab and builds from the "CharacterBase" prefab name.
		case POOLTYPE.POOLTYPE_CHARACTERBASE:
		{
			GameObject gameObjectFromPrefabString = csGameObjectManager.GetInstance().GetGameObjectFromPrefabString("CharacterBase");
			gameObjectFromPrefabString.transform.parent = base.transform;
			gameObjectFromPrefabString.transform.localPosition = Vector3.zero;
			gameObjectFromPrefabString.name = "CharacterBase";
			gameObjectFromPrefabString.SetActive(false);
			mPoolContainer.Add(gameObjectFromPrefabString.GetComponent<csCharacterBase>());
			break;
		}
		default:
		{
			csPoolObject component = csGameObjectManager.GetInstance().GetGameObjectFromPrefab(mPrefab, base.transform).GetComponent<csPoolObject>();
			component.gameObject.SetActive(false);
			mPoolContainer.Add(component);
			break;
		}
		}
	}

	public void ReturnObject(csPoolObject _character)
	{
		// The Contains check stops an object that is returned twice from being listed twice.
		if (!mPoolContainer.Contains(_character))
		{
			mPoolContainer.Add(_character);
		}
		// -1 marks the object as not handed out, so holders comparing a saved mID will see a
		// mismatch.
		_character.mID = -1;
		_character.gameObject.SetActive(false);
	}
}
