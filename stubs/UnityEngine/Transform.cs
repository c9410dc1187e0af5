// Stand-in for the Unity engine's Transform and RectTransform: local position, rotation and scale
// under a parent chain, with world values worked out through the chain.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public Vector3 lossyScale
        {
            // Scales are multiplied component by component with the parent's rotation ignored,
            // unlike Unity, whose lossyScale takes rotation into account.
            get { return parentTransform == null ? localScale : Vector3.Scale(parentTransform.lossyScale, localScale); }
        }

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.TransformPoint(localPosition); }
            set { localPosition = parentTransform == null ? value : parentTransform.InverseTransformPoint(value); }
        }

        public Quaternion rotation
        {
            get { return parentTransform == null ? localRotation : parentTransform.rotation * localRotation; }
            set { localRotation = parentTransform == null ? value : Quaternion.Inverse(parentTransform.rotation) * value; }
        }

        public Vector3 up { get { return rotation * Vector3.up; } }

        /// <summary>
        /// The point is scaled by lossyScale and then turned by the world rotation. Under a rotated
        /// parent with unequal scale this differs from Unity, which applies the full parent
        /// matrices, skew included.
        /// </summary>
        public Vector3 TransformPoint(Vector3 point)
        {
            return position + rotation * Vector3.Scale(lossyScale, point);
        }

        public Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 p = Quaternion.Inverse(rotation) * (point - position);
            Vector3 s = lossyScale;
            return new Vector3(s.x == 0 ? 0 : p.x / s.x, s.y == 0 ? 0 : p.y / s.y, s.z == 0 ? 0 : p.z / s.z);
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            if (parent == null && parentTransform != null)
                gameObject.scene = root.gameObject.scene;
            parentTransform = parent;
            if (parent != null)
            {
                parent.children.Add(this);
                if (parent.gameObject.prefab)
                    Host.MarkPrefab(gameObject);
            }
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            Host.Wake(gameObject);
        }

        /// <summary>A child by name, or by a path of names such as "a/b"; inactive ones too.</summary>
        public Transform Find(string path)
        {
            Transform t = this;
            foreach (string part in path.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in t.children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;
    }
}
