/*
 * Shows the levels of one package. Each Activate restores the clip panel's saved position,
 * rebuilds one UILevelItem per level in package.levels and lays out the grid. A click on an item
 * passes its level to UI.CheckLevel.
 */
using P31.Extensions;
using UnityEngine;

public class UILevels : MonoBehaviour {
  [HideInInspector]
  public PackageInfo package;
  public UILevelItem item;
  public UIGrid      grid;
  public UIPanel     clip;
  public UILevelScores  scores;
  
  private Vector3 org;
  private Vector4 orgRange;
  
  protected void Awake() {
    useGUILayout = false;
    
    org      = clip.transform.localPosition;
    orgRange = clip.clipRange;
  }
  
  protected void Activate() {
    clip.transform.localPosition = org;
    clip.clipRange               = orgRange;
    
    // DestroyImmediate rather than Destroy, so the old items are gone before Reposition runs in
    // this same call.
    foreach(UILevelItem t in grid.GetComponentsInChildren<UILevelItem>())
      DestroyImmediate(t.gameObject);
    
    foreach(LevelInfo info in package.levels) {
      UILevelItem t = item.Clone();
      t.info              = info;
      t.transform.parent        = grid.transform;
      t.transform.localPosition = Vector3.zero;
      t.transform.localScale    = Vector3.one;
      t.UpdateItem();
    }
    
    grid.Reposition();
  }
  
  private void UpdateItems() {
  }
  
  public void ItemClick(LevelInfo info) {
    
    UI.instance.CheckLevel(info);
  }
}
