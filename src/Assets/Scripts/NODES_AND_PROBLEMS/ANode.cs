using System;

/// <summary>
/// A node of a search: its parent on the way found, the cost G from the start and the estimate H to the end.
/// Nodes sort by G + H.
/// </summary>
public abstract class ANode : IComparable
{
	ANode _parent;
	float _g;
	float _h;

	public abstract float CalcH (ANode finalNode);

	public abstract bool IsEqual (ANode node);

	public abstract float GetCostAt (ANode node);

	public void SetParent (ANode parent)
	{
		_parent = parent;
	}

	public ANode GetParent ()
	{
		return _parent;
	}

	public float GetG ()
	{
		return _g;
	}

	public void SetG (float g)
	{
		_g = g;
	}

	public void SetH (float h)
	{
		_h = h;
	}

	public int CompareTo (object other)
	{
		ANode node = other as ANode;
		// Orders by f = G + H: G 4, H 2 (f 6) sorts before G 2, H 5 (f 7). The other object must
		// be an ANode.
		return (_g + _h).CompareTo (node._g + node._h);
	}
}
