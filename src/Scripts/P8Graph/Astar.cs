using UnityEngine;
using System.Collections.Generic;

namespace P8Graph
{
	/// <summary>
	/// A* search of the cheapest way between two nodes, guided by the distance between the nodes' positions.
	/// </summary>
	public static class Astar
	{
		public static Way Calculate(string start, string target, Graph graph)
		{
			Node startNode = graph.GetNode(start);
			Node targetNode = graph.GetNode(target);
			if (startNode == null || targetNode == null)
			{
				Debug.Log("ASTAR: no way from " + start + " to " + target);
				return new Way();
			}

			// The longest connection turns a distance into the fewest connections needed to cover it,
			// so the estimate never overrates the cost of a connection (1 or more).
			float longest = 0;
			foreach (Node n in graph.NodesList)
			{
				foreach (string conn in n.Connections.Keys)
				{
					Node other = graph.GetNode(conn);
					if (other != null)
					{
						longest = Mathf.Max(longest, Vector3.Distance(n.Position, other.Position));
					}
				}
			}

			Dictionary<string, float> g = new Dictionary<string, float>();
			Dictionary<string, Node> previous = new Dictionary<string, Node>();
			List<Node> open = new List<Node>();
			HashSet<string> closed = new HashSet<string>();
			g[startNode.name] = 0;
			open.Add(startNode);

			while (open.Count > 0)
			{
				Node current = open[0];
				foreach (Node n in open)
				{
					if (g[n.name] + H(n, targetNode, longest) < g[current.name] + H(current, targetNode, longest))
					{
						current = n;
					}
				}

				if (current == targetNode)
				{
					Way way = Graph.WayTo(current, previous);
					Debug.Log("ASTAR " + start + " -> " + target + ": " + way);
					return way;
				}

				open.Remove(current);
				closed.Add(current.name);

				foreach (KeyValuePair<string, int> conn in current.Connections)
				{
					Node next = graph.GetNode(conn.Key);
					if (next == null || closed.Contains(next.name))
					{
						continue;
					}
					float cost = g[current.name] + conn.Value;
					if (!g.ContainsKey(next.name) || cost < g[next.name])
					{
						g[next.name] = cost;
						previous[next.name] = current;
						if (!open.Contains(next))
						{
							open.Add(next);
						}
					}
				}
			}

			Debug.Log("ASTAR: no way from " + start + " to " + target);
			return new Way();
		}

		private static float H(Node node, Node target, float longest)
		{
			return longest > 0 ? Vector3.Distance(node.Position, target.Position) / longest : 0;
		}
	}
}
