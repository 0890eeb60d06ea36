using System.Collections.Generic;
using Jaldalin.Gfx;
using Jaldalin.XML;

namespace Rogue
{
	/// <summary>
	/// The local and the network highscore lists, best score first. The local list is the
	/// player's own, saved with the profile; the network list is the server's reply to
	/// "highscorelist", a node with the attribute net="true".
	/// </summary>
	public static class Highscores
	{
		/// <summary>
		/// HighscoreAnim scrolls over 99 lines.
		/// </summary>
		private const int MAX_ENTRIES = 99;

		private static List<Highscore> local = new List<Highscore>();
		private static List<Highscore> network = new List<Highscore>();
		/// <summary>
		/// Game time of the last network list, so the client asks the server at most every 10 s;
		/// it starts 10 s back, so the first request is not held back.
		/// </summary>
		private static long updateTime = -10000L;

		/// <summary>
		/// Empties the local list, for a profile that has none saved yet.
		/// </summary>
		public static void initialize()
		{
			local.Clear();
		}

		/// <summary>
		/// Adds a hero to the local list below the equal scores; true when it made the list.
		/// </summary>
		public static bool add(string name, int turns, int score, bool female)
		{
			int rank = 0;
			while (rank < local.Count && local[rank].score >= score)
			{
				rank++;
			}
			if (rank >= MAX_ENTRIES)
			{
				return false;
			}
			local.Insert(rank, new Highscore(name, turns, score, female));
			if (local.Count > MAX_ENTRIES)
			{
				local.RemoveAt(MAX_ENTRIES);
			}
			return true;
		}

		public static int getEntries(bool net)
		{
			return (net ? network : local).Count;
		}

		public static Highscore get(bool net, int index)
		{
			return (net ? network : local)[index];
		}

		public static long getUpdateTime()
		{
			return updateTime;
		}

		/// <summary>
		/// The local list, one "highscore" child per entry.
		/// </summary>
		public static XMLTree toXMLTree()
		{
			XMLTree result = new XMLTree("<highscores/>\n");
			foreach (Highscore h in local)
			{
				XMLNode node = new XMLNode("highscore");
				node.addAttribute("name", h.name);
				node.addAttribute("turns", h.turns.ToString());
				node.addAttribute("score", h.score.ToString());
				node.addAttribute("female", h.female.ToString());
				result.getRoot().addChild(node);
			}
			return result;
		}

		/// <summary>
		/// Replaces the local list, or with net="true" the network list, which also stamps the
		/// update time. The entries are kept in the order given.
		/// </summary>
		public static void fromXMLNode(XMLNode node)
		{
			if (node != null)
			{
				bool net = node.getBooleanAttribute("net");
				List<Highscore> list = net ? network : local;
				list.Clear();
				for (XMLNode child = node.getChild(); child != null && list.Count < MAX_ENTRIES; child = child.getNext())
				{
					list.Add(new Highscore(child.getAttribute("name"), child.getIntAttribute("turns"), child.getIntAttribute("score"), child.getBooleanAttribute("female")));
				}
				if (net)
				{
					updateTime = Sequencer.getCurrentTime();
				}
			}
		}
	}
}
