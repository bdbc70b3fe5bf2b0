// Stand-in for the Plugin.FirebasePushNotification package (not served here): only the members simaknext calls.
using System;
using System.Collections.Generic;
using Plugin.FirebasePushNotification.Abstractions;

namespace Plugin.FirebasePushNotification
{
    public static class CrossFirebasePushNotification
    {
        public static FirebasePushNotificationManager Current { get; } = new FirebasePushNotificationManager();
    }

    // The push service as the app sees it; the host plays the device through the plain methods.
    public class FirebasePushNotificationManager
    {
        private readonly List<string> _topics = new List<string>();

        public event EventHandler<FirebasePushNotificationTokenEventArgs> OnTokenRefresh;

        public event EventHandler<FirebasePushNotificationResponseEventArgs> OnNotificationOpened;

        public event EventHandler<FirebasePushNotificationDataEventArgs> OnNotificationReceived;

        public string Token { get; private set; }

        public IReadOnlyList<string> SubscribedTopics
        {
            get
            {
                lock (_topics)
                {
                    return _topics.ToArray();
                }
            }
        }

        public void Subscribe(string topic)
        {
            lock (_topics)
            {
                if (!_topics.Contains(topic))
                {
                    _topics.Add(topic);
                }
            }
        }

        // Host side: the device got a new token.
        public void RefreshToken(string token)
        {
            Token = token;
            OnTokenRefresh?.Invoke(this, new FirebasePushNotificationTokenEventArgs(token));
        }

        // Host side: the user tapped a notification.
        public void OpenNotification(IDictionary<string, object> data)
        {
            OnNotificationOpened?.Invoke(this, new FirebasePushNotificationResponseEventArgs(data));
        }

        // Host side: a notification arrived while the app runs.
        public void ReceiveNotification(IDictionary<string, object> data)
        {
            OnNotificationReceived?.Invoke(this, new FirebasePushNotificationDataEventArgs(data));
        }
    }
}
