// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (selection), the standalone input module (mouse pointer events on UI), event data and handler interfaces.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
	public interface IEventSystemHandler { }
	public interface IPointerEnterHandler : IEventSystemHandler { void OnPointerEnter(PointerEventData eventData); }
	public interface IPointerExitHandler : IEventSystemHandler { void OnPointerExit(PointerEventData eventData); }
	public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
	public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
	public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
	public interface ISelectHandler : IEventSystemHandler { void OnSelect(BaseEventData eventData); }
	public interface IDeselectHandler : IEventSystemHandler { void OnDeselect(BaseEventData eventData); }

	/// <summary>Base of the UI components: Unity messages as overridable methods.</summary>
	public abstract class UIBehaviour : MonoBehaviour
	{
		protected virtual void OnEnable() { }
		protected virtual void Start() { }
		protected virtual void OnDisable() { }

		public virtual bool IsActive() { return isActiveAndEnabled; }
	}

	public class BaseEventData
	{
		/// <summary>
		/// The event system passed in is dropped in this stub. Unity's BaseEventData keeps it and
		/// reads the current input module and the selected object through it.
		/// </summary>
		public BaseEventData(EventSystem eventSystem) { }
	}

	public class PointerEventData : BaseEventData
	{
		public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }

		/// <summary>The object the pointer is over (the UI graphic hit).</summary>
		public GameObject pointerEnter { get; set; }
		public Vector2 position { get; set; }
	}

	/// <summary>Sends an event to the active and enabled handlers on an object, as Unity's ExecuteEvents does.</summary>
	internal static class ExecuteEvents
	{
		internal static bool Execute<T>(GameObject target, Action<T> handler) where T : class, IEventSystemHandler
		{
			if (target == null || !target.activeInHierarchy) return false;
			bool handled = false;
			foreach (Component component in target.GetComponents<Component>())
			{
				if (!(component is T found) || (component is Behaviour behaviour && !behaviour.isActiveAndEnabled)) continue;
				handled = true;
				try
				{
					handler(found);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
				}
			}
			return handled;
		}

		/// <summary>Executes on the first object from target up its parents that handles T; returns it.</summary>
		internal static GameObject ExecuteHierarchy<T>(GameObject target, Action<T> handler) where T : class, IEventSystemHandler
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				if (Execute(t.gameObject, handler)) return t.gameObject;
			}
			return null;
		}

		/// <summary>The first object from target up its parents with an active handler of T.</summary>
		internal static GameObject GetEventHandler<T>(GameObject target) where T : class, IEventSystemHandler
		{
			for (Transform t = target != null ? target.transform : null; t != null; t = t.parent)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				foreach (Component component in t.gameObject.GetComponents<Component>())
				{
					if (component is T && (!(component is Behaviour behaviour) || behaviour.isActiveAndEnabled)) return t.gameObject;
				}
			}
			return null;
		}
	}

	/// <summary>
	/// The first enabled EventSystem is current. Each frame the current one runs its input module;
	/// SetSelectedGameObject sends OnDeselect to the old selection and OnSelect to the new one.
	/// </summary>
	public class EventSystem : UIBehaviour
	{
		private static readonly List<EventSystem> sm_eventSystems = new List<EventSystem>();

		[NonSerialized] private GameObject m_currentSelected;
		[NonSerialized] private BaseInputModule m_currentInputModule;
		[NonSerialized] private bool m_selectionGuard;

		static EventSystem()
		{
			Engine.Reset += () => sm_eventSystems.Clear();
		}

		public static EventSystem current { get { return sm_eventSystems.Count > 0 ? sm_eventSystems[0] : null; } }

		public GameObject currentSelectedGameObject { get { return m_currentSelected; } }
		public BaseInputModule currentInputModule { get { return m_currentInputModule; } }
		public bool alreadySelecting { get { return m_selectionGuard; } }

		public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }

		public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
		{
			if (m_selectionGuard)
			{
				Debug.LogError("Attempting to select " + selected + " while already selecting an object.");
				return;
			}
			m_selectionGuard = true;
			try
			{
				if (selected == m_currentSelected) return;
				ExecuteEvents.Execute<IDeselectHandler>(m_currentSelected, handler => handler.OnDeselect(pointer));
				m_currentSelected = selected;
				ExecuteEvents.Execute<ISelectHandler>(m_currentSelected, handler => handler.OnSelect(pointer));
			}
			finally
			{
				m_selectionGuard = false;
			}
		}

		protected override void OnEnable()
		{
			base.OnEnable();
			sm_eventSystems.Add(this);
			UpdateModules();
		}

		protected override void OnDisable()
		{
			if (m_currentInputModule != null)
			{
				m_currentInputModule.DeactivateModule();
				m_currentInputModule = null;
			}
			sm_eventSystems.Remove(this);
			base.OnDisable();
		}

		/// <summary>Makes the first active input module on this object the current one.</summary>
		internal void UpdateModules()
		{
			BaseInputModule active = null;
			foreach (BaseInputModule module in GetComponents<BaseInputModule>())
			{
				if (module.IsActive())
				{
					active = module;
					break;
				}
			}
			if (active == m_currentInputModule) return;
			if (m_currentInputModule != null) m_currentInputModule.DeactivateModule();
			// Only the old module is told that it is leaving. Unity's event system also calls
			// ActivateModule on the module that takes over, a step this stub lacks.
			m_currentInputModule = active;
		}

		protected virtual void Update()
		{
			if (current != this) return;
			UpdateModules();
			if (m_currentInputModule != null) m_currentInputModule.Process();
		}
	}

	public abstract class BaseInputModule : UIBehaviour
	{
		internal EventSystem eventSystem { get { return GetComponent<EventSystem>(); } }

		protected override void OnEnable()
		{
			base.OnEnable();
			if (eventSystem != null && eventSystem.isActiveAndEnabled) eventSystem.UpdateModules();
		}

		protected override void OnDisable()
		{
			if (eventSystem != null && eventSystem.isActiveAndEnabled) eventSystem.UpdateModules();
			base.OnDisable();
		}

		internal abstract void Process();
		internal virtual void DeactivateModule() { }
	}

	/// <summary>
	/// The mouse as Unity's standalone module reads it (left button): the topmost raycast target
	/// under Input.mousePosition gets pointer enter and exit (and its parents up to the common
	/// root), down, up and click; pressing over something that is not the selection deselects it.
	/// </summary>
	public class StandaloneInputModule : BaseInputModule
	{
		/// <summary>
		/// The cancel button name is kept but never read in this stub. Unity's module sends a
		/// cancel event to the selected object when this button goes down, and sends submit and
		/// navigation events as well.
		/// </summary>
		[SerializeField] private string m_CancelButton = "Cancel";

		[NonSerialized] private PointerEventData m_pointer;
		[NonSerialized] private readonly List<GameObject> m_hovered = new List<GameObject>();
		[NonSerialized] private GameObject m_pressed;

		public string cancelButton { get { return m_CancelButton; } set { m_CancelButton = value; } }

		/// <summary>
		/// Only left-button pointer events are made here. Unity's module also sends drag, drop and
		/// scroll events and handles touches.
		/// </summary>
		internal override void Process()
		{
			if (m_pointer == null) m_pointer = new PointerEventData(eventSystem);
			m_pointer.position = Input.mousePosition;
			GameObject over = GraphicRaycast.Raycast(m_pointer.position);

			if (Input.GetMouseButtonDown(0))
			{
				GameObject selectHandler = ExecuteEvents.GetEventHandler<ISelectHandler>(over);
				if (selectHandler != eventSystem.currentSelectedGameObject) eventSystem.SetSelectedGameObject(null, m_pointer);
				GameObject pressed = ExecuteEvents.ExecuteHierarchy<IPointerDownHandler>(over, handler => handler.OnPointerDown(m_pointer));
				m_pressed = pressed != null ? pressed : ExecuteEvents.GetEventHandler<IPointerClickHandler>(over);
			}
			if (Input.GetMouseButtonUp(0))
			{
				ExecuteEvents.Execute<IPointerUpHandler>(m_pressed, handler => handler.OnPointerUp(m_pointer));
				if (m_pressed != null && m_pressed == ExecuteEvents.GetEventHandler<IPointerClickHandler>(over))
				{
					ExecuteEvents.Execute<IPointerClickHandler>(m_pressed, handler => handler.OnPointerClick(m_pointer));
				}
				m_pressed = null;
			}
			HandlePointerExitAndEnter(over);
		}

		private void HandlePointerExitAndEnter(GameObject newEnter)
		{
			if (newEnter == null || m_pointer.pointerEnter == null)
			{
				foreach (GameObject hovered in m_hovered.ToArray())
				{
					ExecuteEvents.Execute<IPointerExitHandler>(hovered, handler => handler.OnPointerExit(m_pointer));
				}
				m_hovered.Clear();
				if (newEnter == null)
				{
					m_pointer.pointerEnter = null;
					return;
				}
			}
			if (m_pointer.pointerEnter == newEnter) return;

			Transform commonRoot = null;
			for (Transform t = newEnter.transform; t != null && commonRoot == null; t = t.parent)
			{
				for (Transform old = m_pointer.pointerEnter != null ? m_pointer.pointerEnter.transform : null; old != null; old = old.parent)
				{
					if (old == t)
					{
						commonRoot = t;
						break;
					}
				}
			}
			if (m_pointer.pointerEnter != null)
			{
				for (Transform t = m_pointer.pointerEnter.transform; t != null && t != commonRoot; t = t.parent)
				{
					ExecuteEvents.Execute<IPointerExitHandler>(t.gameObject, handler => handler.OnPointerExit(m_pointer));
					m_hovered.Remove(t.gameObject);
				}
			}
			m_pointer.pointerEnter = newEnter;
			for (Transform t = newEnter.transform; t != null && t != commonRoot; t = t.parent)
			{
				ExecuteEvents.Execute<IPointerEnterHandler>(t.gameObject, handler => handler.OnPointerEnter(m_pointer));
				m_hovered.Add(t.gameObject);
			}
		}

		/// <summary>Leaving the module ends the hover and clears the selection, as Unity's does.</summary>
		internal override void DeactivateModule()
		{
			if (m_pointer != null) HandlePointerExitAndEnter(null);
			m_pressed = null;
			EventSystem system = eventSystem;
			if (system != null) system.SetSelectedGameObject(null, new BaseEventData(system));
		}
	}
}
