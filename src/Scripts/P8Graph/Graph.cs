using UnityEngine;
using System.Collections.Generic;

namespace P8Graph
{
	/// <summary>
	/// A graph of named nodes read from a text resource, one node a line as P8Graph.Node writes it:
	/// name:conn1,conn2,...:x,y,z
	/// </summary>
	public class Graph
	{
		/// <summary>
		/// Nodes by name, in the order they were read.
		/// </summary>
		private Dictionary<string, Node> _nodes = new Dictionary<string, Node>();

		public Dictionary<string, Node> NodesDictionary
		{
			get
			{
				return _nodes;
			}
		}

		public Node[] NodesList
		{
			get
			{
				Node[] list = new Node[_nodes.Count];
				_nodes.Values.CopyTo(list, 0);
				return list;
			}
		}

		/// <summary>
		/// Reads the graph from a TextAsset at Resources. Blank lines and lines starting with '#' are skipped.
		/// </summary>
		/// <returns><c>true</c>, if the resource was found and read.</returns>
		/// <param name="path">Path of the resource.</param>
		public bool ReadFromResources(string path)
		{
			TextAsset textAsset = Resources.Load(path) as TextAsset;
			if (textAsset == null)
			{
				return false;
			}

			_nodes.Clear();
			foreach (string rawLine in textAsset.text.Split('\n'))
			{
				string line = rawLine.Trim();
				if (line.Length == 0 || line.StartsWith("#"))
				{
					continue;
				}

				Node node = new Node();
				node.FromString(line);
				_nodes[node.name] = node;
			}
			return true;
		}

		/// <summary>
		/// The node called name, null if there is none.
		/// </summary>
		public Node GetNode(string name)
		{
			Node node;
			if (name != null && _nodes.TryGetValue(name, out node))
			{
				return node;
			}
			return null;
		}

		/// <summary>
		/// The way that ends at last, followed back through the node each node was reached from.
		/// </summary>
		internal static Way WayTo(Node last, Dictionary<string, Node> previous)
		{
			List<Node> nodes = new List<Node>();
			for (Node n = last; n != null; n = previous.ContainsKey(n.name) ? previous[n.name] : null)
			{
				nodes.Insert(0, n);
			}
			return new Way(nodes);
		}
	}
}
