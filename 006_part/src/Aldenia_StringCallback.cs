/*
 * Passes an SDK string result to the stored handler, then removes itself or its object, and
 * survives scene loads.
 */
using UnityEngine;
using System;

public class Aldenia_StringCallback : MonoBehaviour {
  internal Action<string> callback = null;

  internal bool autoDestroy = true;

  internal void OnResult(string data)
  {
    callback(data);
    if (autoDestroy) {
      // Objects whose name contains SDKLinkUI are kept; only this component is removed.
      if (gameObject.name.Contains ("SDKLinkUI")) {
        Destroy (this);
      } else {
        DestroyObject (gameObject);
      }
    }
  }
  void Awake(){
    DontDestroyOnLoad (gameObject);
  }

}
