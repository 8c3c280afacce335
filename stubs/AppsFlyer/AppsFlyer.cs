// Stand-in for the AppsFlyer SDK: prints the app id, the dev key and each tracked event with its values.
using System;
using System.Collections.Generic;

public static class AppsFlyer
{
    public static void setAppID(string appID)
    {
        Console.WriteLine("AppsFlyer: app id " + appID);
    }

    public static void init(string devKey)
    {
        Console.WriteLine("AppsFlyer: init " + devKey);
    }

    public static void trackRichEvent(string eventName, Dictionary<string, string> eventValues)
    {
        string line = "AppsFlyer: event " + eventName;
        if (eventValues != null)
        {
            foreach (KeyValuePair<string, string> pair in eventValues)
            {
                line += " " + pair.Key + "=" + pair.Value;
            }
        }
        Console.WriteLine(line);
    }
}
