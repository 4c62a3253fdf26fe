/*
 * ScriptableObject for one email thread: its emails, accept and decline labels, next day and part
 * values, and an outfit. OnEnable wires each response listener only when its label is non-empty,
 * and Respond and Decline invoke them under the same check. Accepting on the suicide day marks
 * suicide chosen, reports it to analytics and exits to the day's room scene at SuicidePart;
 * otherwise accepting just exits to that room scene. Declining records suicide as not chosen,
 * reports it and exits the same way.
 */
using System.Collections.Generic;
using SoldeNix;
using UnityEngine;
using UnityEngine.Events;

public class EmailThread : ScriptableObject
{
    public List<Email> Emails = new List<Email>();
    public ResponseEvent OnResponse = new ResponseEvent();
    public ResponseEvent OnDecline = new ResponseEvent();
    public string AcceptResponse;
    public string DeclineResponse;

    public int NextDay;
    public int NextPart;

    public PlayerManager.PlayerOutfit Outfit;

    /// <summary>
    /// Listeners are attached here, so Respond and Decline have an effect only after the asset has
    /// been enabled.
    /// </summary>
    public void OnEnable()
    {
        if (!string.IsNullOrEmpty(AcceptResponse))
        {
            OnResponse.AddListener(delegate
            {
                if (GameState.IsSuicideDay())
                {
                    GameState.SetSuicide(true);
                    ManagerLocator.Analytics.SuicideSelected(true);
                    Singleton<DesktopViewController>.Instance.SetDayAndPartAndExitToScene(this, GameState.GetRoomSceneForCurrentDay(), GameState.SuicidePart);
                }
                else
                {
                    Singleton<DesktopViewController>.Instance.SetDayAndPartAndExitToScene(this, GameState.GetRoomSceneForCurrentDay());
                }
            });
        }

        if (!string.IsNullOrEmpty(DeclineResponse))
        {
            OnDecline.AddListener(delegate
            {
                GameState.SetSuicide(false);
                ManagerLocator.Analytics.SuicideSelected(false);
                Singleton<DesktopViewController>.Instance.SetDayAndPartAndExitToScene(this, GameState.GetRoomSceneForCurrentDay());
            });
        }
    }

    public void Respond()
    {
        if (!string.IsNullOrEmpty(AcceptResponse))
        {
            OnResponse.Invoke();
        }
    }

    public void Decline()
    {
        if (!string.IsNullOrEmpty(DeclineResponse))
        {
            OnDecline.Invoke();
        }
    }
}
