/*
 * Two-way XML conversion: toXMLTree writes an object out, fromXMLNode reads state in.
 */
namespace Jaldalin.XML
{
	public interface Extensible
	{
		XMLTree toXMLTree ();

		void fromXMLNode (XMLNode node);
	}
}
