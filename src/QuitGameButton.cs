/*
 * Exposes Application.Quit for UI events; the call has no effect in the editor.
 */
using UnityEngine;

public class QuitGameButton : MonoBehaviour
{
    public void ExitGame()
    {
        Application.Quit();
    }
}
