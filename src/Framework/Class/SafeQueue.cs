/*
 * Wraps a Queue so each operation holds its lock, letting other threads enqueue while the main
 * thread polls.
 */
using System.Collections.Generic;

// 线程安全队列：计时器等线程放入，主线程轮询取出
public class SafeQueue<T>
{
    private readonly Queue<T> queue = new Queue<T>();

    public void Enqueue(T item)
    {
        lock (queue)
        {
            queue.Enqueue(item);
        }
    }

    /// <summary>
    /// 取出队首，队列为空时返回默认值
    /// </summary>
    public T Dequeue()
    {
        lock (queue)
        {
            // Returns default instead of throwing, so a null or zero can mean the queue was empty.
            return queue.Count > 0 ? queue.Dequeue() : default(T);
        }
    }

    public bool IsEmpty()
    {
        lock (queue)
        {
            return queue.Count == 0;
        }
    }

    public void Clear()
    {
        lock (queue)
        {
            queue.Clear();
        }
    }
}
