/*
 * Eases a RectTransform's anchored x position toward a target with an exponential ease-out
 * coroutine, writing each eased value back while leaving y unchanged.
 */
using UnityEngine;

public class RectTransformSlider : MonoBehaviour
{
	RectTransform m_rectTransform;

	private void Awake()
	{
		m_rectTransform = GetComponent<RectTransform>();
	}

	public void SlideHorizontal(float position, float time)
	{
		m_rectTransform = GetComponent<RectTransform>();
        StartCoroutine(EasingCoroutines.ExpoEaseOutCoroutine(m_rectTransform.anchoredPosition.x, time, position, OnEasingUpdate));
	}

	private void OnEasingUpdate(float value)
	{
		m_rectTransform.anchoredPosition = new Vector2(value, m_rectTransform.anchoredPosition.y);
	}
}
