using UnityEngine;

public class UILinks : MonoBehaviour {
  public UILinkItem item;
  public UIGrid   grid;
  public UIRevmobItem revmobSource;

  public GameObject back;

  void Back()
  {
    UI.instance.ShowPanel(back);
  }
  
  /// <summary>
  /// Counts each opening and removes any old buttons from the grid.
  /// </summary>
  protected void Activate() {
    GSApp.GmgShowCount++;
    foreach(UIButton t in grid.GetComponentsInChildren<UIButton>()) {
      if(t != null)
        DestroyImmediate(t.gameObject);
    }


    foreach(LinkInfo l in ProductInfo.Instance.links) {
      print("####" + l.title);
    }
    grid.Reposition();
  }
}
