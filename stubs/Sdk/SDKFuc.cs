// Stand-in for the platform SDK facade SDKFuc (analytics, Facebook sign-in, in-app purchases, share
// and rating). No store or network here: analytics and share/rate calls go to the log, sign-in answers
// "not signed in" and purchases answer "failed" unless a test has switched them (the Test* methods).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

// The signed-in Facebook user.
public class SDKUserData
{
    public string nickname;
}

public class SDKFuc
{
    private static SDKFuc s_Instance;

    public static SDKFuc instance
    {
        get
        {
            if (s_Instance == null) s_Instance = new SDKFuc();
            return s_Instance;
        }
    }

    // Answer codes the game's scripts test.
    private const int CodeOk = 1;
    private const int CodeFailed = 0;
    private const int CodeNetworkFailed = 3;

    private static string s_LoginNickname;
    private static bool s_Paid;

    // Test-only: signs the player in now as `nickname` (null signs out); later logins succeed.
    public static void TestSignIn(string nickname)
    {
        s_LoginNickname = nickname;
        instance.userData = nickname == null ? null : new SDKUserData { nickname = nickname };
    }

    // Test-only: the player is not signed in yet, but the next Facebook login succeeds as `nickname`
    // (null: logins fail again).
    public static void TestAllowSignIn(string nickname)
    {
        s_LoginNickname = nickname;
    }

    // Test-only: whether purchases go through.
    public static void TestSetPaid(bool paid)
    {
        s_Paid = paid;
    }

    // The signed-in user, or null.
    public SDKUserData userData;

    public void LogEvent(string eventName, Dictionary<string, string> parameters)
    {
        string text = parameters == null ? "" : string.Join(", ", parameters.Select(p => p.Key + "=" + p.Value));
        Debug.Log("SDK LogEvent " + eventName + " {" + text + "}");
    }

    public void StartLevel(string level)
    {
        Debug.Log("SDK StartLevel " + level);
    }

    public void OutLevel(string level, int result)
    {
        Debug.Log("SDK OutLevel " + level + " " + result);
    }

    public void HttpPostby(int type)
    {
        Debug.Log("SDK HttpPostby " + type);
    }

    public void InviteFriend()
    {
        Debug.Log("SDK InviteFriend");
    }

    public void Comment()
    {
        Debug.Log("SDK Comment");
    }

    // 0: not one of the known iPhone models.
    public int GetDeviceType()
    {
        return 0;
    }

    // Facebook login: callback(1, ...) and userData set when it succeeds, else callback(0, ...).
    public void ClickFBLogin(Action<int, string> callback)
    {
        Debug.Log("SDK ClickFBLogin");
        if (s_LoginNickname != null)
        {
            userData = new SDKUserData { nickname = s_LoginNickname };
            callback(CodeOk, "signed in");
        }
        else
        {
            callback(CodeFailed, "not signed in");
        }
    }

    // Buys product `id`: callback(1, ...) when paid, else callback(3, ...) (the store is not reached).
    public void BuyProductID(string id, Action<int, string> callback)
    {
        Debug.Log("SDK BuyProductID " + id);
        if (s_Paid) callback(CodeOk, "paid");
        else callback(CodeNetworkFailed, "store not reached");
    }
}
