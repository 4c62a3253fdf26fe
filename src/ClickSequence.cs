/*
 * Sequence step that waits for a press, with cursor type RequiredCursor, inside a temporary
 * trigger circle added to ClickPosition. The station cursor's own collider is off during the step;
 * OnEndAction turns it back on and destroys the temporary circle.
 */
using UnityEngine;
using SoldeNix;

public class ClickSequence : SequenceableAction
{
    public StationCursor.StationButtonType RequiredCursor;
    public GameObject ClickPosition;
    public float ColliderRadius = .4f;

    private CircleCollider2D m_collider;

    public override void OnStartAction()
    {
        Singleton<StationController>.Instance.StationCursor.EnableCollider(false);
        m_collider = ClickPosition.AddComponent<CircleCollider2D>();
        m_collider.radius = ColliderRadius;
        m_collider.isTrigger = true;
        ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnClick;
    }

    public override void OnEndAction()
    {
        Singleton<StationController>.Instance.StationCursor.EnableCollider(true);
        Destroy(m_collider);
    }

    protected virtual void OnClick(Vector2 mousePosition)
    {
        // The screen position is turned into world space before OverlapPoint tests it against the
        // 2D circle.
        if (Singleton<StationController>.Instance.StationCursor.CurrentCursorType == RequiredCursor &&
            m_collider.OverlapPoint(Singleton<StationController>.Instance.Camera.ScreenToWorldPoint(mousePosition)))
        {
            // Unsubscribing first means one press completes the step only once.
            ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnClick;
            ActionComplete();
        }
    }

    /// <summary>
    /// Shows the click radius in the editor while the object is selected.
    /// </summary>
    void OnDrawGizmosSelected()
    {
        Gizmos.DrawSphere(ClickPosition.transform.position, ColliderRadius);
    }
}
