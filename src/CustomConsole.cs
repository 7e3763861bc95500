/*
 * Captures Unity log messages from any thread into one bounded static queue of formatted entries
 * and passes that queue to subscribers after each message. EnableConsole starts capturing;
 * DisableConsole stops it and empties the queue.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public sealed class CustomConsole
{
    public struct Message
    {
        public string  Log;
        public string  StackTrace;
        public LogType Type;
    }

    public static Action<Queue<Message>> OnMessageEvent;

    #region Fields

    /// <summary>
    /// When an entry pushes the count past this limit the oldest ones are dropped; for example the
    /// 501st log evicts the first.
    /// </summary>
    private const int maxLines = 500;
    private static Queue<Message> myLogQueue = new Queue<Message>();
    #endregion

    public static void EnableConsole()
    {
        Debug.Log("Console Start!");
        // Each call adds another subscription, so calling it twice records every log twice.
        Application.logMessageReceivedThreaded += HandleLog;
    }

    public static void DisableConsole()
    {
        Application.logMessageReceivedThreaded -= HandleLog;
        ClearConsole();
        Debug.Log("Console Stop!");
    }

    public static void ClearConsole()
    {
        lock (myLogQueue)
            myLogQueue.Clear();
    }

    private static void HandleLog(string logString, string stackTrace, LogType type)
    {
        Message msg;
        // Each entry is prefixed with its type and local time and ends with a newline, which
        // ConsoleGUI trims.
        msg.Log        = string.Format("[{0}]:[{1}]:{2}\n", type, DateTime.Now, logString);
        msg.StackTrace = stackTrace;
        msg.Type       = type;
        // Logs can arrive on any thread, so the queue is changed and read under its lock.
        lock (myLogQueue)
        {
            myLogQueue.Enqueue(msg);
            while (myLogQueue.Count > maxLines)
            {
                myLogQueue.Dequeue();
            }
        }

        if (null != OnMessageEvent)
        {
            // Subscribers receive the live queue rather than a copy, so they must lock it while
            // reading, as ConsoleGUI.FillGrid does.
            OnMessageEvent.Invoke(myLogQueue);
        }
    }
}
