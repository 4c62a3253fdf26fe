using UnityEngine;
using SoldeNix;
using System.Collections;

public class ShavingSequence : SequenceableAction {

	/// <summary>
	/// Hair texture variations
	/// </summary>
	public Sprite[] HairSprites;

	/// <summary>
	/// Minimum distance a facial hair sprite will fly away once shaved of
	/// </summary>
	public float MinFlyDistance;

	/// <summary>
	/// Maximum distance a facial hair sprite will fly away once shaved of
	/// </summary>
	public float MaxFlyDistance;

	/// <summary>
	/// Stores a count of hairs in the scene.
	/// </summary>
	private int m_hairCount;

	/// <summary>
	/// Cursor to interact with.
	/// </summary>
	public StationCursor.StationButtonType RequiredCursor = StationCursor.StationButtonType.Razor;

	/// <summary>
	/// The radius of the trigger collider on the hair.
	/// </summary>
	public float ColliderSize = 0.4f;

	public override void OnStartAction()
	{
		m_hairCount = this.transform.childCount;

		foreach (Transform child in transform)
		{	
			CircleCollider2D circleCollider = child.gameObject.AddComponent<CircleCollider2D>();
			circleCollider.radius = ColliderSize;
			circleCollider.isTrigger = true;

			SubscribableTrigger2D trigger = child.gameObject.AddComponent<SubscribableTrigger2D>();
			trigger.TriggerEnterEvent += (childCollider, otherCollider) => { if(ManagerLocator.Overlay.Cursor.IsMouseDown) OnTouchPointTriggered(childCollider.transform);  };	
		}
	}

	public void AddHair()
	{
		GameObject newHair = new GameObject();
		newHair.transform.SetParent(transform, false);

		newHair.transform.rotation = Quaternion.Euler(0.0f, 0.0f, (float)UnityEngine.Random.Range(0, 360));
		SpriteRenderer spriteRenderer = newHair.AddComponent<SpriteRenderer>();
		spriteRenderer.sprite = HairSprites[UnityEngine.Random.Range(0, HairSprites.Length)];
	}

	private void OnTouchPointTriggered(Transform hairTransform)
	{
		if(StationController.Instance.StationCursor.CurrentCursorType == RequiredCursor)
		{
			hairTransform.GetComponent<Collider2D>().enabled = false;
			StartCoroutine(SpinAndFade(hairTransform, 1.0f));	
		}
	}

	private IEnumerator SpinAndFade(Transform hair, float time)
	{
		Quaternion startRotation = hair.rotation;
		Quaternion endRotation = hair.rotation * Quaternion.Euler(0.0f, 0.0f, UnityEngine.Random.Range(-90.0f, 90.0f));
		Vector3 startPosition = hair.position;
		Vector3 endPosition = Quaternion.Euler(0.0f, 0.0f, (float)UnityEngine.Random.Range(0, 360)) * Vector3.up * UnityEngine.Random.Range(MinFlyDistance, MaxFlyDistance) + hair.position;
		SpriteRenderer renderer = hair.GetComponent<SpriteRenderer>();
		Color colour = renderer.color;
		float timer = 0.0f;
		while (timer < time)
		{
			timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, time);
			hair.position = Vector3.Lerp(startPosition, endPosition, timer / time);
			hair.rotation = Quaternion.Lerp(startRotation, endRotation, timer / time);
			colour.a = (1.0f - (timer / time));
			renderer.color = colour;
			yield return null;
		}

		Destroy(hair.gameObject);
		HairComplete();
	}

	private void HairComplete()
	{
		m_hairCount--;
		if(m_hairCount <= 0)
		{
			ActionComplete();
		}
	}
}
