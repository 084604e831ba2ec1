// Stands in for Unity 4's UnityEngine.Transform: hierarchy, Find/FindChild by "a/b/c" path, local and world
// position/rotation/scale (TRS matrices), enumeration of the children.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform mParent;
        internal readonly List<Transform> mChildren = new List<Transform>();
        internal Vector3 mPos, mScale = Vector3.one;
        internal Quaternion mRot = Quaternion.identity;

        internal Transform() { }

        public Transform parent
        {
            get => mParent;
            set => SetParent(value, true);
        }

        internal void SetParent(Transform iParent, bool iKeepWorld)
        {
            if (iParent == mParent) return;
            for (Transform t = iParent; t != null; t = t.mParent)
                if (t == this) { Debug.LogError("Can't parent " + name + " under its own child"); return; }
            GameObject g = gameObject;
            bool aWas = g.activeInHierarchy;
            Vector3 aPos = position, aScale = lossyScale;
            Quaternion aRot = rotation;
            if (mParent != null) mParent.mChildren.Remove(this); else PlayerLoop.sRoots.Remove(g);
            mParent = iParent;
            if (iParent != null) iParent.mChildren.Add(this); else if (g.mInScene) PlayerLoop.sRoots.Add(g);
            bool aScene = iParent != null ? iParent.gameObject.mInScene : g.mInScene;
            if (iKeepWorld)
            {
                position = aPos; rotation = aRot;
                Vector3 p = iParent != null ? iParent.lossyScale : Vector3.one;
                mScale = new Vector3(p.x == 0f ? 0f : aScale.x / p.x, p.y == 0f ? 0f : aScale.y / p.y, p.z == 0f ? 0f : aScale.z / p.z);
            }
            if (aScene != g.mInScene)
            {
                PlayerLoop.SetInScene(g, aScene);
                if (aScene && g.activeInHierarchy) PlayerLoop.Activate(g);
            }
            else PlayerLoop.ActivityChanged(g, aWas);
        }

        public int childCount => mChildren.Count;
        public Transform GetChild(int iIndex) => mChildren[iIndex];
        /// <summary>
        /// Enumerates a copy of the child list taken at the call, so reparenting inside the loop
        /// leaves it unchanged; Unity's enumerator reads the live children by index.
        /// </summary>
        public IEnumerator GetEnumerator() => mChildren.ToArray().GetEnumerator();

        public Transform Find(string iPath) => Find(iPath, true);

        // GameObject.Find only looks: it makes no blank children.
        internal Transform Find(string iPath, bool iMake)
        {
            Transform t = this;
            foreach (string aName in iPath.Split('/'))
            {
                if (aName.Length == 0) continue;
                Transform aNext = null;
                foreach (Transform c in t.mChildren)
                    if (c.name == aName && !c.gameObject.mDestroyed) { aNext = c; break; }
                // Unity's Transform.Find never creates objects and gives null for a missing child;
                // this stub, when the parent is a placeholder and iMake is set, adds a blank
                // placeholder child with the parent's layer and scene flag instead.
                if (aNext == null && iMake && t.gameObject.mPlaceholder)
                {
                    // Missing art: the blank child is made once, so later finds return the same one.
                    GameObject g = new GameObject(aName, false) { mPlaceholder = true, mInScene = t.gameObject.mInScene };
                    g.layer = t.gameObject.layer;
                    g.mTransform.mParent = t;
                    t.mChildren.Add(g.mTransform);
                    aNext = g.mTransform;
                }
                if (aNext == null) return null;
                t = aNext;
            }
            return t;
        }

        public Transform FindChild(string iPath) => Find(iPath);

        public Vector3 localPosition { get => mPos; set => mPos = value; }
        public Vector3 localScale { get => mScale; set => mScale = value; }
        public Quaternion localRotation { get => mRot; set => mRot = value; }
        public Vector3 localEulerAngles { get => mRot.eulerAngles; set => mRot = Quaternion.Euler(value); }

        /// <summary>
        /// Internal in this stub, whereas Unity exposes lossyScale publicly.
        /// </summary>
        internal Vector3 lossyScale => mParent != null ? Vector3.Scale(mParent.lossyScale, mScale) : mScale;

        public Vector3 position
        {
            get => mParent != null ? mParent.localToWorldMatrix.MultiplyPoint(mPos) : mPos;
            set => mPos = mParent != null ? mParent.worldToLocalMatrix.MultiplyPoint(value) : value;
        }

        public Quaternion rotation
        {
            get => mParent != null ? Quaternion.Mul(mParent.rotation, mRot) : mRot;
            set => mRot = mParent != null ? Quaternion.Mul(Quaternion.Inverse(mParent.rotation), value) : value;
        }

        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }

        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(mPos, mRot, mScale);
                return mParent != null ? mParent.localToWorldMatrix * m : m;
            }
        }

        public Matrix4x4 worldToLocalMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.InverseTRS(mPos, mRot, mScale);
                return mParent != null ? m * mParent.worldToLocalMatrix : m;
            }
        }

        public Vector3 TransformPoint(Vector3 iPoint) => localToWorldMatrix.MultiplyPoint(iPoint);

        // Rotates so the forward axis (z) points at the world position, keeping the world up (no roll).
        public void LookAt(Vector3 iWorldPosition)
        {
            Vector3 d = iWorldPosition - position;
            float m = d.magnitude;
            if (m < 1e-6f) return;
            rotation = Quaternion.Euler(new Vector3(-(float)Math.Asin(d.y / m) * Mathf.Rad2Deg, (float)Math.Atan2(d.x, d.z) * Mathf.Rad2Deg, 0f));
        }

        public void Rotate(Vector3 iEulerAngles) => mRot = Quaternion.Mul(mRot, Quaternion.Euler(iEulerAngles));
    }
}
