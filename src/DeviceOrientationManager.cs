/*
 * Sorts the screen's aspect ratio into three bands and maps that band plus a device rotation to an
 * orthographic camera height for rooms. Initialization sets the stored orientation to
 * LandscapeLeft and raises the change event for any subscribers already attached, then reports
 * completion. IsLandscape and ShouldFollow both read that stored orientation, so following is on
 * only for non-landscape rotations.
 */
using SoldeNix;
using System;
using UnityEngine;

public class DeviceOrientationManager : MonoBehaviour, IManager
{
    public const float ORTHO_HEIGHT_FULLSCREEN_PORTRAIT     = 4.9f;
    public const float ORTHO_HEIGHT_FULLSCREEN_LANDSCAPE    = 4.5f;
    public const float ORTHO_HEIGHT_WIDESCREEN_PORTRAIT     = 5.9f;
    public const float ORTHO_HEIGHT_WIDESCREEN_LANDSCAPE    = 3.6f;
    public const float ORTHO_HEIGHT_SUPERWIDESCREEN_PORTRAIT     = 7.0f;
    public const float ORTHO_HEIGHT_SUPERWIDESCREEN_LANDSCAPE    = 3.6f;

    public event Action<DeviceRotation> DeviceOrientationChangeEvent;

    public bool IsInitialized
    {
        get;
        private set;
    }

    public DeviceRotation CurrentOrientation
    {
        get
        {
            return m_lastOrientation;
        }
    }

    private DeviceRotation m_lastOrientation;

    public void Initialize(Action onComplete)
    {
        InitializeInternal(onComplete);
    }

    public DeviceAspect GetDeviceAspect()
    {
        // Width is cast to float so the ratio is not cut off by integer division. A square screen
        // takes the portrait branch, giving 1.0 and so Fullscreen.
        float aspect = (float)Screen.width / Screen.height;
        if(Screen.width > Screen.height)
        {
            // Example: 1920x1080 gives 1.777…, below the second threshold, so Widescreen;
            // 1080x1920 gives 0.5625, also Widescreen.
            if (aspect < 1.3433334f)
                return DeviceAspect.Fullscreen;
            else if (aspect < 1.7877778f)
                return DeviceAspect.Widescreen;
            return DeviceAspect.SuperWidescreen;
        }
        else
        {
            if (aspect < 0.47153845f)
                return DeviceAspect.SuperWidescreen;
            else if (aspect < 0.5725f)
                return DeviceAspect.Widescreen;
            return DeviceAspect.Fullscreen;
        }

    }

    public bool IsLandscape()
    {
        return m_lastOrientation.IsLandscape();
    }

    public bool ShouldFollow()
    {
        return !IsLandscape();
    }

    public float GetRoomCameraOrthoHeight(DeviceRotation orientation)
    {
        switch(GetDeviceAspect())
        {
            case DeviceAspect.Fullscreen:
                {
                    return orientation.IsLandscape() ? ORTHO_HEIGHT_FULLSCREEN_LANDSCAPE : ORTHO_HEIGHT_FULLSCREEN_PORTRAIT;
                }
            case DeviceAspect.SuperWidescreen:
                {
                    return orientation.IsLandscape() ? ORTHO_HEIGHT_SUPERWIDESCREEN_LANDSCAPE : ORTHO_HEIGHT_SUPERWIDESCREEN_PORTRAIT;
                }
            // Widescreen reaches this default branch, as does any other aspect value; 1920x1080 in
            // landscape yields 3.6.
            default:
                {
                    return orientation.IsLandscape() ? ORTHO_HEIGHT_WIDESCREEN_LANDSCAPE : ORTHO_HEIGHT_WIDESCREEN_PORTRAIT;
                }


        }
    }

    private void InitializeInternal(Action onComplete)
    {
        m_lastOrientation = DeviceRotation.LandscapeLeft;
        if (DeviceOrientationChangeEvent != null)
        {
            DeviceOrientationChangeEvent(m_lastOrientation);
        }

        IsInitialized = true;
        onComplete();
    }
}

public static class DeviceRotationExtensions
{
    public static bool IsLandscape(this DeviceRotation rotation)
    {
        // Masks the rotation with the combined flag, so any landscape bit that is set counts as
        // landscape.
        return (rotation & DeviceRotation.Landscape) > 0;
    }

    public static bool IsPortrait(this DeviceRotation rotation)
    {
        return (rotation & DeviceRotation.Portrait) > 0;
    }
}
