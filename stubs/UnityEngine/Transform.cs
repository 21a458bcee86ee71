// Stand-in for Unity's engine (UnityEngine): Transform, RectTransform, RectTransformUtility (a camera maps world to screen)
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public partial class Transform : Component, IEnumerable
    {
        [NonSerialized] internal Transform parentT;
        [NonSerialized] internal readonly List<Transform> children = new List<Transform>();
        Vector3 _localPosition;
        Quaternion _localRotation = Quaternion.identity;
        Vector3 _localScale = Vector3.one;

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
        public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
        public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; } }
        public Vector3 localEulerAngles { get { return _localRotation.eulerAngles; } set { _localRotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale => parentT == null ? _localScale : Vector3.Scale(parentT.lossyScale, _localScale);

        public Vector3 position
        {
            // The local position is scaled by the parent's lossyScale and added to the parent's
            // position, but it is never turned by the parent's rotation, unlike Unity. So a child
            // at local (1,0,0) under a parent rotated 90° still ends up at parent.position +
            // (1,0,0) × scale.
            get { return parentT == null ? localPosition : parentT.position + Vector3.Scale(parentT.lossyScale, localPosition); }
            set { localPosition = parentT == null ? value : Div(value - parentT.position, parentT.lossyScale); }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? _localRotation : parentT.rotation * _localRotation; }
            set { if (parentT == null) _localRotation = value; else { Quaternion p = parentT.rotation; _localRotation = new Quaternion(-p.x, -p.y, -p.z, p.w) * value; } }
        }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 up => rotation * Vector3.up;

        public void Rotate(Vector3 eulers) { Rotate(eulers, Space.Self); }
        public void Rotate(Vector3 eulers, Space relativeTo)
        {
            if (relativeTo == Space.Self) _localRotation = _localRotation * Quaternion.Euler(eulers);
            else rotation = Quaternion.Euler(eulers) * rotation;
        }

        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z);

        public void SetParent(Transform p) { SetParent(p, true); }
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == this) return;
            Attach(p, worldPositionStays);
            GameObject.Refresh(gameObject);
        }

        internal void Attach(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position, scale = lossyScale;
            Quaternion rot = rotation;
            Detach();
            parentT = p;
            if (p == null) GameObject.roots.Add(gameObject); else p.children.Add(this);
            if (worldPositionStays)
            {
                position = pos;
                _localScale = p == null ? scale : Div(scale, p.lossyScale);
                rotation = rot;
            }
        }

        internal void Detach()
        {
            if (parentT != null) parentT.children.Remove(this); else GameObject.roots.Remove(gameObject);
            parentT = null;
        }

        public void SetAsLastSibling()
        {
            List<Transform> list = parentT?.children;
            if (list == null) { GameObject.roots.Remove(gameObject); GameObject.roots.Add(gameObject); return; }
            list.Remove(this); list.Add(this);
        }

        public void SetAsFirstSibling()
        {
            // A root object keeps its place here, unlike Unity, where root objects are reordered
            // as well; SetAsLastSibling above does move roots.
            if (parentT == null) return;
            parentT.children.Remove(this); parentT.children.Insert(0, this);
        }

        public int GetSiblingIndex() => parentT == null ? GameObject.roots.IndexOf(gameObject) : parentT.children.IndexOf(this);

        // Transform.Find: 按名字逐级找直接子对象, 包括未激活的
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform hit = null;
                foreach (Transform ch in t.children) if (ch.name == part) { hit = ch; break; }
                if (hit == null) return null;
                t = hit;
            }
            return t;
        }

        public bool IsChildOf(Transform p) { for (Transform t = this; t != null; t = t.parentT) if (t == p) return true; return false; }
    }

    public sealed partial class RectTransform : Transform
    {
        public Vector2 sizeDelta;
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);

        public Vector2 anchoredPosition
        {
            get { Vector3 p = localPosition; return new Vector2(p.x, p.y); }
            set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
        }
        public Vector3 anchoredPosition3D { get { return localPosition; } set { localPosition = value; } }
        /// <summary>
        /// Only sizeDelta and pivot shape the rect, and anchoredPosition is plain localPosition:
        /// anchors are stored but ignored. In Unity, stretched anchors also add the parent's size
        /// and shift the position.
        /// </summary>
        public Rect rect => new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y);
    }

    public sealed partial class RectTransformUtility
    {
        // No camera (a Screen Space-Overlay canvas): world units are screen pixels.
        public static Vector2 WorldToScreenPoint(Camera cam, Vector3 worldPoint) => cam == null ? worldPoint : cam.WorldToScreenPoint(worldPoint);

        public static bool ScreenPointToLocalPointInRectangle(RectTransform rect, Vector2 screenPoint, Camera cam, out Vector2 localPoint)
        {
            Vector3 w = cam == null ? (Vector3)screenPoint : cam.ScreenToWorldPoint(screenPoint);
            Vector3 p = rect.position, s = rect.lossyScale;
            localPoint = new Vector2((w.x - p.x) / s.x, (w.y - p.y) / s.y);
            return true;
        }
    }
}
