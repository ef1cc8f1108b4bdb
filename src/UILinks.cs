/*
 * Link list screen. Each Activate counts a show, removes the existing button items immediately,
 * clones one UILinkItem per entry in ProductInfo's links and repositions the grid.
 */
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
  
  protected void Activate() {
    GSApp.GmgShowCount++;
    foreach(UIButton t in grid.GetComponentsInChildren<UIButton>()) {
      if(t != null)
        DestroyImmediate(t.gameObject);
    }


    int i = 0;
    foreach(LinkInfo l in ProductInfo.Instance.links) {
      print("####" + l.title);
      UILinkItem t = item.Clone();
      t.info = l;
      // Zero-padded index names ("00", "01", ...) keep name order the same as link order.
      t.name = string.Format("{0,2:00}", i++);
      t.transform.parent = grid.transform;
      t.transform.localPosition = Vector3.zero;
      t.transform.localScale = Vector3.one;
    }
    grid.Reposition();
  }
}
