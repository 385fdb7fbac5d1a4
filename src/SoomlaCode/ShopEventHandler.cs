namespace SoomlaCode
{
	/// <summary>A shop event: initialized, a transaction started or finished, an error, a restart, a refused purchase.</summary>
	public delegate void ShopEventHandler();
}
