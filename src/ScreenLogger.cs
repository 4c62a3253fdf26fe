using UnityEngine;

/// <summary>
/// The runtime on screen logger, a child of the overlay.
/// </summary>
public class ScreenLogger : MonoBehaviour
{
}
