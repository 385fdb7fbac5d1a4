/*
 * Ordered path of graph nodes. The list constructor keeps the caller's list itself rather than a
 * copy. ToString joins the names as A, B, C, or returns EMPTY when there are no nodes.
 */
using System.Collections.Generic;

namespace P8Graph
{
	public class Way
	{
		public Way(List<Node> nodes)
		{
			this.Nodes = nodes;
		}

		public Way()
		{
			this.Nodes = new List<Node>(0);
		}

		public void AddNode(Node node)
		{
			this.Nodes.Add(node);
		}

		public override string ToString()
		{
			if (this.Nodes.Count == 0)
			{
				return "EMPTY";
			}
			System.Text.StringBuilder stringBuilder = new System.Text.StringBuilder();
			for (int i = 0; i < this.Nodes.Count - 1; i++)
			{
				stringBuilder.Append(this.Nodes[i].name);
				stringBuilder.Append(", ");
			}
			stringBuilder.Append(this.Nodes[this.Nodes.Count - 1].name);
			return stringBuilder.ToString();
		}

		public List<Node> Nodes;


	}
}
