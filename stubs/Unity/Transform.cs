// Stand-in for the Unity engine's transforms and the scene components that src/ names (a host program no
// registry serves). World values go through the parents; bounds and screen points have no projection.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform _parent;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Quaternion localRotation = Quaternion.identity;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return _parent; }
            set { SetParent(value, true); }
        }

        /// <summary>
        /// With worldPositionStays, only position and rotation are restored afterwards; localScale
        /// is left as it was, unlike Unity, which also keeps the world scale.
        /// </summary>
        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 oldPosition = position;
            Quaternion oldRotation = rotation;
            if (_parent != null)
            {
                _parent.children.Remove(this);
            }
            _parent = p;
            if (p != null)
            {
                p.children.Add(this);
            }
            if (worldPositionStays)
            {
                position = oldPosition;
                rotation = oldRotation;
            }
            gameObject.Refresh();
        }

        public int childCount { get { return children.Count; } }

        public Transform GetChild(int index) { return children[index]; }

        public int GetSiblingIndex() { return _parent == null ? 0 : _parent.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (_parent != null)
            {
                _parent.children.Remove(this);
                _parent.children.Insert(Math.Max(0, Math.Min(index, _parent.children.Count)), this);
            }
        }

        internal Vector3 lossyScale
        {
            get { return _parent == null ? localScale : Vector3.Scale(_parent.lossyScale, localScale); }
        }

        public Quaternion rotation
        {
            get { return _parent == null ? localRotation : _parent.rotation * localRotation; }
            set { localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return _parent == null ? localPosition : _parent.position + _parent.rotation * Vector3.Scale(_parent.lossyScale, localPosition); }
            set
            {
                Vector3 s = _parent == null ? Vector3.one : _parent.lossyScale;
                Vector3 local = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * (value - _parent.position);
                localPosition = new Vector3(local.x / s.x, local.y / s.y, local.z / s.z);
            }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } }

        public Vector3 up { get { return rotation * Vector3.up; } }

        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
        {
            Quaternion turn = Quaternion.Euler(xAngle, yAngle, zAngle);
            if (relativeTo == Space.Self)
            {
                localRotation = localRotation * turn;
            }
            else
            {
                rotation = turn * rotation;
            }
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 pivot = new Vector2(0.5f, 0.5f);
        public Vector2 sizeDelta;

        // Bottom-left, top-left, top-right, bottom-right.
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // Corners come from position, pivot, sizeDelta and lossyScale alone; rotation is
            // ignored, unlike Unity, which rotates them with the rect.
            Vector3 p = position, s = lossyScale;
            float left = p.x - pivot.x * sizeDelta.x * s.x, bottom = p.y - pivot.y * sizeDelta.y * s.y;
            float right = left + sizeDelta.x * s.x, top = bottom + sizeDelta.y * s.y;
            fourCornersArray[0] = new Vector3(left, bottom, p.z);
            fourCornersArray[1] = new Vector3(left, top, p.z);
            fourCornersArray[2] = new Vector3(right, top, p.z);
            fourCornersArray[3] = new Vector3(right, bottom, p.z);
        }
    }

    public enum Space { World, Self }

    public enum RenderMode { ScreenSpaceOverlay, ScreenSpaceCamera, WorldSpace }

    public struct Bounds
    {
        public Vector3 size;
    }

    // A model's renderer: a box of the given local size, in world units through the scales.
    public class Renderer : Component
    {
        public Vector3 size = Vector3.one;

        public Bounds bounds
        {
            get { return new Bounds { size = Vector3.Scale(size, transform.lossyScale) }; }
        }
    }

    public class ParticleSystem : Component
    {
    }

    public class Camera : Behaviour
    {
    }

    public class Canvas : Behaviour
    {
        public RenderMode renderMode;
        public Camera worldCamera;
    }

    public static class RectTransformUtility
    {
        /// <summary>
        /// The camera is ignored and the world point's x and y come back unchanged, unlike Unity,
        /// which projects through a given camera.
        /// </summary>
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint)
        {
            return worldPoint;
        }
    }
}
