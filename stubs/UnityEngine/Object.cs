// Stand-in for Unity's UnityEngine.Object: names, instance ids, Unity's null rules for destroyed
// objects, Destroy at the end of the frame, Instantiate that clones whole hierarchies.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		private static int sm_nextId = 1;
		private readonly int m_instanceId = sm_nextId++;
		private string m_name = string.Empty;
		internal bool m_destroyed;

		public virtual string name
		{
			get { return m_name; }
			set { m_name = value; }
		}

		public HideFlags hideFlags { get; set; }

		private static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.m_destroyed; }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object o ? this == o : (other == null && IsNull(this)); }
		public override int GetHashCode() { return m_instanceId; }
		public override string ToString() { return IsNull(this) ? "null" : name + " (" + GetType().Name + ")"; }

		public static void Destroy(Object obj)
		{
			if (IsNull(obj)) return;
			Engine.ScheduleDestroy(obj);
		}

		public static void DestroyImmediate(Object obj)
		{
			if (IsNull(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_destroyed = true; }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Given a child object, this stub keeps its whole root, unlike Unity, which only warns
			// and keeps nothing unless the object is a root.
			if (go != null) Engine.MoveToDontDestroyOnLoad(go.transform.root.gameObject);
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original); }
	}

	public enum HideFlags { None = 0, HideInHierarchy = 1 }
}
