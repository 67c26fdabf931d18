/*
 * Lazily created singleton holding one UIPetInterface reference, which SetUIInterface stores and
 * atmUIInf exposes.
 */
using UnityEngine;

public class UIPetInterfaceManager
{

    private static UIPetInterfaceManager instance;

    public UIPetInterface atmUIInf;
    public static UIPetInterfaceManager Instance
    {
        get
        {
            if (instance == null)
            {
                instance = new UIPetInterfaceManager();
            }
            return instance;
        }
    }

    /// <summary>
    /// Replaces any earlier reference, and passing null clears it.
    /// </summary>
    public void SetUIInterface(UIPetInterface inf)
    {
        atmUIInf = inf;
    }
}
