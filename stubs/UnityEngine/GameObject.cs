// Stands in for Unity 4's UnityEngine.GameObject (components, activity, layer, Find, SendMessage) and SendMessageOptions.
// A "placeholder" GameObject stands for missing art: it answers any child path and any component type on demand.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComps = new List<Component>();
        internal readonly Transform mTransform;
        internal bool mActive = true, mInScene, mPlaceholder;

        public GameObject() : this("New Game Object") { }
        public GameObject(string iName) : this(iName, true) { }
        internal GameObject(string iName, bool iInScene)
        {
            name = iName;
            mTransform = new Transform();
            Attach(mTransform);
            mInScene = iInScene;
            if (iInScene) PlayerLoop.sRoots.Add(this);
        }

        internal static GameObject Placeholder(string iName) => new GameObject(iName, false) { mPlaceholder = true };

        internal void Attach(Component c) { c.mGameObject = this; mComps.Add(c); }

        public Transform transform => mTransform;
        public GameObject gameObject => this;
        public Animation animation => GetComponent<Animation>();
        /// <summary>
        /// Any value is kept here; Unity accepts only layers 0 to 31 and logs an error for others.
        /// </summary>
        public int layer { get; set; }
        public bool activeSelf => mActive;
        public bool activeInHierarchy
        {
            get
            {
                for (Transform t = mTransform; t != null; t = t.mParent)
                    if (!t.gameObject.mActive) return false;
                return true;
            }
        }
        public bool active { get => activeInHierarchy; set => SetActive(value); }

        public void SetActive(bool iValue)
        {
            if (mActive == iValue) return;
            bool aWas = activeInHierarchy;
            mActive = iValue;
            PlayerLoop.ActivityChanged(this, aWas);
        }

        public void SetActiveRecursively(bool iValue)
        {
            foreach (Transform t in mTransform.mChildren.ToArray()) t.gameObject.SetActiveRecursively(iValue);
            SetActive(iValue);
        }

        public T AddComponent<T>() => (T)(object)AddComponent(typeof(T));

        internal Component AddComponent(Type iType)
        {
            if (iType.IsAbstract || !typeof(Component).IsAssignableFrom(iType) || iType == typeof(Transform))
            {
                Debug.LogError("AddComponent: can't add " + iType.Name + " to " + name);
                return null;
            }
            foreach (RequireComponent r in iType.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.mType, false) == null) AddComponent(r.mType);
            Component c;
            try { c = (Component)Activator.CreateInstance(iType, true); }
            catch (TargetInvocationException e) { PlayerLoop.Report(e.InnerException); return null; }
            Attach(c);
            if (mInScene && activeInHierarchy && c is MonoBehaviour mb) PlayerLoop.Wake(mb);
            return c;
        }

        internal Component GetComponent(Type iType, bool iMake)
        {
            foreach (Component c in mComps)
                if (!c.mDestroyed && iType.IsInstanceOfType(c)) return c;
            // A placeholder makes the missing component, where Unity's GetComponent returns null
            // when the object has no such component; abstract types and non-components still give
            // null.
            if (!iMake || !mPlaceholder || iType.IsAbstract || !typeof(Component).IsAssignableFrom(iType)) return null;
            Component a = AddComponent(iType);
            // The missing prefab held it, so it woke when the prefab was instantiated, even if the copy is inactive now.
            if (mInScene && a is MonoBehaviour mb && !mb.mAwoken)
            {
                MonoBehaviour aWaking = PlayerLoop.sPrefabWake;
                PlayerLoop.sPrefabWake = mb;
                PlayerLoop.Wake(mb);
                PlayerLoop.sPrefabWake = aWaking;
                PlayerLoop.Send(mb, "OnDisable");
                foreach (Coroutine c in PlayerLoop.sCoroutines) if (c.mOwner == mb) c.mDone = true;
            }
            return a;
        }

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T), true);

        public T GetComponentInChildren<T>()
        {
            List<Component> aList = new List<Component>();
            Collect(typeof(T), aList, true);
            // Unlike Unity, which gives null when nothing matches, a placeholder falls back to
            // making the component on itself.
            return aList.Count > 0 ? (T)(object)aList[0] : mPlaceholder ? GetComponent<T>() : default;
        }

        public T[] GetComponentsInChildren<T>()
        {
            List<Component> aList = new List<Component>();
            Collect(typeof(T), aList, false);
            T[] r = new T[aList.Count];
            for (int i = 0; i < r.Length; i++) r[i] = (T)(object)aList[i];
            return r;
        }

        // Depth first over the active part of the hierarchy, as Unity does.
        void Collect(Type iType, List<Component> iList, bool iFirst)
        {
            if (!activeInHierarchy) return;
            Stack<Transform> aStack = new Stack<Transform>();
            aStack.Push(mTransform);
            while (aStack.Count > 0)
            {
                GameObject g = aStack.Pop().gameObject;
                if (!g.mActive || g.mDestroyed) continue;
                foreach (Component c in g.mComps)
                    if (!c.mDestroyed && iType.IsInstanceOfType(c))
                    {
                        iList.Add(c);
                        if (iFirst) return;
                    }
                for (int i = g.mTransform.mChildren.Count - 1; i >= 0; i--) aStack.Push(g.mTransform.mChildren[i]);
            }
        }

        public void SendMessage(string iMethod, object iValue = null, SendMessageOptions iOptions = SendMessageOptions.RequireReceiver)
        {
            if (!activeInHierarchy) return;
            bool aFound = false;
            foreach (Component c in mComps.ToArray())
                if (c is MonoBehaviour mb && !mb.mDestroyed) aFound |= PlayerLoop.Send(mb, iMethod, iValue, true);
            if (!aFound && iOptions == SendMessageOptions.RequireReceiver)
                Debug.LogError("SendMessage " + iMethod + " has no receiver!");
        }

        public void SendMessage(string iMethod, SendMessageOptions iOptions) => SendMessage(iMethod, null, iOptions);

        // "/a/b" from a root, "a/b" a path under a root, "name" any active object by name.
        public static GameObject Find(string iName)
        {
            string aPath = iName.TrimStart('/');
            int aSlash = aPath.IndexOf('/');
            foreach (GameObject aRoot in PlayerLoop.sRoots.ToArray())
            {
                if (aRoot.mDestroyed) continue;
                Transform t = null;
                if (aSlash < 0 && iName.StartsWith("/")) t = aRoot.name == aPath ? aRoot.mTransform : null;
                else if (aSlash < 0) t = FindByName(aRoot.mTransform, aPath);
                else if (aRoot.name == aPath.Substring(0, aSlash)) t = aRoot.mTransform.Find(aPath.Substring(aSlash + 1), false);
                if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
            }
            return null;
        }

        static Transform FindByName(Transform t, string iName)
        {
            if (!t.gameObject.mActive) return null;
            if (t.name == iName) return t;
            foreach (Transform c in t.mChildren)
            {
                Transform r = FindByName(c, iName);
                if (r != null) return r;
            }
            return null;
        }
    }
}
