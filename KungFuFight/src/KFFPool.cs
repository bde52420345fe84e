/*
 * Registers each KFFPool in a shared static list as it is built, so ResetAll can reset them all in
 * one call.
 */
using System.Collections.Generic;
using PixelEngine;

namespace KungFuFight
{
	public static class KFFPoolList
	{
		public static List<IPixObjectPool> Pools = new List<IPixObjectPool>();

		public static void ResetAll()
		{
			foreach (IPixObjectPool pool in Pools)
			{
				pool.Reset();
			}
		}
	}

	public class KFFPool<T>: PixObjectPool<T> where T: PixObject, new()
	{
		public KFFPool(int size): base(size)
		{
			// Skips adding a pool already in the list, so ResetAll resets it only once per call.
			if (!KFFPoolList.Pools.Contains(this))
			{
				KFFPoolList.Pools.Add(this);
			}
		}
	}
}
