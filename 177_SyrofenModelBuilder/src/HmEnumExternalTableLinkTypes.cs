/*
 * Lists the table and geometry kinds that IExternalTableLink.TableLinkType can take for a mapped
 * external table.
 */
namespace Syrofen.ModelBuilder
{
	public enum HmEnumExternalTableLinkTypes
	{
		Table,
		Point,
		Polyline,
		Polygon,
        SimpleJunction,
        SimpleEdge,
        ComplexJunction,
        ComplexEdge,
		Other,
		Ellipse,
        Rectangular,
        Multipoint,
        EXTERNAL_ELEMENT,
        ExternalCGConduits
    }
}
