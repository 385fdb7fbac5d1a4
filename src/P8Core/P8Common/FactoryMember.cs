using UnityEngine;

namespace P8Core.P8Common
{
	/// <summary>Marks an instance made by a GameObjectFactory, so that it can be given back.</summary>
	public class FactoryMember : MonoBehaviour
	{
		/// <summary>
		/// Set by the factory when it creates the instance; the pool that takes it back.
		/// </summary>
		public GameObjectFactory Factory;

		void Release()
		{
			P8Utils.FactoryRelease(gameObject);
		}
	}
}
