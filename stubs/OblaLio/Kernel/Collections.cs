// Stand-in for the OblaLio host (kernel): collection helpers. Not the real product.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace OblaLio.Collections
{
    public struct Bounds<T>
    {
        public Bounds(T start, T end) { Start = start; End = end; }
        public T Start { get; }
        public T End { get; }
    }

    public class Pair<T1, T2>
    {
        public Pair(T1 first, T2 second) { First = first; Second = second; }
        public T1 First { get; }
        public T2 Second { get; }
    }

    public static class EmptyCollection<T> { public static ICollection<T> Default { get { return new T[0]; } } }
    public static class EmptyDictionary<TKey, TValue> { public static IDictionary<TKey, TValue> Default { get { return new Dictionary<TKey, TValue>(); } } }

    public class Set<T> : ICollection<T>
    {
        readonly HashSet<T> items = new HashSet<T>();
        readonly List<T> order = new List<T>();
        public void Add(T item) { if (items.Add(item)) order.Add(item); }
        public void AddRange(IEnumerable<T> range) { foreach (T item in range) Add(item); }
        public void Clear() { items.Clear(); order.Clear(); }
        public bool Contains(T item) { return items.Contains(item); }
        public void CopyTo(T[] array, int arrayIndex) { order.CopyTo(array, arrayIndex); }
        public bool Remove(T item) { order.Remove(item); return items.Remove(item); }
        public int Count { get { return order.Count; } }
        public bool IsReadOnly { get { return false; } }
        public IEnumerator<T> GetEnumerator() { return order.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class LazyList<T> : IEnumerable<T>
    {
        readonly List<IEnumerable<T>> parts = new List<IEnumerable<T>>();
        public void AddRange(IEnumerable<T> items) { parts.Add(items); }
        public bool IsEmpty { get { return !this.Any(); } }
        public IEnumerator<T> GetEnumerator() { return parts.SelectMany(p => p).GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class FastIndexList<T> : IEnumerable<T>
    {
        readonly List<T> items = new List<T>();
        public void Add(T item) { items.Add(item); }
        public int Count { get { return items.Count; } }
        public T this[int index] { get { return items[index]; } }
        public IEnumerator<T> GetEnumerator() { return items.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public interface IMultiValueDictionary<TKey, TValue> : IEnumerable<KeyValuePair<TKey, ICollection<TValue>>>
    {
        void Add(TKey key, TValue value);
        ICollection<TValue> this[TKey key] { get; }
    }

    public class MultiValueDictionary<TKey, TValue> : IMultiValueDictionary<TKey, TValue>
    {
        readonly Dictionary<TKey, ICollection<TValue>> map = new Dictionary<TKey, ICollection<TValue>>();
        public void Add(TKey key, TValue value)
        {
            ICollection<TValue> list;
            if (!map.TryGetValue(key, out list)) map[key] = list = new List<TValue>();
            list.Add(value);
        }
        public ICollection<TValue> this[TKey key] { get { ICollection<TValue> list; return map.TryGetValue(key, out list) ? list : new List<TValue>(); } }
        public IEnumerator<KeyValuePair<TKey, ICollection<TValue>>> GetEnumerator() { return map.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public static class ListHelper
    {
        public static IList<T> List<T>(this T item) { return new List<T> { item }; }
    }

    public static class CollectionHelper
    {
        public static bool TryGetSingleMember<T>(IEnumerable<T> items, out T member)
        {
            member = default(T);
            List<T> list = items.Take(2).ToList();
            if (list.Count != 1) return false;
            member = list[0];
            return true;
        }
        public static T GetSingleMember<T>(IEnumerable<T> items)
        {
            T member;
            if (!TryGetSingleMember(items, out member)) throw new InvalidOperationException("The collection does not hold exactly one member.");
            return member;
        }
        public static IEnumerable<T> Filter<T>(IEnumerable<T> items, Predicate<T> predicate) { return items.Where(i => predicate(i)); }
        public static ICollection<T> Collection<T>(params T[] items) { return new List<T>(items); }
        public static ICollection<T> Create<T>(params T[] items) { return new List<T>(items); }
        public static ICollection<T> Create<T>(this IEnumerable<T> items) { return new List<T>(items); }
        public static T[] ToArray<T>(ICollection<T> items) { return items.ToArray(); }
        public static TOut[] ToArray<TIn, TOut>(ICollection<TIn> items, Converter<TIn, TOut> converter) { return items.Select(i => converter(i)).ToArray(); }
        public static T GetFirstMember<T>(this IEnumerable<T> items) { return items.First(); }
        public static T GetTail<T>(this IEnumerable<T> items) { return items.Last(); }
        public static T GetMemberByIndex<T>(this IEnumerable<T> items, int index) { return items.ElementAt(index); }
        public static bool IsEmpty<T>(this IEnumerable<T> items) { return !items.Any(); }
        public static void AddRange<T>(this ICollection<T> collection, IEnumerable<T> items) { foreach (T item in items) collection.Add(item); }
    }
}
