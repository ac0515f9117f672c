using System.Collections.Generic;
using System.Threading;

namespace MeldeVex.Core.Threading
{
    /// <summary>
    /// An message queue to clients in a producer/consumer paradigm, where client are the producer side and the
    /// worker thread is the consumer. Contains a linked list of requests with a synchronized access.
    /// </summary>
    public class MessageQueue
    {
        private Queue<Message> _Queue;
        private AutoResetEvent _AutoReset;
        private Mutex _Mutex;

        public MessageQueue()
        {
            _Queue = new Queue<Message>();
            _AutoReset = new AutoResetEvent(false);
            _Mutex = new Mutex();
        }

        /// <summary>
        /// Will block if queue is empty and wait an indefenite amount of time for a new request.
        /// </summary>
        public Message Wait()
        {
            // Returns only once a message was dequeued, so the result is null only if null itself
            // was inserted.
            Message msg = null;

            while (true)
            {
                // The count is checked under the mutex. Re-checking after every wake-up covers the
                // case where another consumer took the item first.
                _Mutex.WaitOne();
                if (_Queue.Count != 0)
                {
                    msg = _Queue.Dequeue();
                    _Mutex.ReleaseMutex();
                    break;
                }
                else
                {
                    // The mutex must be released before waiting, or Insert could never take it to
                    // enqueue and signal.
                    _Mutex.ReleaseMutex();
                    // A Set that happens between the release above and this wait is kept by the
                    // AutoResetEvent, so the item is not missed. One Set wakes only one waiter.
                    _AutoReset.WaitOne();
                }
            }
            return msg;
        }

        /// <summary>
        /// Retrieves a request form a queue, if queue is empty returns null immediately.
        /// </summary>
        public Message Get()
        {
            Message msg = null;

            // Mutex is owned per thread, so Get and Insert must release it on the same thread that
            // acquired it.
            _Mutex.WaitOne();
            if (_Queue.Count != 0)
            {
                msg = _Queue.Dequeue();
                _Mutex.ReleaseMutex();
                return msg;
            }
            else
            {
                _Mutex.ReleaseMutex();
                return null;
            }
        }

        /// <summary>
        /// Inserts a new request in the queue and notifies a waiting thread.
        /// </summary>
        public void Insert(Message mail)
        {
            // The event is signalled after the mutex is released, so a woken consumer does not
            // block straight away on the mutex.
            _Mutex.WaitOne();
            _Queue.Enqueue(mail);
            _Mutex.ReleaseMutex();

            _AutoReset.Set();
        }
    }
}
