namespace Pathfinding {
	/** Updatable graph interface.
	 * Implemented by graphs supporting the graph updates feature.
	 * \astarpro
	 */
	public interface IUpdatableGraph {
		/// <summary>
		/// Receives the region and settings to recompute. PlaceableTower starts such updates
		/// through AstarPath.UpdateGraphs.
		/// </summary>
		void UpdateArea (GraphUpdateObject o);
	}
}
