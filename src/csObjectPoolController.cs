/*
 * Hands out pooled components by name and builds one container per name the first time that name
 * is asked for. CreatePoolContainer instantiates a single template under a new child object and
 * gives it to csPoolContainer. GetDisableObject records in mObjectOwner which container each
 * handed-out object came from, and ReturnObject uses that record to reparent the object and give
 * it back, so only objects taken here return to a pool; any other object is just deactivated.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Pools the battle's objects by name (characters, renderers, effects, texts, bars), one csPoolContainer
/// each. A pool's prefab is what LoadResource loaded, else Resources "Prefabs/Ingame/&lt;name&gt;".
/// </summary>
public class csObjectPoolController : MonoBehaviour
{
	public GameObject mDamageTextBase;

	Dictionary<string, csPoolContainer> mPoolContainer = new Dictionary<string, csPoolContainer>();
	/// <summary>
	/// Filled only by LoadResource; a failed load stores nothing, so later pool creation falls back
	/// to the Ingame folder.
	/// </summary>
	Dictionary<string, UnityEngine.Object> mLoadedResource = new Dictionary<string, UnityEngine.Object>();
	Dictionary<csPoolObject, csPoolContainer> mObjectOwner = new Dictionary<csPoolObject, csPoolContainer>();

	public void LoadResource(string _name, string _folder)
	{
		// The first load of a name wins; a later call with another folder keeps the cached prefab.
		if (mLoadedResource.ContainsKey(_name))
		{
			return;
		}
		UnityEngine.Object prefab = Resources.Load<GameObject>(string.Format("Prefabs/{0}/{1}", _folder, _name));
		if (prefab != null)
		{
			mLoadedResource[_name] = prefab;
		}
	}

	public T GetDisableObject<T>(string _name) where T : csPoolObject
	{
		if (string.IsNullOrEmpty(_name))
		{
			return null;
		}
		csPoolContainer container;
		if (!mPoolContainer.TryGetValue(_name, out container))
		{
			// On a missing prefab or one without T, nothing is cached, so each later request for
			// that name retries and logs again.
			container = CreatePoolContainer(_name, typeof(T));
			if (container == null)
			{
				return null;
			}
		}
		csPoolObject poolObject = container.GetDisablePoolObject();
		// The pooled object may be T itself or only carry a T component on the same object.
		T result = poolObject as T;
		if (result == null)
		{
			result = poolObject.GetComponent<T>();
		}
		if (result == null)
		{
			// An object without T goes straight back to its container before null is returned.
			container.ReturnObject(poolObject);
			return null;
		}
		mObjectOwner[result] = container;
		if (typeof(T) == typeof(csDamageText) && mDamageTextBase != null)
		{
			// Reparented on every take, because ReturnObject moves the object back under its
			// container.
			result.transform.SetParent(mDamageTextBase.transform, false);
		}
		return result;
	}

	public void ReturnObject(csPoolObject _object)
	{
		if (_object == null)
		{
			return;
		}
		csPoolContainer container;
		if (mObjectOwner.TryGetValue(_object, out container))
		{
			mObjectOwner.Remove(_object);
			_object.transform.SetParent(container.transform, false);
			container.ReturnObject(_object);
		}
		else
		{
			// Objects not in the owner map (never taken here, or already returned) are only
			// deactivated.
			_object.gameObject.SetActive(false);
		}
	}

	public void ReturnObject(csCharacterRenderer _renderer)
	{
		ReturnObject((csPoolObject)_renderer);
	}

	csPoolContainer CreatePoolContainer(string _name, Type _type)
	{
		UnityEngine.Object prefab;
		if (!mLoadedResource.TryGetValue(_name, out prefab))
		{
			prefab = Resources.Load<GameObject>("Prefabs/Ingame/" + _name);
		}
		GameObject prefabObject = prefab as GameObject;
		if (prefabObject == null || prefabObject.GetComponent(_type) == null)
		{
			Debug.LogError("No pool prefab " + _name + " with " + _type.Name);
			return null;
		}
		GameObject containerObject = new GameObject("Pool_" + _name);
		containerObject.transform.SetParent(_type == typeof(csDamageText) && mDamageTextBase != null ? mDamageTextBase.transform : transform, false);
		csPoolContainer container = containerObject.AddComponent<csPoolContainer>();
		GameObject template = csGameObjectManager.GetInstance().GetGameObjectFromPrefab(prefab, containerObject.transform);
		template.name = _name;
		container.SetPoolContainer(template, 1, 0);
		mPoolContainer[_name] = container;
		return container;
	}
}
