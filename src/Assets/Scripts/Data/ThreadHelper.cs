/*
 * Runs an action on a new background thread and logs any exception it throws instead of letting it
 * escape the thread. Background threads do not keep the process alive on exit.
 */
using System;
using System.Threading;
using UnityEngine;

/// <summary>
/// 把阻塞的工作（连接服务器等）放到后台线程
/// </summary>
public static class ThreadHelper
{
    public static void RunThread(Action action)
    {
        Thread thread = new Thread(() =>
        {
            try
            {
                action();
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        });
        thread.IsBackground = true;
        thread.Start();
    }
}
