/// <summary>
/// How wide the screen is: 4:3 and the like, 16:9, or wider.
/// </summary>
public enum DeviceAspect
{
    Fullscreen,
    Widescreen,
    SuperWidescreen
}
