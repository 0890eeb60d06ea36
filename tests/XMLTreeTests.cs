/*
 * Round-trips an XML tree through its text form. A tree is built from escaped attributes, a nested
 * child and a subtree parsed from text. It is written out and parsed again, then the second write
 * must match the first and the values must read back unescaped.
 */
using Jaldalin.XML;
using Xunit;

public class XMLTreeTests {
	[Fact]
	public void ReadsWhatItWrites() {
		XMLTree tree = new XMLTree("<save name=\"Tom &amp; Jerry\"/>");
		XMLNode child = new XMLNode("hero");
		child.addAttribute("quote", "it's \"<b>\" & more");
		child.addAttribute("level", "12");
		child.addChild(new XMLNode("item"));
		tree.getRoot().addChild(child);
		tree.getRoot().addChild(new XMLTree("<msg id=\"list\">a &lt;1&gt;\nb &amp; c</msg>").getRoot());

		string text = tree.ToString();
		XMLTree read = new XMLTree(text);

		Assert.Equal(text, read.ToString());
		Assert.Equal("Tom & Jerry", read.getRoot().getAttribute("name"));
		XMLNode hero = read.getRoot().getChild();
		Assert.Equal("it's \"<b>\" & more", hero.getAttribute("quote"));
		Assert.Equal(12, hero.getIntAttribute("level"));
		Assert.Equal("item", hero.getChild().getName());
		// The parsed msg subtree follows the hero as its sibling, and its data comes back with
		// entities decoded.
		Assert.Equal("a <1>\nb & c", hero.getNext().getData());
		Assert.Equal(2, read.getRoot().countChildren());
	}
}
