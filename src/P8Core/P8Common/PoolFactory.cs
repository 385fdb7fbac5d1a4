using System.Collections.Generic;

namespace P8Core.P8Common
{
	/// <summary>A pool of reusable objects: Get takes one (making one when the pool is empty), Release gives it back.</summary>
	public class PoolFactory<T> where T : new()
	{
		readonly Stack<T> _free = new Stack<T>();

		public void Initialize(int count)
		{
			for (int i = 0; i < count; i++)
				_free.Push(new T());
		}

		public T Get()
		{
			return _free.Count > 0 ? _free.Pop() : new T();
		}

		public void Release(T item)
		{
			_free.Push(item);
		}
	}
}
