using UnityEngine;

public static class TransformExtensions
{
    /// <summary>
    /// Puts a transform where another one is: same position, rotation and scale.
    /// </summary>
    /// <param name="from">The transform to copy.</param>
    /// <param name="to">The transform to move.</param>
    public static void CopyTo(this Transform from, Transform to)
    {
        to.position = from.position;
        to.rotation = from.rotation;
        to.localScale = from.localScale;
    }
}
