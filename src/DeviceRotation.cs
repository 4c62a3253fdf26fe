/// <summary>
/// The ways the device can be held. Portrait and Landscape each cover both of their
/// rotations, so a set of rotations can be kept in one value.
/// </summary>
[System.Flags]
public enum DeviceRotation
{
    PortraitUpsideUp = 1,
    PortraitUpsideDown = 2,
    Portrait = PortraitUpsideUp | PortraitUpsideDown,
    LandscapeLeft = 4,
    LandscapeRight = 8,
    Landscape = LandscapeLeft | LandscapeRight
}
