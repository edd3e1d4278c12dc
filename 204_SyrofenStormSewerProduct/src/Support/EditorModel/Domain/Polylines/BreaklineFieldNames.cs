/*
 * Name constants for breakline polyline fields and their 3D point fields; each string must match
 * the schema name that the code reading these fields expects.
 */
namespace Syrofen.StormSewerProduct.Support.EditorModel.Domain.Polylines
{
	public struct Breakline3DPointFieldNames
	{
		public const string TypeName_Polyline3DPoint = "Breakline3DPoint";
		public const string PointIndex = "PointIndex";
		public const string X = "X";
		public const string Y = "Y";
		/// <summary>
		/// The Z member holds "Elev", not "Z", so code that reads the column by name must use the
		/// constant's value.
		/// </summary>
		public const string Z = "Elev";
	}

	public struct BreaklineFieldNames
	{
		/// <summary>
		/// The type name string differs from both struct names, so use the constant rather than the
		/// struct name.
		/// </summary>
		public const string TypeName_BreaklinePolyline3D = "BreaklinePolyline3DElement";
		public const string ID = "ID";
		public const string Label = "Label";
		public const string Notes = "Notes";
		public const string SourceLocationUnitIndex = "SourceLocationUnitIndex";
		public const string SourceElevationUnitIndex = "SourceElevationUnitIndex";
		public const string LineWidth = "LineWidth";
		public const string LineColor = "LineColor";
		/// <summary>
		/// PointsCount is the field name for the point count, beside the per-point PointIndex field
		/// above.
		/// </summary>
		public const string PointsCount = "PointsCount";
	}
}
