// Stand-in for the Unity engine (UnityEngine): Object, GameObject, Component, Behaviour and MonoBehaviour.
using System;
using System.Linq;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        internal bool mDead;
        string mName = "";

        public virtual string name
        {
            get { return mName; }
            set { mName = value; }
        }

        internal static bool Alive(Object o) { return (object)o != null && !o.mDead; }

        // A destroyed Object compares equal to null, as in Unity.
        public static bool operator ==(Object a, Object b)
        {
            if ((object)a == null || (object)b == null)
            {
                return !Alive(a) && !Alive(b);
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return (o == null || o is Object) && this == (Object)o; }
        public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Instantiate(original); }

        // The live components of type T on active objects, in creation order.
        public static T[] FindObjectsOfType<T>() where T : Component
        {
            return Engine.SceneObjects().Where(g => g.activeInHierarchy).SelectMany(g => g.mComponents.OfType<T>()).ToArray();
        }
        public static void Destroy(Object obj) { Engine.Destroy(obj); }
        public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

        public static void DontDestroyOnLoad(Object obj)
        {
            GameObject go = obj as GameObject ?? (obj as Component)?.gameObject;
            if (Alive(go))
            {
                go.transform.root.gameObject.mKeep = true;
            }
        }

        internal Object CloneAsset()
        {
            Object o = (Object)MemberwiseClone();
            o.name = name + "(Clone)";
            return o;
        }
    }

    public sealed class GameObject : Object
    {
        internal List<Component> mComponents = new List<Component>();
        internal bool mActive = true;
        internal bool mInScene;
        internal bool mKeep;
        internal bool mDying;

        /// <summary>
        /// Any string is accepted here, while Unity throws when a tag that is not defined in the
        /// project's tag list is assigned.
        /// </summary>
        public string tag = "Untagged";
        /// <summary>
        /// Any int is stored here, while Unity accepts only layers 0 to 31 and reports an error for
        /// any other value.
        /// </summary>
        public int layer;

        public GameObject(string name)
        {
            this.name = name;
            mComponents.Add(new Transform { mGameObject = this });
            if (Engine.sBuilding == 0)
            {
                mInScene = true;
                Engine.Register(this);
            }
        }

        public Transform transform { get { return (Transform)mComponents[0]; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActive; } }

        public bool activeInHierarchy
        {
            get
            {
                Transform p = transform.mParent;
                return mActive && (p == null || p.gameObject.activeInHierarchy);
            }
        }

        public void SetActive(bool value)
        {
            if (mActive != value)
            {
                mActive = value;
                Engine.RefreshTree(this);
            }
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if (type == typeof(RectTransform))
            {
                return UseRectTransform();
            }
            if (type.Namespace == "UnityEngine.UI" || type.Name == "Canvas")
            {
                UseRectTransform();
            }
            Component c = (Component)Activator.CreateInstance(type, true);
            c.mGameObject = this;
            mComponents.Add(c);
            if (c is Behaviour b && mInScene)
            {
                Engine.Register(b);
                Engine.Refresh(b);
            }
            return c;
        }

        // Turns the Transform into a RectTransform, keeping its place in the hierarchy.
        internal RectTransform UseRectTransform()
        {
            Transform old = transform;
            if (old is RectTransform rt)
            {
                return rt;
            }
            rt = new RectTransform { mGameObject = this };
            rt.CopyLocal(old);
            rt.mParent = old.mParent;
            rt.mChildren = old.mChildren;
            foreach (Transform c in rt.mChildren)
            {
                c.mParent = rt;
            }
            if (rt.mParent != null)
            {
                rt.mParent.mChildren[rt.mParent.mChildren.IndexOf(old)] = rt;
            }
            mComponents[0] = rt;
            old.mDead = true;
            return rt;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type type)
        {
            foreach (Component c in mComponents)
            {
                if (!c.mDead && type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            List<T> list = new List<T>();
            Collect(this, includeInactive, list);
            return list.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> list)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            foreach (Component c in go.mComponents)
            {
                if (!c.mDead && c is T t)
                {
                    list.Add(t);
                }
            }
            foreach (Transform child in go.transform.mChildren.ToArray())
            {
                Collect(child.gameObject, includeInactive, list);
            }
        }

        public void SendMessage(string methodName, object value) { Engine.Send(this, methodName, value, true); }

        // An active scene object by name, or by a path of names ("Canvas/Button").
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && Engine.PathEndsWith(go.transform, name))
                {
                    return go;
                }
            }
            return null;
        }

        /// <summary>
        /// A tag that is not defined simply yields null here, while Unity throws for it.
        /// </summary>
        public static GameObject FindWithTag(string tag)
        {
            foreach (GameObject go in Engine.SceneObjects())
            {
                if (go.activeInHierarchy && go.tag == tag)
                {
                    return go;
                }
            }
            return null;
        }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }

        public override string name
        {
            get { return mGameObject.name; }
            set { mGameObject.name = value; }
        }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return mGameObject.GetComponentsInChildren<T>(includeInactive); }
        public void SendMessage(string methodName, object value) { mGameObject.SendMessage(methodName, value); }
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        internal bool mAwoken;
        internal bool mStarted;
        internal bool mOnEnabled;

        public bool enabled
        {
            get { return mEnabled; }
            set
            {
                if (mEnabled != value)
                {
                    mEnabled = value;
                    Engine.Refresh(this);
                }
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
    }
}
