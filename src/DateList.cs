/*
 * Picks the start-of-day date text for the current game day from a serialized array.
 */
using UnityEngine;

/**
 * @brief Holds list of game dates
 */
[CreateAssetMenu(fileName = "DateList", menuName = "Data/Dates", order = 1)]
public class DateList : ScriptableObject
{
    /** String array of game dates*/
    [SerializeField]
    public string[] StartOfDayDates = new string[] { };

    /**
     * @brief gets game date
     */
    public string GetDateStringFromCurrentDay()
    {
        // Day 1 reads index 0, day 0 or less also reads index 0, and day 9 with five dates clamps
        // to index 4. An empty array throws.
        return (StartOfDayDates[Mathf.Clamp(GameState.Day - 1, 0, StartOfDayDates.Length - 1)]);
    }
}
