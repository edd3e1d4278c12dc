/*
 * Name constants for mesh generation options and mesh roughness sub-areas, plus the enums their
 * choices take. String values are schema names and must stay as spelled; the enums number from 0.
 * MeshTypeEnum and RoughnessDefTypeEnum each have one member, so their default value is always
 * that member.
 */
namespace Syrofen.StormSewerProduct.Support.Network
{
	public struct MeshGenerationOptionNames
	{
		public const string MeshType = "MeshType";
		public const string MeshResolutionFt = "MeshResolutionFt";
		/// <summary>
		/// This value and the next differ from their member names, so the option is stored under
		/// the longer string.
		/// </summary>
		public const string MeshAreaFile = "MeshBoundsArea_PolygonShpFile";
		public const string InactiveAreasFile = "InactiveArea_PolygonShpFile";
		public const string ScaleFactor = "ScaleFactor";
		public const string UseGlobalRainfall = "UseGlobalRainfall";
		public const string GlobalManningsN = "GlobalManningsN";
		public const string UpstreamNodeID = "UpstreamNodeID";
		public const string DownstreamNodeID = "DownstreamNodeID";
		public const string DistBetweenLinks = "DistBetweenLinks";
		public const string LinkElevationType = "LinkElevationType";
		public const string LinkConnectionType = "LinkConnectionType";
		public const string IsUsingMeshDeltaX = "IsUsingMeshDeltaX";
		public const string DistBetweenMeshLinks = "DistBetweenMeshLinks";
		/// <summary>
		/// ManningsN has the same string in MeshRoughnessSubAreaNames; the two separate structs
		/// keep the members apart in C#, but the stored names are identical.
		/// </summary>
		public const string ManningsN = "ManningsN";
		public const string RectWidth = "RectWidth";
		public const string RectLength = "RectLength";
		public const string WeirCoeff = "WeirCoeff";
		public const string WeirWidth = "WeirWidth";
		public const string OrificeCoeff = "OrificeCoeff";
		public const string OrificeWidth = "OrificeWidth";
	}

	public struct MeshRoughnessSubArea2DPointNames
	{
		/// <summary>
		/// These X and Y strings are the same as those in Breakline3DPointFieldNames.
		/// </summary>
		public const string X = "X";
		public const string Y = "Y";
		public const string TypeName_MeshRoughnessSubArea2DPoint = "MeshRoughnessSubArea2DPoint";
	}

	public struct MeshRoughnessSubAreaNames
	{
		public const string Label = "Label";
		public const string ManningsN = "ManningsN";
		public const string MaterialCategory = "MaterialCategory";
		public const string GeometryCount = "GeometryCount";
		public const string TypeName_MeshRoughnessSubArea = "MeshRoughnessSubArea";
	}

	/// <summary>
	/// Invert is 0 and so is the default elevation type.
	/// </summary>
	public enum MeshTo1DLinkElevationTypeEnum
	{
		Invert,
		Ground,
	}

	/// <summary>
	/// Rect is 0, Weir 1 and Orifice 2.
	/// </summary>
	public enum MeshTo1DLinkTypeEnum
	{
		Rect,
		Weir,
		Orifice,
	}

	public enum MeshTypeEnum
	{
		Rectangular,
	}

	public enum RoughnessDefTypeEnum
	{
		Global,
	}

	/// <summary>
	/// Downstream is 0 and so is the default direction.
	/// </summary>
	public enum TraceDirection
	{
		Downstream,
		Upstream,
		Connected,
	}
}
