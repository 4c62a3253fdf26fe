/*
 * Turns each child of this object into a dirt spot that fades away when touched with the required
 * cursor while it is pressed. When every spot has gone, the action completes. OnStartAction counts
 * the children and gives each a trigger collider and a SubscribableTrigger2D. A triggered spot
 * loses its collider, fades over one second, is destroyed and then decrements the count. AddDirt
 * adds more sprite children, but only children present when OnStartAction runs get colliders and
 * are counted.
 */
using UnityEngine;
using SoldeNix;
using System.Collections;

public class WashingSequence : SequenceableAction
{
    /// <summary>
    /// Dirt texture variations
    /// </summary>
    public Sprite[] DirtSprites;

    /// <summary>
    /// Stores a count of dirt spots in the scene.
    /// </summary>
    private int m_dirtCount;

    /// <summary>
    /// Cursor to interact with.
    /// </summary>
    public StationCursor.StationButtonType RequiredCursor = StationCursor.StationButtonType.Sponge;

    /// <summary>
    /// The radius of the trigger collider on the dirt.
    /// </summary>
    public float ColliderSize = 0.4f;

    public override void OnStartAction()
    {
        // The child count at start is the countdown that DirtComplete decrements.
        m_dirtCount = this.transform.childCount;

        foreach (Transform child in transform)
        {	
			CircleCollider2D circleCollider = child.gameObject.AddComponent<CircleCollider2D>();
			circleCollider.radius = ColliderSize;
			circleCollider.isTrigger = true;

			SubscribableTrigger2D trigger = child.gameObject.AddComponent<SubscribableTrigger2D>();
			// Checking IsMouseDown means hovering without pressing does not clean a spot.
			trigger.TriggerEnterEvent += (childCollider, otherCollider) => { if(ManagerLocator.Overlay.Cursor.IsMouseDown) OnTouchPointTriggered(childCollider.transform);  };	
		}
    }

    public void AddDirt()
    {
        GameObject newDirt = new GameObject();
        newDirt.transform.SetParent(transform, false);

        newDirt.transform.rotation = Quaternion.Euler(0.0f, 0.0f, (float)UnityEngine.Random.Range(0, 360));
        SpriteRenderer spriteRenderer = newDirt.AddComponent<SpriteRenderer>();
        spriteRenderer.sprite = DirtSprites[UnityEngine.Random.Range(0, DirtSprites.Length)];
    }

    private void OnTouchPointTriggered(Transform dirtTransform)
    {
        if (StationController.Instance.StationCursor.CurrentCursorType == RequiredCursor)
        {
            // Disabling the collider stops the same spot from triggering again during its fade and
            // being counted twice.
            dirtTransform.GetComponent<Collider2D>().enabled = false;
            StartCoroutine(FadeOutToTarget(dirtTransform, 1.0f));
        }
    }

    private IEnumerator FadeOutToTarget(Transform dirt, float time)
    {
        float timer = 0.0f;
        SpriteRenderer renderer = dirt.GetComponentInChildren<SpriteRenderer>();
        Color colour = renderer.color;
        while (timer < time)
        {
            // Clamping lets the last frame land exactly on time. For example, with time 1, timer
            // 0.98 plus a deltaTime of 0.05 becomes 1.0, so alpha is 0 and the loop ends.
            timer = Mathf.Clamp(timer + Time.deltaTime, 0.0f, time);
            colour.a = (1.0f - (timer / time));
            renderer.color = colour;
            yield return null;
        }

        Destroy(dirt.gameObject);
        DirtComplete();
    }

    private void DirtComplete()
    {
        m_dirtCount--;
        if (m_dirtCount <= 0)
        {
            ActionComplete();
        }
    }
}
