// Stand-in for Stan's Assets Android Native plugin Google Play sign-in and message box: sign-in answers not connected.
using System;
using SA.Common.Pattern;
using UnityEngine;

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived;

    static GooglePlayConnection()
    {
        Engine.Resetting += () => ActionConnectionResultReceived = null;
    }

    /// <summary>Google Play services are not here, so the answer is always a failure.</summary>
    public void Connect()
    {
        GooglePlayConnectionResult result = new GooglePlayConnectionResult();
        result.IsSuccess = false;
        result.code = GooglePlayConnectionResult.SERVICE_MISSING;
        if (ActionConnectionResultReceived != null)
        {
            ActionConnectionResultReceived(result);
        }
    }
}

public class GooglePlayConnectionResult
{
    /// <summary>Google Play services connection code: the services are missing on this device.</summary>
    public const int SERVICE_MISSING = 1;

    public bool IsSuccess;
    public int code;
}

/// <summary>An Android message box; here the message is printed to the console.</summary>
public class AndroidMessage
{
    public string title;
    public string message;

    public static AndroidMessage Create(string title, string message)
    {
        AndroidMessage box = new AndroidMessage();
        box.title = title;
        box.message = message;
        Debug.Log("[AndroidMessage] " + title + ": " + message);
        return box;
    }
}
