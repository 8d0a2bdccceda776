// Stand-in for the cafe community SDK's GLink: it prints what it would open instead of opening it.
using System.Collections.Generic;
using UnityEngine;

public class GLink
{
    static readonly GLink shared = new GLink();

    /// <summary>What was asked of it so far, one line each (e.g. "executeArticle 9"), for tests to read.</summary>
    public static readonly List<string> Opened = new List<string>();

    static GLink()
    {
        EngineHost.OnReset += Opened.Clear;
    }

    public static GLink sharedInstance() { return shared; }

    public void executeHome() { Open("executeHome"); }

    public void executeArticle(int articleId) { Open("executeArticle " + articleId); }

    public void syncGameUserId(string gameUserId) { Open("syncGameUserId " + gameUserId); }

    static void Open(string what)
    {
        Opened.Add(what);
        Debug.Log("GLink: " + what);
    }
}
