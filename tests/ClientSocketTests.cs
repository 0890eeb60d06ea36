/*
 * Runs a ClientSocket against a loopback TcpListener, with the test class itself as the socket's
 * listener, so received events pile up in a list that waitFor searches. The test checks both
 * directions of the framing, each message being a 4-byte big-endian length and then UTF-8 XML, and
 * ends by closing the peer to check the disconnect.
 */
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Jaldalin.Gfx;
using Jaldalin.Net;
using UnityEngine;
using Xunit;

[Collection("Game")]
public class ClientSocketTests : SocketListener
{
	private List<SocketEvent> events = new List<SocketEvent>();
	private Sequencer sequencer = new GameObject("sequencer").AddComponent<Sequencer>();

	void SocketListener.handleSocketEvent(SocketEvent e)
	{
		events.Add(e);
	}

	// Runs Sequencer frames, which deliver the queued socket events, until 'id' arrives.
	private SocketEvent waitFor(SocketEventId id)
	{
		DateTime end = DateTime.Now.AddSeconds(10);
		while (DateTime.Now < end)
		{
			sequencer.Update();
			SocketEvent e = events.Find(ev => ev.getID() == id);
			if (e != null)
				return e;
			System.Threading.Thread.Sleep(5);
		}
		throw new TimeoutException(id.ToString());
	}

	[Fact]
	public void SendsFramedMessageAndDeliversReply()
	{
		// Port 0 lets the system pick a free port, read back from LocalEndpoint for connect.
		TcpListener server = new TcpListener(IPAddress.Loopback, 0);
		server.Start();
		ClientSocket socket = new ClientSocket(sequencer.getEventQueue(), this, 1024 * 1024);
		socket.connect("127.0.0.1", ((IPEndPoint)server.LocalEndpoint).Port);
		using TcpClient peer = server.AcceptTcpClient();
		NetworkStream stream = peer.GetStream();
		waitFor(SocketEventId.ConnectPassed);

		socket.sendMessage("seslogin", new string[,] { { "username", "bob" } });
		byte[] head = new byte[4];
		stream.ReadExactly(head);
		// The head gives the body's byte count: 35 for this login message.
		byte[] body = new byte[BinaryPrimitives.ReadInt32BigEndian(head)];
		stream.ReadExactly(body);
		Assert.Equal("<msg id=\"seslogin\" username=\"bob\"/>", Encoding.UTF8.GetString(body));

		byte[] reply = Encoding.UTF8.GetBytes("<msg id=\"seslogin\"/>");
		// The reply is framed the same way, so the socket must read the length before the body.
		BinaryPrimitives.WriteInt32BigEndian(head, reply.Length);
		stream.Write(head);
		stream.Write(reply);
		Assert.Equal("<msg id=\"seslogin\"/>", waitFor(SocketEventId.MessageRecived).getData());

		peer.Close();
		waitFor(SocketEventId.Disconnected);
		// Once Disconnected has been delivered, the socket no longer reports itself connected.
		Assert.False(socket.isConnected());
		server.Stop();
	}
}
