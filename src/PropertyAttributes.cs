/*
 * Two PropertyAttribute types that carry data a Unity property drawer can read for a serialized
 * field: an optional enum name and a display label.
 */
using UnityEngine;

public class EnumFlagAttribute : PropertyAttribute
{
    public string enumName;

    public EnumFlagAttribute() { }

    public EnumFlagAttribute(string name)
    {
        enumName = name;
    }
}

public class LabelAttribute : PropertyAttribute
{
    public string Label;
    public LabelAttribute(string label)
    {
        Label = label;
    }
}
