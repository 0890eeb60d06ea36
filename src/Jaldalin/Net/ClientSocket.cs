using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Jaldalin.Net {
	/**
	 * <summary>
	 * TCP client of the game server. Framing, both ways: a 4-byte big-endian length, then that many
	 * bytes of UTF-8 text holding one XML message. The client sends
	 * <c>&lt;msg id="ID" name="value" ...&gt;data&lt;/msg&gt;</c>, or <c>&lt;msg id="ID" .../&gt;</c>
	 * without data, attribute values as given; the server replies with one message whose root holds
	 * the same id. A background thread connects and receives; its events go through the Sequencer's
	 * event queue to the listener: ConnectPassed or ConnectFailed, MessageRecived for each message,
	 * and always Disconnected last, once the socket is closed.
	 * </summary>
	 */
	public class ClientSocket {
		private ConcurrentQueue<Action> queue;
		private SocketListener listener;
		private int bufferSize;
		private TcpClient client = new TcpClient();
		private NetworkStream stream;
		private volatile bool connected;

		/** <summary>bufferSize is the largest message taken from the server, in bytes.</summary> */
		public ClientSocket(ConcurrentQueue<Action> queue, SocketListener listener, int bufferSize) {
			this.queue = queue;
			this.listener = listener;
			this.bufferSize = bufferSize;
		}

		public void connect(string host, int port) {
			new Thread(() => run(host, port)) { IsBackground = true }.Start();
		}

		public void disconnect() {
			connected = false;
			client.Close();
		}

		public bool isConnected() {
			return connected;
		}

		/** <summary>Sends one message; args holds name/value pairs, data the message's inner XML.</summary> */
		public void sendMessage(string id, string[,] args = null, string data = null) {
			StringBuilder sb = new StringBuilder("<msg id=\"" + id + "\"");
			for (int i = 0; args != null && i < args.GetLength(0); i++)
				sb.Append(" " + args[i, 0] + "=\"" + args[i, 1] + "\"");
			sb.Append(data == null ? "/>" : ">" + data + "</msg>");
			byte[] body = Encoding.UTF8.GetBytes(sb.ToString());
			byte[] frame = new byte[4 + body.Length];
			BinaryPrimitives.WriteInt32BigEndian(frame, body.Length);
			body.CopyTo(frame, 4);
			// Until the connection is up nothing is sent; a failed write closes the socket.
			if (connected) {
				try {
					stream.Write(frame);
				} catch (Exception) {
					disconnect();
				}
			}
		}

		private void run(string host, int port) {
			try {
				client.Connect(host, port);
				stream = client.GetStream();
				connected = true;
				post(SocketEventId.ConnectPassed, null);
				byte[] head = new byte[4];
				while (true) {
					stream.ReadExactly(head);
					int length = BinaryPrimitives.ReadInt32BigEndian(head);
					if (length > bufferSize)
						break;
					byte[] body = new byte[length];
					stream.ReadExactly(body);
					post(SocketEventId.MessageRecived, Encoding.UTF8.GetString(body));
				}
			} catch (Exception) {
				if (stream == null)
					post(SocketEventId.ConnectFailed, null);
			}
			disconnect();
			post(SocketEventId.Disconnected, null);
		}

		private void post(SocketEventId id, string data) {
			SocketEvent e = new SocketEvent(id, data);
			queue.Enqueue(() => listener.handleSocketEvent(e));
		}
	}
}
