// Stand-in for the Unity engine (UnityEngine): the player loop, object lifetimes, messages and Instantiate; Engine is the host's entry.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public static class Engine
    {
        public static Action<string> SceneLoader;
        public static bool QuitRequested;

        internal static int sBuilding;
        static List<GameObject> sObjects = new List<GameObject>();
        static List<Behaviour> sBehaviours = new List<Behaviour>();
        static List<Object> sPending = new List<Object>();
        static float sFixedAccum;
        static Dictionary<(Type, string), MethodInfo[]> sMethods = new Dictionary<(Type, string), MethodInfo[]>();

        public static void Frame(float dt, Touch[] touches = null, KeyCode[] keysUp = null, int[] mouseButtonsHeld = null)
        {
            Time.deltaTime = dt;
            Time.time += dt;
            Time.frameCount++;
            Input.Set(touches, keysUp, mouseButtonsHeld);
            Behaviour[] all = sBehaviours.ToArray();
            foreach (Behaviour b in all)
            {
                if (b.mOnEnabled && !b.mStarted)
                {
                    b.mStarted = true;
                    Call(b, "Start");
                }
            }
            // All accumulated time is caught up in fixed steps within one frame here, whereas
            // Unity limits one frame's catch-up through Time.maximumDeltaTime, so a long dt gives
            // more FixedUpdate calls in this stub than in Unity.
            for (sFixedAccum += dt; sFixedAccum >= Time.fixedDeltaTime - 1e-5f; sFixedAccum -= Time.fixedDeltaTime)
            {
                Time.deltaTime = Time.fixedDeltaTime;
                Pass(all, "FixedUpdate");
                Time.deltaTime = dt;
            }
            Pass(all, "Update");
            Pass(all, "LateUpdate");
            GUI.Labels.Clear();
            // OnGUI is called once per frame in this stub, whereas Unity calls it several times
            // per frame, at least once for layout and once for repaint.
            Pass(all, "OnGUI");
            while (sPending.Count > 0)
            {
                Object[] list = sPending.ToArray();
                sPending.Clear();
                foreach (Object o in list)
                {
                    DestroyNow(o);
                }
            }
            sObjects.RemoveAll(g => g.mDead);
            sBehaviours.RemoveAll(b => b.mDead);
            Input.Set(null, null, null);
        }

        static void Pass(Behaviour[] all, string message)
        {
            foreach (Behaviour b in all)
            {
                if (b.mOnEnabled && !b.mStarted)
                {
                    b.mStarted = true;
                    Call(b, "Start");
                }
                if (b.mOnEnabled)
                {
                    Call(b, message);
                }
            }
        }

        public static void Tap(GameObject go)
        {
            if (!Object.Alive(go) || !go.activeInHierarchy)
            {
                return;
            }
            UI.Button button = go.GetComponent<UI.Button>();
            if (button != null && button.enabled && button.interactable)
            {
                try
                {
                    button.onClick.Invoke();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                }
            }
        }

        public static void Clear()
        {
            sPending.Clear();
            foreach (GameObject go in sObjects.ToArray())
            {
                if (go.transform.mParent == null)
                {
                    DestroyNow(go);
                }
            }
            sObjects.Clear();
            sBehaviours.Clear();
            sFixedAccum = 0f;
            QuitRequested = false;
            GUI.Labels.Clear();
            Input.Set(null, null, null);
        }

        internal static void LoadScene(string sceneName)
        {
            // Old root objects are destroyed and the loader runs at once here, whereas Unity's
            // SceneManager.LoadScene completes only in the next frame.
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.mDead && go.transform.mParent == null && !go.mKeep)
                {
                    DestroyNow(go);
                }
            }
            SceneLoader?.Invoke(sceneName);
        }

        internal static void Register(GameObject go) { sObjects.Add(go); }
        internal static void Register(Behaviour b) { sBehaviours.Add(b); }

        internal static IEnumerable<GameObject> SceneObjects()
        {
            foreach (GameObject go in sObjects.ToArray())
            {
                if (!go.mDead)
                {
                    yield return go;
                }
            }
        }

        internal static bool PathEndsWith(Transform t, string path)
        {
            string[] parts = path.Split('/');
            for (int i = parts.Length - 1; i >= 0; i--)
            {
                if (i == 0 && parts[0] == "")
                {
                    return t == null;
                }
                if (t == null || t.name != parts[i])
                {
                    return false;
                }
                t = t.mParent;
            }
            return true;
        }

        // Brings a behaviour's messages in line with its state: Awake once its object is active in the
        // scene, then OnEnable / OnDisable as it becomes enabled and active or stops being so.
        internal static void Refresh(Behaviour b)
        {
            GameObject go = b.mGameObject;
            bool live = go.mInScene && !go.mDying && !b.mDead && go.activeInHierarchy;
            if (live && !b.mAwoken)
            {
                b.mAwoken = true;
                Call(b, "Awake");
                live = go.mInScene && !go.mDying && !b.mDead && go.activeInHierarchy;
            }
            bool want = live && b.mEnabled;
            if (want != b.mOnEnabled)
            {
                b.mOnEnabled = want;
                Call(b, want ? "OnEnable" : "OnDisable");
            }
        }

        internal static void RefreshTree(GameObject root)
        {
            if (root.mInScene)
            {
                foreach (Behaviour b in root.GetComponentsInChildren<Behaviour>(true))
                {
                    Refresh(b);
                }
            }
        }

        internal static void Destroy(Object obj)
        {
            if (Object.Alive(obj) && !sPending.Contains(obj))
            {
                sPending.Add(obj);
            }
        }

        internal static void DestroyNow(Object obj)
        {
            if (!Object.Alive(obj))
            {
                return;
            }
            if (obj is GameObject go)
            {
                if (go.mDying)
                {
                    return;
                }
                Behaviour[] bs = go.GetComponentsInChildren<Behaviour>(true);
                List<GameObject> gos = new List<GameObject>();
                foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                {
                    t.gameObject.mDying = true;
                    gos.Add(t.gameObject);
                }
                foreach (Behaviour b in bs)
                {
                    Refresh(b);
                }
                foreach (Behaviour b in bs)
                {
                    if (b.mAwoken && !b.mDead)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                go.transform.mParent?.mChildren.Remove(go.transform);
                go.transform.mParent = null;
                foreach (GameObject g in gos)
                {
                    g.mDead = true;
                    foreach (Component c in g.mComponents)
                    {
                        c.mDead = true;
                    }
                }
            }
            else if (obj is Transform)
            {
                Debug.LogError("Destroying the Transform component is not permitted; destroy the GameObject instead.");
            }
            else if (obj is Component c)
            {
                c.mDead = true;
                if (c is Behaviour b)
                {
                    if (b.mOnEnabled)
                    {
                        b.mOnEnabled = false;
                        Call(b, "OnDisable");
                    }
                    if (b.mAwoken)
                    {
                        Call(b, "OnDestroy");
                    }
                }
                c.mGameObject.mComponents.Remove(c);
            }
            else
            {
                obj.mDead = true;
            }
        }

        static MethodInfo[] Methods(Type type, string name)
        {
            if (!sMethods.TryGetValue((type, name), out MethodInfo[] found))
            {
                List<MethodInfo> list = new List<MethodInfo>();
                for (Type t = type; t != null && t != typeof(Behaviour); t = t.BaseType)
                {
                    foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (m.Name == name && m.GetParameters().Length <= 1 && !m.ContainsGenericParameters)
                        {
                            list.Add(m);
                        }
                    }
                }
                sMethods[(type, name)] = found = list.ToArray();
            }
            return found;
        }

        static void Call(Behaviour b, string name)
        {
            foreach (MethodInfo m in Methods(b.GetType(), name))
            {
                if (m.GetParameters().Length == 0)
                {
                    Invoke(b, m, null);
                    return;
                }
            }
        }

        static void Invoke(Behaviour b, MethodInfo m, object[] args)
        {
            try
            {
                m.Invoke(b, args);
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException ?? e);
            }
        }

        // SendMessage: every behaviour of the object that has the method gets it; none is no error.
        internal static void Send(GameObject go, string name, object value, bool hasValue)
        {
            if (!Object.Alive(go))
            {
                return;
            }
            // A behaviour without a matching method is skipped, and no receiver at all logs
            // nothing, unlike Unity's GameObject.SendMessage, whose default RequireReceiver option
            // logs an error.
            foreach (Component c in go.mComponents.ToArray())
            {
                if (!(c is Behaviour b) || b.mDead)
                {
                    continue;
                }
                MethodInfo best = null;
                foreach (MethodInfo m in Methods(b.GetType(), name))
                {
                    ParameterInfo[] ps = m.GetParameters();
                    if (ps.Length == 1 && hasValue && (value == null ? !ps[0].ParameterType.IsValueType : ps[0].ParameterType.IsInstanceOfType(value)))
                    {
                        best = m;
                        break;
                    }
                    if (ps.Length == 0 && best == null)
                    {
                        best = m;
                    }
                }
                if (best != null)
                {
                    Invoke(b, best, best.GetParameters().Length == 0 ? null : new[] { value });
                }
            }
        }

        // Deep copy of the hierarchy; references inside it are pointed at the copies.
        internal static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                return original.CloneAsset();
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<Component> sources = new List<Component>();
            GameObject root;
            sBuilding++;
            try
            {
                root = CopyTree(src, map, sources);
                foreach (Component s in sources)
                {
                    Component d = (Component)map[s];
                    CopyFields(s, d, s.GetType(), map);
                    if (s is Behaviour sb)
                    {
                        ((Behaviour)d).mEnabled = sb.mEnabled;
                    }
                }
            }
            finally
            {
                sBuilding--;
            }
            root.name = src.name + "(Clone)";
            Transform[] all = root.GetComponentsInChildren<Transform>(true);
            foreach (Transform t in all)
            {
                t.gameObject.mInScene = true;
                Register(t.gameObject);
                foreach (Component c in t.gameObject.mComponents)
                {
                    if (c is Behaviour b)
                    {
                        Register(b);
                    }
                }
            }
            RefreshTree(root);
            return (Object)map[original];
        }

        static GameObject CopyTree(GameObject s, Dictionary<object, object> map, List<Component> sources)
        {
            GameObject d = new GameObject(s.name) { tag = s.tag, layer = s.layer, mActive = s.mActive };
            if (s.transform is RectTransform)
            {
                d.UseRectTransform();
            }
            d.transform.CopyLocal(s.transform);
            map[s] = d;
            map[s.transform] = d.transform;
            foreach (Component c in s.mComponents)
            {
                if (!(c is Transform) && !c.mDead)
                {
                    Component n = (Component)Activator.CreateInstance(c.GetType(), true);
                    n.mGameObject = d;
                    d.mComponents.Add(n);
                    map[c] = n;
                    sources.Add(c);
                }
            }
            foreach (Transform child in s.transform.mChildren)
            {
                GameObject dc = CopyTree(child.gameObject, map, sources);
                dc.transform.mParent = d.transform;
                d.transform.mChildren.Add(dc.transform);
            }
            return d;
        }

        static bool EngineBase(Type t)
        {
            return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour)
                || t == typeof(Transform) || t == typeof(RectTransform);
        }

        static void CopyFields(object s, object d, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; t != null && !EngineBase(t); t = t.BaseType)
            {
                // Every instance field is copied, private and unserialized ones included, unlike
                // Unity's Instantiate, which clones only serialized fields.
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    f.SetValue(d, CloneValue(f.GetValue(s), map));
                }
            }
        }

        static object CloneValue(object v, Dictionary<object, object> map)
        {
            // Strings, delegates and reflection objects are shared with the original, so a copied
            // delegate still targets the original's objects; Unity's Instantiate does not carry
            // such unserialized fields over at all.
            if (v == null || v is string || v is Delegate || v is Type || v is MemberInfo)
            {
                return v;
            }
            if (v is Object o)
            {
                return map.TryGetValue(o, out object copy) ? copy : o;
            }
            Type t = v.GetType();
            if (t.IsPrimitive || t.IsEnum || t.Namespace == "UnityEngine" && t.IsValueType)
            {
                return v;
            }
            if (map.TryGetValue(v, out object done))
            {
                return done;
            }
            if (v is Array a)
            {
                Array na = (Array)a.Clone();
                map[v] = na;
                if (a.Rank == 1 && !t.GetElementType().IsPrimitive)
                {
                    for (int i = 0; i < a.Length; i++)
                    {
                        na.SetValue(CloneValue(a.GetValue(i), map), i);
                    }
                }
                return na;
            }
            if (!t.IsValueType && !t.IsSerializable && t.Assembly != typeof(Object).Assembly)
            {
                return v;
            }
            object n = RuntimeHelpers.GetUninitializedObject(t);
            if (!t.IsValueType)
            {
                map[v] = n;
            }
            CopyFields(v, n, t, map);
            return n;
        }
    }
}
