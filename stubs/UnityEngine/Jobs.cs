// Stand-in for Unity's engine (Unity.Jobs, Unity.Collections): the job interface and NativeArray
using System.Collections;
using System.Collections.Generic;

namespace Unity.Jobs
{
    public interface IJob { void Execute(); }
}

namespace Unity.Collections
{
    public enum Allocator { Invalid, None, Temp, TempJob, Persistent }

    public partial struct NativeArray<T> : System.IDisposable, IEnumerable<T> where T : struct
    {
        T[] items;
        /// <summary>
        /// The allocator is ignored here and elements live in a managed array, not in native memory
        /// as in Unity.
        /// </summary>
        public NativeArray(int length, Allocator allocator) { items = new T[length]; }
        public int Length => items == null ? 0 : items.Length;
        public T this[int index] { get { return items[index]; } set { items[index] = value; } }
        public void Dispose() { items = null; }
        public IEnumerator<T> GetEnumerator() => ((IEnumerable<T>)(items ?? new T[0])).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}
