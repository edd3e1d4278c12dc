// Stand-in for ESRI ArcObjects' Geodatabase (outside GIS host library, not rebuilt): the spatial
// filter, selection set, field checker and field editing members that 075's IntersectLayers names.
// The field checker takes the fields as they are (the stand-in's workspaces accept any field name)
// and reports no errors.
using ESRI.ArcGIS.esriSystem;
using ESRI.ArcGIS.Geometry;

namespace ESRI.ArcGIS.Geodatabase
{
	public enum esriSpatialRelEnum { esriSpatialRelUndefined = 0, esriSpatialRelIntersects = 1 }

	public interface ICursor { }

	public interface ISpatialFilter : IQueryFilter
	{
		string GeometryField { get; set; }
		IGeometry Geometry { get; set; }
		esriSpatialRelEnum SpatialRel { get; set; }
	}

	public class SpatialFilterClass : ISpatialFilter
	{
		public string WhereClause { get; set; }
		public string SubFields { get; set; }
		public string GeometryField { get; set; }
		public IGeometry Geometry { get; set; }
		public esriSpatialRelEnum SpatialRel { get; set; }
	}

	public partial interface ISelectionSet
	{
		void Search(IQueryFilter filter, bool recycling, out ICursor cursor);
	}

	public partial interface IFeatureClass
	{
		string ShapeFieldName { get; }
		UID CLSID { get; }
	}

	public interface IEnumFieldError { }

	public interface IFieldChecker
	{
		IWorkspace ValidateWorkspace { set; }
		void Validate(IFields fields, out IEnumFieldError error, out IFields fixedFields);
	}

	public class FieldCheckerClass : IFieldChecker
	{
		public IWorkspace ValidateWorkspace { private get; set; }

		public void Validate(IFields fields, out IEnumFieldError error, out IFields fixedFields)
		{
			error = null;
			fixedFields = fields;
		}
	}
}
