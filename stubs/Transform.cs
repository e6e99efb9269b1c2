// Stand-in for the Unity engine (UnityEngine): Transform and RectTransform with real parent and child math.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 mPos;
        internal Quaternion mRot = Quaternion.identity;
        internal Vector3 mScale = Vector3.one;
        internal Transform mParent;
        internal List<Transform> mChildren = new List<Transform>();

        internal virtual void CopyLocal(Transform s)
        {
            mPos = s.mPos;
            mRot = s.mRot;
            mScale = s.mScale;
        }

        public Vector3 localPosition { get { return mPos; } set { mPos = value; } }
        public Quaternion localRotation { get { return mRot; } set { mRot = Quaternion.Normalize(value); } }
        public Vector3 localScale { get { return mScale; } set { mScale = value; } }

        public Vector3 position
        {
            get { return mParent == null ? mPos : mParent.TransformPoint(mPos); }
            set { mPos = mParent == null ? value : mParent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? mRot : mParent.rotation * mRot; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? mScale : Vector3.Scale(mParent.lossyScale, mScale); }
        }

        /// <summary>
        /// Write-only in this stub, unlike Unity, where eulerAngles can also be read back.
        /// </summary>
        public Vector3 eulerAngles
        {
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
            set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where setting right also rotates the transform.
        /// </summary>
        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Transform root { get { return mParent == null ? this : mParent.root; } }
        public int childCount { get { return mChildren.Count; } }
        public Transform GetChild(int index) { return mChildren[index]; }

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        // Like Unity: with worldPositionStays the world position, rotation and scale are kept.
        public void SetParent(Transform p, bool worldPositionStays)
        {
            for (Transform t = p; t != null; t = t.mParent)
            {
                if (t == this)
                {
                    Debug.LogError("SetParent: a transform cannot be its own ancestor");
                    return;
                }
            }
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            mParent?.mChildren.Remove(this);
            mParent = p;
            p?.mChildren.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                mScale = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
            }
            Engine.RefreshTree(gameObject);
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        // Local space, Euler order Z, X, Y as Unity.
        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            localRotation = mRot * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 r = mPos + mRot * Vector3.Scale(mScale, p);
            return mParent == null ? r : mParent.TransformPoint(r);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (mParent != null)
            {
                p = mParent.InverseTransformPoint(p);
            }
            p = Quaternion.Inverse(mRot) * (p - mPos);
            return new Vector3(Div(p.x, mScale.x), Div(p.y, mScale.y), Div(p.z, mScale.z));
        }
    }

    // The pivot sits at the centre of the rect and the anchored position is the local position.
    public class RectTransform : Transform
    {
        internal Vector2 mSizeDelta;

        internal override void CopyLocal(Transform s)
        {
            base.CopyLocal(s);
            if (s is RectTransform r)
            {
                mSizeDelta = r.mSizeDelta;
            }
        }

        public Vector2 sizeDelta { get { return mSizeDelta; } set { mSizeDelta = value; } }

        public Vector2 anchoredPosition
        {
            get { return mPos; }
            set { mPos = new Vector3(value.x, value.y, mPos.z); }
        }

        /// <summary>
        /// Anchors are not modelled in this stub, so the rect is always sizeDelta wide and high,
        /// unlike Unity, where that holds only when the anchors meet at one point.
        /// </summary>
        public Rect rect
        {
            get { return new Rect(-mSizeDelta.x * 0.5f, -mSizeDelta.y * 0.5f, mSizeDelta.x, mSizeDelta.y); }
        }

        // Bottom-left, top-left, top-right, bottom-right in world space.
        public void GetWorldCorners(Vector3[] corners)
        {
            Rect r = rect;
            corners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
            corners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
            corners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
            corners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
        }
    }
}
