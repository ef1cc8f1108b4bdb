/*
 * Message dialog. Ok hides it, tells UI the panel closed, then runs the optional handler, which Ok
 * does not clear.
 */
using System;
using VoxelBusters.NativePlugins;
using UnityEngine;

public class UIMessage : MonoBehaviour {
  public UILabel   title;
  public UILabel   text;
  public UIPanel prev;

  public Action handler;
  
  protected void Ok() {
    gameObject.SetActive(false);
    UI.instance.HideMessagePanel();

    if(handler != null)
      handler();
  }
}
