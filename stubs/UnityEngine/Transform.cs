// Stand-in for UnityEngine.Transform: the parent/child graph with local and world placement computed for real.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Only Self is declared here. Unity's Space also has World (0), and the Rotate overloads here
    /// treat any value other than Self as world space.
    /// </summary>
    public enum Space { Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform _parent;
        internal readonly List<Transform> _children = new List<Transform>();
        Vector3 _lp, _ls = Vector3.one;
        Quaternion _lr = Quaternion.identity;

        public Vector3 localPosition { get { return _lp; } set { _lp = value; } }
        public Quaternion localRotation { get { return _lr; } set { _lr = value; } }
        public Vector3 localScale { get { return _ls; } set { _ls = value; } }
        public Vector3 localEulerAngles { get { return _lr.eulerAngles; } set { _lr = Quaternion.Euler(value); } }
        public Matrix4x4 localToWorldMatrix
        {
            get
            {
                Matrix4x4 m = Matrix4x4.TRS(_lp, _lr, _ls);
                return _parent == null ? m : _parent.localToWorldMatrix * m;
            }
        }
        public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }
        public Vector3 position
        {
            get { return _parent == null ? _lp : _parent.localToWorldMatrix.MultiplyPoint3x4(_lp); }
            set { _lp = _parent == null ? value : _parent.worldToLocalMatrix.MultiplyPoint3x4(value); }
        }
        public Quaternion rotation
        {
            get { return _parent == null ? _lr : _parent.rotation * _lr; }
            set { _lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }
        public Vector3 lossyScale { get { return _parent == null ? _ls : Vector3.Scale(_parent.lossyScale, _ls); } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }
        public Vector3 right { get { return rotation * Vector3.right; } }

        public Transform parent { get { return _parent; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t._parent != null) t = t._parent; return t; } }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == _parent) return;
            Vector3 wp = position, ws = lossyScale; Quaternion wr = rotation;
            bool was = gameObject.activeInHierarchy;
            if (_parent != null) _parent._children.Remove(this);
            _parent = p;
            if (p != null) p._children.Add(this);
            if (worldPositionStays)
            {
                position = wp; rotation = wr;
                if (p != null) { Vector3 ps = p.lossyScale; _ls = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z)); }
                else _ls = ws;
            }
            if (was != gameObject.activeInHierarchy) Engine.Activation(gameObject, !was);
        }
        static float Div(float a, float b) { return b == 0 ? a : a / b; }
        public int childCount { get { return _children.Count; } }
        public Transform GetChild(int i) { return _children[i]; }
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t._children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string path) { return Find(path); }
        /// <summary>
        /// The children are copied to an array first, so children added or removed during a foreach
        /// don't change which ones are visited. Unity's enumerator instead reads the live child
        /// list by index.
        /// </summary>
        public IEnumerator GetEnumerator() { return _children.ToArray().GetEnumerator(); }

        public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
        public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
        public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
        public void Rotate(Vector3 euler, Space space)
        {
            Quaternion q = Quaternion.Euler(euler);
            if (space == Space.Self) _lr = _lr * q; else rotation = q * rotation;
        }
        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }
        public void Rotate(Vector3 axis, float angle, Space space)
        {
            Quaternion q = Quaternion.AngleAxis(angle, axis);
            if (space == Space.Self) _lr = _lr * q; else rotation = q * rotation;
        }
        public void LookAt(Vector3 target, Vector3 worldUp)
        {
            Vector3 d = target - position;
            if (d.sqrMagnitude > 1e-10f) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }
}
