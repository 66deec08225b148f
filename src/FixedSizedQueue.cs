using System.Collections.Concurrent;

namespace Lens_Driver_Firmware_Upgrade_Utility
{
    /// <summary>
    /// A queue that keeps at most Limit items; enqueuing beyond it drops the oldest.
    /// </summary>
    public class FixedSizedQueue<T> : ConcurrentQueue<T>
    {
        public int Limit { get; private set; }

        public FixedSizedQueue(int limit)
        {
            Limit = limit;
        }

        public new void Enqueue(T item)
        {
            base.Enqueue(item);
            T overflow;
            while (Count > Limit && TryDequeue(out overflow)) { }
        }
    }
}
