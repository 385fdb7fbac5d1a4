using UnityEngine;
using System.Collections.Generic;

namespace P8Graph
{
	/// <summary>
	/// Every way from one node to another that passes no node twice, searched depth first.
	/// </summary>
	public static class AllWays
	{
		public static List<Way> Calculate(string from, string to, Graph graph)
		{
			return Calculate(from, to, graph, int.MaxValue);
		}

		/// <summary>
		/// The ways from one node to another, at most maxWays of them.
		/// </summary>
		public static List<Way> Calculate(string from, string to, Graph graph, int maxWays)
		{
			List<Way> ways = new List<Way>();
			Node start = graph.GetNode(from);
			if (start == null || graph.GetNode(to) == null)
			{
				Debug.Log("ALL WAYS: no way from " + from + " to " + to);
				return ways;
			}

			Search(start, to, graph, new List<Node>(), ways, maxWays);

			foreach (Way way in ways)
			{
				Debug.Log("ALL WAYS " + from + " -> " + to + ": " + way);
			}
			return ways;
		}

		private static void Search(Node current, string to, Graph graph, List<Node> path, List<Way> ways, int maxWays)
		{
			path.Add(current);
			if (current.name == to)
			{
				ways.Add(new Way(new List<Node>(path)));
			}
			else
			{
				foreach (string next in current.Connections.Keys)
				{
					Node node = graph.GetNode(next);
					if (ways.Count >= maxWays)
					{
						break;
					}
					if (node != null && !path.Contains(node))
					{
						Search(node, to, graph, path, ways, maxWays);
					}
				}
			}
			path.RemoveAt(path.Count - 1);
		}
	}
}
