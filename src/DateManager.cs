using UnityEngine;
using SoldeNix;

/// <summary>
///     Helper utilities for the date - allows us to keep track of how long the player has been playing the game.
/// </summary>
public class DateManager : MonoBehaviour, SoldeNix.IManager
{
    [SerializeField]
    private DateList DayList;

    public bool IsInitialized { get; private set; }

    public void Initialize(System.Action onComplete)
    {
        IsInitialized = true;
        onComplete();
    }

    public string GetDateStringForCurrentDay()
    {
       return DayList.GetDateStringFromCurrentDay();
    }
}
