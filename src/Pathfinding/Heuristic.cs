namespace Pathfinding {
	/** Determines which heuristic to use.
	 * A heuristic, $h$, is a function which tries to estimate the distance from a specified node to the target.
	 * Different heuristics can used to get different characteristics of the path search.\n
	 * The detour factor is how large detours can be without being penalized, at least it is an approximate for it.
	 * The penalty for going along paths which does not go straight towards the target is quadratic in the detour factor, so a high
	 * value (like above 2-3) will penalize detours very much and make the search more breadth-first like, which is often significantly slower
	 * (but of course you get straighter paths).
	 *
	 * If you have a large open area with a lot of diagonals, it can be a good idea to lower the detour factor slightly.
	 * However the default value works good for most cases.
	 *
	 * The worst case performance for different settings are (when not using a detour factor of 1):\n
	 * Euclidean: O(V\sqrt V) = O(V^{3/2})\n
	 * DiagonalManhattan: O(2V) = O(V)\n
	 * \shadowonly Manhattan: O(V\sqrt V) = O(V^{3/2})\n
	 *
	 * $V$ is the number of nodes in the path.
	 *
	 * \shadowimg{heuristic_manhattan.png}
	 * \shadowimg{heuristic_none_path.png}
	 * \shadowimg{heuristic_reference_path.png}
	 * \shadowimg{heuristic_euclidean.png}
	 *
	 * On the other hand, using no heuristic makes it equivalent to Dijkstra's Search (which guarantees shortest paths)
	 * and even breadth-first search if using GridNodes. Dijkstra's Search can be pretty slow though because it expands towards
	 * all directions equally.
	 *
	 * \shadowimg{heuristic_none_search.png}
	 *
	 * Points on the graph can have different penalties. One point can for example be on a road and have a lower penalty than other nodes, to make it more likely that an agent uses the road.
	 * Using a heuristic the path finding algorithm can sometimes find the road without evaluating penalties (which would have determined if that would have actually been a good idea or not) for a lot of other nodes because
	 * it already found a good path.
	 *
	 */
	public enum Heuristic {
		/** Manhattan distance.
		 * The sum of the differences in the X and Y coordinates.
		 *
		 * \f$H(n) = |n_x - end_x| + |n_y - end_y|\f$
		 * \shadowimg{heuristic_manhattan.png}
		 */
		Manhattan,
		/** Diagonal distance. The maximum of the differences in the X and Y coordinates.
		 * \f$H(n) = max( |n_x - end_x|, |n_y - end_y| )\f$
		 * \shadowimg{heuristic_diagonal_manhattan.png}
		 */
		DiagonalManhattan,
		/** Euclidean distance.
		 * The distance between two points in a straight line.
		 * \f$H(n) = \sqrt{(n_x - end_x)^2 + (n_y - end_y)^2}\f$
		 *
		 * Path Version:
		 * \f$\textrm{AstarPath.heuristicScale} \cdot \textrm{#Path.heuristicObjective.cost}\cdot \sqrt{(n_x - end_x)^2 + (n_y - end_y)^2}\f$
		 *
		 *
		 */
		Euclidean,
		/** No heuristic used, uses Dijkstra's algorithm.
		 * \f$H(n) = 0\f$.
		 *
		 */
		None
	}
}
