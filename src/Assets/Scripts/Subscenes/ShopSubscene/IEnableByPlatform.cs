using UnityEngine;

/// <summary>A shop offer that only some platforms give: FreeCreditsButtonManager shows the ones enabled here.</summary>
public interface IEnableByPlatform
{
	/// <summary>
	/// True when this platform offers the item. FreeItemsManager keeps an item if any of its
	/// components returns true.
	/// </summary>
	bool IsEnableByPlatform { get; }
	GameObject GameObject { get; }
}
