using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Host;
using Jaldalin.Gfx;
using Jaldalin.Gfx.Anims;
using Jaldalin.Net;
using Jaldalin.Utils;
using Jaldalin.XML;
using Rogue;
using Rogue.Logic.Creatures;
using Steamworks;
using UnityEngine;
using Xunit;

/** The game server's rules as the client relies on them, through the game's ClientSocket against the stand-in, and the client's connect-failed path. */
[Collection("Game")]
public class ServerRuleTests
{
	private readonly Sequencer sequencer = new GameObject("sequencer").AddComponent<Sequencer>();
	private readonly int port = new GameServer.Server().start(0);

	/** One connection through the game's ClientSocket; the Sequencer's frames deliver its events. */
	private class Client : SocketListener
	{
		public readonly List<SocketEvent> events = new List<SocketEvent>();
		public ClientSocket socket;

		void SocketListener.handleSocketEvent(SocketEvent e)
		{
			events.Add(e);
		}
	}

	/** Runs frames until an event of the client matches, and takes it. */
	private SocketEvent waitFor(Client client, Predicate<SocketEvent> match)
	{
		Stopwatch watch = Stopwatch.StartNew();
		while (true)
		{
			sequencer.Update();
			SocketEvent e = client.events.Find(match);
			if (e != null)
			{
				client.events.Remove(e);
				return e;
			}
			Assert.True(watch.ElapsedMilliseconds < 10000, "no event came");
			Thread.Sleep(1);
		}
	}

	private XMLNode waitForReply(Client client, string id)
	{
		return new XMLTree(waitFor(client, e => e.getID() == SocketEventId.MessageRecived && new XMLTree(e.getData()).getRoot().getAttribute("id") == id).getData()).getRoot();
	}

	/** Sends one message and gives the root of the reply with its id. */
	private XMLNode request(Client client, string id, string[,] args = null, string data = null)
	{
		client.socket.sendMessage(id, args, data);
		return waitForReply(client, id);
	}

	/** Connects and sends sesinit, as the client does on ConnectPassed; gives the client and the session id. */
	private Client connect(out string sesid)
	{
		Client client = new Client();
		client.socket = new ClientSocket(sequencer.getEventQueue(), client, 1024 * 1024);
		client.socket.connect("127.0.0.1", port);
		waitFor(client, e => e.getID() == SocketEventId.ConnectPassed);
		sesid = request(client, "sesinit").getAttribute("sesid");
		return client;
	}

	/** The seslogin the client sends: the stored hash salted with the session id. */
	private XMLNode sesLogin(Client client, string name, string password, string sesid)
	{
		return request(client, "seslogin", new string[,] { { "username", name }, { "password", SecureHash.createHash(SecureHash.createHash(password), sesid) } });
	}

	/** A new account, logged in as the client does: usercreate, then seslogin with the sesid of its reply. */
	private Client createAndLogin(string name, string password = "secret")
	{
		Client client = connect(out _);
		XMLNode created = request(client, "usercreate", new string[,] { { "username", name }, { "password", SecureHash.createHash(password) } });
		Assert.Null(created.getAttribute("error"));
		Assert.Null(sesLogin(client, name, password, created.getAttribute("sesid")).getAttribute("error"));
		return client;
	}

	[Fact]
	public void LoginRefusesAnUnknownAccountAndATakenName()
	{
		Client client = connect(out string sesid);
		Assert.Equal("Unknown account name.", sesLogin(client, "nobody", "secret", sesid).getAttribute("error"));
		createAndLogin("carol");
		XMLNode again = request(connect(out _), "usercreate", new string[,] { { "username", "carol" }, { "password", SecureHash.createHash("other") } });
		Assert.Equal("This account name is already taken.", again.getAttribute("error"));
	}

	[Fact]
	public void RequestsNeedALoggedInSession()
	{
		string[,] load = { { "type", "singletons" } };
		Assert.Equal("Not logged in.", request(connect(out _), "dataload", load).getAttribute("error"));
		Client client = createAndLogin("dan");
		Assert.Null(request(client, "dataload", load).getAttribute("error"));
		// The client disconnects on the seslogout reply; until then the session is no longer logged in.
		Assert.Null(request(client, "seslogout").getAttribute("error"));
		Assert.Equal("Not logged in.", request(client, "dataload", load).getAttribute("error"));
	}

	[Fact]
	public void SavedDataComesBackToItsOwnAccountOnly()
	{
		Client erin = createAndLogin("erin");
		// The login's full save: one child a type; then one type saved alone replaces its part.
		request(erin, "datasave", new string[,] { { "type", "undefined" } }, "<undefined><statistics turns=\"5\"/><singletons gold=\"1\"/></undefined>");
		request(erin, "datasave", new string[,] { { "type", "singletons" } }, "<singletons gold=\"2\"/>");
		// The client reads an "undefined" reply by position, so every type comes, in its order, a type never saved empty.
		XMLNode all = request(erin, "dataload", new string[,] { { "type", "undefined" } });
		Assert.Equal("undefined", all.getAttribute("type"));
		string[] names = new string[5];
		for (int i = 0; i < 5; i++)
			names[i] = all.getChild(i).getName();
		Assert.Equal(new[] { "singletons", "achievements", "highscores", "keyconfig", "statistics" }, names);
		Assert.Equal("2", all.getChild(0).getAttribute("gold"));
		Assert.Equal("5", all.getChild(4).getAttribute("turns"));

		XMLNode other = request(createAndLogin("frank"), "dataload", new string[,] { { "type", "singletons" } });
		Assert.Equal("singletons", other.getAttribute("type"));
		Assert.Null(other.getChild().getAttribute("gold"));
	}

	[Fact]
	public void HeroSaveAndLoadKeepTheHeroAndItsChecksum()
	{
		GameSetup.initialize();
		Client client = createAndLogin("gina");
		// No hero yet: a hero without a name, on which the client shows hero creation.
		Assert.Null(request(client, "heroload").getChild().getAttribute("name"));

		Player hero = GameSetup.createHero("Gina", new List<Heritage>());
		XMLTree created = hero.toXMLTree();
		Singletons.createChecksum(created);
		Assert.Null(request(client, "herocreate", null, created.ToString()).getAttribute("error"));
		// A save that asks for no acknowledgement gets none: the next reply is the load's.
		hero.setStrength(9);
		XMLTree saved = hero.toXMLTree();
		Singletons.createChecksum(saved);
		client.socket.sendMessage("herosave", new string[,] { { "ignoreack", true.ToString() } }, saved.ToString());
		XMLNode loaded = request(client, "heroload").getChild();
		Assert.DoesNotContain(client.events, e => e.getData() != null && e.getData().Contains("herosave"));
		Assert.Equal(saved.ToString(), new XMLTree(loaded).ToString());
		Assert.True(Singletons.verifyChecksum(new XMLTree(loaded)));

		// Once crowned, every load carries the crown, which the client takes off before checking the checksum.
		Assert.Null(request(client, "herocrown", new string[,] { { "female", "false" } }).getAttribute("error"));
		XMLNode crowned = request(client, "heroload").getChild();
		Assert.Equal("Gina", crowned.removeAttribute("king"));
		Assert.True(Singletons.verifyChecksum(new XMLTree(crowned)));
	}

	[Fact]
	public void ASecondLoginOfAnAccountTellsTheFirstSessionToExit()
	{
		Client first = createAndLogin("hank");
		Client second = connect(out string sesid);
		Assert.Null(sesLogin(second, "hank", "secret", sesid).getAttribute("error"));
		waitForReply(first, "sesexit");
		Assert.DoesNotContain(second.events, e => e.getData() != null && e.getData().Contains("sesexit"));
	}

	[Fact]
	public void BroadcastReachesEverySessionFromTheSendersHero()
	{
		Client ida = createAndLogin("ida");
		Client jon = createAndLogin("jon");
		request(ida, "herocreate", null, "<hero name=\"Ida\"/>");
		// The client encodes the message twice and decodes the one it receives once, so what was typed comes as typed.
		string message = "<b> &amp; \"hi\"";
		ida.socket.sendMessage("broadcast", new string[,] { { "message", XMLTree.addEntities(XMLTree.addEntities(message)) } });
		foreach (Client client in new[] { ida, jon })
		{
			XMLNode received = waitForReply(client, "broadcast");
			Assert.Equal(message, XMLTree.parseEntities(received.getAttribute("message")));
			Assert.Equal("Ida", received.getAttribute("source"));
		}
	}

	/** With no server on the chosen port, logging in shows the game's connect-failed dialog; its button brings back the login. */
	[Fact]
	public void NoServerShowsTheConnectFailedDialog()
	{
		Environment.SetEnvironmentVariable("HOME", Directory.CreateTempSubdirectory("rogue").FullName);
		Application.quitRequested = false;
		SteamManager.setInitializedForTest(true);
		TcpListener closed = new TcpListener(IPAddress.Loopback, 0);
		closed.Start();
		int closedPort = ((IPEndPoint) closed.LocalEndpoint).Port;
		closed.Stop();
		GameHost host = new GameHost();
		Func<Func<bool>, bool> runUntil = condition =>
		{
			for (int i = 0; i < 3600 && !(host.isIdle() && condition()); i++)
			{
				Assert.True(host.frame(), "the game quit");
				Thread.Sleep(1);
			}
			return condition();
		};
		host.start();
		Assert.True(runUntil(() => host.sequencer.getFocusOwner()?.getName() == "PlayGameButton"));
		File.WriteAllText(FileManager.BASE_PATH + "servers.xml", File.ReadAllText(FileManager.BASE_PATH + "servers.xml")
			.Replace("index=\"0\"", "index=\"1\"").Replace("port=\"45678\"", "port=\"" + closedPort + "\""));
		host.start();
		Assert.True(runUntil(() => host.sequencer.getFocusOwner()?.getName() == "UsernameInput"));
		foreach (string line in new[] { "type kim", "Tab", "type secret", "Tab", "Tab", "Return" })
			host.feed(line);
		Assert.True(runUntil(() => DialogAnim.defaultDialog.isVisible()));
		Assert.Equal("Unable to connect to the server.", ((TextAnim) DialogAnim.defaultDialog.getChild()).getText());
		host.feed("Return");
		Assert.True(runUntil(() => !DialogAnim.defaultDialog.isVisible() && host.sequencer.getFocusOwner()?.getName() == "UsernameInput"));
	}
}
