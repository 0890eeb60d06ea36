namespace Jaldalin.XML {
	/** <summary>One name="value" pair of an XMLNode; the value is kept decoded.</summary> */
	public class XMLAttribute {
		public string name;
		public string value;

		public XMLAttribute(string name, string value) {
			this.name = name;
			this.value = value;
		}

		/** <summary>Writes ` name="value"` with entities added; a null value is written as "null".</summary> */
		public static string toString(string name, object value) {
			return " " + name + "=\"" + XMLTree.addEntities(value == null ? "null" : value.ToString()) + "\"";
		}
	}
}
