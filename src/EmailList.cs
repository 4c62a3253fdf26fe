using System.Collections.Generic;
using UnityEngine;

/**
 * @brief Scriptable asset holding email threads
 */
[CreateAssetMenu(fileName = "EmailList", menuName = "Data/New Email List", order = 1)]
public class EmailList : ScriptableObject
{
    /**A list of email threads*/
    public List<EmailThread> Threads;
}
