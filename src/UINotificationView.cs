/*
 * One notification row. UpdateItem fills the localized "beat you" text with the opponent's name
 * and the level title and loads the opponent's avatar. Fight and Remove forward to the nearest
 * UINotifications parent.
 */
using UnityEngine;

public class UINotificationView : MonoBehaviour
{

    public Notification notification;

    public UITexture Avatar;
    public UILabel Text;
    public UIButton PlayButton;
    public UIButton RemoveButton;

    public void UpdateItem()
    {
        Text.text = string.Format(Localizator.Get(LocalizatorStrings.BeatYou),
            notification.opponentName,
            ProductInfo.Instance.GetLevel(notification.levelId).Title);
        Social.GetAvatar(notification.opponentId, Avatar);
    }

    private void Fight()
    {
        var parent = ComponentUtils.GetParentComponent<UINotifications>(this);
        parent.Fight(this);
    }

    private void Remove()
    {
        var parent = ComponentUtils.GetParentComponent<UINotifications>(this);
        parent.RemoveItem(this);
    }
}
