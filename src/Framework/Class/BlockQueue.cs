/*
 * Bounded producer–consumer queue guarded by a Monitor on the inner Queue. Enqueue blocks while
 * the queue is full; Dequeue and TryDequeue block while it is empty. Close wakes every waiter, but
 * only TryDequeue checks it, returning false once nothing is left. With maxSize 0 or less, Enqueue
 * never leaves its wait loop.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Threading;


public class BlockQueue<T>
{
    private readonly Queue<T> queue = new Queue<T>();
    private readonly int maxSize;
    private bool closing;


    public BlockQueue(int maxSize)
    {
        this.maxSize = maxSize;
    }

    public void Enqueue(T item)
    {
        lock (queue)
        {
            while (queue.Count >= maxSize)
            {
                Monitor.Wait(queue);
            }
            queue.Enqueue(item);
            // Pulses only on the step from empty to one, when consumers may be waiting; PulseAll
            // wakes producers too, and each woken thread re-checks its loop.
            if (queue.Count == 1)
            {
                Monitor.PulseAll(queue);
            }
        }
    }

    public T Dequeue()
    {
        lock (queue)
        {
            while (queue.Count == 0)
            {

                Monitor.Wait(queue);
            }
            T item = queue.Dequeue();
            // Mirrors Enqueue: wakes producers on the step down from full.
            if (queue.Count == maxSize - 1)
            {
                Monitor.PulseAll(queue);
            }
            return item;
        }
    }
    public void Close()
    {
        lock (queue)
        {
            closing = true;
            Monitor.PulseAll(queue);
        }
    }

    public bool TryDequeue(out T value)
    {
        lock (queue)
        {
            while (queue.Count == 0)
            {
                if (closing)
                {
                    value = default(T);
                    return false;
                }
                Monitor.Wait(queue);
            }
            value = queue.Dequeue();
            if (queue.Count == maxSize - 1)
            {
                Monitor.PulseAll(queue);
            }
            return true;
        }
    }
}
