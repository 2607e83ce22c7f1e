// Stand-in for the Unity engine (UnityEngine): Transform (hierarchy, local and world position, rotation, scale).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space
    {
        World = 0,
        Self = 1
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentField;
        Vector3 localPositionField = Vector3.zero;
        Quaternion localRotationField = Quaternion.identity;
        Vector3 localScaleField = Vector3.one;
        // The angles last given to localEulerAngles, read back as given while the rotation stays.
        Vector3 eulerHint;
        bool eulerHintValid = true;

        internal Transform() { }

        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform p)
        {
            SetParent(p, true);
        }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (ReferenceEquals(p, null) || p.destroyed) p = null;
            if (p == parentField) return;
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            bool wasActive = gameObject.activeInHierarchy;
            Transform oldRoot = Root;
            if (parentField != null) parentField.children.Remove(this);
            parentField = p;
            if (p != null) p.children.Add(this);
            else gameObject.kept = oldRoot.gameObject.kept;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScaleField = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
            }
            bool isActive = gameObject.activeInHierarchy;
            if (isActive && !wasActive) EngineHost.Wake(gameObject);
            else if (wasActive && !isActive) EngineHost.Sleep(gameObject);
        }

        static float Div(float a, float b)
        {
            return b == 0f ? 0f : a / b;
        }

        internal void CopyLocal(Transform source)
        {
            localPositionField = source.localPositionField;
            localRotationField = source.localRotationField;
            localScaleField = source.localScaleField;
            eulerHint = source.eulerHint;
            eulerHintValid = source.eulerHintValid;
        }

        // Hangs under p keeping the local values (for clones).
        internal void AttachTo(Transform p)
        {
            parentField = p;
            p.children.Add(this);
        }

        internal Transform Root
        {
            get { return parentField == null ? this : parentField.Root; }
        }

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Vector3 position
        {
            get
            {
                if (parentField == null) return localPositionField;
                // The parent's lossyScale is applied component-wise before its rotation, so under
                // a turned parent of an unevenly scaled ancestor this differs from Unity, which
                // uses the full matrix (with skew).
                return parentField.position + parentField.rotation * Vector3.Scale(parentField.lossyScale, localPositionField);
            }
            set
            {
                if (parentField == null) { localPositionField = value; return; }
                Vector3 d = Quaternion.Inverse(parentField.rotation) * (value - parentField.position);
                Vector3 s = parentField.lossyScale;
                localPositionField = new Vector3(Div(d.x, s.x), Div(d.y, s.y), Div(d.z, s.z));
            }
        }

        public Quaternion localRotation
        {
            get { return localRotationField; }
            set { localRotationField = value; eulerHintValid = false; }
        }

        public Quaternion rotation
        {
            get { return parentField == null ? localRotationField : parentField.rotation * localRotationField; }
            set { localRotation = parentField == null ? value : Quaternion.Inverse(parentField.rotation) * value; }
        }

        public Vector3 localEulerAngles
        {
            get
            {
                if (!eulerHintValid) { eulerHint = localRotationField.eulerAngles; eulerHintValid = true; }
                return eulerHint;
            }
            set
            {
                localRotationField = Quaternion.Euler(value);
                eulerHint = new Vector3(Angle(value.x), Angle(value.y), Angle(value.z));
                eulerHintValid = true;
            }
        }

        bool ParentTurned
        {
            get { return parentField != null && !parentField.rotation.Equals(Quaternion.identity); }
        }

        static float Angle(float a)
        {
            a %= 360f;
            if (a < 0f) a += 360f;
            return a;
        }

        public Vector3 eulerAngles
        {
            // With an unturned parent this reads back the stored hint, so angles come back as
            // given (wrapped to 0..360); Unity derives them from the quaternion, which can give
            // another triple for the same rotation.
            get { return ParentTurned ? rotation.eulerAngles : localEulerAngles; }
            set
            {
                if (ParentTurned) rotation = Quaternion.Euler(value);
                else localEulerAngles = value;
            }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        // The world scale (rotation ignored).
        public Vector3 lossyScale
        {
            get { return parentField == null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        public void Translate(float x, float y, float z)
        {
            Translate(new Vector3(x, y, z), Space.Self);
        }

        public void Translate(float x, float y, float z, Space relativeTo)
        {
            Translate(new Vector3(x, y, z), relativeTo);
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            if (relativeTo == Space.Self) translation = rotation * translation;
            position = position + translation;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            Rotate(eulerAngles, Space.Self);
        }

        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Quaternion q = Quaternion.Euler(eulerAngles);
            if (relativeTo == Space.World) { rotation = q * rotation; return; }
            // Euler turns z first, so a turn about the own z axis adds to the z angle.
            bool aboutZ = eulerHintValid && eulerAngles.x == 0f && eulerAngles.y == 0f;
            Vector3 hint = eulerHint;
            localRotation = localRotationField * q;
            if (aboutZ) localEulerAngles = new Vector3(hint.x, hint.y, hint.z + eulerAngles.z);
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index)
        {
            // An index out of range throws the List's ArgumentOutOfRangeException here; Unity
            // throws a UnityException for a child out of bounds.
            return children[index];
        }

        // A direct child by name ('/' goes down one level each).
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                    if (child.name == part) { next = child; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }

        public Transform FindChild(string name)
        {
            return Find(name);
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
