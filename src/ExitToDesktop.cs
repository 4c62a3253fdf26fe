/*
 * Exposes a public Quit method that asks the application to close.
 */
using UnityEngine;

public class ExitToDesktop : MonoBehaviour
{
    public void Quit()
    {
        Application.Quit();
    }
}
