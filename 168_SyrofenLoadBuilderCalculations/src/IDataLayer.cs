using System;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Calculations
{
	/// <summary>
	///  A layer of features (a shapefile, or model elements seen as one) that the engines walk
	///  record by record, optionally narrowed by a spatial filter against another layer's current
	///  feature.
	/// </summary>
	public interface IDataLayer : IDisposable
	{
		string Name { get; }
		DomainElementShapeType ShapeType { get; }
		/// <summary>
		/// The records there are, or while a filter is on, the records that meet it.
		/// </summary>
		int FeatureCount { get; }
		string SpatialReferenceName { get; }

		IDataSet GetDataSet();
		string[] GetFieldNames();
		bool FieldExists(string fieldName);
		FieldDataType GetFieldDataType(string fieldName);
		object[] GetUniqueValues(string fieldName);
		/// <summary>
		/// Names the ID field the engine will read, so that the layer can load it before the run.
		/// </summary>
		void InitializeDataLater(string layerIDFieldName);

		bool MoveNext();
		void Reset();
		void BeginFilter(SpatialFilterContext context, bool forwardOnly);
		void EndFilter();

		object GetObjectValue(string fieldName);
		int GetInt32Value(string fieldName);
		double GetDoubleValue(string fieldName);

		GeometryPoint GetCentroid();
		/// <summary>
		/// A point, a list of point arrays (polyline parts or polygon rings), or a point array.
		/// </summary>
		object GetGeometryShape();
		/// <summary>
		/// The current feature as native geometry, freed by the caller through the data tools.
		/// </summary>
		IntPtr GetGeometryShapeNative();
		double GetFeatureLength();
		/// <summary>
		/// The area that the current polygon shares with the other layer's current polygon.
		/// </summary>
		double GetIntersectionAreaWith(IDataLayer dataLayer);
	}

	/// <summary>
	/// Tells whether the layer's current record takes part in a run.
	/// </summary>
	public delegate bool DataLayerDelegate(IDataLayer dataLayer);
}
