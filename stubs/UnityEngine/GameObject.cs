// Stand-in for Unity's GameObject: components, active state, lookups. Every object's transform is a RectTransform.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> mComponents = new List<Component>();
		internal readonly RectTransform mTransform;
		internal bool mActiveSelf = true, mTemplate, mKeep;
		internal string mTag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, true) { Engine.Attach(this, null); }
		internal GameObject(string name, bool active)
		{
			mName = name;
			mActiveSelf = active;
			mTransform = new RectTransform();
			mTransform.mGameObject = this;
			mComponents.Add(mTransform);
		}

		public Transform transform { get { return mTransform; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return mActiveSelf; } }
		public bool activeInHierarchy
		{
			get { return mActiveSelf && !mTemplate && (mTransform.mParent == null || mTransform.mParent.mGameObject.activeInHierarchy); }
		}
		public bool active { get { return activeInHierarchy; } }
		public string tag { get { return mTag; } set { mTag = value; } }

		public void SetActive(bool value) { Engine.SetActive(this, value); }
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type componentType) { return Engine.AddComponent(this, componentType, true); }

		public T GetComponent<T>()
		{
			foreach (var c in mComponents)
				if (!c.mDestroyed && c is T t) return t;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (var c in mComponents)
				if (!c.mDestroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			var all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			var list = new List<T>();
			Collect(this, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
		{
			if (go.mDestroyed || (!includeInactive && !go.activeInHierarchy)) return;
			foreach (var c in go.mComponents)
				if (!c.mDestroyed && c is T t) list.Add(t);
			foreach (var child in go.mTransform.mChildren) Collect(child.mGameObject, includeInactive, list);
		}

		public static GameObject Find(string name)
		{
			foreach (var root in Engine.RootObjects)
			{
				var found = FindActive(root, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject FindActive(GameObject go, string name)
		{
			if (!go.activeInHierarchy) return null;
			if (go.mName == name) return go;
			foreach (var child in go.mTransform.mChildren)
			{
				var found = FindActive(child.mGameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}
}
