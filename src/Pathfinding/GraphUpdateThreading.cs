namespace Pathfinding {
	/** Determines how graph updates are threaded */
	public enum GraphUpdateThreading {
		/** Everything is calculated in the same Unity thread */
		UnityThread,
		/** Everything is calculated in a separate thread */
		SeparateThread,
		/** Graph is updated in a Unity thread, other calculations are carried out in a separate thread */
		SeparateAndUnityInit
	}
}
