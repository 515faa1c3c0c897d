// Stand-in for Unity's player loop: the frame driver that the Player calls. It keeps the live objects, sends the
// script messages (Awake, OnEnable, Start, Update, LateUpdate, OnDisable, OnDestroy), runs coroutines and
// Invoke, destroys objects at the end of a frame and loads scenes from the registered scene list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		public static string ResourcesFolder;

		class InvokeEntry { public MonoBehaviour Owner; public string Name; public double Due; public float Rate; public bool Dead; }

		static readonly List<GameObject> sRoots = new List<GameObject>();
		static readonly List<MonoBehaviour> sBehaviours = new List<MonoBehaviour>();
		static readonly List<ScriptableObject> sScriptables = new List<ScriptableObject>();
		static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> sInvokes = new List<InvokeEntry>();
		static readonly List<Object> sDestroyQueue = new List<Object>();
		static readonly Dictionary<(Type, string, int), MethodInfo> sMethods = new Dictionary<(Type, string, int), MethodInfo>();
		static string sActiveScene = "", sPendingScene;
		static AsyncOperation sPendingOp;

		public static IEnumerable<GameObject> RootObjects { get { return sRoots.FindAll(go => !go.mDestroyed); } }
		public static string ActiveSceneName { get { return sActiveScene; } }

		public static void LoadFirstScene(string sceneName)
		{
			LoadSceneNow(sceneName);
			Step();
		}

		public static void Run(float seconds)
		{
			for (int n = (int)Math.Ceiling(seconds / Time.Frame - 1e-6); n > 0; n--) Step();
		}

		/// <summary>
		/// Unlike Unity's player loop, a step sends no FixedUpdate or OnGUI and simulates no
		/// physics or animation, and coroutines waiting for the end of the frame resume right after
		/// LateUpdate.
		/// </summary>
		public static void Step()
		{
			Time.Advance();
			RunStarts();
			foreach (var mb in sBehaviours.ToArray()) if (Ready(mb)) Send(mb, "Update");
			RunInvokes();
			RunCoroutines(false);
			foreach (var mb in sBehaviours.ToArray()) if (Ready(mb)) Send(mb, "LateUpdate");
			RunCoroutines(true);
			FlushDestroys();
			RunSceneLoad();
		}

		public static void Reset()
		{
			foreach (var go in sRoots) MarkDestroyed(go);
			foreach (var go in sPrefabs.Values) MarkDestroyed(go);
			foreach (var so in sScriptables) so.mDestroyed = true;
			sRoots.Clear(); sBehaviours.Clear(); sScriptables.Clear(); sCoroutines.Clear(); sInvokes.Clear(); sDestroyQueue.Clear();
			sScenes.Clear(); sPrefabTypes.Clear(); sPrefabs.Clear(); sFieldComponents.Clear(); sHiddenFields.Clear(); sChildNames.Clear(); sEmptyFields.Clear(); sFieldLinks.Clear(); sIndexedChildren.Clear(); sEnableClips.Clear(); sEnableEvents.Clear(); sTriggerEvents.Clear(); sToggleActions.Clear(); sFieldParents.Clear();
			sActiveScene = ""; sPendingScene = null; sPendingOp = null;
			Resources.Reset();
			Random.Reset();
			Time.Reset();
			Input.Reset();
		}

		public static T FindActive<T>() where T : Component { return (T)FindActive(typeof(T)); }

		public static Component FindActive(Type type)
		{
			foreach (var root in RootObjects)
				foreach (var c in root.GetComponentsInChildren<Component>())
					if (type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.mEnabled)) return c;
			return null;
		}

		// ---- messages ----

		internal static MethodInfo FindMethod(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (sMethods.TryGetValue(key, out var found)) return found;
			const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
			for (var t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(ScriptableObject); t = t.BaseType)
				foreach (var m in t.GetMethods(flags))
					if (m.Name == name && (argCount < 0 || m.GetParameters().Length == argCount)) { found = m; break; }
			sMethods[key] = found;
			return found;
		}

		internal static object Call(Object target, MethodInfo method, object[] args)
		{
			try { return method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null); }
			catch (Exception e) { LogException(e); return null; }
		}

		internal static void Send(Object target, string message)
		{
			if (!(target is MonoBehaviour) && !(target is ScriptableObject)) return;
			var m = FindMethod(target.GetType(), message, 0);
			// The return value is dropped, so a Start or other message declared as IEnumerator
			// never runs its body, whereas Unity runs such a Start as a coroutine.
			if (m != null) Call(target, m, null);
		}

		internal static void LogException(Exception e) { Debug.LogException(e); }

		static bool Ready(MonoBehaviour mb) { return !mb.mDestroyed && mb.mStarted && mb.mEnabled && mb.mGameObject.activeInHierarchy; }

		static void RunStarts()
		{
			for (bool any = true; any;)
			{
				any = false;
				foreach (var mb in sBehaviours.ToArray())
					if (!mb.mStarted && mb.mAwoken && !mb.mDestroyed && mb.mEnabled && mb.mGameObject.activeInHierarchy)
					{
						mb.mStarted = any = true;
						Send(mb, "Start");
					}
			}
		}

		// ---- objects and activation ----

		internal static void Attach(GameObject go, Transform parent)
		{
			go.mTransform.mParent = parent;
			if (parent != null) parent.mChildren.Add(go.mTransform);
			else if (!go.mTemplate) sRoots.Add(go);
		}

		internal static Component AddComponent(GameObject go, Type type, bool awake)
		{
			if (type == null || type.IsAbstract || !typeof(Component).IsAssignableFrom(type) || typeof(Transform).IsAssignableFrom(type))
			{
				Console.Error.WriteLine("AddComponent: cannot add type '" + type + "' to '" + go.name + "'");
				return null;
			}
			var c = (Component)Activator.CreateInstance(type, true);
			c.mGameObject = go;
			go.mComponents.Add(c);
			if (c is MonoBehaviour mb) sBehaviours.Add(mb);
			if (awake && go.activeInHierarchy) Wake(c);
			return c;
		}

		static void Wake(Component c)
		{
			if (c.mDestroyed || !c.mGameObject.activeInHierarchy) return;
			if (!c.mAwoken) { c.mAwoken = true; Send(c, "Awake"); }
			if (c is Behaviour b && b.mEnabled && !b.mLive && !c.mDestroyed && c.mGameObject.activeInHierarchy)
			{
				b.mLive = true;
				Send(c, "OnEnable");
				PlayEnableClip(c);
			}
		}

		static void Activate(GameObject go)
		{
			foreach (var c in go.mComponents.ToArray()) Wake(c);
			foreach (var t in go.mTransform.mChildren.ToArray())
				if (t.mGameObject.activeInHierarchy && !t.mDestroyed) Activate(t.mGameObject);
		}

		static void Deactivate(GameObject go)
		{
			foreach (var c in go.mComponents.ToArray())
			{
				if (c is MonoBehaviour mb) StopCoroutines(mb, null, true);
				if (c is Behaviour b && b.mLive) { b.mLive = false; Send(c, "OnDisable"); }
			}
			foreach (var t in go.mTransform.mChildren.ToArray())
				if (t.mGameObject.mActiveSelf) Deactivate(t.mGameObject);
		}

		internal static void SetActive(GameObject go, bool value)
		{
			if (go.mActiveSelf == value) return;
			bool was = go.activeInHierarchy;
			go.mActiveSelf = value;
			bool now = go.activeInHierarchy;
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		internal static void SetEnabled(Behaviour b, bool value)
		{
			if (b.mEnabled == value) return;
			b.mEnabled = value;
			if (b.mGameObject == null || !b.mAwoken || !b.mGameObject.activeInHierarchy) return;
			if (value && !b.mLive) { b.mLive = true; Send(b, "OnEnable"); }
			else if (!value && b.mLive) { b.mLive = false; Send(b, "OnDisable"); }
		}

		internal static void SetParent(Transform t, Transform parent, bool worldPositionStays)
		{
			if (t.mParent == parent) return;
			for (var p = parent; p != null; p = p.mParent)
				if (p == t) { Console.Error.WriteLine("SetParent: '" + t.name + "' cannot become a child of its own child"); return; }
			var go = t.mGameObject;
			bool was = go.activeInHierarchy;
			Vector3 pos = t.position, scale = t.lossyScale;
			if (t.mParent != null) t.mParent.mChildren.Remove(t);
			else sRoots.Remove(go);
			Attach(go, parent);
			if (worldPositionStays)
			{
				t.position = pos;
				Vector3 ps = parent == null ? new Vector3(1f, 1f, 1f) : parent.lossyScale;
				t.mLocalScale = new Vector3(Transform.Div(scale.x, ps.x), Transform.Div(scale.y, ps.y), Transform.Div(scale.z, ps.z));
			}
			bool now = go.activeInHierarchy;
			if (!was && now) Activate(go);
			else if (was && !now) Deactivate(go);
		}

		internal static void KeepOnLoad(Object target)
		{
			var go = target as GameObject ?? (target as Component)?.mGameObject;
			if (go == null) return;
			Transform t = go.mTransform;
			while (t.mParent != null) t = t.mParent;
			t.mGameObject.mKeep = true;
		}

		internal static void AddScriptable(ScriptableObject so) { sScriptables.Add(so); }

		// ---- destroy ----

		internal static void QueueDestroy(Object obj)
		{
			if (obj == null || sDestroyQueue.Contains(obj)) return;
			sDestroyQueue.Add(obj);
		}

		static void FlushDestroys()
		{
			while (sDestroyQueue.Count > 0)
			{
				var list = sDestroyQueue.ToArray();
				sDestroyQueue.Clear();
				foreach (var o in list) DestroyNow(o);
			}
			sBehaviours.RemoveAll(mb => mb.mDestroyed);
		}

		static void DestroyNow(Object o)
		{
			if (o.mDestroyed) return;
			var owner = o as GameObject ?? (o as Component)?.mGameObject;
			Transform root = owner?.mTransform;
			while (root != null && root.mParent != null) root = root.mParent;
			if (root != null && root.mGameObject.mTemplate) Console.Error.WriteLine("Destroying assets is not permitted to avoid data loss.");
			else if (o is GameObject go) DestroyObject(go);
			else if (o is Transform) Console.Error.WriteLine("Destroying the transform component is not permitted.");
			else if (o is Component c)
			{
				if (c is MonoBehaviour mb) StopCoroutines(mb, null, true);
				if (c is Behaviour b && b.mLive) { b.mLive = false; Send(c, "OnDisable"); }
				if (c.mAwoken) Send(c, "OnDestroy");
				c.mDestroyed = true;
				c.mGameObject.mComponents.Remove(c);
			}
			else
			{
				if (o is ScriptableObject) { Send(o, "OnDisable"); Send(o, "OnDestroy"); }
				o.mDestroyed = true;
			}
		}

		static void DestroyObject(GameObject go)
		{
			if (go.activeInHierarchy) Deactivate(go);
			SendDestroy(go);
			MarkDestroyed(go);
			var t = go.mTransform;
			if (t.mParent != null) t.mParent.mChildren.Remove(t);
			else sRoots.Remove(go);
		}

		static void SendDestroy(GameObject go)
		{
			foreach (var c in go.mComponents.ToArray()) if (c.mAwoken && !c.mDestroyed) Send(c, "OnDestroy");
			foreach (var t in go.mTransform.mChildren.ToArray()) SendDestroy(t.mGameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.mDestroyed = true;
			foreach (var c in go.mComponents)
			{
				c.mDestroyed = true;
				if (c is MonoBehaviour mb) StopCoroutines(mb, null, true);
			}
			foreach (var t in go.mTransform.mChildren) MarkDestroyed(t.mGameObject);
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string name)
		{
			if (routine == null) return null;
			if (owner.mDestroyed || !owner.mGameObject.activeInHierarchy)
			{
				Console.Error.WriteLine("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			var co = new Coroutine { mOwner = owner, mName = name };
			co.mStack.Push(routine);
			sCoroutines.Add(co);
			Resume(co);
			return co;
		}

		internal static void StopCoroutines(MonoBehaviour owner, string name, bool all)
		{
			foreach (var co in sCoroutines)
				if (ReferenceEquals(co.mOwner, owner) && (all || co.mName == name)) co.mDone = true;
		}

		static void Resume(Coroutine co)
		{
			while (!co.mDone)
			{
				var top = co.mStack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { LogException(e); co.mDone = true; return; }
				if (co.mDone) return;
				if (!more)
				{
					co.mStack.Pop();
					if (co.mStack.Count == 0) co.mDone = true;
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator nested) { co.mStack.Push(nested); continue; }
				co.mWait = y;
				co.mFrame = Time.frameCount;
				if (y is WaitForSeconds w) co.mUntil = Time.sTime + w.mSeconds;
				return;
			}
		}

		static bool CanResume(Coroutine co, bool endOfFrame)
		{
			if (co.mWait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame || co.mFrame >= Time.frameCount) return false;
			if (co.mWait is WaitForSeconds) return Time.sTime >= co.mUntil - 1e-6;
			if (co.mWait is Coroutine inner) return inner.mDone;
			return true;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (var co in sCoroutines.ToArray())
			{
				if (co.mDone) continue;
				if (co.mOwner.mDestroyed || !co.mOwner.mGameObject.activeInHierarchy) { co.mDone = true; continue; }
				if (CanResume(co, endOfFrame)) Resume(co);
			}
			sCoroutines.RemoveAll(co => co.mDone);
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour owner, string name, float time, float rate)
		{
			sInvokes.Add(new InvokeEntry { Owner = owner, Name = name, Due = Time.sTime + time, Rate = rate });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string name)
		{
			foreach (var e in sInvokes) if (ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name)) e.Dead = true;
		}

		internal static bool IsInvoking(MonoBehaviour owner, string name)
		{
			return sInvokes.Exists(e => !e.Dead && ReferenceEquals(e.Owner, owner) && (name == null || e.Name == name));
		}

		static void RunInvokes()
		{
			foreach (var e in sInvokes.ToArray())
			{
				if (e.Dead) continue;
				if (e.Owner.mDestroyed) { e.Dead = true; continue; }
				if (Time.sTime < e.Due - 1e-6) continue;
				// A repeat rate at or below Frame/1000 is raised to that, where Unity's
				// InvokeRepeating rejects repeat rates at or below 0.00001.
				if (e.Rate >= 0f) e.Due += Math.Max(e.Rate, Time.Frame * 1e-3); else e.Dead = true;
				var m = FindMethod(e.Owner.GetType(), e.Name, 0);
				if (m == null) Console.Error.WriteLine("Trying to Invoke method: " + e.Owner.GetType().Name + "." + e.Name + " couldn't be called.");
				else Call(e.Owner, m, null);
			}
			sInvokes.RemoveAll(e => e.Dead);
		}

		// ---- scenes ----

		internal static void RequestScene(string sceneName, AsyncOperation op)
		{
			if (!sScenes.ContainsKey(sceneName))
			{
				Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			sPendingScene = sceneName;
			sPendingOp = op;
		}

		static void RunSceneLoad()
		{
			if (sPendingScene == null) return;
			if (sPendingOp != null && !sPendingOp.allowSceneActivation) { sPendingOp.mProgress = 0.9f; return; }
			var name = sPendingScene;
			var op = sPendingOp;
			sPendingScene = null;
			sPendingOp = null;
			LoadSceneNow(name);
			if (op != null) op.mDoneAfterFrame = Time.frameCount - 1;
		}

		static void LoadSceneNow(string sceneName)
		{
			if (!sScenes.TryGetValue(sceneName, out var roots))
			{
				Console.Error.WriteLine("Scene '" + sceneName + "' couldn't be loaded because it has not been added to the build settings.");
				return;
			}
			foreach (var go in sRoots.ToArray()) if (!go.mKeep && !go.mDestroyed) DestroyObject(go);
			FlushDestroys();
			sActiveScene = sceneName;
			BuildScene(roots);
			LinkFields(sceneName, null);
		}
	}
}
