/*
 * Unity property attribute that keeps one label string passed to its constructor.
 */
using UnityEngine;

public class EnumLabelAttribute : PropertyAttribute
{
    public string label;

    public EnumLabelAttribute(string label)
    {
        this.label = label;
    }
}
