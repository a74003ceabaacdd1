// Stand-in for Unity 4's UnityEngine: Transform (hierarchy, local and world pose).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Vector3 localPos = Vector3.zero;
        Quaternion localRot = Quaternion.identity;
        Vector3 localScl = Vector3.one;
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        // World pose cache: rotation and lossyScale (and position once asked for: positionKnown) as last
        // worked out from the parent chain (the same sums as without it), valid while `clean`. Changing a
        // local value or the parent makes this transform and all below it not clean (Moved) and gives them
        // a new poseStamp, which tells caches made from the pose (a collider's bounds) that it changed.
        bool clean;
        bool positionKnown;
        internal int poseStamp;
        Vector3 worldPos;
        Quaternion worldRot;
        Vector3 worldScale;
        static int lastPoseStamp;

        // Below a transform that is not clean none is clean, so marking stops there.
        void Moved()
        {
            if (!clean)
            {
                return;
            }
            clean = false;
            positionKnown = false;
            poseStamp = ++lastPoseStamp;
            foreach (Transform child in children)
            {
                child.Moved();
            }
        }

        internal void Refresh()
        {
            if (clean)
            {
                return;
            }
            if ((object)parentTransform == null)
            {
                worldRot = localRot;
                worldScale = localScl;
            }
            else
            {
                parentTransform.Refresh();
                worldRot = parentTransform.worldRot * localRot;
                worldScale = Vector3.Scale(parentTransform.worldScale, localScl);
            }
            clean = true;
        }

        // ---- hierarchy ----

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value, true); }
        }

        public void SetParent(Transform newParent, bool worldPositionStays)
        {
            if (ReferenceEquals(newParent, parentTransform))
            {
                return;
            }
            Vector3 pos = Vector3.zero, scale = Vector3.zero;
            Quaternion rot = Quaternion.identity;
            if (worldPositionStays)
            {
                pos = position;
                rot = rotation;
                scale = lossyScale;
            }
            bool wasActive = gameObject.activeInHierarchy;
            if ((object)parentTransform != null)
            {
                parentTransform.children.Remove(this);
            }
            parentTransform = newParent;
            if ((object)newParent != null)
            {
                newParent.children.Add(this);
            }
            Moved();
            Engine.StructureVersion++;
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
                localScl = (object)newParent == null ? scale : Divide(scale, newParent.lossyScale);
            }
            Engine.ActiveChanged(gameObject, wasActive);
        }

        public Transform root
        {
            get { return (object)parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public int GetChildCount()
        {
            return children.Count;
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        // A child by name, or a path "a/b/c" below this transform (inactive children too).
        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                t = t.children.Find(c => c.name == part);
                if ((object)t == null)
                {
                    return null;
                }
            }
            return t;
        }

        public void DetachChildren()
        {
            foreach (Transform child in children.ToArray())
            {
                child.parent = null;
            }
        }

        public bool IsChildOf(Transform other)
        {
            for (Transform t = this; (object)t != null; t = t.parentTransform)
            {
                if (ReferenceEquals(t, other))
                {
                    return true;
                }
            }
            return false;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }

        // ---- local pose ----

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; Moved(); }
        }

        public Quaternion localRotation
        {
            get { return localRot; }
            set { localRot = value; Moved(); }
        }

        public Vector3 localScale
        {
            get { return localScl; }
            set { localScl = value; Moved(); }
        }

        // ---- world pose ----

        public Vector3 position
        {
            get
            {
                Refresh();
                if (!positionKnown)
                {
                    worldPos = (object)parentTransform == null ? localPos : parentTransform.TransformPoint(localPos);
                    positionKnown = true;
                }
                return worldPos;
            }
            set { localPos = (object)parentTransform == null ? value : parentTransform.InverseTransformPoint(value); Moved(); }
        }

        public Quaternion rotation
        {
            get { Refresh(); return worldRot; }
            set { localRot = (object)parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; Moved(); }
        }

        /// <summary>
        /// Read-only in this stub, unlike Unity, where eulerAngles can also be set to rotate the
        /// transform.
        /// </summary>
        public Vector3 eulerAngles
        {
            get { return rotation.eulerAngles; }
        }

        public Vector3 lossyScale
        {
            get { Refresh(); return worldScale; }
        }

        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }

        public Vector3 right
        {
            get { return rotation * Vector3.right; }
        }

        public Vector3 up
        {
            get { return rotation * Vector3.up; }
        }

        // ---- conversions between local and world space ----

        public Vector3 TransformPoint(Vector3 point)
        {
            Vector3 inParent = localPos + localRot * Vector3.Scale(localScl, point);
            return (object)parentTransform == null ? inParent : parentTransform.TransformPoint(inParent);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 inParent = (object)parentTransform == null ? point : parentTransform.InverseTransformPoint(point);
            return Divide(Quaternion.Inverse(localRot) * (inParent - localPos), localScl);
        }

        public Vector3 TransformDirection(Vector3 direction)
        {
            return rotation * direction;
        }

        public Vector3 TransformDirection(float x, float y, float z)
        {
            return TransformDirection(new Vector3(x, y, z));
        }

        public Vector3 InverseTransformDirection(Vector3 direction)
        {
            return Quaternion.Inverse(rotation) * direction;
        }

        // ---- moving ----

        public void LookAt(Vector3 worldPosition)
        {
            LookAt(worldPosition, Vector3.up);
        }

        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 direction = worldPosition - position;
            if (direction.sqrMagnitude > 0f)
            {
                rotation = Quaternion.LookRotation(direction, worldUp);
            }
        }

        static Vector3 Divide(Vector3 a, Vector3 b)
        {
            return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);
        }
    }
}
