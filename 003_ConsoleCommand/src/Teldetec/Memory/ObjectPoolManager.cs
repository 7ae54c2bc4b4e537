/*
 * Pools are found by type first and then by key, with a null key replaced by a sentinel object
 * because a dictionary cannot hold null keys. Containers are made on first use and never removed.
 * An object goes back to the pool it came from only when Release gets the same T and key that
 * Acquire did.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Teldetec.Memory
{
	/// <summary>
	/// Pools of reusable objects, one per class and key. Acquire hands out a free object (calling
	/// its OnCreate with the key), Release takes it back (calling OnDelete).
	/// </summary>
	public static class ObjectPoolManager
	{
		private static Dictionary<Type, Dictionary<object, ObjectPoolContainer>> s_Pools = new Dictionary<Type, Dictionary<object, ObjectPoolContainer>>();
		private static readonly object s_NoKey = new object();

		private static ObjectPoolContainer _GetContainer(Type type, object key)
		{
			Dictionary<object, ObjectPoolContainer> byKey;
			if (!s_Pools.TryGetValue(type, out byKey))
			{
				byKey = new Dictionary<object, ObjectPoolContainer>();
				s_Pools.Add(type, byKey);
			}

			ObjectPoolContainer container;
			if (!byKey.TryGetValue(key ?? s_NoKey, out container))
			{
				container = new ObjectPoolContainer(type);
				byKey.Add(key ?? s_NoKey, container);
			}
			return container;
		}

		public static T Acquire<T>(object key = null) where T : class, IPoolObject
		{
			T obj = (T)_GetContainer(typeof(T), key).Acquire();
			obj.OnCreate(key);
			return obj;
		}

		public static void Release<T>(IPoolObject obj, object key = null) where T : class, IPoolObject
		{
			if (obj == null)
				return;
			// OnDelete runs before the object returns to its container; a null object does
			// nothing.
			obj.OnDelete();
			_GetContainer(typeof(T), key).Release(obj);
		}

		public static string Print()
		{
			StringBuilder sb = new StringBuilder();
			foreach (KeyValuePair<Type, Dictionary<object, ObjectPoolContainer>> pool in s_Pools)
			{
				foreach (KeyValuePair<object, ObjectPoolContainer> entry in pool.Value)
				{
					// The sentinel key prints without a bracket, so an unkeyed pool shows as the
					// bare type name.
					sb.AppendFormat("{0}{1}: free {2}, made {3} (max {4})\n", pool.Key.Name,
						(entry.Key == s_NoKey) ? string.Empty : "[" + entry.Key + "]",
						entry.Value.FreeCount, entry.Value.CreatedCount, entry.Value.objectPoolAttr.maxCount);
				}
			}
			return sb.ToString();
		}
	}
}
