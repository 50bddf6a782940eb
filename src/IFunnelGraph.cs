/*
 * Declares how a graph fills left and right point lists from a node path's portals.
 */
using System.Collections.Generic;
using UnityEngine;

public interface IFunnelGraph {
	void BuildFunnelCorridor ( Pathfinding.Node[] path, int sIndex, int eIndex, List<Vector3> left, List<Vector3> right );
	void AddPortal (Pathfinding.Node n1, Pathfinding.Node n2, List<Vector3> left, List<Vector3> right);
}
