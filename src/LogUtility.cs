/*
 * Writes a dictionary as one "key:value" line per entry, or a byte array decoded as text, to the
 * Unity console as a single log message.
 */
using System.Collections.Generic;
using System.Text;
using UnityEngine;

public class LogUtility
{
    /// <summary>
    /// Unlike the string overload, this one does not skip an empty dictionary, so it logs an empty
    /// message.
    /// </summary>
    public static void print(IDictionary<string, object> dictionary)
    {
        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, object> kv in dictionary)
        {
            sb.Append(kv.Key).Append(":").Append(kv.Value).Append("\n");
        }

        UnityEngine.Debug.Log(sb.ToString());
    }

    public static void print(IDictionary<string, string> dictionary)
    {
        if (dictionary == null || dictionary.Count == 0)
        {
            return;
        }

        StringBuilder sb = new StringBuilder();
        foreach (KeyValuePair<string, string> kv in dictionary)
        {
            sb.Append(kv.Key).Append(":").Append(kv.Value).Append("\n");
        }

        UnityEngine.Debug.Log(sb.ToString());
    }

    public static void print(byte[] data)
    {
        // The bytes are read with the default encoding, so data that isn't text shows as garbled
        // characters.
        UnityEngine.Debug.Log("print byte[]:" + Encoding.Default.GetString(data));
    }
}
