/*
 * Opens a fixed external album page through Application.OpenURL, then writes a debug log message.
 */
using UnityEngine;

public class AppleMusicBadge : MonoBehaviour
{
    public void OpenURL()
    {
        Application.OpenURL("https://itunes.apple.com/album/a-morticians-tale-original-soundtrack-ep/1300218871");
        Debug.Log("is this working?");
    }
}
