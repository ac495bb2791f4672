namespace Pathfinding {
	/// <summary>
	/// Unity stores enum fields as integers, so reordering these values changes saved settings.
	/// </summary>
	public enum ConnectionType {
		/** Standard Connection. Does not alter the target node. */
		Connection,
		/** Alters the position of the target node. This is not recommended as it can make agents erratically switch back and forth momentarily. Moderately slow, see remarks.*/
		ModifyNode
	}
}
