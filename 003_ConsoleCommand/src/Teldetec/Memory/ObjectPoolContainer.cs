using System;
using System.Collections.Generic;
using System.Reflection;

namespace Teldetec.Memory
{
	/// <summary>
	/// The free objects of one class (and one key, e.g. a buffer length). A class may make its
	/// objects through a private static CreateInstanceStaicPrivate(); otherwise its constructor is used.
	/// </summary>
	public class ObjectPoolContainer : IObjectPoolContainer
	{
		private static readonly ObjectPoolAttribute s_DefaultAttr = new ObjectPoolAttribute(null, 0, 1, 16);

		private readonly Type m_Type;
		private readonly ObjectPoolAttribute m_Attr;
		private readonly Stack<object> m_Free = new Stack<object>();
		private int m_iCreated = 0;

		public ObjectPoolContainer(Type type)
		{
			m_Type = type;
			m_Attr = (ObjectPoolAttribute)Attribute.GetCustomAttribute(type, typeof(ObjectPoolAttribute), false) ?? s_DefaultAttr;
			_Grow(m_Attr.initCount);
		}

		public ObjectPoolAttribute objectPoolAttr
		{
			get { return m_Attr; }
		}

		public int FreeCount
		{
			get { return m_Free.Count; }
		}

		public int CreatedCount
		{
			get { return m_iCreated; }
		}

		public object Acquire()
		{
			if (m_Free.Count == 0)
				_Grow(Math.Max(1, m_Attr.growCount));
			return m_Free.Pop();
		}

		/// <summary>Keeps the object for a later Acquire, unless the pool already holds its most.</summary>
		public void Release(object obj)
		{
			if (m_Free.Count < m_Attr.maxCount && !m_Free.Contains(obj))
				m_Free.Push(obj);
		}

		public void Clear()
		{
			m_Free.Clear();
		}

		private void _Grow(int count)
		{
			MethodInfo create = m_Type.GetMethod("CreateInstanceStaicPrivate", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public, null, Type.EmptyTypes, null);
			for (int i = 0; i < count; ++i)
			{
				object obj = (create != null) ? create.Invoke(null, null) : Activator.CreateInstance(m_Type, true);
				m_Free.Push(obj);
				++m_iCreated;
			}
		}
	}
}
