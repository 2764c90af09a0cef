// Stand-in for Unity's UnityEngine.Transform (engine not available here): position, rotation and
// scale of an object, local to its parent and in the world (the parent chain times the local
// translation-rotation-scale), the parent/child hierarchy with sibling order, and lookups of
// children by name or "a/b/c" path.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();
        Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);
        Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);
        Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

        internal Transform() { }

        public bool hasChanged { get; set; }

        // ---- local ----

        public Vector3 localPosition
        {
            get { return m_LocalPosition; }
            set { m_LocalPosition = value; hasChanged = true; }
        }

        public Quaternion localRotation
        {
            get { return m_LocalRotation; }
            set { m_LocalRotation = RotationMath.Normalize(value); hasChanged = true; }
        }

        public Vector3 localScale
        {
            get { return m_LocalScale; }
            set { m_LocalScale = value; hasChanged = true; }
        }

        public Vector3 localEulerAngles
        {
            get { return RotationMath.ToEuler(m_LocalRotation); }
            set { localRotation = RotationMath.Euler(value); }
        }

        // ---- world ----

        public Vector3 position
        {
            get { return (object)m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition); }
            set { localPosition = (object)m_Parent == null ? value : m_Parent.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return (object)m_Parent == null ? m_LocalRotation : RotationMath.Mul(m_Parent.rotation, m_LocalRotation); }
            set
            {
                localRotation = (object)m_Parent == null ? value
                    : RotationMath.Mul(RotationMath.Inverse(m_Parent.rotation), RotationMath.Normalize(value));
            }
        }

        public Vector3 eulerAngles
        {
            get { return RotationMath.ToEuler(rotation); }
            set { rotation = RotationMath.Euler(value); }
        }

        /// <summary>
        /// The scale is the component-wise product of the local scales up the parent chain, and the
        /// rotation between levels is ignored. Unity derives lossyScale from the full world matrix,
        /// so the two differ under a rotated parent with non-uniform scale.
        /// </summary>
        public Vector3 lossyScale
        {
            get { return (object)m_Parent == null ? m_LocalScale : RotationMath.Scale(m_Parent.lossyScale, m_LocalScale); }
        }

        public Vector3 forward
        {
            get { return RotationMath.Rotate(rotation, new Vector3(0f, 0f, 1f)); }
            set { rotation = RotationMath.LookRotation(value, new Vector3(0f, 1f, 0f)); }
        }

        Vector3 LocalToParent(Vector3 p)
        {
            return RotationMath.Add(m_LocalPosition, RotationMath.Rotate(m_LocalRotation, RotationMath.Scale(m_LocalScale, p)));
        }

        Vector3 ParentToLocal(Vector3 p)
        {
            return RotationMath.Divide(RotationMath.Rotate(RotationMath.Inverse(m_LocalRotation), RotationMath.Sub(p, m_LocalPosition)), m_LocalScale);
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 p = LocalToParent(position);
            return (object)m_Parent == null ? p : m_Parent.TransformPoint(p);
        }

        public Vector3 InverseTransformPoint(Vector3 position)
        {
            Vector3 p = (object)m_Parent == null ? position : m_Parent.InverseTransformPoint(position);
            return ParentToLocal(p);
        }

        public Vector3 TransformDirection(Vector3 direction) { return RotationMath.Rotate(rotation, direction); }

        // ---- movement ----

        public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.World) position = RotationMath.Add(position, translation);
            else position = RotationMath.Add(position, TransformDirection(translation));
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo) { ApplyRotation(RotationMath.Euler(eulerAngles), relativeTo); }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo) { Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo); }

        public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

        public void Rotate(Vector3 axis, float angle, Space relativeTo) { ApplyRotation(RotationMath.AngleAxis(angle, axis), relativeTo); }

        void ApplyRotation(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) localRotation = RotationMath.Mul(m_LocalRotation, q);
            else rotation = RotationMath.Mul(q, rotation);
        }

        public void RotateAround(Vector3 point, Vector3 axis, float angle)
        {
            Quaternion q = RotationMath.AngleAxis(angle, axis);
            position = RotationMath.Add(point, RotationMath.Rotate(q, RotationMath.Sub(position, point)));
            rotation = RotationMath.Mul(q, rotation);
        }

        public void LookAt(Transform target) { LookAt(target.position, new Vector3(0f, 1f, 0f)); }

        public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, new Vector3(0f, 1f, 0f)); }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 dir = RotationMath.Sub(worldPosition, position);
            if (Math.Abs(dir.x) + Math.Abs(dir.y) + Math.Abs(dir.z) < 1e-6f) return;
            rotation = RotationMath.LookRotation(dir, worldUp);
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return m_Parent; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent == (object)m_Parent) return;
            for (Transform t = parent; (object)t != null; t = t.m_Parent)
            {
                if ((object)t == this)
                {
                    Debug.LogError("Cannot make " + name + " a child of itself or of its own child.");
                    return;
                }
            }
            GameObject go = m_GameObject;
            bool wasActive = go.activeInHierarchy;
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            if ((object)m_Parent != null) m_Parent.m_Children.Remove(this);
            m_Parent = parent;
            if ((object)parent != null) parent.m_Children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                localScale = (object)parent == null ? ws : RotationMath.Divide(ws, parent.lossyScale);
            }
            if ((object)parent != null && parent.m_GameObject.m_InScene && !go.m_InScene) PlayerLoop.MoveIntoScene(go);
            bool nowActive = go.activeInHierarchy;
            if (!wasActive && nowActive) PlayerLoop.Activate(go);
            else if (wasActive && !nowActive) PlayerLoop.Deactivate(go);
            hasChanged = true;
        }

        public Transform root
        {
            get
            {
                Transform t = this;
                while ((object)t.m_Parent != null) t = t.m_Parent;
                return t;
            }
        }

        public int childCount { get { return m_Children.Count; } }

        [Obsolete("use Transform.childCount instead.")]
        public int GetChildCount() { return m_Children.Count; }

        public Transform GetChild(int index)
        {
            if (index < 0 || index >= m_Children.Count) throw new UnityException("Transform child out of bounds");
            return m_Children[index];
        }

        public Transform Find(string name)
        {
            if (name == null) return null;
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                foreach (Transform c in t.m_Children)
                {
                    if (c.m_GameObject.m_Destroyed) continue;
                    if (c.name == part) { next = c; break; }
                }
                if ((object)next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name) { return Find(name); }

        public IEnumerator GetEnumerator() { return m_Children.ToArray().GetEnumerator(); }
    }
}
