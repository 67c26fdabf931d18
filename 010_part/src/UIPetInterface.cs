/*
 * What the pet UI is given by the game (held by UIPetInterfaceManager), and the game's
 * implementation of it, which DataController registers.
 */
using UnityEngine;

public interface UIPetInterface
{
}

public class UIPetInf : UIPetInterface
{
}
