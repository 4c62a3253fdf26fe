/*
 * Provides two methods for UI events that hide or show the overlay cursor by toggling its enabled
 * flag.
 */
using UnityEngine;
using SoldeNix;

public class HomeButton : MonoBehaviour
{
    public void DisableGameCursor()
    {
        ManagerLocator.Overlay.Cursor.enabled = false;
    }

    public void EnableGameCursor()
    {
        ManagerLocator.Overlay.Cursor.enabled = true;
    }
}
