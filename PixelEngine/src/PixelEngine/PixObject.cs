using System;

namespace PixelEngine
{
	public class PixObject
	{
	}

	public class Pix2DLocatableObject : PixObject
	{
		public float X { get; set; }
		public float Y { get; set; }

		public virtual float GetDistance(PixCollidableObject otherObject)
		{
			return GetDistance(otherObject.X, otherObject.Y);
		}

		public virtual float GetDistance(float otherX, float otherY)
		{
			return (float)Math.Sqrt((X - otherX) * (X - otherX) + (Y - otherY) * (Y - otherY));
		}
	}

	public interface IPixObjectPool
	{
		void Reset();
	}

	/// <summary>
	/// Holds size objects made up front and hands them out in turn until Reset frees them all.
	/// </summary>
	public class PixObjectPool<T> : IPixObjectPool where T : PixObject, new()
	{
		readonly T[] objects;
		int nextFree;

		public PixObjectPool(int size)
		{
			objects = new T[size];
			for (int i = 0; i < size; i++)
			{
				objects[i] = new T();
			}
		}

		/// <summary>
		/// Returns null once all the pool's objects are out.
		/// </summary>
		public T GetObject()
		{
			if (nextFree == objects.Length)
			{
				return null;
			}
			return objects[nextFree++];
		}

		public void Reset()
		{
			nextFree = 0;
		}
	}
}
