/*
 * Keeps a capped list of notifications, highest id first, and stores it across sessions in
 * PlayerPrefs. The static constructor loads the stored list on first use of
 * NotificationController. CheckUpdate appends fetched items, confirms them to the server and
 * saves; SetAllReaded and Delete change the list and save again. Each Notification keeps its
 * source JsonNode, and Save writes that node back with the current isNew flag, so the stored form
 * round-trips through the Notification constructor.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Vellatix;
using UnityEngine;

public class Notification
{
    public int id;
    public string opponentId;
    public string opponentName;
    public string levelId;
    public int scoreId;
    public int kind;
    public string text;
    public bool isNew;
    /// <summary>
    /// The source node is kept so that Serialize and SourceHash return all of its keys, not only
    /// the fields read here.
    /// </summary>
    JsonNode node;

    public Notification(
        JsonNode hash)
    {
        // A node without the key starts as unread; entries written by Save always carry it.
        if (!hash.Contains("isNew"))
            isNew = true;
        else
            isNew = hash.GetBool("isNew");
        node = hash;
        id = hash.GetInt("id");
        opponentId = hash.GetString("opponent_id");
        opponentName = hash.GetString("opponent_name");
        levelId = hash.GetString("level_id");
        scoreId = hash.GetInt("score_id");
        kind = hash.GetInt("kind");
        text = hash.GetString("text");
    }

    public Hashtable SourceHash
    {
        get { return node.ToHashtable(); }
    }

    public string Serialize()
    {
        return MiniJSON.jsonEncode(node.ToHashtable());
    }

    public static Notification Deserialize(string json)
    {
        return new Notification((JsonNode)((Hashtable)MiniJSON.jsonDecode(json)));
    }
}

/// <summary>
/// Notification controller.
/// </summary>
public static class NotificationController
{
    const string _storageName = "Notifications";
    const char _delimiter = '|';
    const int _maxNotificationStored = 20;
    static List<Notification> notifications;

    static NotificationController()
    {
        notifications = new List<Notification>();
        // The stored form is each notification's JSON joined by '|'; an empty string means the
        // list was saved empty and is skipped.
        if (PlayerPrefs.HasKey(_storageName))
        {
            var str = PlayerPrefs.GetString(_storageName);
            if (str != string.Empty)
            { 
                var itms = str.Split(_delimiter);
                foreach (var itm in itms)
                {
                    notifications.Add(new Notification((JsonNode)MiniJsonExtensions.hashtableFromJson(itm)));
                }
                Sort();
            }
        }
    }

    public static List<Notification> Notifications
    {
        get { return notifications; }
    }

    /// <summary>
    /// Counts the notifications added by CheckUpdate since start or since the last SetAllReaded; it
    /// is not stored, so it begins at zero on each run.
    /// </summary>
    static int newCount;

    /// <summary>
    /// Gets the new count.
    /// </summary>
    /// <value>The new count.</value>
    public static int NewCount
    {
        get { return newCount; }
    }

    /// <summary>
    /// Checks the update.
    /// </summary>
    public static void CheckUpdate(Action callback)
    {
        var idsToDelete = new List<int>();
        // Every fetched item is flagged new and counted, and its id is collected for
        // ConfirmNotifications; when the fetch returns none, nothing is confirmed or saved, but
        // callback still runs.
        Server.GetNotifications((Notification[] newNotifications) =>
        {
            foreach(var notify in newNotifications)
            {
                notify.isNew = true;
                newCount++;
                idsToDelete.Add(notify.id);
                notifications.Add(notify);
            }
            Sort();
            if (idsToDelete.Count > 0)
            {
                Server.ConfirmNotifications(idsToDelete.ToArray(), null);
                Save();
            }
            callback();
        });
    }

    /// <summary>
    /// Sets all readed.
    /// </summary>
    public static void SetAllReaded()
    {
        newCount = 0;
        foreach(var itm in notifications)
        {
            itm.isNew = false;
        }
        Save();
    }

    /// <summary>
    /// Delete the specified idToDelete.
    /// </summary>
    /// <param name="idToDelete">Identifier to delete.</param>
    public static void Delete(int idToDelete)
    {
        var itemToDelete = notifications.Find(x => x.id == idToDelete);
        if (itemToDelete != null)
        {
            notifications.Remove(itemToDelete);
            Save();
        }
    }

    static void Sort()
    {
        notifications.Sort((Notification a, Notification b) =>
            {
                // The arguments are reversed so the highest id comes first; the trim then keeps
                // the first 20, so 23 entries lose the three lowest ids through RemoveRange(20,
                // 3).
                return Comparer.Default.Compare(b.id, a.id);
            });
        if (notifications.Count > _maxNotificationStored)
            notifications.RemoveRange(_maxNotificationStored, notifications.Count - _maxNotificationStored);
    }

    static void Save()
    {       
        var str = string.Empty;
        foreach(var itm in notifications)
        {
            var hash = itm.SourceHash;
            hash["isNew"] = itm.isNew;
            str += hash.toJson().Replace("|", "\\u007c") + _delimiter;
        }
        // TrimEnd drops the trailing delimiter; an empty list stores an empty string.
        PlayerPrefs.SetString(_storageName, str.TrimEnd(_delimiter));
        PlayerPrefs.Save();
    }
}
