/*
 * Declares a coordinate transformation that holds a list of other transformations, together with a
 * domain of validity and a scope string. The list is read by uint position and grown only through
 * AddTransformation.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;

	public interface IOgcSelectTransformation : IOgcCoordinateTransformation
	{
		IOgcDomain DomainOfValidity
		{
			get;
			set;
		}

		IOgcDomain GetDomainOfValidity();

		[return: MarshalAs(UnmanagedType.U1)]
		bool SetDomainOfValidity(IOgcDomain domainOfValidity);

		string Scope
		{
			get;
			set;
		}

		string GetScope();

		[return: MarshalAs(UnmanagedType.U1)]
		bool SetScope(string pi_Scope);

		/// <summary>
		/// IndexerName gives the indexer the metadata name Transformation instead of Item. The
		/// indexer is read-only, so additions go through AddTransformation.
		/// </summary>
		[System.Runtime.CompilerServices.IndexerName("Transformation")]
		IOgcCoordinateTransformation this[uint index]
		{
			get;
		}

		IOgcCoordinateTransformation GetTransformation(uint index);

		uint CountTransformations();

		[return: MarshalAs(UnmanagedType.U1)]
		bool AddTransformation(IOgcCoordinateTransformation transformation);

		[return: MarshalAs(UnmanagedType.U1)]
		bool ContainsCoordinateTransformationEquivalentTo(IOgcCoordinateTransformation transfo);
	}
}
