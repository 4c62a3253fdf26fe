/*
 * A ScriptableObject asset holding a colour array, indexed directly.
 */
using UnityEngine;

public class ColourList : ScriptableObject
{
    public Color[] Colours = new Color[0];

    public Color this[int key]
    {
        get
        {
            // An out-of-range key throws IndexOutOfRangeException.
            return Colours[key];
        }
    }
}
