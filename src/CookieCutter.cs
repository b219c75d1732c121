using UnityEngine;
using System;

/// <summary>
/// Keeps the hosting page's cookies. On first use it asks the page for its cookie string, which
/// the page answers by SendMessage on a receiver object that this class makes for itself and keeps
/// across level loads; loaded stays false until that answer has come.
/// </summary>
[Serializable]
public class CookieCutter : MonoBehaviour
{
    private static CookieCutter receiver;
    private static string cookies = "";
    private static bool answered = false;

    public static bool loaded
    {
        get
        {
            Request();
            return answered;
        }
    }

    // Asks the page once per receiver; a new world without one asks again.
    private static void Request()
    {
        if (receiver)
            return;
        answered = false;
        cookies = "";
        GameObject go = new GameObject("CookieCutter");
        receiver = (CookieCutter)go.AddComponent(typeof(CookieCutter));
        DontDestroyOnLoad(go);
        Application.ExternalCall("GetCookies", go.name, "ReceiveCookies");
    }

    public void ReceiveCookies(string cookieString)
    {
        cookies = cookieString;
        answered = true;
    }

    /// <summary>
    /// The value of one name=value pair of the page's cookie string, or null when it is absent.
    /// </summary>
    public static string GetCookieFromString(string name)
    {
        Request();
        foreach (string pair in cookies.Split(';'))
        {
            int equals = pair.IndexOf('=');
            if (equals > 0 && pair.Substring(0, equals).Trim() == name)
                return pair.Substring(equals + 1).Trim();
        }
        return null;
    }

    public static void SetCookie(string name, object value, int days)
    {
        Request();
        Write(name, Convert.ToString(value), DateTime.UtcNow.AddDays(days));
    }

    public static void DeleteCookie(string name)
    {
        Request();
        Write(name, "", DateTime.UtcNow.AddDays(-1));
    }

    // Writes through the page, and keeps the copy here current; a past date expires the cookie.
    private static void Write(string name, string value, DateTime expires)
    {
        Application.ExternalCall("SetCookie", name + "=" + value + "; expires=" + expires.ToString("R") + "; path=/");
        string kept = "";
        foreach (string pair in cookies.Split(';'))
        {
            if (pair.Trim().Length == 0 || pair.Split('=')[0].Trim() == name)
                continue;
            kept += (kept.Length > 0 ? "; " : "") + pair.Trim();
        }
        if (expires > DateTime.UtcNow)
            kept += (kept.Length > 0 ? "; " : "") + name + "=" + value;
        cookies = kept;
    }
}
