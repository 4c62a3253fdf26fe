// Stand-in for the UI parts of Unity's UnityEngine namespace: Canvas, CanvasGroup, RenderMode, RectTransformUtility and TextGenerator.
using UnityEngine.UI;

namespace UnityEngine
{
	public enum RenderMode { ScreenSpaceOverlay = 0, ScreenSpaceCamera = 1 }

	/// <summary>
	/// Nothing is drawn. An overlay canvas's rects are in screen pixels; a camera canvas is seen
	/// through worldCamera. Overlay canvases lie above the others, then sortingOrder decides.
	/// </summary>
	public class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; }
		public Camera worldCamera { get; set; }
		public int sortingOrder { get; set; }

		/// <summary>The outermost canvas this one is nested in (itself when none).</summary>
		internal Canvas rootCanvas
		{
			get
			{
				Canvas root = this;
				for (Transform t = transform.parent; t != null; t = t.parent)
				{
					Canvas canvas = t.GetComponent<Canvas>();
					if (canvas != null) root = canvas;
				}
				return root;
			}
		}
	}

	/// <summary>Its alpha is kept; interactable and blocksRaycasts act on the selectables and graphics below it.</summary>
	public class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
		public bool interactable { get; set; } = true;
		public bool blocksRaycasts { get; set; } = true;
	}

	public static class RectTransformUtility
	{
		/// <summary>
		/// Whether the screen point falls in the rect: with no camera the rect's world x and y are
		/// screen pixels; with a camera the point's ray along the camera's forward meets the rect's plane.
		/// </summary>
		public static bool RectangleContainsScreenPoint(RectTransform rect, Vector2 screenPoint, Camera cam)
		{
			Vector3 world;
			if (cam == null)
			{
				world = new Vector3(screenPoint.x, screenPoint.y, rect.position.z);
			}
			else
			{
				Vector3 origin = cam.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, 0f));
				Vector3 direction = cam.transform.forward;
				Vector3 normal = rect.forward;
				float facing = Vector3.Dot(direction, normal);
				if (Mathf.Abs(facing) < 1e-6f) return false;
				world = origin + direction * (Vector3.Dot(rect.position - origin, normal) / facing);
			}
			Vector3 local = rect.InverseTransformPoint(world);
			Rect bounds = rect.rect;
			return local.x >= bounds.x && local.x < bounds.x + bounds.width && local.y >= bounds.y && local.y < bounds.y + bounds.height;
		}
	}

	/// <summary>The layout of a Text as estimated by the stand-in Text (one line, half the font size a character).</summary>
	public sealed class TextGenerator
	{
		private readonly Text m_text;

		internal TextGenerator(Text text) { m_text = text; }

		public int characterCountVisible { get { return m_text.CharactersFitting(); } }
	}
}
