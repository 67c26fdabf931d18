/*
 * Empty serializable class; it declares no fields or methods.
 */
using System;

[Serializable]
public class NoteCollectWeapon
{
}
