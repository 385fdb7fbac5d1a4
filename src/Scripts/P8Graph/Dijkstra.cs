/*
 * Finds the cheapest cost from the start to every reachable node by repeatedly taking the open
 * node of least distance and relaxing its connections, recording in previous where each
 * improvement came from; Graph.WayTo then walks previous back to build each way.
 */
using UnityEngine;
using System.Collections.Generic;

namespace P8Graph
{
	/// <summary>
	/// Dijkstra's search: the shortest way from one node to every node it reaches, by the costs of the connections.
	/// </summary>
	public static class Dijkstra
	{
		public static Dictionary<string, Way> Calculate(string start, Graph graph)
		{
			Dictionary<string, Way> ways = new Dictionary<string, Way>();
			Node startNode = graph.GetNode(start);
			if (startNode == null)
			{
				Debug.Log("DKJISTRA: no node " + start);
				return ways;
			}

			Dictionary<string, int> distance = new Dictionary<string, int>();
			Dictionary<string, Node> previous = new Dictionary<string, Node>();
			List<Node> open = new List<Node>();
			distance[startNode.name] = 0;
			open.Add(startNode);

			while (open.Count > 0)
			{
				// A linear scan picks the open node of least distance; on ties the earlier one in
				// the list stays.
				Node current = open[0];
				foreach (Node n in open)
				{
					if (distance[n.name] < distance[current.name])
					{
						current = n;
					}
				}
				open.Remove(current);

				foreach (KeyValuePair<string, int> conn in current.Connections)
				{
					Node next = graph.GetNode(conn.Key);
					if (next == null)
					{
						continue;
					}
					int d = distance[current.name] + conn.Value;
					// Only reached nodes get a distance entry, so unreachable nodes get no way at
					// all.
					if (!distance.ContainsKey(next.name) || d < distance[next.name])
					{
						distance[next.name] = d;
						previous[next.name] = current;
						if (!open.Contains(next))
						{
							open.Add(next);
						}
					}
				}
			}

			// The start node is included with distance 0, and its way holds just itself.
			foreach (KeyValuePair<string, int> d in distance)
			{
				ways[d.Key] = Graph.WayTo(graph.GetNode(d.Key), previous);
				Debug.Log("DKJISTRA " + d.Key + " (" + d.Value + "): " + ways[d.Key]);
			}
			return ways;
		}
	}
}
