/*
 * Schedules local notifications through EasyMobile under a caller-chosen id, which is the id
 * CancelNotification takes to drop a pending one.
 */
using System;
using EasyMobile;

/// <summary>
/// Local notifications by id, scheduled delaySeconds from now.
/// </summary>
public static class NotificationsManager {
    public static void CreateNotification(string id, string title, string text, int delaySeconds)
    {
        NotificationContent content = new NotificationContent();
        content.title = title;
        content.body = text;
        // The delay counts from this call, so delaySeconds 3600 fires the notification one hour
        // after it is scheduled.
        Notifications.ScheduleLocalNotification(id, TimeSpan.FromSeconds(delaySeconds), content);
    }

    public static void CancelNotification(string id)
    {
        Notifications.CancelPendingLocalNotification(id);
    }
}
