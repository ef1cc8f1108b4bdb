/*
 * Holds the device push token as a static string, empty until set.
 */
using UnityEngine;

public class PushNotifications : MonoBehaviour
{
    public static string DeviceToken = string.Empty;
}
