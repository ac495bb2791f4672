namespace Pathfinding {
	/** Debug colouring mode. In what way the graph nodes will be colored in the sceneview. */
	public enum GraphDebugMode {
		/** Colors nodes by their \link Pathfinding.MeshNode.area area\endlink. Navmesh/Recast graphs only. */
		Areas,
		/** Colors nodes by their G score. G score is the cost of moving from the start to the node. */
		G,
		/** Colors nodes by their H score. H score is the estimated cost of moving from the node to the end. Will always show zero when not using a heuristic.*/
		H,
		/** Colors nodes by their F score. F score is the sum of the G and H scores.*/
		F,		
		/** Colors nodes by their penalty.*/
		Penalty,
		/// <summary>
		/// Unity stores enum fields as integers, so inserting or reordering modes changes what
		/// saved components select.
		/// </summary>
		Connections,
		/** Colors nodes by their tags. */
		Tags,
	}
}
