/*
 * On Start, reads the levelsGraph resource into a Graph and runs AllWays.Calculate from A to O.
 */
using UnityEngine;
using P8Graph;

public class LevelsGraph : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Debug.Log("STARTING GRAPH");

		Graph levelsGraph = new Graph ();
		levelsGraph.ReadFromResources ("levelsGraph");

		AllWays.Calculate ("A", "O", levelsGraph, 1);
	}
}
