namespace Jaldalin.Net {
	/** <summary>An event of a ClientSocket; a received message carries its XML text as data.</summary> */
	public class SocketEvent {
		private SocketEventId id;
		private string data;

		public SocketEvent(SocketEventId id, string data) {
			this.id = id;
			this.data = data;
		}

		public override string ToString() {
			return "SocketEvent (id=" + id + ")";
		}

		public SocketEventId getID() {
			return id;
		}

		public string getData() {
			return data;
		}
	}
}
