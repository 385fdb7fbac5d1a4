using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Component for drawing a magical milky way
/// Draws paths between the unlocked level buttons of the current ship, following the level graph.
/// </summary>
public class MilkyWay : MonoBehaviour {
   public LineRenderer LineRenderer;  // Line render which build segments of a 3d line

   public Transform[] ButtonsTransform;

	/// <summary>
	/// Only unlocked buttons become nodes. Each pair of them connected in the level graph gets its
	/// own segment.
	/// </summary>
	void Start () {
      Dictionary<string, Vector3> nodeDictionary = new Dictionary<string, Vector3>();
      List<Vector3> points = new List<Vector3>();
      for(int i = 0; i < ButtonsTransform.Length; ++i) {
		   LockUnlockButtonLevel buttonLevel = ButtonsTransform[i].GetComponent<LockUnlockButtonLevel>();
         if(buttonLevel != null && !buttonLevel.Locked) {
            points.Add(ButtonsTransform[i].position);
            // Add throws if two unlocked buttons share a MapName.
            nodeDictionary.Add(buttonLevel.MapName, ButtonsTransform[i].position);
         }
      }

      CreateGraph(nodeDictionary);

      enabled = false;
   }

   void CreateGraph(Dictionary<string, Vector3> maps) {
      foreach (var p in maps) {
         // Every unlocked MapName must exist in the graph's NodesDictionary, or this lookup
         // throws.
         P8Graph.Node node = LevelServer.SINGLETON.Graph.NodesDictionary[p.Key];
         foreach (var connection in node.Connections) {
            // If two nodes list each other, the segment is drawn once from each side.
            if (maps.ContainsKey(connection.Key)) {
               CreateSegment(p.Value, maps[connection.Key]);
            }
         }
      }

	}

   /// <summary>
   /// Points are chained in order, so n points give n-1 segments and fewer than two give none.
   /// </summary>
   public void SetPoints(List<Vector3> points_WS) {
        // NOTE we are emulating just one line. It can be several lines which follow each other by given any point position
        for (int i = 1; i < points_WS.Count; ++i) {
          CreateSegment(points_WS[i-1], points_WS[i]);
        }
    }

   /// <summary>
   /// Each segment is a new LineRenderer clone, flattened to y = 0 and parented under the first
   /// button's parent, so ButtonsTransform must not be empty.
   /// </summary>
   void CreateSegment(Vector3 a, Vector3 b) {
      LineRenderer lineRenderer = Instantiate(LineRenderer);
      lineRenderer.SetVertexCount(2);
      a.y = b.y = 0;
      lineRenderer.SetPosition(0, a);
      lineRenderer.SetPosition(1, b);
      lineRenderer.useWorldSpace = true;
      lineRenderer.transform.parent = ButtonsTransform[0].parent;
   }
}
