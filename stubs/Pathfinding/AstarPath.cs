// Stand-in for the A* pathfinding library: the scene component that holds the graphs, takes graph
// updates and answers path requests.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour {
	// The live one, set when it wakes.
	public new static AstarPath active;

	// The grid: width and depth in nodes, the node size and the centre.
	public int width = 100;
	public int depth = 100;
	public float nodeSize = 1;
	public Vector3 center;

	public NavGraph[] graphs;

	void Awake() {
		active = this;
		graphs = new NavGraph[] { new GridGraph(width, depth, nodeSize, center) };
	}

	// Hands the bounds to every graph that can be updated.
	public void UpdateGraphs(Bounds bounds) {
		GraphUpdateObject o = new GraphUpdateObject(bounds);
		foreach (NavGraph graph in graphs) {
			IUpdatableGraph updatable = graph as IUpdatableGraph;
			if (updatable != null) {
				updatable.UpdateArea(o);
			}
		}
	}

	// Searches the first graph and hands the result to the path's callback.
	public void StartPath(Path p) {
		graphs[0].FindPath(p);
		if (p.callback != null) {
			p.callback(p);
		}
	}
}
