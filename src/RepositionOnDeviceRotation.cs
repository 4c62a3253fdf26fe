/*
 * Copies either the Portrait or the Landscape reference transform onto this object, depending on
 * the device rotation passed in.
 */
using UnityEngine;

public class RepositionOnDeviceRotation : MonoBehaviour
{
    public Transform Portrait;
    public Transform Landscape;

    public void RepositionForRotation(DeviceRotation rotation)
    {
        switch (rotation)
        {
            // All three portrait values share the portrait layout.
            case DeviceRotation.PortraitUpsideUp:
            case DeviceRotation.PortraitUpsideDown:
            case DeviceRotation.Portrait:
                TransformExtensions.CopyTo(Portrait, transform);
                break;

            case DeviceRotation.LandscapeLeft:
            case DeviceRotation.LandscapeRight:
            case DeviceRotation.Landscape:
                TransformExtensions.CopyTo(Landscape, transform);
                break;
            // Any other rotation value leaves the transform where it is.
            default:
                break;
        }
    }
}
