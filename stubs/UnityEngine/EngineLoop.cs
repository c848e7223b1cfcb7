// Stand-in for the Unity engine (a host program, not rebuilt): the object registry, life cycle and frame loop.
#pragma warning disable SYSLIB0050
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	// Driver of the stand-in (not Unity's API): used by the start and the tests.
	public static class EngineLoop
	{
		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
		}

		/// <summary>
		/// Frame advances the clocks by whatever step it is given, 1/30 s by default. Game time
		/// therefore moves only when Frame or Run is called, unlike Unity, whose step follows real
		/// elapsed time.
		/// </summary>
		const float DefaultFrame = 1f / 30f;

		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methodCache = new Dictionary<(Type, string), MethodInfo[]>();
		static int suspended;
		static bool inEndOfFrame;
		static string pendingScene;

		public static string CurrentScene { get; private set; }

		public static void RegisterScene(string name, Action build)
		{
			scenes[name] = build;
		}

		// Immediate: destroys the roots not kept with DontDestroyOnLoad, then builds the scene.
		// Awake/OnEnable of the built objects run once build() has returned (as for a scene file);
		// objects destroyed in their Awake are gone before any Start.
		public static void LoadScene(string name)
		{
			Action build;
			if (!scenes.TryGetValue(name, out build))
			{
				throw new ArgumentException("Scene '" + name + "' is not registered");
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentTransform == null && !go.keptOnLoad)
				{
					DestroyNow(go);
				}
			}
			CurrentScene = name;
			suspended++;
			try
			{
				build();
			}
			finally
			{
				suspended--;
			}
			foreach (GameObject go in objects.ToArray())
			{
				if (!go.destroyed && go.transform.parentTransform == null)
				{
					RefreshTree(go);
				}
			}
			RunDestroys();
		}

		// Marks a built object as a prefab asset: not in the scene (no life cycle, not found), its clones active.
		public static GameObject MakePrefab(GameObject go)
		{
			go.asset = true;
			RefreshTree(go);
			return go;
		}

		public static void Frame(float dt = DefaultFrame)
		{
			if (dt < 0f)
			{
				dt = 0f;
			}
			Time.frameCount++;
			Time.unscaledDeltaTime = dt;
			Time.unscaledNow += dt;
			Time.deltaTime = dt * Time.timeScale;
			Time.now += Time.deltaTime;
			Input.BeginFrame();

			// Each frame here calls only Start, Update and LateUpdate, with coroutines, Invoke
			// calls and end-of-frame coroutines in between. There is no FixedUpdate, physics,
			// OnGUI or rendering, which Unity's player loop also runs.
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.destroyed && !mb.started && mb.onEnableCalled)
				{
					mb.started = true;
					Call(mb, "Start");
				}
			}
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.destroyed && mb.started && mb.onEnableCalled)
				{
					Call(mb, "Update");
				}
			}
			RunCoroutines();
			RunInvokes();
			foreach (MonoBehaviour mb in Behaviours())
			{
				if (!mb.destroyed && mb.started && mb.onEnableCalled)
				{
					Call(mb, "LateUpdate");
				}
			}
			inEndOfFrame = true;
			RunCoroutines();
			inEndOfFrame = false;
			RunDestroys();
			Input.EndFrame();

			if (pendingScene != null)
			{
				string scene = pendingScene;
				pendingScene = null;
				LoadScene(scene);
			}
		}

		public static void Run(float seconds)
		{
			double end = Time.unscaledNow + seconds - 1e-4;
			while (Time.unscaledNow < end)
			{
				Frame();
			}
		}

		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray())
			{
				MarkDestroyed(go);
			}
			objects.Clear();
			pendingDestroys.Clear();
			foreach (Coroutine co in coroutines.ToArray())
			{
				co.done = true;
			}
			coroutines.Clear();
			invokes.Clear();
			suspended = 0;
			inEndOfFrame = false;
			pendingScene = null;
			CurrentScene = null;
			Time.now = 0;
			Time.unscaledNow = 0;
			Time.deltaTime = DefaultFrame;
			Time.unscaledDeltaTime = DefaultFrame;
			Time.timeScale = 1f;
			Time.frameCount = 0;
			Input.Reset();
			Random.InitState(0);
			UnityEngine.Advertisements.Advertisement.Reset();
		}

		internal static void RequestScene(string name)
		{
			pendingScene = name;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
		}

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
				{
					MonoBehaviour mb = c as MonoBehaviour;
					if (mb != null)
					{
						list.Add(mb);
					}
				}
			}
			return list;
		}

		// ---- components and life cycle ----

		internal static Component AddComponent(GameObject go, Type type)
		{
			if (type == typeof(Transform) || (type == typeof(RectTransform) && go.transform is RectTransform))
			{
				return go.transform;
			}
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type req in new[] { rc.m_Type0 })
				{
					if (req != null && !req.IsAbstract && go.GetComponent(req) == null)
					{
						AddComponent(go, req);
					}
				}
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			go.Attach(c);
			FillSerializedDefaults(c, c.GetType(), 0);
			if (c is MonoBehaviour)
			{
				Refresh((MonoBehaviour)c);
			}
			return c;
		}

		internal static void RefreshTree(GameObject go)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					if (c is MonoBehaviour)
					{
						Refresh((MonoBehaviour)c);
					}
				}
			}
		}

		static void Subtree(GameObject go, List<GameObject> list)
		{
			list.Add(go);
			foreach (Transform t in go.transform.children.ToArray())
			{
				Subtree(t.gameObject, list);
			}
		}

		// Brings a behaviour's Awake/OnEnable/OnDisable in line with its object's activity and `enabled`.
		internal static void Refresh(MonoBehaviour mb)
		{
			if (mb.destroyed || mb.go == null)
			{
				return;
			}
			bool active = mb.go.activeInHierarchy;
			if (active && !mb.awoken && suspended == 0)
			{
				mb.awoken = true;
				Call(mb, "Awake");
				if (mb.destroyed)
				{
					return;
				}
				active = mb.go.activeInHierarchy;
			}
			bool enable = active && mb.enabledFlag && mb.awoken;
			if (enable && !mb.onEnableCalled && suspended == 0)
			{
				mb.onEnableCalled = true;
				Call(mb, "OnEnable");
			}
			else if (!enable && mb.onEnableCalled)
			{
				mb.onEnableCalled = false;
				Call(mb, "OnDisable");
			}
			if (!active)
			{
				StopCoroutines(mb, c => true);
			}
		}

		// As Unity's serializer: public and [SerializeField] fields of list, array, string and
		// [Serializable] class types are never null.
		static void FillSerializedDefaults(object target, Type type, int depth)
		{
			if (depth > 7)
			{
				return;
			}
			foreach (FieldInfo f in SerializedFields(type))
			{
				object v = f.GetValue(target);
				Type ft = f.FieldType;
				if (v == null)
				{
					if (ft == typeof(string))
					{
						v = "";
					}
					else if (ft.IsArray)
					{
						v = Array.CreateInstance(ft.GetElementType(), 0);
					}
					else if (IsList(ft) || IsSerializableClass(ft))
					{
						v = New(ft);
					}
					if (v != null)
					{
						f.SetValue(target, v);
					}
				}
				if (v != null && IsSerializableClass(ft))
				{
					FillSerializedDefaults(v, v.GetType(), depth + 1);
				}
			}
		}

		static object New(Type t)
		{
			return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				? Activator.CreateInstance(t, true)
				: RuntimeHelpers.GetUninitializedObject(t);
		}

		static bool IsList(Type t)
		{
			return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
		}

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsSerializable && !t.IsGenericType && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t != typeof(string) && t.Assembly != typeof(object).Assembly
				&& t.Assembly != typeof(EngineLoop).Assembly;
		}

		static bool IsSerializableType(Type t)
		{
			if (t.IsArray)
			{
				return t.GetArrayRank() == 1 && IsSerializableElement(t.GetElementType());
			}
			if (IsList(t))
			{
				return IsSerializableElement(t.GetGenericArguments()[0]);
			}
			return IsSerializableElement(t);
		}

		static bool IsSerializableElement(Type t)
		{
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
				|| (t.IsValueType && t.Assembly == typeof(EngineLoop).Assembly)
				|| (t.IsValueType && t.IsSerializable && t.Assembly != typeof(object).Assembly)
				|| IsSerializableClass(t) || typeof(UnityEngine.Events.UnityEventBase).IsAssignableFrom(t);
		}

		static IEnumerable<FieldInfo> SerializedFields(Type type)
		{
			for (Type t = type; t != null && t.Assembly != typeof(EngineLoop).Assembly && t != typeof(object); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if ((f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized
						&& IsSerializableType(f.FieldType))
					{
						yield return f;
					}
				}
			}
		}

		// ---- messages ----

		static MethodInfo[] Methods(Type type, string name)
		{
			(Type, string) key = (type, name);
			MethodInfo[] found;
			if (methodCache.TryGetValue(key, out found))
			{
				return found;
			}
			List<MethodInfo> list = new List<MethodInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && n <= 1 && !m.ContainsGenericParameters && !list.Exists(x => x.GetParameters().Length == n))
					{
						list.Add(m);
					}
				}
			}
			found = list.ToArray();
			methodCache[key] = found;
			return found;
		}

		static bool TryInvoke(MonoBehaviour mb, string name, object value, out object result)
		{
			result = null;
			MethodInfo[] ms = Methods(mb.GetType(), name);
			if (ms.Length == 0)
			{
				return false;
			}
			int wanted = value != null ? 1 : 0;
			MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == wanted) ?? ms[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = null;
			if (ps.Length == 1)
			{
				object arg = value;
				if (arg == null && ps[0].ParameterType.IsValueType)
				{
					arg = Activator.CreateInstance(ps[0].ParameterType);
				}
				args = new[] { arg };
			}
			try
			{
				result = m.Invoke(mb, args);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException ?? e);
			}
			catch (ArgumentException e)
			{
				Report(e);
			}
			return true;
		}

		internal static void Report(Exception e)
		{
			Debug.LogException(e);
		}

		// A life-cycle message: an IEnumerator method (e.g. Start) is started as a coroutine.
		static void Call(MonoBehaviour mb, string name)
		{
			Message(mb, name, null);
		}

		internal static void Message(MonoBehaviour mb, string name, object value)
		{
			object result;
			if (TryInvoke(mb, name, value, out result) && result is IEnumerator && !mb.destroyed)
			{
				StartCoroutine(mb, (IEnumerator)result, name);
			}
		}

		internal static object CallMethod(MonoBehaviour mb, string name, object value)
		{
			object result;
			if (!TryInvoke(mb, name, value, out result))
			{
				Debug.LogError("No method " + name + " on " + mb.GetType().Name);
			}
			return result;
		}

		// ---- coroutines ----

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine, string methodName)
		{
			Coroutine co = new Coroutine();
			co.owner = mb;
			co.methodName = methodName;
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					Report(e);
					Finish(co, false);
					return;
				}
				if (co.done)
				{
					return;
				}
				if (!moved)
				{
					co.stack.Pop();
					if (co.stack.Count == 0)
					{
						Finish(co, true);
						return;
					}
					continue;
				}
				object y = top.Current;
				co.yieldFrame = Time.frameCount;
				if (y is IEnumerator)
				{
					co.stack.Push((IEnumerator)y);
					continue;
				}
				Coroutine other = y as Coroutine;
				if (other != null)
				{
					if (other.finished)
					{
						continue;
					}
					co.wait = Coroutine.Wait.Routine;
					co.waitingFor = other;
					other.waiters.Add(co);
					return;
				}
				if (y is WaitForSeconds)
				{
					co.wait = Coroutine.Wait.Seconds;
					co.until = Time.time + ((WaitForSeconds)y).seconds;
					return;
				}
				if (y is WaitForEndOfFrame)
				{
					co.wait = Coroutine.Wait.EndOfFrame;
					co.yieldFrame = inEndOfFrame ? Time.frameCount + 1 : Time.frameCount;
					return;
				}
				co.wait = Coroutine.Wait.Frame;
				return;
			}
		}

		static void Finish(Coroutine co, bool completed)
		{
			if (co.done)
			{
				return;
			}
			co.done = true;
			co.finished = completed;
			coroutines.Remove(co);
			if (!completed)
			{
				return;
			}
			foreach (Coroutine w in co.waiters.ToArray())
			{
				if (!w.done && w.waitingFor == co)
				{
					w.waitingFor = null;
					if (Alive(w.owner))
					{
						Step(w);
					}
				}
			}
		}

		static bool Alive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.go != null && mb.go.activeInHierarchy;
		}

		static void RunCoroutines()
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done)
				{
					continue;
				}
				if (!Alive(co.owner))
				{
					Finish(co, false);
					continue;
				}
				bool ready;
				if (inEndOfFrame)
				{
					ready = co.wait == Coroutine.Wait.EndOfFrame && Time.frameCount >= co.yieldFrame;
				}
				else
				{
					ready = (co.wait == Coroutine.Wait.Frame && Time.frameCount > co.yieldFrame)
						|| (co.wait == Coroutine.Wait.Seconds && Time.frameCount > co.yieldFrame && Time.time >= co.until);
				}
				if (ready)
				{
					Step(co);
				}
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb, Predicate<Coroutine> which)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.owner == (object)mb && !co.done && which(co))
				{
					Finish(co, false);
				}
			}
		}

		// ---- Invoke ----

		internal static void AddInvoke(MonoBehaviour mb, string method, float delay)
		{
			InvokeEntry e = new InvokeEntry();
			e.owner = mb;
			e.method = method;
			e.time = Time.time + delay;
			invokes.Add(e);
		}

		internal static void CancelInvoke(MonoBehaviour mb, string method)
		{
			invokes.RemoveAll(e => e.owner == (object)mb && (method == null || e.method == method));
		}

		static void RunInvokes()
		{
			List<InvokeEntry> due = invokes.FindAll(e => e.time <= Time.time);
			due.Sort((a, b) => a.time.CompareTo(b.time));
			foreach (InvokeEntry e in due)
			{
				if (!invokes.Contains(e))
				{
					continue;
				}
				invokes.Remove(e);
				if (!e.owner.destroyed)
				{
					CallMethod(e.owner, e.method, null);
				}
			}
		}

		// ---- destroy ----

		internal static void ScheduleDestroy(Object obj, float delay)
		{
			pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + Math.Max(0f, delay)));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 10; pass++)
			{
				List<KeyValuePair<Object, float>> due = pendingDestroys.FindAll(p => p.Value <= Time.time);
				if (due.Count == 0)
				{
					return;
				}
				pendingDestroys.RemoveAll(p => p.Value <= Time.time);
				foreach (KeyValuePair<Object, float> p in due)
				{
					if (!p.Key.destroyed)
					{
						DestroyNow(p.Key);
					}
				}
			}
		}

		internal static void DestroyNow(Object obj)
		{
			GameObject go = obj as GameObject;
			if (go != null)
			{
				List<GameObject> tree = new List<GameObject>();
				Subtree(go, tree);
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.onEnableCalled)
						{
							mb.onEnableCalled = false;
							Call(mb, "OnDisable");
						}
					}
				}
				foreach (GameObject g in tree)
				{
					foreach (Component c in g.components.ToArray())
					{
						MonoBehaviour mb = c as MonoBehaviour;
						if (mb != null && mb.awoken && !mb.destroyed)
						{
							Call(mb, "OnDestroy");
						}
					}
				}
				if (go.transform.parentTransform != null)
				{
					go.transform.parentTransform.children.Remove(go.transform);
					go.transform.parentTransform = null;
				}
				foreach (GameObject g in tree)
				{
					MarkDestroyed(g);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null)
			{
				MonoBehaviour mb = comp as MonoBehaviour;
				if (mb != null)
				{
					if (mb.onEnableCalled)
					{
						mb.onEnableCalled = false;
						Call(mb, "OnDisable");
					}
					if (mb.awoken)
					{
						Call(mb, "OnDestroy");
					}
					StopCoroutines(mb, c => true);
					CancelInvoke(mb, null);
				}
				comp.destroyed = true;
				if (comp.go != null)
				{
					comp.go.components.Remove(comp);
				}
				return;
			}
			obj.destroyed = true;
		}

		static void MarkDestroyed(GameObject g)
		{
			g.destroyed = true;
			foreach (Component c in g.components)
			{
				c.destroyed = true;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null)
				{
					StopCoroutines(mb, x => true);
					CancelInvoke(mb, null);
				}
			}
			objects.Remove(g);
		}

		// ---- finding ----

		internal static IEnumerable<Object> FindActive(Type type)
		{
			foreach (GameObject go in objects.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy)
				{
					continue;
				}
				if (type.IsInstanceOfType(go))
				{
					yield return go;
				}
				foreach (Component c in go.components.ToArray())
				{
					if (!c.destroyed && type.IsInstanceOfType(c))
					{
						yield return c;
					}
				}
			}
		}

		internal static GameObject FindGameObject(string name)
		{
			string first = name.TrimStart('/');
			string rest = null;
			int slash = first.IndexOf('/');
			if (slash >= 0)
			{
				rest = first.Substring(slash + 1);
				first = first.Substring(0, slash);
			}
			foreach (GameObject go in objects)
			{
				if (go.destroyed || go.name != first || !go.activeInHierarchy)
				{
					continue;
				}
				if (name.StartsWith("/") && go.transform.parentTransform != null)
				{
					continue;
				}
				if (rest == null)
				{
					return go;
				}
				Transform t = go.transform.Find(rest);
				if (t != null && t.gameObject.activeInHierarchy)
				{
					return t.gameObject;
				}
			}
			return null;
		}

		// ---- Instantiate ----

		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			GameObject root = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (root == null)
			{
				return original.CloneAsset();
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject copy;
			suspended++;
			try
			{
				copy = CloneTree(root, map, pairs);
				copy.name = root.name + "(Clone)";
				Transform ct = copy.transform;
				if (parent == null || worldSpace)
				{
					ct.localPosition = root.transform.position;
					ct.localRotation = root.transform.rotation;
					ct.localScale = root.transform.lossyScale;
				}
				Func<object, object> remap = v => Remap(v, map, 0);
				foreach (KeyValuePair<Component, Component> p in pairs)
				{
					CopyFields(p.Key, p.Value, remap, map);
				}
				if (parent != null)
				{
					ct.SetParent(parent, worldSpace);
				}
				if (position.HasValue)
				{
					ct.position = position.Value;
					ct.rotation = rotation.Value;
				}
			}
			finally
			{
				suspended--;
			}
			if (suspended == 0)
			{
				RefreshTree(copy);
			}
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.name);
			dst.active = src.active;
			dst.tag = src.tag;
			map[src] = dst;
			foreach (Component c in src.components)
			{
				if (c.destroyed)
				{
					continue;
				}
				Component n;
				if (c is Transform)
				{
					if (c is RectTransform)
					{
						dst.Attach(new RectTransform());
					}
					n = dst.transform;
					n.transform.localPosition = src.transform.localPosition;
					n.transform.localRotation = src.transform.localRotation;
					n.transform.localScale = src.transform.localScale;
				}
				else
				{
					n = (Component)Activator.CreateInstance(c.GetType(), true);
					dst.Attach(n);
				}
				if (c is Behaviour)
				{
					((Behaviour)n).enabledFlag = ((Behaviour)c).enabledFlag;
				}
				map[c] = n;
				pairs.Add(new KeyValuePair<Component, Component>(c, n));
			}
			foreach (Transform child in src.transform.children)
			{
				if (child.destroyed)
				{
					continue;
				}
				GameObject cc = CloneTree(child.gameObject, map, pairs);
				cc.transform.parentTransform = dst.transform;
				dst.transform.children.Add(cc.transform);
			}
			return dst;
		}

		static readonly HashSet<Type> engineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(Transform) };

		static void CopyFields(Component src, Component dst, Func<object, object> remap, Dictionary<object, object> map)
		{
			for (Type t = src.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
			{
				bool builtIn = t.Assembly == typeof(EngineLoop).Assembly;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (builtIn)
					{
						if (!f.IsInitOnly)
						{
							f.SetValue(dst, remap(f.GetValue(src)));
						}
					}
					else if (IsSerializedField(f))
					{
						f.SetValue(dst, remap(f.GetValue(src)));
					}
				}
			}
			dst.CopyBuiltIn(src, remap);
			if (src.GetType().Assembly != typeof(EngineLoop).Assembly)
			{
				FillSerializedDefaults(dst, dst.GetType(), 0);
			}
		}

		static bool IsSerializedField(FieldInfo f)
		{
			return (f.IsPublic || f.IsDefined(typeof(SerializeField), true)) && !f.IsInitOnly && !f.IsNotSerialized && IsSerializableType(f.FieldType);
		}

		// A copied field value: objects inside the copied hierarchy become their copies; lists, arrays
		// and [Serializable] classes are copied; a UnityEvent comes without the listeners added at run time;
		// anything else is shared.
		static object Remap(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null)
			{
				return null;
			}
			Object o = v as Object;
			if (o != null)
			{
				object m;
				return map.TryGetValue(o, out m) ? m : o;
			}
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || v is string)
			{
				return v;
			}
			Array arr = v as Array;
			if (arr != null && arr.Rank == 1)
			{
				Array a = Array.CreateInstance(t.GetElementType(), arr.Length);
				for (int i = 0; i < arr.Length; i++)
				{
					a.SetValue(Remap(arr.GetValue(i), map, depth), i);
				}
				return a;
			}
			if (IsList(t))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v)
				{
					list.Add(Remap(e, map, depth));
				}
				return list;
			}
			if (v is UnityEngine.Events.UnityEventBase)
			{
				return Activator.CreateInstance(t, true);
			}
			if (depth < 7 && (IsSerializableClass(t) || (t.IsValueType && t.IsSerializable && t.Assembly != typeof(object).Assembly && t.Assembly != typeof(EngineLoop).Assembly)))
			{
				object n = t.IsValueType ? v : New(t);
				foreach (FieldInfo f in SerializedFields(t))
				{
					f.SetValue(n, Remap(f.GetValue(v), map, depth + 1));
				}
				return n;
			}
			return v;
		}
	}
}
