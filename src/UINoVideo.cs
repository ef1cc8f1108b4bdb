/*
 * Notice panel whose OK button returns to the main menu panel.
 */
using VoxelBusters.NativePlugins;
using UnityEngine;

public class UINoVideo : MonoBehaviour {

  public UIMenu main; 

  void Start()
  {
    useGUILayout = false;
  }

  void OK()
  {
    UI.instance.ShowPanel(main);
  }
  
}
