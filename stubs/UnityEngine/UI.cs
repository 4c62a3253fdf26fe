// Stand-in for Unity's UnityEngine.UI graphics and layout: Graphic, Image, Text (width estimated from characters and font size), ScrollRect, LayoutUtility, and the raycast of UI graphics under the pointer.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	/// <summary>Nothing is drawn; a graphic keeps its colour and whether the pointer can hit it.</summary>
	public abstract class Graphic : UIBehaviour
	{
		[SerializeField] private Color m_Color = Color.white;
		[SerializeField] private bool m_RaycastTarget = true;

		public virtual Color color { get { return m_Color; } set { m_Color = value; } }
		public virtual bool raycastTarget { get { return m_RaycastTarget; } set { m_RaycastTarget = value; } }

		/// <summary>Null when the object was made without a RectTransform.</summary>
		public RectTransform rectTransform { get { return transform as RectTransform; } }

		internal Canvas canvas { get { return GetComponentInParent<Canvas>(); } }
	}

	public class Image : Graphic
	{
		[SerializeField] private Sprite m_Sprite;

		public Sprite sprite { get { return m_Sprite; } set { m_Sprite = value; } }

		/// <summary>Sizes the rect to the sprite's pixels (a canvas keeps 100 reference pixels per unit).</summary>
		public void SetNativeSize()
		{
			if (m_Sprite == null || rectTransform == null) return;
			float scale = 100f / m_Sprite.pixelsPerUnit;
			rectTransform.sizeDelta = new Vector2(m_Sprite.rect.width * scale, m_Sprite.rect.height * scale);
		}
	}

	/// <summary>
	/// Text is laid out on one line, each character taking half the font size in width: that gives
	/// preferredWidth, and cachedTextGenerator counts the characters that fit in the rect's width.
	/// </summary>
	public class Text : Graphic
	{
		internal const float CharacterWidth = 0.5f;

		[SerializeField] private string m_Text = string.Empty;
		[SerializeField] private int m_FontSize = 14;
		[NonSerialized] private TextGenerator m_generator;

		public virtual string text { get { return m_Text; } set { m_Text = value ?? string.Empty; } }
		public int fontSize { get { return m_FontSize; } set { m_FontSize = value; } }

		public float preferredWidth { get { return m_Text.Length * m_FontSize * CharacterWidth; } }

		public TextGenerator cachedTextGenerator { get { return m_generator ?? (m_generator = new TextGenerator(this)); } }

		internal int CharactersFitting()
		{
			if (rectTransform == null || m_FontSize <= 0) return m_Text.Length;
			int fitting = (int)Math.Floor(rectTransform.rect.width / (m_FontSize * CharacterWidth));
			return Mathf.Clamp(fitting, 0, m_Text.Length);
		}
	}

	public static class LayoutUtility
	{
		/// <summary>The preferred width of the layout elements on the rect's object (here its Text).</summary>
		public static float GetPreferredWidth(RectTransform rect)
		{
			Text text = rect.GetComponent<Text>();
			return text != null && text.isActiveAndEnabled ? text.preferredWidth : 0f;
		}
	}

	/// <summary>Keeps the scroll position set on it; nothing scrolls.</summary>
	public class ScrollRect : UIBehaviour
	{
		[SerializeField] private float m_VerticalNormalizedPosition = 1f;

		public float verticalNormalizedPosition
		{
			get { return m_VerticalNormalizedPosition; }
			set { m_VerticalNormalizedPosition = value; }
		}
	}

	/// <summary>
	/// What Unity's GraphicRaycaster finds: enabled raycast-target graphics under a canvas whose rect
	/// holds the screen point and whose canvas groups block raycasts. The topmost is the one in the
	/// canvas drawn last (overlay above camera canvases, then higher sortingOrder), and
	/// within it the one last in hierarchy order.
	/// </summary>
	internal static class GraphicRaycast
	{
		internal static GameObject Raycast(Vector2 screenPoint)
		{
			Graphic top = null;
			int topLayer = 0, topOrder = 0;
			foreach (Graphic graphic in Engine.ActiveComponents<Graphic>())
			{
				if (!graphic.enabled || !graphic.raycastTarget || graphic.rectTransform == null) continue;
				Canvas canvas = graphic.canvas;
				if (canvas == null || !canvas.enabled || !BlocksRaycasts(graphic.transform)) continue;
				Canvas root = canvas.rootCanvas;
				bool overlay = root.renderMode == RenderMode.ScreenSpaceOverlay || root.worldCamera == null;
				if (!RectTransformUtility.RectangleContainsScreenPoint(graphic.rectTransform, screenPoint, overlay ? null : root.worldCamera)) continue;
				int layer = overlay ? 1 : 0;
				if (top == null || layer > topLayer || (layer == topLayer && root.sortingOrder >= topOrder))
				{
					top = graphic;
					topLayer = layer;
					topOrder = root.sortingOrder;
				}
			}
			return top != null ? top.gameObject : null;
		}

		private static bool BlocksRaycasts(Transform transform)
		{
			for (Transform t = transform; t != null; t = t.parent)
			{
				foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
				{
					if (group.enabled && !group.blocksRaycasts) return false;
				}
			}
			return true;
		}
	}
}
