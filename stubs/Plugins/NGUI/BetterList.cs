// Stand-in for NGUI's BetterList<T>: a growable array whose buffer and size are open to the caller.
using System;
using System.Collections.Generic;

public class BetterList<T>
{
    public T[] buffer;
    public int size;

    public T this[int i]
    {
        get => buffer[i];
        set => buffer[i] = value;
    }

    public IEnumerator<T> GetEnumerator()
    {
        for (int i = 0; i < size; i++) yield return buffer[i];
    }

    void AllocateMore()
    {
        T[] newList = new T[buffer != null ? Math.Max(buffer.Length << 1, 32) : 32];
        if (buffer != null && size > 0) Array.Copy(buffer, newList, size);
        buffer = newList;
    }

    public void Clear() { size = 0; }

    public void Release() { size = 0; buffer = null; }

    public void Add(T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        buffer[size++] = item;
    }

    public void Insert(int index, T item)
    {
        if (buffer == null || size == buffer.Length) AllocateMore();
        if (index > -1 && index < size)
        {
            Array.Copy(buffer, index, buffer, index + 1, size - index);
            buffer[index] = item;
            ++size;
        }
        else Add(item);
    }

    public int IndexOf(T item)
    {
        if (buffer == null) return -1;
        for (int i = 0; i < size; i++) if (EqualityComparer<T>.Default.Equals(buffer[i], item)) return i;
        return -1;
    }

    public bool Contains(T item) => IndexOf(item) != -1;

    public bool Remove(T item)
    {
        int i = IndexOf(item);
        if (i < 0) return false;
        RemoveAt(i);
        return true;
    }

    public void RemoveAt(int index)
    {
        if (buffer == null || index < 0 || index >= size) return;
        --size;
        buffer[index] = default;
        if (index < size) Array.Copy(buffer, index + 1, buffer, index, size - index);
        buffer[size] = default;
    }

    public T Pop()
    {
        if (buffer == null || size == 0) return default;
        T val = buffer[--size];
        buffer[size] = default;
        return val;
    }

    /// <summary>
    /// A new array sized to the list is always returned, empty when size is 0; NGUI's BetterList
    /// instead trims its own buffer and returns that buffer itself.
    /// </summary>
    public T[] ToArray()
    {
        T[] result = new T[size];
        if (size > 0) Array.Copy(buffer, result, size);
        return result;
    }

    /// <summary>
    /// Array.Sort is not stable, while NGUI's BetterList sorts with its own stable in-place bubble
    /// sort.
    /// </summary>
    public void Sort(Comparison<T> comparer)
    {
        if (size > 1) Array.Sort(buffer, 0, size, Comparer<T>.Create(comparer));
    }
}
