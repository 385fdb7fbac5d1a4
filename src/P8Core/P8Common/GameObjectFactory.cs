/*
 * Create adds a FactoryMember pointing back to this factory, which is how FactoryRelease finds
 * Release. Initialize must run before Get, because Create needs the prefab and parent.
 * Deinitialize destroys every tracked instance and empties both lists.
 */
using System.Collections.Generic;
using UnityEngine;

namespace P8Core.P8Common
{
	/// <summary>
	/// A pool of instances of a prefab kept, inactive, under a parent. Get activates one (making more when all are
	/// used); P8Utils.FactoryRelease gives it back.
	/// </summary>
	public class GameObjectFactory
	{
		Transform _parent;
		GameObject _prefab;
		readonly List<GameObject> _free = new List<GameObject>();
		readonly List<GameObject> _used = new List<GameObject>();

		public List<GameObject> UsedObjects {
			get { return _used; }
		}

		public void Initialize(Transform parent, GameObject prefab)
		{
			Initialize(parent, prefab, 1);
		}

		public void Initialize(Transform parent, GameObject prefab, int count)
		{
			_parent = parent;
			_prefab = prefab;
			for (int i = 0; i < count; i++)
				_free.Add(Create());
		}

		GameObject Create()
		{
			GameObject o = Object.Instantiate(_prefab);
			o.AddComponent<FactoryMember>().Factory = this;
			o.transform.parent = _parent;
			o.SetActive(false);
			return o;
		}

		public GameObject Get()
		{
			// Unity objects destroyed elsewhere compare equal to null, so they are purged before
			// reuse. The last free instance is taken; otherwise a new one is made.
			_free.RemoveAll(o => o == null);
			GameObject o = _free.Count > 0 ? _free[_free.Count - 1] : Create();
			_free.Remove(o);
			_used.Add(o);
			o.SetActive(true);
			return o;
		}

		internal void Release(GameObject o)
		{
			// Objects that Get did not hand out are ignored, so releasing the same instance twice
			// does nothing.
			if (!_used.Remove(o))
				return;
			o.SetActive(false);
			o.transform.parent = _parent;
			_free.Add(o);
		}

		/// <summary>Destroys every instance.</summary>
		public void Deinitialize()
		{
			foreach (GameObject o in _free)
				if (o != null) Object.Destroy(o);
			foreach (GameObject o in _used)
				if (o != null) Object.Destroy(o);
			_free.Clear();
			_used.Clear();
		}
	}
}
