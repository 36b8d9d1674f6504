// Stand-in for the app's Android plug-in com.pelviza.utils.UtilSystem (reached through AndroidJavaClass) and
// the Android side behind it: each call is printed and recorded. An event request (sendEvent) waits for its
// answer, which the host or a test gives with Reply; the answer comes back on the same name through
// MessageDispatcher, as the app's bridge delivers it.
using System.Collections.Generic;
using com.ootii.Messages;
using UnityEngine;

namespace com.pelviza.utils
{
    public static class UtilSystem
    {
        public static readonly List<string> calls = new List<string>();

        static void Record(string call)
        {
            calls.Add(call);
            Debug.Log("[android] UtilSystem." + call);
        }

        public static void copyText(string text) { Record("copyText(" + text + ")"); }

        public static void startWebView(string url) { Record("startWebView(" + url + ")"); }

        public static void startCMGameActivity() { Record("startCMGameActivity()"); }

        public static void startLetoGameCenter() { Record("startLetoGameCenter()"); }

        public static void sendEvent(string name, string json) { Record("sendEvent(" + name + ", " + json + ")"); }

        /// <summary>The Android side's answer to an event.</summary>
        public static void Reply(string name, string json)
        {
            Debug.Log("[android] reply " + name + " " + json);
            MessageDispatcher.SendMessage(null, name, json, 0);
        }
    }
}
