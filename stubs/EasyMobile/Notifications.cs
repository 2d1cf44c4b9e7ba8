// Stand-in for the EasyMobile plug-in's local notifications: a scheduled notification is kept in
// Pending (one per id: a new one replaces the old) and logged; cancelling removes it.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace EasyMobile
{
    public class NotificationContent
    {
        public string title;
        public string body;
    }

    public static class Notifications
    {
        public static List<(string id, TimeSpan delay, NotificationContent content)> Pending = new List<(string id, TimeSpan delay, NotificationContent content)>();

        public static void ScheduleLocalNotification(string id, TimeSpan delay, NotificationContent content)
        {
            Pending.RemoveAll(n => n.id == id);
            Pending.Add((id, delay, content));
            Debug.Log("Notification " + id + " scheduled in " + delay + ": " + content.title + " - " + content.body);
        }

        public static void CancelPendingLocalNotification(string id)
        {
            Pending.RemoveAll(n => n.id == id);
            Debug.Log("Notification " + id + " cancelled");
        }
    }
}
