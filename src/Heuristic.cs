/** Determines how the heuristic cost is calculated.
	* 
	* The heuristic, often referred to as \b H, is the cost from the node to the target, it is the driving factor for the A* pathfinding algorithm, how it works exactly
	* depends on the mode.
	*/
public enum Heuristic {
	/** Manhattan distance */
	Manhattan,
	/** Diagonal Manhattan distance */
	DiagonalManhattan,
	/** Euclidean distance */
	Euclidean,
	/** No heuristic is used, Dijkstra's algorithm */
	None
}
