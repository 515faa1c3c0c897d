// Stand-in for Unity's scene and prefab data and for Instantiate. Scenes and prefabs are lists of component types
// registered by the Player; their null serialized object fields get child objects (see DESIGN.md). Instantiate
// copies a tree the way Unity's serializer does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static partial class Engine
	{
		const int MaxDepth = 8;
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly sEngine = typeof(Engine).Assembly;
		static readonly Dictionary<string, List<KeyValuePair<string, Type[]>>> sScenes = new Dictionary<string, List<KeyValuePair<string, Type[]>>>();
		static readonly Dictionary<string, Type[]> sPrefabTypes = new Dictionary<string, Type[]>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly Dictionary<string, Type[]> sFieldComponents = new Dictionary<string, Type[]>();

		public static void RegisterScene(string sceneName, string rootObjectName, params Type[] components)
		{
			if (!sScenes.TryGetValue(sceneName, out var roots)) sScenes[sceneName] = roots = new List<KeyValuePair<string, Type[]>>();
			roots.Add(new KeyValuePair<string, Type[]>(rootObjectName, components));
		}

		public static void RegisterPrefab(string resourcesPath, params Type[] components) { sPrefabTypes[resourcesPath] = components; }

		public static void RegisterFieldComponents(Type owner, string fieldName, params Type[] components)
		{
			sFieldComponents[owner.FullName + "." + fieldName] = components;
		}

		// A field's child object that the scene or prefab holds inactive (a sub-view shown later by the scripts).
		public static void RegisterHiddenField(Type owner, string fieldName) { sHiddenFields.Add(owner.FullName + "." + fieldName); }

		static readonly HashSet<string> sHiddenFields = new HashSet<string>();

		// Plain named children under a field's object (or under each entry of a list field), found by Transform.Find;
		// a child gets the components registered for "field/name" (RegisterFieldComponents) and the children named for "field/name".
		public static void RegisterChildNames(Type owner, string fieldName, params string[] names) { sChildNames[owner.FullName + "." + fieldName] = names; }

		static readonly Dictionary<string, string[]> sChildNames = new Dictionary<string, string[]>();

		static void AddNamedChildren(GameObject go, Type owner, string field)
		{
			for (var t = owner; t != null; t = t.BaseType)
				if (sChildNames.TryGetValue(t.FullName + "." + field, out var names))
				{
					foreach (var name in names)
					{
						var named = new GameObject(name, true);
						Attach(named, go.mTransform);
						if (sFieldComponents.TryGetValue(t.FullName + "." + field + "/" + name, out var types)) AddAll(named, types, new List<Component>());
						AddNamedChildren(named, t, field + "/" + name);
					}
					return;
				}
		}

		// Children under a field's object, one per type; the int field indexField of the i-th one holds i (set in the editor).
		public static void RegisterIndexedChildren(Type owner, string fieldName, string indexField, params Type[] components)
		{
			sIndexedChildren[owner.FullName + "." + fieldName] = new KeyValuePair<string, Type[]>(indexField, components);
		}

		static readonly Dictionary<string, KeyValuePair<string, Type[]>> sIndexedChildren = new Dictionary<string, KeyValuePair<string, Type[]>>();

		static void AddIndexedChildren(GameObject go, Type owner, string field, List<Component> held, int depth)
		{
			if (!sIndexedChildren.TryGetValue(owner.FullName + "." + field, out var entry) || depth >= MaxDepth) return;
			for (int i = 0; i < entry.Value.Length; i++)
			{
				var c = NewChild(go, field + "_" + i, new[] { entry.Value[i] }, held, depth).GetComponent(entry.Value[i]);
				c.GetType().GetField(entry.Key, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(c, i);
			}
		}

		// The animation a prefab's object plays when enabled, as far as the scripts see it: after the given seconds it
		// shows the owner's field object (e.g. an animation-event receiver whose OnEnable goes on with the script).
		public static void RegisterEnableClip(Type owner, string fieldName, float seconds)
		{
			sEnableClips[owner] = new KeyValuePair<string, float>(fieldName, seconds);
		}

		static readonly Dictionary<Type, KeyValuePair<string, float>> sEnableClips = new Dictionary<Type, KeyValuePair<string, float>>();

		static void PlayEnableClip(Component c)
		{
			if (c is MonoBehaviour mb && sEnableClips.TryGetValue(c.GetType(), out var clip)) mb.StartCoroutine(EnableClip(mb, clip.Key, clip.Value));
			if (c is MonoBehaviour owner && sEnableEvents.TryGetValue(c.GetType(), out var e)) owner.StartCoroutine(EnableEvent(owner, e.Key, e.Value));
		}

		// The animation a prefab's object plays when enabled (in real time, as popups play while the game is paused) ends in
		// an animation event: after the given seconds it calls the method with the event's string (e.g. Listener("End")).
		public static void RegisterEnableEvent(Type owner, string method, string value, float seconds)
		{
			sEnableEvents[owner] = new KeyValuePair<string[], float>(new[] { method, value }, seconds);
		}

		static readonly Dictionary<Type, KeyValuePair<string[], float>> sEnableEvents = new Dictionary<Type, KeyValuePair<string[], float>>();

		// The clip an animator (on the owner's object or below it) plays on a trigger ends in an animation event, as above
		// ("object/trigger": only the animator on that object; more strings: the method's further string arguments).
		public static void RegisterTriggerEvent(Type owner, string trigger, string method, string value, float seconds, params string[] more)
		{
			sTriggerEvents.Add(new KeyValuePair<Type, string[]>(owner, new[] { trigger, method, value, seconds.ToString(System.Globalization.CultureInfo.InvariantCulture) }.Concat(more).ToArray()));
		}

		static readonly List<KeyValuePair<Type, string[]>> sTriggerEvents = new List<KeyValuePair<Type, string[]>>();

		internal static void PlayTriggerEvent(Animator animator, string trigger)
		{
			foreach (var e in sTriggerEvents)
			{
				if (e.Value[0] != trigger && e.Value[0] != animator.mGameObject.mName + "/" + trigger) continue;
				for (Transform t = animator.mGameObject.mTransform; t != null; t = t.mParent)
					if (t.mGameObject.GetComponent(e.Key) is MonoBehaviour owner && owner.isActiveAndEnabled)
					{
						owner.StartCoroutine(EnableEvent(owner, new[] { e.Value[1], e.Value[2] }.Concat(e.Value.Skip(4)).ToArray(), float.Parse(e.Value[3], System.Globalization.CultureInfo.InvariantCulture)));
						break;
					}
			}
		}

		// the event reaches the first script on the owner's object or above it (an event relay) that has the method
		static IEnumerator EnableEvent(MonoBehaviour owner, string[] call, float seconds)
		{
			yield return new WaitForSecondsRealtime(seconds);
			for (Transform t = owner.mGameObject.mTransform; t != null && !owner.mDestroyed; t = t.mParent)
				foreach (var c in t.mGameObject.mComponents.ToArray())
				{
					var m = c.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
						.Where(x => x.Name == call[0] && x.GetParameters().Length >= call.Length - 1 && x.GetParameters().Take(call.Length - 1).All(p => p.ParameterType == typeof(string)))
						.OrderBy(x => x.GetParameters().Skip(1).All(p => p.HasDefaultValue) ? 0 : 1).FirstOrDefault();
					if (m == null) continue;
					var args = m.GetParameters().Select(p => p.HasDefaultValue ? p.DefaultValue : null).ToArray();
					Array.Copy(call, 1, args, 0, call.Length - 1);
					m.Invoke(c, args);
					yield break;
				}
		}

		static IEnumerator EnableClip(MonoBehaviour owner, string fieldName, float seconds)
		{
			yield return new WaitForSeconds(seconds);
			var value = owner.GetType().GetField(fieldName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(owner);
			var go = value as GameObject ?? (value as Component)?.gameObject;
			if (go != null) go.SetActive(true);
		}

		static bool IsHiddenField(Type owner, string field)
		{
			for (var t = owner; t != null; t = t.BaseType)
				if (sHiddenFields.Contains(t.FullName + "." + field)) return true;
			return false;
		}

		internal static GameObject GetPrefab(string path)
		{
			if (sPrefabs.TryGetValue(path, out var go)) return go;
			// a path registered with a trailing '*' stands for each prefab of a folder whose name starts so (the longest wins)
			string key = sPrefabTypes.ContainsKey(path) ? path : sPrefabTypes.Keys.Where(k => k.EndsWith("*") && path.StartsWith(k.TrimEnd('*'), StringComparison.OrdinalIgnoreCase))
				.OrderByDescending(k => k.Length).FirstOrDefault();
			if (key == null) return null;
			go = new GameObject(path.Substring(path.LastIndexOf('/') + 1), true) { mTemplate = true };
			sPrefabs[path] = go;
			var held = new List<Component>();
			AddAll(go, sPrefabTypes[key], held);
			Fill(go, held, 0);
			LinkFields(key, go);
			return go;
		}

		static void BuildScene(List<KeyValuePair<string, Type[]>> roots)
		{
			var made = new List<GameObject>();
			var held = new List<Component>();
			foreach (var root in roots)
			{
				var go = new GameObject(root.Key, false);
				Attach(go, null);
				AddAll(go, root.Value, held);
				made.Add(go);
			}
			foreach (var go in made) Fill(go, held, 0);
			foreach (var go in made) WireToggles(go);
			foreach (var go in made) if (!go.mDestroyed) SetActive(go, true);
		}

		static void AddAll(GameObject go, Type[] types, List<Component> held)
		{
			foreach (var type in types)
			{
				if (typeof(Transform).IsAssignableFrom(type) || go.mComponents.Exists(c => c.GetType() == type)) continue;
				var c = AddComponent(go, type, false);
				if (c != null) held.Add(c);
			}
		}

		static void Fill(GameObject go, List<Component> held, int depth)
		{
			foreach (var c in go.mComponents.ToArray())
				if (c is MonoBehaviour) { FillFields(c, held, depth); PlaceUnderParents(c); }
		}

		static void FillFields(Component c, List<Component> held, int depth)
		{
			for (var t = c.GetType(); t != null && t.Assembly != sEngine; t = t.BaseType)
				foreach (var f in t.GetFields(Fields))
				{
					if (!IsSerialized(f) || f.IsDefined(typeof(HideInInspector), false)) continue;
					Type ft = f.FieldType;
					if (ft.IsArray || (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)))
					{
						FillList(c, f, held, depth);
						if (f.GetValue(c) == null) f.SetValue(c, ft.IsArray ? (object)Array.CreateInstance(ft.GetElementType(), 0) : Activator.CreateInstance(ft));
						continue;
					}
					if (f.GetValue(c) != null || sEmptyFields.Contains(c.GetType().FullName + "." + f.Name)) continue;
					object value = null;
					// the scene's own scripts are shared; library widgets (the Plugins stand-ins) are each field's own, like UI types,
					// and so is a field the Player registered (two cells of one type)
					if (typeof(MonoBehaviour).IsAssignableFrom(ft) && ft.Assembly != sEngine && ft.Assembly.GetName().Name != "Plugins"
						&& FieldComponents(c.GetType(), f.Name).Length == 0)
						value = held.Find(h => !h.mDestroyed && ft.IsInstanceOfType(h));
					if (value == null && depth < MaxDepth)
					{
						Type[] extra = FieldComponents(c.GetType(), f.Name);
						var outer = sOuter;
						sOuter = new KeyValuePair<Type, string>(c.GetType(), f.Name);
						GameObject child = null;
						if (ft == typeof(GameObject) || ft == typeof(Transform) || ft == typeof(RectTransform))
						{
							child = NewChild(c.mGameObject, f.Name, extra, held, depth);
							value = ft == typeof(GameObject) ? (object)child : child.mTransform;
						}
						else if (typeof(Component).IsAssignableFrom(ft) && !ft.IsAbstract && ft != typeof(MonoBehaviour) && ft != typeof(Behaviour))
						{
							var types = new Type[extra.Length + 1];
							types[0] = ft;
							extra.CopyTo(types, 1);
							child = NewChild(c.mGameObject, f.Name, types, held, depth);
							value = child.GetComponent(ft);
						}
						if (child != null) AddNamedChildren(child, c.GetType(), f.Name);
						if (child != null) AddIndexedChildren(child, c.GetType(), f.Name, held, depth);
						if (child != null && IsHiddenField(c.GetType(), f.Name)) child.mActiveSelf = false;
						sOuter = outer;
					}
					if (value != null) f.SetValue(c, value);
				}
		}

		// A field's object that the scene holds under another field's object of the same script (a text inside a panel).
		public static void RegisterFieldParent(Type owner, string fieldName, string parentField)
		{
			sFieldParents.Add(new KeyValuePair<Type, string[]>(owner, new[] { fieldName, parentField }));
		}

		static readonly List<KeyValuePair<Type, string[]>> sFieldParents = new List<KeyValuePair<Type, string[]>>();

		static void PlaceUnderParents(Component c)
		{
			const BindingFlags any = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
			foreach (var entry in sFieldParents)
			{
				if (!entry.Key.IsInstanceOfType(c)) continue;
				var child = entry.Key.GetField(entry.Value[0], any).GetValue(c);
				var parent = entry.Key.GetField(entry.Value[1], any).GetValue(c);
				var childGo = child as GameObject ?? (child as Component)?.mGameObject;
				var parentGo = parent as GameObject ?? (parent as Component)?.mGameObject;
				if (childGo != null && parentGo != null && childGo.mTransform.mParent == c.mGameObject.mTransform) childGo.mTransform.SetParent(parentGo.mTransform, false);
			}
		}

		// A list or array field stays as the code leaves it (a null one becomes empty, as Unity's serializer leaves it),
		// unless the Player registered its entries: then each registered type makes one child, one entry per child
		// (each child also carries the types registered for "field[]").
		static void FillList(Component c, FieldInfo f, List<Component> held, int depth)
		{
			Type[] entries = FieldComponents(c.GetType(), f.Name);
			var current = f.GetValue(c) as System.Collections.IList;
			// a fixed-size array of empty slots (new Text[5]) is the scene's to fill
			if (entries.Length == 0 || depth >= MaxDepth || (current != null && current.Cast<object>().Any(e => e != null))) return;
			Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
			var list = (System.Collections.IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
			var outer = sOuter;
			sOuter = new KeyValuePair<Type, string>(c.GetType(), f.Name);
			for (int i = 0; i < entries.Length; i++)
			{
				// a list of assets (Object) given script types holds the scripts: objects named after their classes
				if (et == typeof(Object)) { var script = new GameObject(entries[i].Name, true); Attach(script, c.mGameObject.mTransform); list.Add(script); continue; }
				var child = NewChild(c.mGameObject, f.Name + "_" + i, new[] { entries[i] }.Concat(FieldComponents(c.GetType(), f.Name + "[]")).ToArray(), held, depth);
				AddNamedChildren(child, c.GetType(), f.Name);
				list.Add(et == typeof(GameObject) ? child : et == typeof(Transform) ? child.mTransform : (object)child.GetComponent(et));
			}
			sOuter = outer;
			if (!f.FieldType.IsArray) { f.SetValue(c, list); return; }
			var array = Array.CreateInstance(et, list.Count);
			list.CopyTo(array, 0);
			f.SetValue(c, array);
		}

		// A Toggle's onValueChanged wired in the scene to a script's method(bool): the Toggle held in the script's field
		// (null = the Toggle on the script's own object); a Slider's, held so, to a method(float). Wired on each built scene object and each copy.
		public static void RegisterToggleAction(Type owner, string toggleField, string method)
		{
			sToggleActions.Add(new KeyValuePair<Type, string[]>(owner, new[] { toggleField, method }));
		}

		static readonly List<KeyValuePair<Type, string[]>> sToggleActions = new List<KeyValuePair<Type, string[]>>();

		static void WireToggles(GameObject go)
		{
			foreach (var c in go.mComponents.ToArray())
				foreach (var wiring in sToggleActions)
				{
					if (c.mDestroyed || !wiring.Key.IsInstanceOfType(c)) continue;
					var held = wiring.Value[0] == null ? go.GetComponent<UI.Toggle>()
						: wiring.Key.GetField(wiring.Value[0], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).GetValue(c);
					var owner = c;
					if (held is UI.Toggle toggle)
					{
						var method = wiring.Key.GetMethod(wiring.Value[1], new[] { typeof(bool) });
						toggle.onValueChanged.AddListener(on => method.Invoke(owner, new object[] { on }));
					}
					if (held is UI.Slider slider)
					{
						var change = wiring.Key.GetMethod(wiring.Value[1], new[] { typeof(float) });
						slider.onValueChanged.AddListener(value => change.Invoke(owner, new object[] { value }));
					}
				}
			foreach (var t in go.mTransform.mChildren.ToArray()) WireToggles(t.mGameObject);
		}

		// The field that the object being filled was made for: "Owner.field.innerField" entries (a cell prefab of one
		// list's scroll view) win over "Type.field" ones.
		static KeyValuePair<Type, string> sOuter;

		static Type[] FieldComponents(Type owner, string field)
		{
			for (var t = sOuter.Key; t != null; t = t.BaseType)
				if (sFieldComponents.TryGetValue(t.FullName + "." + sOuter.Value + "." + field, out var inner)) return inner;
			for (var t = owner; t != null; t = t.BaseType)
				if (sFieldComponents.TryGetValue(t.FullName + "." + field, out var types)) return types;
			return Type.EmptyTypes;
		}

		static GameObject NewChild(GameObject parent, string name, Type[] types, List<Component> held, int depth)
		{
			var go = new GameObject(name, true);
			Attach(go, parent.mTransform);
			AddAll(go, types, held);
			Fill(go, held, depth + 1);
			return go;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool worldPositionStays)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var src = original as GameObject ?? (original as Component)?.mGameObject;
			if (src == null)
			{
				var copy = original.ShallowCopy();
				copy.mName = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			var sources = new List<Component>();
			var root = CopyTree(src, map, sources);
			root.mName = src.mName + "(Clone)";
			root.mActiveSelf = false;
			foreach (var s in sources) CopyFields(s, map[s], map, 0);
			WireToggles(root);
			Vector3 world = src.mTransform.position;
			Attach(root, parent);
			if (parent == null || worldPositionStays) root.mTransform.position = world;
			SetActive(root, src.mActiveSelf);
			return original is GameObject ? root : map[original];
		}

		static GameObject CopyTree(GameObject src, Dictionary<Object, Object> map, List<Component> sources)
		{
			var dst = new GameObject(src.mName, src.mActiveSelf) { mTag = src.mTag };
			map[src] = dst;
			map[src.mTransform] = dst.mTransform;
			sources.Add(src.mTransform);
			foreach (var c in src.mComponents.ToArray())
			{
				if (c.mDestroyed || c is Transform) continue;
				var n = AddComponent(dst, c.GetType(), false);
				if (n == null) continue;
				map[c] = n;
				sources.Add(c);
			}
			foreach (var t in src.mTransform.mChildren)
				if (!t.mDestroyed) Attach(CopyTree(t.mGameObject, map, sources), dst.mTransform);
			return dst;
		}

		static void CopyFields(object src, object dst, Dictionary<Object, Object> map, int depth)
		{
			for (var t = src.GetType(); t != null && t != typeof(object) && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
			{
				bool engine = t.Assembly == sEngine;
				foreach (var f in t.GetFields(Fields))
					if (!f.IsLiteral && (engine ? !NotSerialized(f) : IsSerialized(f)))
						f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
			}
			if (src is Behaviour b) ((Behaviour)dst).mEnabled = b.mEnabled;
		}

		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out var mapped) ? mapped : o;
			var t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string) return v;
			if (IsEvent(t)) return Activator.CreateInstance(t, true);
			if (t.IsArray)
			{
				var a = (Array)v;
				var n = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) n.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var n = (IList)Activator.CreateInstance(t);
				foreach (var item in (IList)v) n.Add(CopyValue(item, map, depth));
				return n;
			}
			if (depth >= 10 || t.Assembly == sEngine || !IsSerializableType(t)) return v;
			var copy = Activator.CreateInstance(t, true);
			CopyFields(v, copy, map, depth + 1);
			return copy;
		}

		static bool IsEvent(Type t)
		{
			for (; t != null; t = t.BaseType)
				if (t.Namespace == "UnityEngine.Events" && t.Assembly == sEngine) return true;
			return false;
		}

		static bool IsSerialized(FieldInfo f)
		{
			return !f.IsStatic && !f.IsInitOnly && !f.IsLiteral && !NotSerialized(f)
				&& (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && IsSerializableType(f.FieldType);
		}

		static bool NotSerialized(FieldInfo f) { return f.IsDefined(typeof(NonSerializedAttribute), false); }

		static bool IsSerializableType(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && !t.GetElementType().IsArray && IsSerializableType(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var item = t.GetGenericArguments()[0];
				return !item.IsArray && !(item.IsGenericType && item.GetGenericTypeDefinition() == typeof(List<>)) && IsSerializableType(item);
			}
			if (t.Assembly == sEngine) return t.IsValueType || IsEvent(t);
			return !t.IsAbstract && !t.IsGenericType && t.IsDefined(typeof(SerializableAttribute), false)
				&& !typeof(Delegate).IsAssignableFrom(t) && (t.Namespace == null || !t.Namespace.StartsWith("System"));
		}

		// A field the scene or prefab leaves unset (the scripts set it, or never read it).
		public static void RegisterEmptyField(Type owner, string fieldName) { sEmptyFields.Add(owner.FullName + "." + fieldName); }

		static readonly HashSet<string> sEmptyFields = new HashSet<string>();

		// A list field (or a single object field) of the object at objectPath ("" = the root) in a prefab that holds other
		// objects of the same prefab (by path); for a string, number or bool field (or a widget's number or bool property), the target is the value set in the editor.
		// For a scene (prefabPath = the scene's name) the paths start with a root object's name.
		public static void RegisterFieldLinks(string prefabPath, string objectPath, string fieldName, params string[] targetPaths)
		{
			if (!sFieldLinks.TryGetValue(prefabPath, out var links)) sFieldLinks[prefabPath] = links = new List<string[]>();
			var link = new string[targetPaths.Length + 2];
			link[0] = objectPath;
			link[1] = fieldName;
			targetPaths.CopyTo(link, 2);
			links.Add(link);
		}

		static readonly Dictionary<string, List<string[]>> sFieldLinks = new Dictionary<string, List<string[]>>(StringComparer.OrdinalIgnoreCase);

		static Transform FindLinked(GameObject root, string path)
		{
			if (root != null) return path == "" ? root.mTransform : root.mTransform.Find(path);
			int slash = path.IndexOf('/');
			var top = sRoots.Find(go => !go.mDestroyed && go.mName == (slash < 0 ? path : path.Substring(0, slash)));
			return slash < 0 ? top.mTransform : top.mTransform.Find(path.Substring(slash + 1));
		}

		static void LinkFields(string prefabPath, GameObject root)
		{
			if (!sFieldLinks.TryGetValue(prefabPath, out var links)) return;
			foreach (var link in links)
			{
				var owner = FindLinked(root, link[0]);
				foreach (var c in owner.mGameObject.mComponents)
				{
					var f = c.GetType().GetField(link[1], BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
					// a widget's setting set in the editor (a number or bool property, e.g. a Slider's maxValue)
					var p = f == null ? c.GetType().GetProperty(link[1]) : null;
					if (p != null && p.PropertyType.IsPrimitive) p.SetValue(c, Convert.ChangeType(link[2], p.PropertyType, System.Globalization.CultureInfo.InvariantCulture));
					if (f == null) continue;
					// a value set in the editor (string, number or bool field), or a single object field: the one target
					if (f.FieldType == typeof(string) || f.FieldType.IsPrimitive)
					{
						f.SetValue(c, Convert.ChangeType(link[2], f.FieldType, System.Globalization.CultureInfo.InvariantCulture));
						continue;
					}
					// a position set in the editor ("x,y,z", e.g. a Transform's mLocalPosition)
					if (f.FieldType == typeof(Vector3))
					{
						float[] xyz = Array.ConvertAll(link[2].Split(','), v => float.Parse(v, System.Globalization.CultureInfo.InvariantCulture));
						f.SetValue(c, new Vector3(xyz[0], xyz[1], xyz[2]));
						continue;
					}
					if (!f.FieldType.IsArray && !f.FieldType.IsGenericType)
					{
						var target = FindLinked(root, link[2]);
						f.SetValue(c, f.FieldType == typeof(GameObject) ? target.mGameObject : f.FieldType == typeof(Transform) ? target : (object)target.mGameObject.GetComponent(f.FieldType));
						continue;
					}
					Type et = f.FieldType.IsArray ? f.FieldType.GetElementType() : f.FieldType.GetGenericArguments()[0];
					var list = (IList)Activator.CreateInstance(typeof(List<>).MakeGenericType(et));
					for (int i = 2; i < link.Length; i++) list.Add(FindLinked(root, link[i]).mGameObject.GetComponent(et));
					if (f.FieldType.IsArray) { var array = Array.CreateInstance(et, list.Count); list.CopyTo(array, 0); f.SetValue(c, array); }
					else f.SetValue(c, list);
				}
			}
		}
	}
}
