/*
 * Declares a group that is itself a group identifier and holds spatial references by uint index,
 * with add, count and Clear.
 */
namespace Bentley.Ogc.SpatialReferenceSystems
{
	using System.Runtime.InteropServices;

	public interface IOgcSpatialReferenceGroup : IOgcSpatialReferenceGroupIdentifier
	{
		IOgcSpatialReference GetSpatialReference(uint index);

		uint CountSpatialReferences();

		[return: MarshalAs(UnmanagedType.U1)]
		bool AddSpatialReference(IOgcSpatialReference spatialReference);

		void Clear();
	}
}
