// Stand-in for the game server: one client connection.
using System;
using System.Buffers.Binary;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Jaldalin.XML;

namespace GameServer {
	/** One connection, framed as ClientSocket frames it (4-byte big-endian length, UTF-8 XML); holds its session id and logged-in account. */
	public class Session {
		internal readonly string sesid = Convert.ToHexStringLower(RandomNumberGenerator.GetBytes(16));
		internal string user;
		private Server server;
		private TcpClient client;
		private NetworkStream stream;

		public Session(Server server, TcpClient client) {
			this.server = server;
			this.client = client;
			stream = client.GetStream();
		}

		internal void start() {
			new Thread(run) { IsBackground = true }.Start();
		}

		/** Reads messages until the client closes, answering each. */
		private void run() {
			try {
				byte[] head = new byte[4];
				while (true) {
					stream.ReadExactly(head);
					byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
					stream.ReadExactly(body);
					string reply = server.handle(this, new XMLTree(Encoding.UTF8.GetString(body)).getRoot());
					if (reply != null)
						send(reply);
				}
			} catch (Exception) {
			}
			server.remove(this);
			client.Close();
		}

		/** Sends one message; a closed connection drops it. */
		internal void send(string xml) {
			byte[] body = Encoding.UTF8.GetBytes(xml);
			byte[] frame = new byte[4 + body.Length];
			BinaryPrimitives.WriteInt32BigEndian(frame, body.Length);
			body.CopyTo(frame, 4);
			try {
				lock (this)
					stream.Write(frame);
			} catch (Exception) {
			}
		}
	}
}
