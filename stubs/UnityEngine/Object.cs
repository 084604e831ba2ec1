// Stands in for Unity 4's UnityEngine.Object (name, Instantiate, Destroy*, DontDestroyOnLoad, Unity's null semantics),
// and the attributes AddComponentMenu and RequireComponent; the empty namespace UnityEngine.Assertions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Assertions { internal static class Assert { } }

namespace UnityEngine
{
    public class Object
    {
        internal bool mDestroyed;
        string mName = "";
        static readonly List<WeakReference<Object>> sAll = new List<WeakReference<Object>>();
        static int sPruneAt = 4096;

        public Object()
        {
            lock (sAll)
            {
                if (sAll.Count >= sPruneAt)
                {
                    sAll.RemoveAll(w => !w.TryGetTarget(out Object o) || o.mDestroyed);
                    sPruneAt = sAll.Count * 2 + 4096;
                }
                sAll.Add(new WeakReference<Object>(this));
            }
        }

        public virtual string name { get => mName; set => mName = value; }

        internal static Object[] All(Type iType)
        {
            List<Object> aList = new List<Object>();
            lock (sAll)
                foreach (WeakReference<Object> w in sAll)
                    if (w.TryGetTarget(out Object o) && !o.mDestroyed && iType.IsInstanceOfType(o)) aList.Add(o);
            return aList.ToArray();
        }

        public static Object Instantiate(Object iOriginal)
        {
            if (iOriginal is null) throw new ArgumentException("The thing you want to instantiate is null.");
            if (iOriginal is GameObject aGo) return CloneGameObject(aGo, null);
            if (iOriginal is Component aComp)
            {
                Dictionary<Object, Object> aMap = new Dictionary<Object, Object>();
                CloneGameObject(aComp.gameObject, aMap);
                return aMap[aComp];
            }
            // Objects other than GameObjects and components get a shallow copy, so reference
            // fields such as a Texture2D's pixel array or a Material's offset dictionary are
            // shared with the original; Unity's copy does not share that data.
            Object aCopy = (Object)iOriginal.MemberwiseClone();
            aCopy.mName = iOriginal.mName + "(Clone)";
            lock (sAll) sAll.Add(new WeakReference<Object>(aCopy));
            return aCopy;
        }

        public static void Destroy(Object iObj) => PlayerLoop.QueueDestroy(iObj);
        public static void DestroyObject(Object iObj) => PlayerLoop.QueueDestroy(iObj);
        public static void DestroyImmediate(Object iObj) => PlayerLoop.DestroyNow(iObj);
        /// <summary>
        /// iAllowDestroyingAssets is dropped and both overloads take the same path, while Unity
        /// lets DestroyImmediate remove an asset only when this flag is true.
        /// </summary>
        public static void DestroyImmediate(Object iObj, bool iAllowDestroyingAssets) => PlayerLoop.DestroyNow(iObj);
        // No scene is ever unloaded here, so every object already survives.
        public static void DontDestroyOnLoad(Object iObj) { }

        static bool IsNull(Object o) => o is null || o.mDestroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Deep copy of a GameObject hierarchy: components' fields are copied, references into the copied hierarchy
        // are remapped to the copies; the copy is a scene root, awakened like Unity does.
        static GameObject CloneGameObject(GameObject iGo, Dictionary<Object, Object> iMap)
        {
            Dictionary<Object, Object> aMap = iMap ?? new Dictionary<Object, Object>();
            List<Component> aSources = new List<Component>();
            GameObject aRoot = CloneTree(iGo, null, aMap, aSources);
            foreach (Component aSrc in aSources) CopyFields(aSrc, (Component)aMap[aSrc], aMap);
            aRoot.name = iGo.name + "(Clone)";
            Transform s = iGo.transform, t = aRoot.transform;
            t.mPos = s.position; t.mRot = s.rotation; t.mScale = s.localScale;
            PlayerLoop.SetInScene(aRoot, true);
            PlayerLoop.sRoots.Add(aRoot);
            if (aRoot.activeSelf) PlayerLoop.Activate(aRoot);
            return aRoot;
        }

        static GameObject CloneTree(GameObject iGo, Transform iParent, Dictionary<Object, Object> iMap, List<Component> iSources)
        {
            GameObject c = new GameObject(iGo.name, false) { mActive = iGo.mActive, mPlaceholder = iGo.mPlaceholder };
            c.layer = iGo.layer;
            Transform s = iGo.transform, t = c.transform;
            iMap[iGo] = c; iMap[s] = t;
            t.mPos = s.mPos; t.mRot = s.mRot; t.mScale = s.mScale;
            if (iParent != null) { t.mParent = iParent; iParent.mChildren.Add(t); }
            foreach (Component aComp in iGo.mComps.ToArray())
            {
                if (aComp is Transform || aComp.mDestroyed) continue;
                Component n = (Component)Activator.CreateInstance(aComp.GetType(), true);
                c.Attach(n);
                iMap[aComp] = n;
                iSources.Add(aComp);
            }
            foreach (Transform aChild in s.mChildren.ToArray())
                if (!aChild.gameObject.mDestroyed) CloneTree(aChild.gameObject, t, iMap, iSources);
            return c;
        }

        static void CopyFields(Component iSrc, Component iDst, Dictionary<Object, Object> iMap)
        {
            if (iSrc is Behaviour b) ((Behaviour)iDst).mEnabled = b.mEnabled;
            for (Type t = iSrc.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    object v = f.GetValue(iSrc);
                    if (v is Delegate || (v is ICollection && !(v is Array) && !IsList(v))) continue; // not serialized: keep the new one's
                    f.SetValue(iDst, Remap(v, iMap));
                }
        }

        static bool IsList(object v) => v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>);

        static object Remap(object v, Dictionary<Object, Object> iMap)
        {
            if (v is Object o) return iMap.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                Array r = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < r.Length; i++) r.SetValue(Remap(a.GetValue(i), iMap), i);
                return r;
            }
            if (v != null && IsList(v))
            {
                IList r = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in (IList)v) r.Add(Remap(e, iMap));
                return r;
            }
            return v;
        }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class AddComponentMenu : Attribute
    {
        /// <summary>
        /// The menu name is discarded; Unity uses it to place the component in the editor's Add
        /// Component menu.
        /// </summary>
        public AddComponentMenu(string iMenuName) { }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type mType;
        public RequireComponent(Type iType) { mType = iType; }
    }
}
