// Stand-in for Unity's Transform: a parent/child hierarchy with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        Transform parentOwn;
        readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get => parentOwn;
            set => SetParent(value, true);
        }
        public Transform root => parentOwn == null ? this : parentOwn.root;
        public int childCount => children.Count;
        /// <summary>
        /// An out-of-range index throws ArgumentOutOfRangeException from the list here; Unity
        /// throws a UnityException instead.
        /// </summary>
        public Transform GetChild(int index) => children[index];

        internal IEnumerable<Transform> Walk()
        {
            yield return this;
            foreach (Transform c in children.ToArray())
                foreach (Transform t in c.Walk()) yield return t;
        }

        internal void Detach()
        {
            parentOwn?.children.Remove(this);
            parentOwn = null;
        }

        internal void SetParentLocal(Transform p)
        {
            Detach();
            parentOwn = p;
            p?.children.Add(this);
        }

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentOwn) return;
            if (p != null && p.IsChildOf(this))
            {
                System.Console.Error.WriteLine("Cannot set the parent of '" + name + "' to its own child '" + p.name + "'");
                return;
            }
            bool wasActive = gameObject.activeInHierarchy;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            SetParentLocal(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            if (wasActive != gameObject.activeInHierarchy)
                foreach (Transform t in Walk())
                    if (t.gameObject.activeOwn || t == this)
                    {
                        if (wasActive) Engine.Deactivate(t.gameObject); else Engine.Activate(t.gameObject);
                    }
        }

        static float Div(float a, float b) => b == 0 ? a : a / b;

        public Vector3 position
        {
            get => parentOwn == null ? localPosition : parentOwn.TransformPoint(localPosition);
            set => localPosition = parentOwn == null ? value : parentOwn.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentOwn == null ? localRotation : parentOwn.rotation * localRotation;
            set => localRotation = parentOwn == null ? value : Quaternion.Inverse(parentOwn.rotation) * value;
        }
        /// <summary>
        /// Internal in this stub, while Unity exposes lossyScale publicly.
        /// </summary>
        internal Vector3 lossyScale => parentOwn == null ? localScale : Vector3.Scale(parentOwn.lossyScale, localScale);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 localEulerAngles { get => localRotation.eulerAngles; set => localRotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }
        public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }

        internal Vector3 TransformPoint(Vector3 p)
        {
            Vector3 inParent = localPosition + localRotation * Vector3.Scale(localScale, p);
            return parentOwn == null ? inParent : parentOwn.TransformPoint(inParent);
        }
        internal Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 inParent = parentOwn == null ? p : parentOwn.InverseTransformPoint(p);
            Vector3 v = Quaternion.Inverse(localRotation) * (inParent - localPosition);
            return new Vector3(Div(v.x, localScale.x), Div(v.y, localScale.y), Div(v.z, localScale.z));
        }
        public Vector3 TransformDirection(Vector3 d) => rotation * d;

        /// <summary>Moves in local space, as Unity's default.</summary>
        public void Translate(Vector3 v) => position += rotation * v;
        /// <summary>Turns in local space, as Unity's default.</summary>
        public void Rotate(Vector3 euler) => localRotation = localRotation * Quaternion.Euler(euler);
        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            position = point + q * (position - point);
            rotation = q * rotation;
        }
        public void LookAt(Transform target) => LookAt(target.position);
        public void LookAt(Vector3 target)
        {
            Vector3 d = target - position;
            if (d.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(d);
        }

        /// <summary>
        /// Only direct children whose name matches exactly are found; Unity's Find also follows a
        /// path such as "a/b" down several levels.
        /// </summary>
        public Transform Find(string n)
        {
            foreach (Transform c in children) if (c.name == n) return c;
            return null;
        }
        public Transform FindChild(string n) => Find(n);
        internal bool IsChildOf(Transform p)
        {
            for (Transform t = this; t != null; t = t.parentOwn) if (t == p) return true;
            return false;
        }
    }
}
