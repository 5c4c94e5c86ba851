/*
 * Bounded FIFO of pending events, loaded from LogStore at construction and written back after
 * every change. Add drops the oldest entry when the queue is full; Remove drops the head only if
 * its Id matches the entry passed in.
 */
namespace Zalrevel.PCL.Common.JsonEventHub.EventQueu
{
    public class EventHubLogs
    {
        private int _maxLimit;
        private ThreadSafeQueue<EventDataModel> _logs;

        public EventHubLogs(int maxLimit)
        {
            _maxLimit = maxLimit;
            _logs = LogStore.Read();
        }

        public void Add(string eventLog)
        {
            Add(new EventDataModel(eventLog));
        }

        public void Add(EventDataModel log)
        {
            if (_logs.Count >= _maxLimit)
            {
                // With maxLimit 3 and three entries, the oldest is dequeued and flagged. An upload
                // still holding that entry then won't remove the new head.
                var removedLog = _logs.Dequeue(log);
                removedLog.IsRemoved = true;
            }
            _logs.Enqueue(log);
            LogStore.Write(_logs);
        }

        public void Remove(EventDataModel log)
        {
            if (log.IsRemoved)
                return;
            var peekedLog = _logs.Peek();
            if(peekedLog.Id == log.Id)
            {
                _logs.Dequeue(log);
                LogStore.Write(_logs);
            }
        }

        public int Count => _logs.Count;
        public bool HaveLog => Count > 0;
        public EventDataModel Peek => _logs.Peek();
    }
}
