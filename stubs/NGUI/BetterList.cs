// Stand-in for NGUI's BetterList<T>: a growable array with a public size.
using System;

public class BetterList<T>
{
	private T[] mBuffer = new T[8];
	public int size = 0;

	public T this[int i]
	{
		get { return mBuffer[i]; }
		set { mBuffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == mBuffer.Length)
		{
			Array.Resize(ref mBuffer, mBuffer.Length * 2);
		}
		mBuffer[size++] = item;
	}

	/// <summary>
	/// Removes the first equal item; false when there is none.
	/// </summary>
	public bool Remove(T item)
	{
		int index = Array.IndexOf(mBuffer, item, 0, size);
		if (index < 0)
		{
			return false;
		}
		size--;
		Array.Copy(mBuffer, index + 1, mBuffer, index, size - index);
		mBuffer[size] = default(T);
		return true;
	}

	public void Clear()
	{
		Array.Clear(mBuffer, 0, size);
		size = 0;
	}
}
