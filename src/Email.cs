/*
 * An email asset whose separate date and time fields are combined into one DateTime when Unity
 * enables the asset.
 */
using UnityEngine;

/**
 * @brief  Holds email data
 */
[CreateAssetMenu(fileName = "Email", menuName = "Data/New Email", order = 1)]
public class Email : ScriptableObject
{
    public Sprite Avatar;
    public int Year;
    public int Month;
    public int Day;
    public int Hours;
    public int Minutes;
    public string From;
    public string To;
    public string Subject;
    public string Body;

    public System.DateTime Date;

    private void OnEnable()
    {
        // Seconds are always zero. An out-of-range part, such as Month 0, makes the DateTime
        // constructor throw, and Date keeps its default value.
        Date = new System.DateTime(Year, Month, Day, Hours, Minutes, 0);
    }
}
