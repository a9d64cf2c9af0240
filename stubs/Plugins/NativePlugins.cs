// Stand-in for the VoxelBusters native plug-in's push service (written for this project): the phone's
// registration answers with a token it makes, or with the error the host asked for.
using System;

namespace VoxelBusters.NativePlugins
{
    [Flags]
    public enum NotificationType { None = 0, Badge = 1, Sound = 2, Alert = 4 }

    public class CrossPlatformNotification
    {
        public string AlertBody { get; set; }
        public override string ToString() => "Notification: " + AlertBody;
    }

    public class NotificationService
    {
        public delegate void RegisterForRemoteNotificationCompletion(string deviceToken, string error);
        public delegate void ReceivedNotificationResponse(CrossPlatformNotification notification);

        public static event RegisterForRemoteNotificationCompletion DidFinishRegisterForRemoteNotificationEvent;
        public static event ReceivedNotificationResponse DidReceiveRemoteNotificationEvent;

        static ReceivedNotificationResponse launchHandlers;
        static CrossPlatformNotification launchNotification;

        /// <summary>A notification that launched the app reaches the first handler that asks for it.</summary>
        public static event ReceivedNotificationResponse DidLaunchWithRemoteNotificationEvent
        {
            add
            {
                launchHandlers += value;
                if (launchNotification == null) return;
                var n = launchNotification;
                launchNotification = null;
                value(n);
            }
            remove { launchHandlers -= value; }
        }

        public NotificationType RegisteredTypes { get; private set; }
        public bool Registered { get; private set; }

        /// <summary>Set by the host: the error that the next registration reports.</summary>
        public static string NextRegistrationError;

        public void RegisterNotificationTypes(NotificationType types) => RegisteredTypes = types;

        public void RegisterForRemoteNotifications()
        {
            var error = NextRegistrationError;
            NextRegistrationError = null;
            Registered = error == null;
            DidFinishRegisterForRemoteNotificationEvent?.Invoke(Registered ? Guid.NewGuid().ToString("N") : null, error);
        }

        public void UnregisterForRemoteNotifications() => Registered = false;

        /// <summary>The host delivers a notification: to the running app, or as the one that launches it.</summary>
        public static void Deliver(string alertBody, bool launchesApp = false)
        {
            var n = new CrossPlatformNotification { AlertBody = alertBody };
            if (launchesApp) launchNotification = n;
            else DidReceiveRemoteNotificationEvent?.Invoke(n);
        }
    }

    public static class NPBinding
    {
        public static NotificationService NotificationService { get; } = new NotificationService();
    }
}
