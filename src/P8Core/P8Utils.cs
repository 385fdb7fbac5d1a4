using System.Collections.Generic;
using UnityEngine;
using P8Core.P8Common;

/// <summary>Helpers of the studio's framework.</summary>
public static class P8Utils
{
	/// <summary>Gives an object back to the factory that made it; one not made by a factory is destroyed.</summary>
	public static void FactoryRelease(this GameObject o)
	{
		FactoryMember member = o.GetComponent<FactoryMember>();
		if (member != null && member.Factory != null)
			member.Factory.Release(o);
		else
			Object.Destroy(o);
	}

	/// <summary>FactoryRelease after delay seconds.</summary>
	public static void FactoryRelease(this GameObject o, float delay)
	{
		if (delay <= 0f) {
			FactoryRelease(o);
			return;
		}
		FactoryMember member = o.GetComponent<FactoryMember>() ?? o.AddComponent<FactoryMember>();
		member.Invoke("Release", delay);
	}

	/// <summary>The first component of the object that implements T.</summary>
	public static T GetInterface<T>(this Component c) where T : class
	{
		foreach (Component component in c.GetComponents<Component>())
			if (component is T)
				return component as T;
		return null;
	}

	/// <summary>The components of the object that implement T.</summary>
	public static T[] GetInterfaces<T>(this GameObject o) where T : class
	{
		List<T> result = new List<T>();
		foreach (Component component in o.GetComponents<Component>())
			if (component is T)
				result.Add(component as T);
		return result.ToArray();
	}

	public static T[] GetInterfaces<T>(this Component c) where T : class
	{
		return GetInterfaces<T>(c.gameObject);
	}
}
