// Stands in for Unity 4's UnityEngine.Component, Behaviour, MonoBehaviour (coroutines), Collider, BoxCollider,
// and the yield instructions YieldInstruction, Coroutine, WaitForSeconds, WaitForEndOfFrame, AsyncOperation.
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject mGameObject;
        public GameObject gameObject => mGameObject;
        public Transform transform => mGameObject?.mTransform;
        public Animation animation => GetComponent<Animation>();
        public Light light => GetComponent<Light>();
        public Renderer renderer => GetComponent<Renderer>();
        public override string name
        {
            get => mGameObject != null ? mGameObject.name : base.name;
            set { if (mGameObject != null) mGameObject.name = value; else base.name = value; }
        }
        public T GetComponent<T>() => mGameObject.GetComponent<T>();
        public T GetComponentInChildren<T>() => mGameObject.GetComponentInChildren<T>();
        public T[] GetComponentsInChildren<T>() => mGameObject.GetComponentsInChildren<T>();
        public void SendMessage(string iMethod, object iValue = null, SendMessageOptions iOptions = SendMessageOptions.RequireReceiver)
            => mGameObject.SendMessage(iMethod, iValue, iOptions);
    }

    public class Behaviour : Component
    {
        internal bool mEnabled = true;
        public bool enabled
        {
            get => mEnabled;
            set
            {
                if (mEnabled == value) return;
                mEnabled = value;
                if (this is MonoBehaviour mb && mb.mAwoken && mGameObject != null && mGameObject.mInScene && mGameObject.activeInHierarchy)
                    PlayerLoop.Send(mb, value ? "OnEnable" : "OnDisable");
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken, mStarted;

        public Coroutine StartCoroutine(IEnumerator iRoutine)
        {
            Coroutine c = new Coroutine { mOwner = this };
            if (iRoutine == null || mGameObject == null || !mGameObject.activeInHierarchy && PlayerLoop.sPrefabWake != this)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                c.mDone = true;
                return c;
            }
            // The compiler names an iterator's class "<Method>d__N": that is the method StopCoroutine(string) names.
            string n = iRoutine.GetType().Name;
            c.mName = n.StartsWith("<") && n.IndexOf('>') > 0 ? n.Substring(1, n.IndexOf('>') - 1) : n;
            c.mStack.Push(iRoutine);
            PlayerLoop.sCoroutines.Add(c);
            PlayerLoop.Step(c);
            return c;
        }

        // Unity looks the method up by name on the behaviour; StopCoroutine(string) stops it by that name.
        public Coroutine StartCoroutine(string iMethodName)
            => StartCoroutine((IEnumerator)GetType().GetMethod(iMethodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null)?.Invoke(this, null));

        /// <summary>
        /// Unlike Unity, where only coroutines started by string can be stopped by string, this
        /// also stops ones started from that method's IEnumerator, matched by its iterator name.
        /// </summary>
        public void StopCoroutine(string iMethodName)
        {
            foreach (Coroutine c in PlayerLoop.sCoroutines)
                if (c.mOwner == this && c.mName == iMethodName) c.mDone = true;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
        public bool isTrigger { get; set; }
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
    }

    public class YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal Coroutine mWaiter;
        internal string mName;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal double mUntil;
        internal int mFrame;
        internal bool mDone;
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;
        public WaitForSeconds(float iSeconds) { mSeconds = iSeconds; }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction { }

    public class AsyncOperation : YieldInstruction
    {
        /// <summary>
        /// Always true here, so a coroutine yielding it goes on the next frame; in Unity it turns
        /// true only once the operation completes.
        /// </summary>
        public bool isDone => true;
    }
}
