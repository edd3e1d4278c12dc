/*
 * Declares empty marker interfaces, one per kind of field; with no members, each is only a
 * distinct type to name, for instance as the TInterface argument of an ImplementationCreator.
 */
namespace Syrofen.Domain.ModelingObjects
{
	// The interfaces that the generic field classes stand for in their ImplementationProvider
	// attributes.

	public interface IDomainElementUnitizedField { }
	public interface IDomainElementBinaryField { }
	public interface IDomainElementCollectionField { }
	public interface IDomainElementCollectionAlternativeField { }
	public interface IDomainElementEnumeratedField { }
	public interface IDomainElementEnumeratedAlternativeField { }
	public interface IDomainElementReadOnlyField { }
	public interface IDomainElementReferenceField { }
	public interface IDomainElementReferenceAlternativeField { }
	/// <summary>
	/// The geometry markers cover alternative fields holding points, polygons and polylines.
	/// </summary>
	public interface IGeometryPointAlternativeField { }
	public interface IGeometryPolygonAlternativeField { }
	public interface IGeometryPolylineAlternativeField { }
}
