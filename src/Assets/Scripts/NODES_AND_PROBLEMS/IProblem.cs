using System.Collections.Generic;

/// <summary>A search problem: where it starts, where it ends and the nodes reached from each node.</summary>
public interface IProblem
{
	/// <summary>
	/// May return null or an empty list; the search then treats the node as a dead end.
	/// </summary>
	List<ANode> GenerateSucessors (ANode node);

	ANode GetInitialNode ();

	ANode GetFinalNode ();

	bool IsFinalNode (ANode node);
}
