/*
 * Unity ScriptableObject that holds an array of strings.
 */
using UnityEngine;

public class StringHolder : ScriptableObject
{
    // Fields...
    public string[] content;

    public StringHolder (string[] content)
    {
	    this.content = content;
    }
}
