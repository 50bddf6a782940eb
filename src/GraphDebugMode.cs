/** Determines how graphs are displayed in the scene view.  */
public enum GraphDebugMode {
	/** Areas */
	Areas,
	/** G score */
	G,
	/** H score */
	H,
	/** F score */
	F,
	/** Penalty */
	Penalty,
	/** Connections */
	Connections,
};
