// Stand-in for Unity's GameObject: components, activation, layer, and the scene it lives in.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal SceneRecord m_scene;
		private bool m_activeSelf = true;
		private Transform m_transform;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name) : this(name, false) { }

		internal GameObject(string name, bool rectTransform)
		{
			this.name = name;
			m_scene = Engine.SceneForNewObject();
			if (m_scene != null) m_scene.Roots.Add(this);
			m_transform = (Transform)AddComponentInternal(rectTransform ? typeof(RectTransform) : typeof(Transform));
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// The layer setter accepts any int in this stub, unlike Unity, which rejects values
		/// outside 0 to 31 with an error.
		/// </summary>
		public int layer { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }
		public bool activeInHierarchy
		{
			get { return !m_destroyed && m_activeSelf && (m_transform.parent == null || m_transform.parent.gameObject.activeInHierarchy); }
		}

		public Scene scene { get { return m_scene == null ? default : m_scene.Handle; } }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			bool wasActive = activeInHierarchy;
			m_activeSelf = value;
			if (wasActive != activeInHierarchy) Engine.HierarchyActivationChanged(this, !wasActive);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		/// <summary>
		/// This stub adds another copy of any type with no DisallowMultipleComponent check, unlike
		/// Unity, which refuses such a duplicate with an error and returns null.
		/// </summary>
		public Component AddComponent(Type type)
		{
			foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
			{
				foreach (Type required in new[] { require.m_Type0, require.m_Type1, require.m_Type2 })
				{
					if (required != null && GetComponent(required) == null) AddComponent(required);
				}
			}
			Component component = AddComponentInternal(type);
			Engine.ComponentAdded(component);
			return component;
		}

		internal Component AddComponentInternal(Type type)
		{
			Component component = (Component)Activator.CreateInstance(type, true);
			component.m_gameObject = this;
			component.name = name;
			m_components.Add(component);
			return component;
		}

		public T GetComponent<T>() { return m_components.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type type) { return m_components.FirstOrDefault(type.IsInstanceOfType); }
		public T[] GetComponents<T>() { return m_components.OfType<T>().ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> result = new List<T>();
			CollectInChildren(this, includeInactive, result);
			return result.ToArray();
		}

		private static void CollectInChildren<T>(GameObject go, bool includeInactive, List<T> result)
		{
			if (!includeInactive && !go.activeInHierarchy) return;
			result.AddRange(go.m_components.OfType<T>());
			foreach (Transform child in go.transform.m_children)
			{
				CollectInChildren(child.gameObject, includeInactive, result);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				if (t.gameObject.activeInHierarchy)
				{
					T found = t.gameObject.GetComponent<T>();
					if (found != null) return found;
				}
			}
			return default;
		}

		internal override void DestroyNow() { Engine.DestroyGameObject(this); }
	}
}
