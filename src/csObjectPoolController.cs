using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Pools the battle's objects by name (characters, renderers, effects, texts, bars), one csPoolContainer
/// each. A pool's prefab is what LoadResource loaded, else Resources "Prefabs/Ingame/&lt;name&gt;", else a
/// plain object carrying the asked component, its empty engine fields given child objects as a scene would.
/// </summary>
public class csObjectPoolController : MonoBehaviour
{
	public GameObject mDamageTextBase;

	Dictionary<string, csPoolContainer> mPoolContainer = new Dictionary<string, csPoolContainer>();
	Dictionary<string, UnityEngine.Object> mLoadedResource = new Dictionary<string, UnityEngine.Object>();
	Dictionary<csPoolObject, csPoolContainer> mObjectOwner = new Dictionary<csPoolObject, csPoolContainer>();

	public void LoadResource(string _name, string _folder)
	{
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
			container = CreatePoolContainer(_name, typeof(T));
		}
		csPoolObject poolObject = container.GetDisablePoolObject();
		T result = poolObject as T;
		if (result == null)
		{
			result = poolObject.GetComponent<T>();
		}
		if (result == null)
		{
			container.ReturnObject(poolObject);
			return null;
		}
		mObjectOwner[result] = container;
		if (typeof(T) == typeof(csDamageText) && mDamageTextBase != null)
		{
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
			_object.gameObject.SetActive(false);
		}
	}

	public void ReturnObject(csCharacterRenderer _renderer)
	{
		ReturnObject((csPoolObject)_renderer);
	}

	csPoolContainer CreatePoolContainer(string _name, Type _type)
	{
		GameObject containerObject = new GameObject("Pool_" + _name);
		containerObject.transform.SetParent(transform, false);
		csPoolContainer container = containerObject.AddComponent<csPoolContainer>();

		UnityEngine.Object prefab;
		if (!mLoadedResource.TryGetValue(_name, out prefab))
		{
			prefab = Resources.Load<GameObject>("Prefabs/Ingame/" + _name);
		}
		GameObject template = prefab != null ? csGameObjectManager.GetInstance().GetGameObjectFromPrefab(prefab, containerObject.transform) : null;
		if (template == null || template.GetComponent(_type) == null)
		{
			if (template != null)
			{
				Destroy(template);
			}
			template = new GameObject(_name);
			template.SetActive(false);
			template.transform.SetParent(containerObject.transform, false);
			Component component = template.AddComponent(_type);
			FillEngineFields(component);
		}
		template.name = _name;
		container.SetPoolContainer(template, 1, 0);
		mPoolContainer[_name] = container;
		return container;
	}

	/// <summary>Gives each empty GameObject / Transform / engine-component field a child object, as a scene does.</summary>
	static void FillEngineFields(Component _component)
	{
		Assembly engine = typeof(GameObject).Assembly;
		for (Type type = _component.GetType(); type != null && type.Assembly != engine; type = type.BaseType)
		{
			foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				bool serialized = field.IsPublic || field.IsDefined(typeof(SerializeField), false);
				Type fieldType = field.FieldType;
				if (!serialized || fieldType.Assembly != engine || field.GetValue(_component) as UnityEngine.Object != null)
				{
					continue;
				}
				if (fieldType != typeof(GameObject) && !typeof(Component).IsAssignableFrom(fieldType))
				{
					continue;
				}
				if (fieldType == typeof(Transform) && field.Name == "mTransform")
				{
					field.SetValue(_component, _component.transform);
					continue;
				}
				GameObject child = new GameObject(field.Name);
				child.transform.SetParent(_component.transform, false);
				if (fieldType == typeof(GameObject))
				{
					field.SetValue(_component, child);
				}
				else if (fieldType == typeof(Transform))
				{
					field.SetValue(_component, child.transform);
				}
				else if (!fieldType.IsAbstract)
				{
					field.SetValue(_component, child.GetComponent(fieldType) ?? child.AddComponent(fieldType));
				}
			}
		}
	}
}
