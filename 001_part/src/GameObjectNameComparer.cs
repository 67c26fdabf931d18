/*
 * Orders Transforms by name with string CompareTo; both arguments must be Transforms or the cast
 * throws.
 */
using UnityEngine;
using System.Collections;

public class GameObjectNameComparer : IComparer
{
    int IComparer.Compare(object x, object y)
    {
        return ((Transform)x).name.CompareTo(((Transform)y).name);
    }
}
