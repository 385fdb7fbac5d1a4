using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A best-first search over IProblem, ordered by ANode's G + H.
/// </summary>
public class SearchAlgoritms
{
	/// <summary>
	/// Start with INITIAL, put in FRONTIER. 
	/// Repeat until we reach a FINAL node or FRONTIER is empty:
	///	Evaluate the first node in FRONTIER remove from FRONTIER and put in CLOSED (visited node)
	///	If it's FINAL end
	///	Otherwise generate all the successors and:
	///	Add each NEW successor(doesn't exist in CLOSED) in FRONTIER
	/// Return path
	/// </summary>
	/// <param name="problem">Problem.</param>
	public static List<ANode> BestFirstSearch (IProblem problem)
	{
		List<ANode> result = new List<ANode> ();
		List<ANode> closed = new List<ANode> ();
		List<ANode> path = null;

		//Create INITIAL node and add it to the FRONTIER
		ANode actualNode = problem.GetInitialNode ();
		result.Add (actualNode);
		bool finalFound = false;
		do {		
			//Evaluate first node and delete it from the FRONTIER
			actualNode = result [0];
			// The frontier is kept sorted, so index 0 holds the lowest G + H.
			result.RemoveAt (0);
			// The goal test runs when a node leaves the frontier, not when it is generated.
			if (problem.IsFinalNode (actualNode)) {
				finalFound = true;			
			}
			//Add to CLOSED the node evaluated
			closed.Add (actualNode);



			//Check if next node is final if it's not, generate the sucessors.
			if (!finalFound) {				
				//GenerateSuccessors
				List<ANode> sucesors = problem.GenerateSucessors (actualNode);
				if (sucesors != null && sucesors.Count > 0) {
					//for each successor generated
					for (int i = 0; i < sucesors.Count; i++) {
						ANode tmp = sucesors [i];					
						// Only CLOSED is checked. A node can sit in the frontier more than once
						// with different G, and the cheaper copy sorts first.
						if (!IsIn (closed, tmp)) {						
							tmp.SetParent (actualNode);
							//Calculate G for the actual node	
							float g = actualNode.GetG () + actualNode.GetCostAt (tmp);
							tmp.SetG (g);
							//CalculateH
							float h = tmp.CalcH (problem.GetFinalNode ());
							tmp.SetH (h);
							//Add Node to Frontier.								
							result.Add (tmp);						
						}
					}
					//Sort suceors by f
					result.Sort ();
				}
			}
		} while (result.Count > 0 && !finalFound);
		
		//Build search path (null when the FRONTIER emptied without a FINAL node)
		path = finalFound ? BuildPath (actualNode) : null;
		
		return path;
	}


	protected static bool IsIn (List<ANode> nodeList, ANode node)
	{
		bool result = false;
		for (int i = 0; i < nodeList.Count && !result; i++) {
			ANode iAux = nodeList [i];
			// Node identity is whatever IsEqual defines, not reference equality.
			if (node.IsEqual (iAux)) {
				result = true;
			}
		}
		return result;
	}

	protected static List<ANode> BuildPath (ANode final)
	{
		List<ANode> result = new List<ANode> ();
		while (final != null) {
			// The path runs from the final node back to the start: index 0 is the final node, the
			// last entry the initial one.
			result.Add (final);
			final = final.GetParent ();
		}
		return result;
	}
}
