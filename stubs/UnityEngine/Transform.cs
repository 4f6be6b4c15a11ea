// Stand-in for the Unity engine (not Unity's code): the transform hierarchy and its poses.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;
        internal Transform up;
        internal List<Transform> kids = new List<Transform>();

        public Vector3 localPosition
        {
            get { return lp; }
            set { lp = value; }
        }

        public Quaternion localRotation
        {
            get { return lr; }
            set { lr = value; }
        }

        public Vector3 localScale
        {
            get { return ls; }
            set { ls = value; }
        }

        public Vector3 lossyScale
        {
            // Scales multiply per axis with no regard to rotation; Unity's lossyScale comes from
            // the world matrix, so the two differ under a rotated, non-uniformly scaled parent.
            get { return up == null ? ls : Vector3.Scale(up.lossyScale, ls); }
        }

        public Vector3 position
        {
            get { return up == null ? lp : up.position + up.rotation * Vector3.Scale(up.lossyScale, lp); }
            set { lp = up == null ? value : Vector3.Scale(Quaternion.Inverse(up.rotation) * (value - up.position), Inverse(up.lossyScale)); }
        }

        public Quaternion rotation
        {
            get { return up == null ? lr : up.rotation * lr; }
            set { lr = up == null ? value : Quaternion.Inverse(up.rotation) * value; }
        }

        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
            set { rotation = Quaternion.Euler(value); }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Transform parent
        {
            get { return up; }
            set { SetParent(value); }
        }

        public int childCount
        {
            get { return kids.Count; }
        }

        // The world pose is kept, as with Unity's default.
        public void SetParent(Transform value)
        {
            Vector3 p = position;
            Quaternion r = rotation;
            Vector3 s = lossyScale;
            Player.Toggle(gameObject, () => Attach(value));
            position = p;
            rotation = r;
            ls = up == null ? s : Vector3.Scale(s, Inverse(up.lossyScale));
        }

        internal void Attach(Transform value)
        {
            if (up != null)
            {
                up.kids.Remove(this);
            }
            up = value;
            if (up != null)
            {
                up.kids.Add(this);
            }
        }

        public Transform GetChild(int index)
        {
            // An index out of range throws the list's ArgumentOutOfRangeException, while Unity
            // throws a UnityException saying the child is out of bounds.
            return kids[index];
        }

        // Finds a descendant by a "a/b/c" path of names, inactive ones included.
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                t = t.kids.Find(k => k.gameObject.name == part);
                if (t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void LookAt(Transform target)
        {
            LookAt(target.position);
        }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(d);
            }
        }

        public void Rotate(float xAngle, float yAngle, float zAngle)
        {
            lr = lr * Quaternion.Euler(xAngle, yAngle, zAngle);
        }

        // Moves along the object's own axes.
        public void Translate(Vector3 translation)
        {
            position = position + rotation * translation;
        }

        internal void Become(Transform other)
        {
            other.lp = lp;
            other.lr = lr;
            other.ls = ls;
            other.kids = kids;
            kids.ForEach(k => k.up = other);
            if (up != null)
            {
                up.kids[up.kids.IndexOf(this)] = other;
            }
            other.up = up;
        }

        static Vector3 Inverse(Vector3 s)
        {
            return new Vector3(s.x == 0f ? 0f : 1f / s.x, s.y == 0f ? 0f : 1f / s.y, s.z == 0f ? 0f : 1f / s.z);
        }
    }

    public sealed class RectTransform : Transform
    {
        // Anchors are not modelled: the anchored position is the local x and y.
        public Vector2 anchoredPosition
        {
            get { return localPosition; }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
    }
}
