/*
 * Property attribute carrying a list of strings given where it is applied.
 */
using UnityEngine;

public class StringChooserAttribute : PropertyAttribute
{
    public string[] Strings;

    public StringChooserAttribute( string[] strings )
    {
        this.Strings = strings;
    }
}
