/*
 * Sends named game events, optionally with one integer, to Flurry analytics through a shared
 * instance, and discards any exception the analytics call raises.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using KHD;
using UnityEngine.UI;

public class StatisticsManager {

    private static StatisticsManager g_instance = null;
    
    public StatisticsManager() {
        
    }
    
    /// <summary>
    /// Creates the shared instance on the first call and returns that same one afterwards; the
    /// public constructor still allows separate instances.
    /// </summary>
    public static StatisticsManager GetInstance()
    {
        if(null==g_instance) {
            g_instance = new StatisticsManager();
        }
        return g_instance;
    }

    public void Report(string event_name, int value) {
        try{
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("value", value.ToString());

            FlurryAnalytics.Instance.LogEventWithParameters(event_name, parameters);
        }catch(Exception) {
        }
    }

    public void Report(string event_name) {
        try{
            FlurryAnalytics.Instance.LogEvent(event_name);
        }catch(Exception) {
        }
    }

}
