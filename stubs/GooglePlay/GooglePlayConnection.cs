// Stand-in for Stan's Assets' Google Play sign-in (GooglePlayConnection, GooglePlayManager): signing in succeeds with a local player.
using System;
using UnityEngine;
using SA.Common.Pattern;

public enum GP_ConnectionResultCode
{
    CONNECTION_RESULT_SUCCESS = 0,
    CONNECTION_RESULT_SIGN_IN_REQUIRED = 4,
    CONNECTION_RESULT_NETWORK_ERROR = 7,
    CONNECTION_RESULT_INTERNAL_ERROR = 8,
    CONNECTION_RESULT_CANCELED = 13,
}

public class GooglePlayConnectionResult
{
    public GP_ConnectionResultCode code;
    public bool IsSuccess { get { return code == GP_ConnectionResultCode.CONNECTION_RESULT_SUCCESS; } }
}

public class GooglePlayConnection : Singleton<GooglePlayConnection>
{
    public static event Action<GooglePlayConnectionResult> ActionConnectionResultReceived = delegate { };

    static GP_ConnectionResultCode? testNextResult;

    public bool IsConnected { get; private set; }

    bool connecting;

    static GooglePlayConnection()
    {
        EngineHost.OnReset += () =>
        {
            ActionConnectionResultReceived = delegate { };
            testNextResult = null;
        };
    }

    /// <summary>Test only: the next Connect() fails with this code (a test's own call; nothing else turns it on).</summary>
    public static void TestFailNextConnect(GP_ConnectionResultCode code) { testNextResult = code; }

    /// <summary>Signs in; the result arrives on the next frame.</summary>
    public void Connect()
    {
        if (IsConnected || connecting) return;
        connecting = true;
    }

    public void Disconnect() { IsConnected = false; }

    void Update()
    {
        if (!connecting) return;
        connecting = false;
        var result = new GooglePlayConnectionResult { code = testNextResult ?? GP_ConnectionResultCode.CONNECTION_RESULT_SUCCESS };
        testNextResult = null;
        IsConnected = result.IsSuccess;
        Debug.Log("GooglePlayConnection: sign-in " + result.code);
        ActionConnectionResultReceived(result);
    }
}

public class GooglePlayerTemplate
{
    public string playerId;
    public string name;
}

public class GooglePlayManager : Singleton<GooglePlayManager>
{
    /// <summary>The local player: id "local-" + the machine's user name; name from GAME_PLAYER_NAME or "Player".</summary>
    public GooglePlayerTemplate player = new GooglePlayerTemplate
    {
        playerId = "local-" + Environment.UserName,
        name = Environment.GetEnvironmentVariable("GAME_PLAYER_NAME") is string n && n.Length > 0 ? n : "Player",
    };
}
