// Stand-in for the Unity engine, written for Fallen World: Transform, the parent/child hierarchy
// with local and world position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		Vector3 lp, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;
		Transform par;
		internal readonly List<Transform> children = new List<Transform>();

		/// A position with a NaN or infinite coordinate is refused and the old one kept, as Unity does.
		public Vector3 localPosition { get => lp; set { if (Finite(value)) lp = value; } }
		public Quaternion localRotation { get => lr; set => lr = value.Sane(); }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }

		public Vector3 position
		{
			get => par == null ? lp : par.localToWorldMatrix.MultiplyPoint3x4(lp);
			set { if (Finite(value)) lp = par == null ? value : par.localToWorldMatrix.inverse.MultiplyPoint3x4(value); }
		}

		static bool Finite(Vector3 v) => float.IsFinite(v.x) && float.IsFinite(v.y) && float.IsFinite(v.z);

		public Quaternion rotation
		{
			get => par == null ? lr : (par.rotation * lr).Sane();
			set => lr = par == null ? value.Sane() : (par.rotation.Inverse() * value.Sane()).Sane();
		}

		public Vector3 lossyScale => par == null ? ls : Vector3.Scale(par.lossyScale, ls);
		public Matrix4x4 localToWorldMatrix =>
			par == null ? Matrix4x4.TRS(lp, lr, ls) : par.localToWorldMatrix * Matrix4x4.TRS(lp, lr, ls);

		public Vector3 forward => rotation * Vector3.forward;
		public Vector3 right => rotation * Vector3.right;
		public Vector3 up => rotation * Vector3.up;

		public Transform root => par == null ? this : par.root;
		public int childCount => children.Count;

		/// Setting the parent keeps the world position, rotation and scale, as Unity does.
		public Transform parent
		{
			get => par;
			set
			{
				Vector3 p = position, s = lossyScale;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
				if (value != null)
				{
					Vector3 ps = value.lossyScale;
					ls = new Vector3(ps.x != 0 ? s.x / ps.x : ls.x, ps.y != 0 ? s.y / ps.y : ls.y, ps.z != 0 ? s.z / ps.z : ls.z);
				}
				else ls = s;
			}
		}

		internal void SetParentLocal(Transform p)
		{
			Detach();
			par = p;
			p?.children.Add(this);
		}

		internal void Detach()
		{
			par?.children.Remove(this);
			par = null;
		}

		internal void CopyLocal(Transform t) { lp = t.lp; lr = t.lr; ls = t.ls; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (var part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}

		public bool IsChildOf(Transform p) => this == p || (par != null && par.IsChildOf(p));

		public void Rotate(Vector3 eulers) => localRotation = lr * Quaternion.Euler(eulers);

		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 dir = worldPosition - position;
			if (dir != Vector3.zero) rotation = Quaternion.LookRotation(dir);
		}

		public IEnumerator GetEnumerator() => new List<Transform>(children).GetEnumerator();
	}
}
