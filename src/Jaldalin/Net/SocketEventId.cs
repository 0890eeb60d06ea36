namespace Jaldalin.Net {
	/** <summary>Ids of the events a ClientSocket delivers.</summary> */
	public enum SocketEventId { ConnectFailed, ConnectPassed, Disconnected, MessageRecived }
}
