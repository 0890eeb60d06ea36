// Stand-in for the game server: the replies that the game's handlers (Main/Rogue.cs, handleSocketEvent) read.
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Jaldalin.Utils;
using Jaldalin.XML;

namespace GameServer {
	/** Accounts (password hash, saved data, hero), the network highscores, the crowned hero and the sessions, all in memory. */
	public class Server {
		/** The data types in the order an "undefined" dataload reply lists them. */
		private static readonly string[] TYPES = { "singletons", "achievements", "highscores", "keyconfig", "statistics" };
		private Dictionary<string, string> passwords = new Dictionary<string, string>();
		private Dictionary<string, Dictionary<string, XMLNode>> saved = new Dictionary<string, Dictionary<string, XMLNode>>();
		private List<XMLNode> highscores = new List<XMLNode>();
		private string crowned, crownedTitle;
		private List<Session> sessions = new List<Session>();

		/** Listens on 127.0.0.1 at the port (0 picks a free one) and gives the port listened on. */
		public int start(int port) {
			TcpListener listener = new TcpListener(IPAddress.Loopback, port);
			listener.Start();
			new Thread(() => {
				while (true) {
					Session session = new Session(this, listener.AcceptTcpClient());
					lock (sessions)
						sessions.Add(session);
					session.start();
				}
			}) { IsBackground = true }.Start();
			return ((IPEndPoint)listener.LocalEndpoint).Port;
		}

		internal void remove(Session session) {
			lock (sessions)
				sessions.Remove(session);
		}

		/** The reply to one message of the session, or null where none is due. */
		internal string handle(Session session, XMLNode msg) {
			lock (sessions) {
				string id = msg.getAttribute("id");
				XMLNode reply = new XMLNode("msg");
				reply.addAttribute("id", id);
				string user = msg.getAttribute("username");
				switch (id) {
				case "ping":
					break;
				case "sesinit":
					reply.addAttribute("sesid", session.sesid);
					break;
				case "usercreate":
					if (passwords.ContainsKey(user))
						return error(reply, "This account name is already taken.");
					passwords[user] = msg.getAttribute("password");
					saved[user] = new Dictionary<string, XMLNode>();
					reply.addAttribute("sesid", session.sesid);
					break;
				case "seslogin":
					// The client sends hash(stored hash + sesid), the sesid of this session's sesinit or usercreate reply.
					if (!passwords.ContainsKey(user))
						return error(reply, "Unknown account name.");
					if (SecureHash.createHash(passwords[user], session.sesid) != msg.getAttribute("password"))
						return error(reply, "Wrong password.");
					// One session an account: an older session of it is told to exit.
					foreach (Session other in sessions)
						if (other != session && other.user == user)
							other.send("<msg id=\"sesexit\"/>");
					session.user = user;
					break;
				case "olddatalist":
					// The stand-in holds no pre-Steam records, so the list (one entry a line) names no achievement for any
					// account (the client reads no error here); empty text would reach the client as no data at all.
					return "<msg id=\"olddatalist\">none</msg>";
				default:
					if (session.user == null)
						return error(reply, "Not logged in.");
					return handleAccount(session, msg, reply);
				}
				return new XMLTree(reply).ToString();
			}
		}

		/** Replies to the messages of a logged-in session. */
		private string handleAccount(Session session, XMLNode msg, XMLNode reply) {
			string id = msg.getAttribute("id");
			string user = session.user;
			Dictionary<string, XMLNode> data = saved[user];
			switch (id) {
			case "seslogout":
				session.user = null;
				break;
			case "userdelete":
				passwords.Remove(user);
				saved.Remove(user);
				foreach (Session other in sessions)
					if (other.user == user)
						other.user = null;
				break;
			case "userchangepass":
				passwords[user] = msg.getAttribute("password");
				break;
			case "datasave":
				// "undefined" holds every type as a child named after it.
				if (msg.getAttribute("type") == "undefined")
					for (XMLNode child = msg.getChild().getChild(); child != null; child = child.getNext())
						data[child.getName()] = new XMLNode(child);
				else
					data[msg.getAttribute("type")] = new XMLNode(msg.getChild());
				break;
			case "dataload":
				string type = msg.getAttribute("type");
				reply.addAttribute("type", type);
				// A type never saved goes out empty, which the client loads as its defaults.
				foreach (string t in type == "undefined" ? TYPES : new[] { type })
					reply.addChild(data.ContainsKey(t) ? new XMLNode(data[t]) : new XMLNode(t));
				break;
			case "herocreate":
			case "herosave":
				data["hero"] = new XMLNode(msg.getChild());
				if (msg.getBooleanAttribute("ignoreack"))
					return null;
				break;
			case "herodelete":
				data.Remove("hero");
				break;
			case "heroload":
				// No hero is a hero without a name: the client shows hero creation.
				XMLNode hero = data.ContainsKey("hero") ? new XMLNode(data["hero"]) : new XMLNode("hero");
				if (crowned != null)
					hero.addAttribute(crownedTitle, crowned);
				reply.addChild(hero);
				break;
			case "herocrown":
				if (!data.ContainsKey("hero"))
					return error(reply, "No hero to crown.");
				crowned = data["hero"].getAttribute("name");
				crownedTitle = msg.getBooleanAttribute("female") ? "queen" : "king";
				break;
			case "highscoreadd":
				XMLNode score = new XMLNode("highscore");
				foreach (string a in new[] { "name", "turns", "score", "female" })
					score.addAttribute(a, msg.getAttribute(a));
				int i = highscores.FindIndex(h => h.getIntAttribute("score") < score.getIntAttribute("score"));
				highscores.Insert(i < 0 ? highscores.Count : i, score);
				break;
			case "highscorelist":
				XMLNode list = new XMLNode("highscores");
				list.addAttribute("net", "true");
				foreach (XMLNode h in highscores)
					list.addChild(new XMLNode(h));
				reply.addChild(list);
				break;
			case "broadcast":
				// Sent to every logged-in session, the sender's too, from the sender's hero.
				if (!data.ContainsKey("hero"))
					return error(reply, "No hero to speak for.");
				reply.addAttribute("message", msg.getAttribute("message"));
				reply.addAttribute("source", data["hero"].getAttribute("name"));
				if (msg.getAttribute("title") != null)
					reply.addAttribute("title", msg.getAttribute("title"));
				string text = new XMLTree(reply).ToString();
				foreach (Session other in sessions)
					if (other.user != null)
						other.send(text);
				return null;
			default:
				return null;
			}
			return new XMLTree(reply).ToString();
		}

		private static string error(XMLNode reply, string text) {
			reply.addAttribute("error", text);
			return new XMLTree(reply).ToString();
		}
	}
}
