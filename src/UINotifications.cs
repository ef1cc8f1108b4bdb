/*
 * Notification list screen. Activate rebuilds one UINotificationView per entry in
 * NotificationController.Notifications, then marks all as read. Rows call back into RemoveItem,
 * which deletes the notification and its row, and Fight, which loads that notification's shadow
 * and starts its level. The Empty object is shown whenever the grid has no children.
 */
using System.Linq;
using P31.Extensions;
using UnityEngine;

public class UINotifications : MonoBehaviour
{

    public UINotificationView ViewSource;
    public UIGrid Grid;
    public UILabel ProgressLabel;
    public GameObject Empty;

    public GameObject Back;

    private void Activate()
    {
        Initialize();
        NotificationController.SetAllReaded();
    }

    private void Initialize()
    {
        Grid.gameObject.SetActive(true);
        ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingNotifications);

        foreach (var o in Grid.GetComponentsInChildren<UINotificationView>())
        {
            // Destroyed immediately so the childCount check below counts only the new rows.
            DestroyImmediate(o.gameObject);
        }

        foreach (var notification in NotificationController.Notifications)
        {
            var view = ViewSource.Clone();
            view.notification = notification;
            view.transform.parent = Grid.transform;
            view.transform.localPosition = Vector3.zero;
            view.transform.localScale = Vector3.one;
            view.transform.localRotation = Quaternion.identity;
            view.UpdateItem();
        }
        Grid.Reposition();
        ProgressLabel.text = string.Empty;
        Empty.SetActive(Grid.transform.childCount == 0);
    }

    public void RemoveItem(UINotificationView view)
    {
        GALocal.FlurryEvent("Delete message notification");
        NotificationController.Delete(view.notification.id);
        // Detaching first removes the row from the grid's children at once, because Destroy takes
        // effect later; Reposition and the empty check then leave it out.
        view.transform.parent = null;
        Destroy(view.gameObject);
        Grid.Reposition();
        Empty.SetActive(Grid.transform.childCount == 0);
    }

    public void Fight(UINotificationView view)
    {
        Grid.gameObject.SetActive(false);
        ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingShadow);
        ProgressLabel.gameObject.SetActive(true);
        // The score id is sent as a string, and no failure callback is passed.
        Server.LoadShadow(view.notification.scoreId.ToString(), (scoreInfo) =>
        {
            var levelInfo = ProductInfo.Instance.GetLevel(view.notification.levelId);
            GALocal.FlurryEvent("Start race from notification", levelInfo.Title);
            levelInfo.OpponentScore = scoreInfo;
            ProgressLabel.text = Localizator.Get(LocalizatorStrings.LoadingLevel);
            UI.instance.LoadLevel(levelInfo);
            ProgressLabel.gameObject.SetActive(false);
        });
    }

}
