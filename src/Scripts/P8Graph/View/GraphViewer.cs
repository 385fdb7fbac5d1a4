/*
 * Draws a graph read from Resources as scene objects and runs path searches on demand. Start
 * instantiates the node prefab at each node's position and a LineRenderer line for each connection
 * listed on a node. Ticking DKJISTRA, IS_WAY or ASTAR in the inspector runs that search from
 * START, to TARGET for the last two, on the next frame, then unticks it.
 */
using UnityEngine;
using P8Graph;
using System.Collections.Generic;
using P8Graph.View;

namespace P8Graph.View
{
	public class GraphViewer : MonoBehaviour {

		public string GraphPathAtResource;
		public GameObject Prefab_NodeGameObject;
		public GameObject Prefab_ConnectionGameObject;

		private Graph _graph;

		public string START;
		public string TARGET;
		public bool DKJISTRA = false;
		public bool IS_WAY=false;
		public bool ASTAR=false;

		// Use this for initialization
		void Start ()
		{
			if (!string.IsNullOrEmpty(GraphPathAtResource))
			{
				_graph = new Graph();
				if(_graph.ReadFromResources(GraphPathAtResource))
				{
					Node[] nodes = _graph.NodesList;

					foreach(Node n in nodes)
					{
						CreateNode(n, this.Prefab_NodeGameObject, this.transform);
						foreach(KeyValuePair<string,int> nn in n.Connections)
						{
							// Every connection name must match a node in the graph, or the
							// dictionary lookup throws; a link listed on both nodes draws two
							// lines.
							CreateConnection(n, _graph.NodesDictionary[nn.Key], Prefab_ConnectionGameObject, this.transform);
						}
					}
				}
			}
		}

		/// <summary>
		/// Creates one node at scene.
		/// </summary>
		private void CreateNode(Node n, GameObject prefab_node, Transform parentTransform)
		{
			GameObject go = GameObject.Instantiate(prefab_node);
			go.transform.parent = parentTransform;
			go.transform.localPosition = n.Position;
			go.name = n.name;
		}


		/// <summary>
		/// Creates the connection.
		/// </summary>
		/// <param name="n">N.</param>
		/// <param name="prefab_connection">Prefab_connection.</param>
		/// <param name="parentTransform">Parent transform.</param>
		private void CreateConnection(Node n, Node target, GameObject prefab_connection, Transform parentTransform)
		{
			GameObject go = GameObject.Instantiate(prefab_connection);
			go.transform.parent = parentTransform;
			go.transform.localPosition = Vector3.zero;
			
			LineRenderer r = go.GetComponent<LineRenderer>();
			r.SetVertexCount(2);
			r.SetPosition(0, n.Position);
			r.SetPosition(1, target.Position);

			// The line ends are in local space under the same parent as the nodes, so they match
			// the nodes' localPosition values.
			r.useWorldSpace = false;

		}

		// Update is called once per frame
		void Update ()
		{
			if(DKJISTRA)
			{
				DKJISTRA = false;
				Dijkstra.Calculate(START, _graph);
			}
			if(IS_WAY)
			{
				IS_WAY=false;
				AllWays.Calculate(START,TARGET, _graph);
			}
			if(ASTAR)
			{
				ASTAR=false;
				Astar.Calculate(START,TARGET, _graph);
			}

		}
	}
}
