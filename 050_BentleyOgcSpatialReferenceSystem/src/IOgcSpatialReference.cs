/*
 * Declares a described spatial reference that points to a main group identifier. It can convert an
 * IOgcCoordinate to another spatial reference, returning a one-byte marshaled bool.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;

	public interface IOgcSpatialReference : IOgcDescribedObject
	{
		IOgcSpatialReferenceGroupIdentifier MainGroup
		{
			get;
			set;
		}

		IOgcSpatialReferenceGroupIdentifier GetMainGroup();

		[return: MarshalAs(UnmanagedType.U1)]
		bool SetMainGroup(IOgcSpatialReferenceGroupIdentifier group);

		[return: MarshalAs(UnmanagedType.U1)]
		bool ConvertTo(IOgcSpatialReference toSpatialReference, IOgcCoordinate coordinate);
	}
}
