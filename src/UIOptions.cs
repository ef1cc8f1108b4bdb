/*
 * Options screen actions. ClearAllData asks for confirmation; on yes it clears ProductInfo, resets
 * the default-control and tutorial flags and reports success. The other buttons restore purchases,
 * log out of the social account (clearing its token and hiding the logout button) and open the
 * support URL.
 */
using P31.Extensions;
using UnityEngine;

public class UIOptions : MonoBehaviour {
  public UICheckbox music, effects, accel, largeButtons, transparentShadow;

  public UIButton facebookLogout;

  protected void Activate() {
  }
  
  public void ClearAllData() {
    UI.instance.Quest(Localizator.Get(LocalizatorStrings.ClearData), 
                      Localizator.Get(LocalizatorStrings.ClearProgressRequest), res => {
      if(res) {
        ProductInfo.Instance.Clear();
        GSApp.HasDefaultControlChoised = false;
        GSApp.HasEverTutorialShow = false;
        UI.instance.Message(Localizator.Get(LocalizatorStrings.ClearData), Localizator.Get(LocalizatorStrings.ClearDataSuccess));
      }
    });  
  }

  public void RestorePurchases()
  {
    GSInappAndroid.RestorePurchases();
  }

  void ViberLogout()
  {
    Social.Logout();
    Viber.Token = string.Empty;
    facebookLogout.gameObject.SetActive(false);
  }
  
  void Support() {
      Application.OpenURL(ProductInfo.Instance.supportUrl);
  }
}
