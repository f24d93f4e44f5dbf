// Stand-in of the OneSignal push-notification SDK (not the SDK itself): it keeps the app id and the
// opened-notification handler it was given; no push server is contacted.
using System;

public class OneSignal
{
    public static string appId;
    public static Action<OSNotificationOpenedResult> notificationOpened;

    private string pendingAppId;
    private Action<OSNotificationOpenedResult> pendingHandler;

    public static OneSignal StartInit(string appId)
    {
        return new OneSignal { pendingAppId = appId };
    }

    public OneSignal HandleNotificationOpened(Action<OSNotificationOpenedResult> handler)
    {
        pendingHandler = handler;
        return this;
    }

    public void EndInit()
    {
        appId = pendingAppId;
        notificationOpened = pendingHandler;
    }
}

public class OSNotificationOpenedResult
{
}
