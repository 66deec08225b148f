using System.Collections.Concurrent;

namespace Lens_Driver_Firmware_Upgrade_Utility
{
    /// <summary>
    /// A queue that keeps at most limit items; enqueuing beyond it drops the oldest.
    /// </summary>
    public class FixedSizedQueue<T> : ConcurrentQueue<T>
    {
        private readonly int limit;

        public FixedSizedQueue(int limit)
        {
            this.limit = limit;
        }

        public new void Enqueue(T item)
        {
            base.Enqueue(item);
            T overflow;
            while (Count > limit && TryDequeue(out overflow)) { }
        }
    }
}
