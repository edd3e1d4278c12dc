/*
 * Presents domain elements, drawn from one or more element managers and optionally narrowed to a
 * selection set, as a spatial data layer whose only attribute is the integer "ElementID". The
 * element IDs and an ID-to-type map are built lazily on first use by BeginFilter, MoveNext,
 * FeatureCount, InitializeDataLater or InitializeIDs. MoveNext and GetInt32Value read from the
 * single nearest hit while m_isNearestMode is set, from the collected IDs while
 * m_isDomainManagerDataMode holds, and otherwise from the base shapefile reader. BeginFilter
 * chooses among these by relation and shape type, and Dispose frees the native search structures
 * and deletes the layer's shapefile files.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Runtime.CompilerServices;
using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Calculations.Data.Shapefile;


namespace Syrofen.LoadBuilder.Calculations.Data.Domain
{
	public partial class DomainShpDataLayer : HShpDataLayer
	{
		/// <summary>
		/// Element IDs the layer iterates over. It stays null until one of the lazy initializers
		/// runs, and every call site checks for null first, so once built it is not rebuilt here.
		/// </summary>
		protected HmIDCollection m_elementIDs;
		/// <summary>
		///     A list of the managers to be included in this layer.  Typically this would be only one, but often it is used to
		///     combine managers.  For example, the flow layer would have the pipes, conduits, orifices, and weirs managers as its
		///     managers.
		/// </summary>
		protected IList<IDomainElementManager> m_listDomainElementManager;
		/// <summary>
		///     The dataset the layer is from
		/// </summary>
		protected IDomainDataSet m_dataSet;
		/// <summary>
		/// Undefined means the shape has not been read yet; ShapeType fills it from the first
		/// manager on first access and caches it.
		/// </summary>
		protected DomainElementShapeType m_shapeType = DomainElementShapeType.Undefined;
		/// <summary>
		///     SelectionSetID that this layer represents (if any).  If 0, all elements of the layer are used.
		/// </summary>
		private int m_selectionSetID;

		/// <summary>
		///     The dictionary used to map ElementIDs to their domain element type IDs. 
		/// </summary>
		private IDictionary<int, int> m_dicElementIDToElementTypeIDMap;

		/// <summary>
		/// The dictionary used to map a given Layer's (ElementType's) ID to the Geometry field for the 
		/// host ElementManager. 
		/// </summary>
		private IDictionary<int, IField> m_dicElementTypeIDToGeometryFieldMap;
		private string m_shpFileName;

		/// <summary>
		///     Track the position.
		/// </summary>
		private int m_pos = -1;

		/// <summary>
		/// Set by the nearest branches of BeginFilter and cleared by EndFilter. While it is set,
		/// MoveNext returns at most one row and GetInt32Value returns m_nearestHmID.
		/// </summary>
		private bool m_isNearestMode;
		private bool m_nearestNodeVisited;
		/// <summary>
		/// ID found by the nearest search. Zero means nothing was found, so MoveNext yields no row.
		/// </summary>
		private int m_nearestHmID;

		/// <summary>
		/// Native search structures for nearest queries. Dispose releases them and resets each to
		/// null.
		/// </summary>
		private unsafe void* m_PointSearcher;
		private unsafe int* m_nativeElementIds;
		/// <summary>
		/// Native point arrays; Dispose frees each entry one by one.
		/// </summary>
		private IntPtr[] m_nativePolylineBuffer;

		private unsafe void* m_PolylineSearcher;
		private unsafe void* m_RangeTree;
		private double m_maxDistance;

		/// <summary>
		/// Starts true, so a fresh layer iterates its collected IDs directly. The nearest and
		/// point-in-polygon branches of BeginFilter set it to false, which sends FeatureCount,
		/// MoveNext and GetInt32Value to the nearest result or the base reader.
		/// </summary>
		private bool m_isDomainManagerDataMode = true;

		public DomainShpDataLayer()
		{
			unsafe
			{
				m_PointSearcher = null;
				m_nativeElementIds = null;
				m_PolylineSearcher = null;
				m_RangeTree = null;
			}
		}

		/// <summary>
		///     Open a selection set
		/// </summary>
		/// <param name="listDomainElementTypeIDs">A list of DomainElementTypeIDs to open.</param>
		/// <param name="selectionSetID">The ID of the selection set to be used when returning the data layer</param>
		public void Open(IDomainDataSet dataSet, IList<int> listDomainElementTypeIDs, int selectionSetID)
		{
			// Replaces any earlier managers with one manager per type ID, in list order, so the
			// element IDs later come out grouped by manager in that order.
			m_dataSet = dataSet;
			m_selectionSetID = selectionSetID;
			m_listDomainElementManager = new List<IDomainElementManager>();
			for (var x = 0; x < listDomainElementTypeIDs.Count; x++)
			{
				m_listDomainElementManager.Add(dataSet.DomainElementManager(listDomainElementTypeIDs[x]));
			}
		}

		/// <summary>
		///     Open an element manager.
		/// </summary>
		/// <param name="domainElementTypeName">The name of the domain element type</param>
		public void Open(IDomainDataSet dataSet, string domainElementTypeName, int selectionSetID)
		{
			// Same as the other Open, but for a single element type found by its name.
			m_dataSet = dataSet;
			m_selectionSetID = selectionSetID;
			m_listDomainElementManager = new List<IDomainElementManager>();
			m_listDomainElementManager.Add(dataSet.DomainElementManager(domainElementTypeName));
		}

		
		/// <summary>
		/// Files on disk are deleted only when disposing is true. The native structures are
		/// released on both paths because they are unmanaged memory.
		/// </summary>
		protected override unsafe void Dispose(bool disposing)
		{
			if (disposing)
			{
				var shapefileName = base.Name;
				if (shapefileName != null && File.Exists(shapefileName))
				{
					var filenamewithoutextension = Path.GetFileNameWithoutExtension(shapefileName);
					var filesToDelete = filenamewithoutextension + ".*";
					// Example: with a base name of "C:\tmp\layer.shp", every "layer.*" file in
					// C:\tmp is deleted, which covers the .shp, .shx and .dbf and any other file
					// with that stem. A failed delete is only logged and the loop goes on.
					var files = Directory.GetFiles(Path.GetDirectoryName(shapefileName), filesToDelete);
					for (var i = 0; i < files.Length; i++)
					{
						try
						{
							File.Delete(files[i]);
						}
						catch (Exception)
						{
							System.Diagnostics.Debug.WriteLine("Couldn't delete temp shapefile");
						}
					}
				}
			}

			NativeHmNet.closePointSearcher(m_PointSearcher);
			m_PointSearcher = null;

			NativeHmNet.deleteRangeTreeAndPolylineSearcher(m_RangeTree, m_PolylineSearcher);
			m_PolylineSearcher = null;
			m_RangeTree = null;

			if (m_nativeElementIds != null)
			{
				NativeHmNet.delete_vector_Int32_64_(m_nativeElementIds);
				m_nativeElementIds = null;
			}

			if (m_nativePolylineBuffer != null)
			{
				for (var i = 0; i < m_nativePolylineBuffer.Length; i++)
				{
					NativeHmNet.NativeDeletedPointArray(m_nativePolylineBuffer[i].ToPointer());
				}
				m_nativePolylineBuffer = null;
			}

			base.Dispose(disposing);
		}


		#region IDataLayer Members

		public override void Dispose()
		{
			Dispose(true);
		}


		/// <summary>
		/// Loads the element IDs first, and rewinds m_pos to -1 so that the first MoveNext lands on
		/// index 0.
		/// </summary>
		public override void BeginFilter(SpatialFilterContext context, bool forwardOnly)
		{
			if (m_elementIDs == null)
			{
				if (m_selectionSetID != 0)
				{
					InitilizeElementIDsFromSelectionSet();
				}
				else
				{
					InitilizeElementIDsFromDomainElementManager();
				}
			}

			m_pos = -1;

			// Nearest search from a point layer to a point or polygon layer: a native point
			// searcher finds the single point closest to the referenced layer's centroid.
			if ((context.RelationType == SpatialFilterRelationType.Nearest)
				&& (this.ShapeType == DomainElementShapeType.Point)
				&& ((context.ReferencedLayer.ShapeType == DomainElementShapeType.Point)
					|| (context.ReferencedLayer.ShapeType == DomainElementShapeType.Polygon)))
			{
				InitializePointSearcher();

				GeometryPoint centroid = context.ReferencedLayer.GetCentroid();
				SearchNearestPoint(centroid);

				m_isNearestMode = true;
				m_nearestNodeVisited = false;
				m_isDomainManagerDataMode = false;
			}
			else if ((context.RelationType == SpatialFilterRelationType.Nearest)
				&& (this.ShapeType == DomainElementShapeType.Polyline)
				&& ((context.ReferencedLayer.ShapeType == DomainElementShapeType.Point)
					|| (context.ReferencedLayer.ShapeType == DomainElementShapeType.Polygon)))
			{
				// Nearest polyline to a point or polygon uses the range tree, again searched from
				// the referenced layer's centroid. The boolean argument differs from the one in
				// the polyline-to-polyline branch.
				InitializePolylineRangeTree(true, context);

				GeometryPoint centroid = context.ReferencedLayer.GetCentroid();
				SearchNearestPolyline(centroid);

				m_isNearestMode = true;
				m_nearestNodeVisited = false;
				m_isDomainManagerDataMode = false;
			}
			else if ((context.RelationType == SpatialFilterRelationType.Nearest)
				&& (this.ShapeType == DomainElementShapeType.Polyline)
				&& (context.ReferencedLayer.ShapeType == DomainElementShapeType.Polyline))
			{
				// Find nearest line feature in the layer

				InitializePolylineRangeTree(false, context);

				// If the referenced geometry is a list of parts, only the first part's vertices
				// are searched; otherwise the geometry itself is cast to a point array.
				var geometry = context.ReferencedLayer.GetGeometryShape();

				GeometryPoint[] centroids;
				IList geometryList = geometry as IList;
				if (geometryList != null)
				{
					centroids = (GeometryPoint[])geometryList[0];
				}
				else
				{
					centroids = (GeometryPoint[])geometry;
				}
				SearchNearestPolyline(centroids);

				m_isNearestMode = true;
				m_nearestNodeVisited = false;
				m_isDomainManagerDataMode = false;
			}
			else if (context.RelationType == SpatialFilterRelationType.Intersects
				&& this.ShapeType == DomainElementShapeType.Point
				&& context.ReferencedLayer.ShapeType == DomainElementShapeType.Polygon
				&& context.ListRangeTreePointValueField != null)
			{
				// Point-in-polygon with range-tree value fields is left to the base reader, and no
				// shared shapefile is built for it.
				m_isDomainManagerDataMode = false;
				base.BeginFilter(context, forwardOnly);
			}
			else
			{
				// Domain shapefile layer delegates to Native Shapefile layer, don't find intersection here

				// Create the shared shapefile;
				CreateShapefile();

				// Every other relation first builds the shared shapefile, then runs the base
				// filter over it.
				base.BeginFilter(context, forwardOnly);
			}
		}


		/// <summary>
		/// Only nearest mode is cleared; m_isDomainManagerDataMode keeps the value BeginFilter gave
		/// it.
		/// </summary>
		public override void EndFilter()
		{
			base.EndFilter();
			m_isNearestMode = false;
		}

		public override void Reset()
		{
			m_pos = -1;
			base.Reset();
		}


		/// <summary>
		/// Every field is reported as an integer, to match the single ElementID field.
		/// </summary>
		public override FieldDataType GetFieldDataType(string fieldName)
		{
			return FieldDataType.Integer;
		}

		/// <summary>
		/// Loads the IDs on demand, so iteration also works when BeginFilter was never called.
		/// </summary>
		public override bool MoveNext()
		{
			if (m_elementIDs == null)
			{
				if (m_selectionSetID != 0)
				{
					InitilizeElementIDsFromSelectionSet();
				}
				else
				{
					InitilizeElementIDsFromDomainElementManager();
				}
			}

			if (m_isNearestMode)
			{
				// In nearest mode the first call returns true only if a hit was found, and every
				// later call returns false.
				if (m_nearestNodeVisited == false)
				{
					m_nearestNodeVisited = true;
					return m_nearestHmID != 0 ? true : false;
				}

				return false;
			}
			else if (m_isDomainManagerDataMode)
			{
				// Example: with three collected IDs, the calls return true at positions 0, 1 and
				// 2, and false once m_pos reaches 3.
				m_pos++;
				return m_pos < FeatureCount;
			}

			return base.MoveNext();
		}


		public override string[] GetFieldNames()
		{
			var names = new string[1];
			names[0] = "ElementID";
			return names;
		}

		/// <summary>
		/// Exact, case-sensitive match, so "elementid" is not found.
		/// </summary>
		public override bool FieldExists(string fieldName)
		{
			return fieldName.Equals("ElementID");
		}


		/// <summary>
		/// In nearest and direct modes, fieldName is ignored and the current ID is returned. In
		/// direct mode MoveNext must have advanced m_pos first, because -1 is not a valid index.
		/// </summary>
		public override int GetInt32Value(string fieldName)
		{
			if (m_isNearestMode)
			{
				return m_nearestHmID;
			}

			else if (m_isDomainManagerDataMode)
			{
				return m_elementIDs[m_pos];
			}

			return base.GetInt32Value(fieldName);
		}

		/// <summary>
		/// When the base reader is not valid, the value comes from the element's own manager: the
		/// element's type ID is looked up in the map filled while the IDs were loaded, and that
		/// type's modeling field supplies the value.
		/// </summary>
		public override object GetObjectValue(string fieldName)
		{
			if (IsShapefileReaderValid())
			{
				return base.GetObjectValue(fieldName);
			}

			var elementID = m_elementIDs[m_pos];

			if (m_dicElementIDToElementTypeIDMap == null)
			{
				m_dicElementIDToElementTypeIDMap = new Dictionary<int, int>();
			}

			var elementTypeID = m_dicElementIDToElementTypeIDMap[elementID];

			var field = (m_dataSet.DomainElementManager(elementTypeID))
				.ModelingElementField(fieldName);

			return field.GetValue(elementID);
		}

		/// <summary>
		/// Call this to load data from the project
		/// </summary>
		public override void InitializeDataLater(string layerIDFieldName)
		{
			if (m_elementIDs == null)
			{
				if (m_selectionSetID != 0)
				{
					InitilizeElementIDsFromSelectionSet();
				}
				else
				{
					InitilizeElementIDsFromDomainElementManager();
				}
			}
		}
		#endregion


		#region Properties

		public override DomainElementShapeType ShapeType
		{
			get
			{
				if (m_shapeType == DomainElementShapeType.Undefined)
				{
					// Only the first manager decides the shape, so combined managers are treated
					// as sharing it.
					m_shapeType = m_listDomainElementManager[0].DomainElementType().DomainElementShapeType();
				}
				return m_shapeType;
			}
		}

		public override int FeatureCount
		{
			get
			{
				// In direct mode the count is the number of collected IDs, loaded on demand;
				// otherwise the base reader's count is returned.
				if (m_isDomainManagerDataMode)
				{
					if (m_elementIDs == null)
					{
						if (m_selectionSetID != 0)
						{
							InitilizeElementIDsFromSelectionSet();
						}
						else
						{
							InitilizeElementIDsFromDomainElementManager();
						}
					}
					return m_elementIDs.Count;
				}
				else
					return base.FeatureCount;
			}
		}

		public override string Name
		{
			get
			{
				// Example: a type named "X" with a selection set labelled "Y" gives "X\Y". With no
				// selection set, the second part is the localized all-elements text.
				var layerName = new string[2];
				layerName[0] = m_listDomainElementManager[0].DomainElementType().Name;
				if (m_selectionSetID != 0)
				{
					layerName[1] = m_dataSet.SelectionSetManager.Element(m_selectionSetID).Label;
				}
				else
				{
					layerName[1] = TextManager.Current["hlcdd.info.AllElements"];
				}
				return string.Format(CultureInfo.InvariantCulture, "{0}\\{1}", layerName);
			}
		}
		#endregion

		#region Protected methods and fields //////////////////////////////////

		/// <summary>
		/// Call this to load data from the project
		/// </summary>
		protected void InitializeIDs()
		{
			if (m_elementIDs == null)
			{
				if (m_selectionSetID != 0)
				{
					InitilizeElementIDsFromSelectionSet();
				}
				else
				{
					InitilizeElementIDsFromDomainElementManager();
				}
			}
		}

		protected IDictionary<int, int> ElementIDToElementTypeIDMap
		{
			get
			{
				// Created empty on first access, so callers never receive null.
				if (m_dicElementIDToElementTypeIDMap == null)
				{
					m_dicElementIDToElementTypeIDMap = new Dictionary<int, int>();
				}
				return m_dicElementIDToElementTypeIDMap;
			}
		}

		protected IDictionary<int, IField> ElementTypeIDToGeometryFieldMap
		{
			get
			{
				if (m_dicElementTypeIDToGeometryFieldMap == null)
				{
					m_dicElementTypeIDToGeometryFieldMap = new Dictionary<int, IField>();
				}
				return m_dicElementTypeIDToGeometryFieldMap;
			}
		}
		#endregion

		#region Private methods ///////////////////////////////////////////////
		/// <summary>
		/// Populate the ElementIDs with all elements in this layer
		/// </summary>
		private void InitilizeElementIDsFromDomainElementManager()
		{
			// Must run only once. The map's Add throws ArgumentException if an ID appears twice,
			// for example when two managers return the same element.
			System.Diagnostics.Debug.Assert(m_elementIDs == null);
			m_elementIDs = new HmIDCollection();
			for (var typeIndex = 0; typeIndex < m_listDomainElementManager.Count; typeIndex++)
			{
				var IDs = m_listDomainElementManager[typeIndex].ElementIDs();
				for (var index = 0; index < IDs.Count; index++)
				{
					var ID = IDs[index];
					// The type ID comes from the dataset for each element rather than from the
					// manager, so an element of a subtype is recorded under its own type.
					var domainElementTypeID = m_dataSet.DomainElementTypeID(ID);
					m_elementIDs.Add(ID);
					if (m_dicElementIDToElementTypeIDMap == null)
					{
						m_dicElementIDToElementTypeIDMap = new Dictionary<int, int>();
					}
					m_dicElementIDToElementTypeIDMap.Add(ID, domainElementTypeID);
				}
			}
		}


		private void InitilizeElementIDsFromSelectionSet()
		{
			// The selection set's stored collection sits in m_elementIDs only briefly. It is read
			// but not changed, and a filtered copy replaces it at the end.
			var selectionSetIDs = (HmIDCollection)
				(m_dataSet.SelectionSetManager.SelectionSetField("SelectionSetElementIDs"))
					.GetValue(m_selectionSetID);

			m_elementIDs = selectionSetIDs;

			var domainElementTypeIDsFromSelectionSet = new HmIDCollection(selectionSetIDs.Count);

			// The allowed types are each manager's type plus all of its subtypes, so elements of
			// derived types also pass.
			var selectedDomainElementTypeIDs = new HmIDCollection();
			for (var i = 0; i < m_listDomainElementManager.Count; i++)
			{
				var domainElementTypeID = m_listDomainElementManager[i].DomainElementType().Id;
				var subClasses = m_dataSet.DomainDataSetType().DomainElementType(domainElementTypeID).SubElementTypes();
				selectedDomainElementTypeIDs.AddRange(subClasses);
				selectedDomainElementTypeIDs.Add(domainElementTypeID);
			}

			// Example: selection IDs 5, 8 and 9, where only 8 has a type outside the allowed set,
			// give 5 and 9 in their original order, and only those two enter the type map.
			for (var index = 0; index < m_elementIDs.Count; index++)
			{
				var domainElementTypeID = m_dataSet.DomainElementTypeID(m_elementIDs[index]);
				if (selectedDomainElementTypeIDs.Contains(domainElementTypeID))
				{
					domainElementTypeIDsFromSelectionSet.Add(m_elementIDs[index]);
					if (m_dicElementIDToElementTypeIDMap == null)
					{
						m_dicElementIDToElementTypeIDMap = new Dictionary<int, int>();
					}
					m_dicElementIDToElementTypeIDMap.Add(m_elementIDs[index], domainElementTypeID);
				}
			}
			m_elementIDs = domainElementTypeIDsFromSelectionSet;
		}

		/// <summary>
		/// True only for finite values; NaN and both infinities are rejected.
		/// </summary>
		private static bool IsValidNumber(double number)
		{
			return !Double.IsNaN(number) && !Double.IsNaN(number) && !Double.IsInfinity(number);
		}
		#endregion

	}
}
