/*
 * Wraps a Queue<T> so that each operation runs under one lock, letting the timer thread and
 * logging callers share it. Only the inner queue is marked for data-contract serialization.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Zalrevel.PCL.Common.JsonEventHub.EventQueu
{
    [DataContract]
    public class ThreadSafeQueue<T> : IDisposable
    {
        [DataMember]
        private Queue<T> _logs;
        private object _lockObject;

        public bool IsDisposed { get; private set; }

        public ThreadSafeQueue()
        {
            _logs = new Queue<T>();
            _lockObject = new object();
        }

        public void Enqueue(T item)
        {
            lock (_lockObject)
            {
                _logs.Enqueue(item);
            }
        }

        /// <summary>
        /// The argument is ignored; the method always removes and returns the head. Like Peek, it
        /// throws InvalidOperationException when the queue is empty.
        /// </summary>
        public T Dequeue(T item)
        {
            lock (_lockObject)
            {
                return _logs.Dequeue();
            }
        }

        public T Peek()
        {
            lock (_lockObject)
            {
                return _logs.Peek();
            }
        }

        public int Count
        {
            get
            {
                lock (_lockObject)
                {
                    return _logs.Count;
                }
            }
        }

        /// <summary>
        /// Clears the items and drops the lock object, so the queue can't be used after Dispose.
        /// </summary>
        public void Dispose()
        {
            if (IsDisposed == false)
            {
                IsDisposed = true;
                _lockObject = null;
                _logs.Clear();
            }
        }
    }
}
