namespace P8Core
{
	/// <summary>An action whose handlers may change the arguments they are given.</summary>
	public delegate void ActionRef<T1, T2>(ref T1 arg1, ref T2 arg2);
}
