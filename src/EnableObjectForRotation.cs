/*
 * Shows its GameObject only for the device rotations set in the Rotation flags.
 */
using UnityEngine;
using SoldeNix;

public class EnableObjectForRotation : MonoBehaviour
{
    [EnumFlag]
    public DeviceRotation Rotation;

    public void Awake()
    {
        // Subscribing in Awake rather than OnEnable keeps an inactive object listening, so it can
        // reactivate itself.
        ManagerLocator.Orientation.DeviceOrientationChangeEvent += UpdateOrientation;
    }

    public void OnDestroy()
    {
        ManagerLocator.Orientation.DeviceOrientationChangeEvent -= UpdateOrientation;
    }

    public void UpdateOrientation(DeviceRotation rotation)
    {
        // The object stays active when any incoming rotation bit is also set in Rotation.
        if((Rotation & rotation) > 0)
        {
            gameObject.SetActive(true);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
