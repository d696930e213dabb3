/*
 * Runs two main-thread coroutine loops on a persistent singleton. One drains queued actions every
 * 0.15 s; the other runs each queued job once that job's condition holds. The static methods need
 * Awake to have set Singleton first.
 */
using UnityEngine;
using System.Collections;
using System;
/// <summary>
/// 协程类
/// </summary>
public class CoroutineDelegate : MonoBehaviour {
    static CoroutineDelegate Singleton;
    SafeQueue<Action> queue = new SafeQueue<Action>();
    SafeQueue<CoroutineCache> coroutineQueue = new SafeQueue<CoroutineCache>();
    void Awake() {
        DontDestroyOnLoad(gameObject);
        Singleton = this; 
        StartCoroutine(OtherThreadToMainThread());
        StartCoroutine(CoroutineLoop());
    }
    IEnumerator OtherThreadToMainThread() {
        while (true) {
            while (!queue.IsEmpty()) {
                queue.Dequeue()();
            }
            yield return new WaitForSeconds(0.15f);
        }
    }
    /// <summary>
    /// Jobs are handled one at a time in queue order. Each condition is polled every 0.2 s, so a
    /// job whose condition stays false holds back every later job.
    /// </summary>
    IEnumerator CoroutineLoop() {
        while (true) {
            if (!coroutineQueue.IsEmpty()) {
                CoroutineCache cc = coroutineQueue.Dequeue();
                while (!cc.bi()) {
                    yield return new WaitForSeconds(0.2f);
                }
                cc.exec();
            }
            yield return new WaitForSeconds(0.15f);
        }
    }
    public static void Coroutine(BreakIt breakIt, Execute exec) {
        Singleton.coroutineQueue.Enqueue(new CoroutineCache { bi = breakIt, exec = exec });
    }
    /// <summary>
    /// 以Dat定时回调到主线程
    /// </summary>
    /// <param name="act"></param>
    public static void SwitchToMainThread(Action act) {
        Singleton.queue.Enqueue(act);
    }

    /// <summary>
    /// Hands the singleton to action so callers can start coroutines on an object that survives
    /// scene loads.
    /// </summary>
    public static void ToU3D(Action<MonoBehaviour> action) {
        action(Singleton);
    }
}
class CoroutineCache {
    public BreakIt bi;
    public Execute exec;
}
