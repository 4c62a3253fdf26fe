/*
 * Sequence step that needs the cursor, with type RequiredCursor, held inside a circle of
 * ColliderRadius around ClickPosition for HoldTime seconds. OnStartAction subscribes to the
 * overlay cursor's down, hold and up events. A press in the circle reports progress 0, each hold
 * frame in the circle adds frame time and reports a fraction, and a release resets the timer.
 * Reaching HoldTime reports 1, fires OnHoldComplete, unsubscribes all three handlers and
 * completes.
 */
using UnityEngine;
using UnityEngine.Events;
using SoldeNix;

public class ClickAndHoldSequence : SequenceableAction
{
    /// <summary>
    /// These UnityEvent subclasses are serializable so they can be wired in the inspector;
    /// ClickAndHoldEvent carries progress from 0 to 1.
    /// </summary>
    [System.Serializable]
    public class ClickAndHoldEvent: UnityEvent<float>
    {
    }
    [System.Serializable]
    public class StartClickEvent : UnityEvent { }
    [System.Serializable]
    public class HoldCancelled : UnityEvent { }
    [System.Serializable]
    public class HoldCompleteEvent : UnityEvent { }

    public StationCursor.StationButtonType RequiredCursor;
    public GameObject ClickPosition;
    public ClickAndHoldEvent OnClickAndHold = new ClickAndHoldEvent();
    public StartClickEvent OnStartClick = new StartClickEvent();
    public HoldCancelled OnHoldCancelled = new HoldCancelled();
    public HoldCompleteEvent OnHoldComplete = new HoldCompleteEvent();
    public float ColliderRadius = .4f;

    public float HoldTime = 1.0f;
    /// <summary>
    /// Seconds held inside the circle. It is reset only on release, so a hold that leaves the
    /// circle pauses progress rather than losing it.
    /// </summary>
    private float m_timer = 0.0f;

    public override void OnStartAction()
    {
        ManagerLocator.Overlay.Cursor.StationCursorDownEvent += OnClick;
        ManagerLocator.Overlay.Cursor.StationCursorHoldEvent += OnHold;
        ManagerLocator.Overlay.Cursor.StationCursorUpEvent += OnRelease;
    }

    private void OnClick(Vector2 mousePosition)
    {
        if (Singleton<StationController>.Instance.StationCursor.CurrentCursorType == RequiredCursor &&
            PhysicsUtils.IsPointInCircle(ClickPosition.transform.position, ColliderRadius, Singleton<StationController>.Instance.Camera.ScreenToWorldPoint(mousePosition)))
        {
            OnStartClick.Invoke();
            OnClickAndHold.Invoke(0.0f);
        }
    }

    private void OnRelease(Vector2 mousePosition)
    {
        // Any release resets progress and fires OnHoldCancelled, wherever the cursor is.
        m_timer = 0.0f;
        OnHoldCancelled.Invoke();
    }

    private void OnHold(Vector2 mousePosition)
    {
        if (Singleton<StationController>.Instance.StationCursor.CurrentCursorType == RequiredCursor &&
            PhysicsUtils.IsPointInCircle(ClickPosition.transform.position, ColliderRadius, Singleton<StationController>.Instance.Camera.ScreenToWorldPoint(mousePosition)))
        {
            m_timer += Time.deltaTime;

            if (m_timer >= HoldTime)
            {
                OnClickAndHold.Invoke(1.0f);
                OnHoldComplete.Invoke();

                // Unsubscribing before ActionComplete stops later hold frames from completing the
                // step a second time.
                ManagerLocator.Overlay.Cursor.StationCursorDownEvent -= OnClick;
                ManagerLocator.Overlay.Cursor.StationCursorHoldEvent -= OnHold;
                ManagerLocator.Overlay.Cursor.StationCursorUpEvent -= OnRelease;
                ActionComplete();
            }
            else
            {
                // With HoldTime 1.0 and frames of 0.016 seconds, thirty hold frames give 0.48.
                OnClickAndHold.Invoke(m_timer / HoldTime);
            }
        }
    }

}
