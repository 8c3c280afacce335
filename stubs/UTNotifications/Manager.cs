// Stand-in for UTNotifications: keeps the scheduled local notifications by id and prints each call.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace UTNotifications
{
    public class Manager
    {
        private static readonly Manager instance = new Manager();
        private readonly SortedDictionary<int, string> scheduled = new SortedDictionary<int, string>();

        private Manager()
        {
        }

        public static Manager Instance
        {
            get { return instance; }
        }

        // id -> "title: text in N s"; read-only.
        public IDictionary<int, string> Scheduled
        {
            get { return new ReadOnlyDictionary<int, string>(scheduled); }
        }

        /// <summary>
        /// Initialize always returns true and nothing reaches the device: scheduling only records
        /// and prints the entry, where the plug-in posts a real local notification.
        /// </summary>
        public bool Initialize(bool willHandleReceivedNotifications, int startId = 0, bool incrementalId = false)
        {
            Console.WriteLine("UTNotifications: initialize (handle received " + willHandleReceivedNotifications + ", start id " + startId + ", incremental " + incrementalId + ")");
            return true;
        }

        public void SetNotificationsEnabled(bool value)
        {
            Console.WriteLine("UTNotifications: notifications enabled " + value);
        }

        public void ScheduleNotification(int triggerInSeconds, string title, string text, int id)
        {
            Console.WriteLine("UTNotifications: schedule #" + id + " in " + triggerInSeconds + " s: " + title + ": " + text);
            scheduled[id] = title + ": " + text + " in " + triggerInSeconds + " s";
        }

        public void CancelAllNotifications()
        {
            Console.WriteLine("UTNotifications: cancel all (" + scheduled.Count + " scheduled)");
            scheduled.Clear();
        }
    }
}
