/** Type of connection to a specified node or target */
public enum ConnectionType {
	/** Normal connection */
	Connection,
	/** Modifies graph penalty of node */
	ModifyNode
}
