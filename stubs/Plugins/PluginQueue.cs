// Part of the plug-in stand-ins: the native plug-ins answer asynchronously, so their events and callbacks
// reach the game in the next frame, from a "PluginQueue" object (like Prime31's "prime[31]" object).
using System;
using System.Collections.Generic;
using UnityEngine;

internal class PluginQueue : MonoBehaviour
{
    static PluginQueue sSelf;
    static readonly List<Action> sQueue = new List<Action>();

    public static void Run(Action iAction)
    {
        if (sSelf == null)
        {
            GameObject aGo = new GameObject("PluginQueue");
            DontDestroyOnLoad(aGo);
            sSelf = aGo.AddComponent<PluginQueue>();
        }
        sQueue.Add(iAction);
    }

    void Update()
    {
        Action[] aActions = sQueue.ToArray();
        sQueue.Clear();
        foreach (Action aAction in aActions) aAction();
    }
}
