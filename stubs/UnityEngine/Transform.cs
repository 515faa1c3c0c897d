// Stand-in for Unity's Transform and RectTransform: the hierarchy and plain positions (no rotation math, nothing rendered).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform mParent;
		[NonSerialized] internal readonly List<Transform> mChildren = new List<Transform>();
		internal Vector3 mLocalPosition, mLocalEuler;
		internal Vector3 mLocalScale = new Vector3(1f, 1f, 1f);
		/// <summary>
		/// mLocalRotation and mLocalEuler are separate fields that never update each other, while
		/// in Unity localRotation and localEulerAngles are two views of one rotation.
		/// </summary>
		internal Quaternion mLocalRotation;

		internal Transform() { }

		public Vector3 localPosition { get { return mLocalPosition; } set { mLocalPosition = value; } }
		public Vector3 localScale { get { return mLocalScale; } set { mLocalScale = value; } }
		public Quaternion localRotation { get { return mLocalRotation; } set { mLocalRotation = value; } }
		public Vector3 localEulerAngles { get { return mLocalEuler; } set { mLocalEuler = value; } }

		internal Vector3 lossyScale
		{
			get { return mParent == null ? mLocalScale : Mul(mParent.lossyScale, mLocalScale); }
		}

		public Vector3 position
		{
			// World position applies only the parents' positions and scales in this stub, not
			// their rotations as Unity does.
			get { return mParent == null ? mLocalPosition : Add(mParent.position, Mul(mParent.lossyScale, mLocalPosition)); }
			set
			{
				if (mParent == null) { mLocalPosition = value; return; }
				Vector3 p = mParent.position, s = mParent.lossyScale;
				mLocalPosition = new Vector3(Div(value.x - p.x, s.x), Div(value.y - p.y, s.y), Div(value.z - p.z, s.z));
			}
		}

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays) { Engine.SetParent(this, parent, worldPositionStays); }
		public int childCount { get { return mChildren.Count; } }
		public Transform GetChild(int index) { return mChildren[index]; }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		public void SetSiblingIndex(int index)
		{
			if (mParent == null) return;
			var list = mParent.mChildren;
			list.Remove(this);
			list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
		}

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.mChildren.Find(c => !c.mDestroyed && c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public IEnumerator GetEnumerator() { return mChildren.ToArray().GetEnumerator(); }

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			double len = Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
			if (len == 0) return;
			double kx = axis.x / len, ky = axis.y / len, kz = axis.z / len, rad = angle * Math.PI / 180.0;
			double c = Math.Cos(rad), s = Math.Sin(rad);
			Vector3 p = position;
			double vx = p.x - point.x, vy = p.y - point.y, vz = p.z - point.z, dot = kx * vx + ky * vy + kz * vz;
			double rx = vx * c + (ky * vz - kz * vy) * s + kx * dot * (1 - c);
			double ry = vy * c + (kz * vx - kx * vz) * s + ky * dot * (1 - c);
			double rz = vz * c + (kx * vy - ky * vx) * s + kz * dot * (1 - c);
			position = new Vector3((float)(point.x + rx), (float)(point.y + ry), (float)(point.z + rz));
			// Orientation changes only by adding the axis times the angle to the local Euler
			// angles, and localRotation is left as it was, unlike Unity, which rotates the
			// transform's orientation.
			mLocalEuler = new Vector3(mLocalEuler.x + (float)kx * angle, mLocalEuler.y + (float)ky * angle, mLocalEuler.z + (float)kz * angle);
		}

		internal static Vector3 Add(Vector3 a, Vector3 b) { return new Vector3(a.x + b.x, a.y + b.y, a.z + b.z); }
		internal static Vector3 Mul(Vector3 a, Vector3 b) { return new Vector3(a.x * b.x, a.y * b.y, a.z * b.z); }
		internal static float Div(float a, float b) { return b == 0f ? a : a / b; }
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		internal Vector2 mSizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		public Vector2 anchoredPosition
		{
			get { return new Vector2(mLocalPosition.x, mLocalPosition.y); }
			set { mLocalPosition = new Vector3(value.x, value.y, mLocalPosition.z); }
		}
		public Vector2 sizeDelta { get { return mSizeDelta; } set { mSizeDelta = value; } }

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			mSizeDelta = axis == Axis.Horizontal ? new Vector2(size, mSizeDelta.y) : new Vector2(mSizeDelta.x, size);
		}
	}
}
