/*
 * Listener with one parameterless callback, run when a shift is reported.
 */
using UnityEngine;

public interface IPlayerShiftListener
{
    void callback();

}
