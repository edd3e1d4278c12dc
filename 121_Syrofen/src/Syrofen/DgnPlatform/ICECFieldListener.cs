/*
 * Wraps native DgnDb element records for points, polygons, polylines and text in managed objects
 * that implement the Support.Cad geometry interfaces. Each data constructor reads its values from
 * the native pointer once, through Module1 accessors, and stores them in fields. The properties
 * then only return stored values or constants, and no native pointer is kept. The iterator classes
 * sit on a native entity iterator held by DgnDbEntityDataIterator. Their GeometryData getter asks
 * Module1 for the record at the current Position, wraps it, and reuses that wrapper while Position
 * is unchanged. BuildFieldCollection registers, for each entity kind, the named attribute fields
 * and the Module1 delegates that read their values; curve and text elements expose their vertices
 * as DgnDbPartsData holding DgnDbPointsData objects.
 */
using System;
using System.Runtime.CompilerServices;

namespace Syrofen.DgnPlatform
{
	internal partial class DgnDbPointsData : Syrofen.Support.Cad.ICADPointsData
	{
		#region ICADPointsData Members

		public virtual int Count
		{
			get
			{
				// Count is the size of m_points, the same list that Points and the indexer read,
				// so the three always agree.
				return this.m_points.Count;
			}
		}

		/// <summary>
		/// Returns the stored bounding rectangle; it is not recomputed from the vertices in
		/// m_points.
		/// </summary>
		public virtual Syrofen.Support.Support.GeometryRectangle Extent
		{
			get
			{
				return this.m_extent;
			}
		}

		/// <summary>
		/// List.ToArray builds a new array on each call, so a caller that changes the returned
		/// array does not alter m_points, and every read allocates.
		/// </summary>
		public virtual Syrofen.Support.Support.GeometryPoint[] Points
		{
			get
			{
				return this.m_points.ToArray();
			}
		}

		/// <summary>
		/// Reads m_points directly, so an index outside 0..Count-1 throws
		/// ArgumentOutOfRangeException, unlike DgnDbPartsData.GetPart, which returns null.
		/// </summary>
		public virtual Syrofen.Support.Support.GeometryPoint this[int index]
		{
			get
			{
				return this.m_points[index];
			}
		}

		/// <summary>
		/// Fixed at Points whatever the vertex count, which tells consumers this object is one
		/// part's vertex list.
		/// </summary>
		public virtual Syrofen.Support.Cad.CADEntityType EntityType
		{
			get
			{
				return Syrofen.Support.Cad.CADEntityType.Points;
			}
		}

		#endregion

		/// <summary>
		/// Vertices of this part in the order they were added; Count, Points and the indexer all go
		/// through it.
		/// </summary>
		private System.Collections.Generic.List<Syrofen.Support.Support.GeometryPoint> m_points;

		/// <summary>
		/// Bounding rectangle handed out by Extent.
		/// </summary>
		private Syrofen.Support.Support.GeometryRectangle m_extent;
	}

	/// <summary>
	/// Holds the parts of a curve or text element as a list of DgnDbPointsData, one entry per part,
	/// indexed from 0.
	/// </summary>
	internal class DgnDbPartsData : Syrofen.Support.Cad.ICADPartsData
	{
		/// <summary>
		/// Builds a one-part record from a start and an end coordinate pair, as the text element
		/// does. It appends to the list created by the field initializer, so Count is 1 afterwards.
		/// </summary>
		internal DgnDbPartsData(double startX, double startY, double endX, double endY)
		{
			this.m_pointsData.Add(new Syrofen.DgnPlatform.DgnDbPointsData(startX, startY, endX, endY));
		}

		/// <summary>
		/// Reads every part of a native parts record: it asks Module1 for the part count, then
		/// fetches and wraps each part by index from 0 to count-1. A count of zero leaves an empty
		/// list, so Count is 0 and GetPart returns null for any index.
		/// </summary>
		internal unsafe DgnDbPartsData(Syrofen.DgnPlatform.PartsData* partsData)
		{
            // Swaps the capacity-1 list from the field initializer for one sized to the part
            // count; the count is asked for again for the loop bound.
            this.m_pointsData = new System.Collections.Generic.List<Syrofen.DgnPlatform.DgnDbPointsData>(Syrofen.DgnPlatform.Module1.getNumPointsDatas(partsData));

			int num = Syrofen.DgnPlatform.Module1.getNumPointsDatas(partsData);

			for (int i = 0; i < num; i = i + 1)
			{
                // The part pointer is used only to build its wrapper in this same iteration and is
                // not stored.
                Syrofen.DgnPlatform.PointsData* pointsData = Syrofen.DgnPlatform.Module1.getPointsDataAtIndex(partsData, i);
				this.m_pointsData.Add(new Syrofen.DgnPlatform.DgnDbPointsData(pointsData));
			}
		}

		#region ICADPartsData Members

		public virtual int Count
		{
			get
			{
				// Counts parts, not vertices; each part's vertex count is its own Count.
				return this.m_pointsData.Count;
			}
		}

		public virtual Syrofen.Support.Cad.ICADPointsData this[int index]
		{
			get
			{
				// Goes through GetPart, so an out-of-range index gives null rather than throwing.
				return this.GetPart(index);
			}
		}

		public virtual Syrofen.Support.Cad.ICADPointsData GetPart(int index)
		{
			// With 2 parts, GetPart(-1) and GetPart(2) fall into this branch and return null,
			// while GetPart(0) and GetPart(1) return the first and second part.
			if (index < 0 || index >= this.m_pointsData.Count)
			{
				return null;
			}

			return this.m_pointsData[index];
		}

		#endregion

		/// <summary>
		/// Capacity 1 suits the single-part constructor; the native-parts constructor replaces this
		/// list.
		/// </summary>
		private System.Collections.Generic.List<Syrofen.DgnPlatform.DgnDbPointsData> m_pointsData = new System.Collections.Generic.List<DgnDbPointsData>(1);
	}

	/// <summary>
	/// Single point element built from a native PointData record. The base class receives the
	/// shared element identity and display values; this class keeps location, Z, thickness,
	/// linetype and text.
	/// </summary>
	public class DgnDbPointData : Syrofen.DgnPlatform.DgnDbBaseData, Syrofen.Support.Cad.ICADPointData
	{
		/// <summary>
		/// Passes eight shared element values to DgnDbBaseData by viewing the same pointer as
		/// ElementData*, then reads the point-only values through the PointData pointer. Everything
		/// is read here, so the object needs no native access after construction.
		/// </summary>
		internal unsafe DgnDbPointData(Syrofen.DgnPlatform.PointData* pointData) :
            base(Syrofen.DgnPlatform.Module1.getECClassId((Syrofen.DgnPlatform.ElementData*)pointData), 
                Syrofen.DgnPlatform.Module1.getECInstanceId((Syrofen.DgnPlatform.ElementData*)pointData),
                Syrofen.DgnPlatform.Module1.getElementId((Syrofen.DgnPlatform.ElementData*)pointData),
                Syrofen.DgnPlatform.Module1.getModelId((Syrofen.DgnPlatform.ElementData*)pointData),
                Syrofen.DgnPlatform.Module1.getModelName((Syrofen.DgnPlatform.ElementData*)pointData),
                Syrofen.DgnPlatform.Module1.getPriority((Syrofen.DgnPlatform.ElementData*)pointData),
                Syrofen.DgnPlatform.Module1.getTransparency((Syrofen.DgnPlatform.ElementData*)pointData),
                Syrofen.DgnPlatform.Module1.getCategoryName((Syrofen.DgnPlatform.ElementData*)pointData))
		{
            // Linetype and text become managed strings at construction time, so their properties
            // only return fields.
            this.m_linetype = new string(Syrofen.DgnPlatform.Module1.getLinetype((Syrofen.DgnPlatform.ElementData*)pointData));
			// Location keeps only X and Y; the Z coordinate is stored on its own in m_z.
			Syrofen.Support.Support.GeometryPoint geometryPoint = new Syrofen.Support.Support.GeometryPoint(Syrofen.DgnPlatform.Module1.getX(pointData), Syrofen.DgnPlatform.Module1.getY(pointData));
			this.m_location = geometryPoint;
            this.m_z = Syrofen.DgnPlatform.Module1.getZ(pointData);
            // Thickness is a shared element value read through the ElementData* view, the same way
            // the polygon, polyline and text classes read it.
            this.m_thickness = Syrofen.DgnPlatform.Module1.getThickness((Syrofen.DgnPlatform.ElementData*)pointData);
            this.m_text = new string(Syrofen.DgnPlatform.Module1.getText(pointData));
		}
	
		#region ICADPointData Members

		public virtual Syrofen.Support.Cad.CADEntityType EntityType
		{
			get
			{
				return Syrofen.Support.Cad.CADEntityType.Point;
			}
		}

		public virtual string Linetype
		{
			get
			{
				return this.m_linetype;
			}
		}

		public virtual bool IsACI7
		{
			get
			{
				return false;
			}
		}

		/// <summary>
		/// Constant 0.0; no native value is read for it.
		/// </summary>
		public virtual double Measure
		{
			get
			{
				return 0.0;
			}
		}

		public virtual double Z
		{
			get
			{
				return this.m_z;
			}
		}

		/// <summary>
		/// Returns m_z, as Z does, so Z and Elevation are always equal for a point.
		/// </summary>
		public virtual double Elevation
		{
			get
			{
				return this.m_z;
			}
		}

		public virtual double Thickness
		{
			get
			{
				return this.m_thickness;
			}
		}

		public virtual Syrofen.Support.Support.GeometryPoint Location
		{
			get
			{
				return this.m_location;
			}
		}

		public virtual string Text
		{
			get
			{
				return this.m_text;
			}
		}

		#endregion

		/// <summary>
		/// X and Y of the point; Z lives in m_z.
		/// </summary>
		private Syrofen.Support.Support.GeometryPoint m_location;

		private string m_linetype;

		private string m_text;

		private double m_z;

		private double m_thickness;
	}

	/// <summary>
	/// Point iterator. The base class holds the native iterator and its Position; this class wraps
	/// the current native record as a DgnDbPointData and lists the point attribute fields.
	/// </summary>
	internal class DgnDbPointDataIterator : Syrofen.DgnPlatform.DgnDbEntityDataIterator
	{
		/// <summary>
		/// Only hands the native iterator to the base, so m_current stays null until GeometryData
		/// is first read.
		/// </summary>
		internal unsafe DgnDbPointDataIterator(Syrofen.DgnPlatform.EntityDataIterator* iterator) :
            base(iterator)
		{
		}

        public override Syrofen.Support.Cad.CADEntityType EntityType
		{
            get { return Syrofen.Support.Cad.CADEntityType.Point; }
		}

        /// <summary>
        /// Rebuilds the wrapper only when Position differs from the last position seen. Otherwise
        /// it returns the cached object. Example: the first read at Position 0 differs from -1 and
        /// builds a wrapper; a second read at 0 returns the same instance; after moving to 1 a new
        /// one is built.
        /// </summary>
        public override unsafe Syrofen.Support.Cad.ICADGeometryData GeometryData
		{
			get
			{
				if (this.m_previousPosition != this.Position)
				{
					// Position is recorded before the native call, so a null result is cached as
					// well, and a repeat read at the same Position does not query again.
					this.m_previousPosition = this.Position;
					Syrofen.DgnPlatform.PointData* pointData;

					IntPtr nativeIterator = this.NativeIterator;
					// The base keeps the native iterator as an IntPtr. Here it is reinterpreted as
					// PointDataIterator*, which requires that this iterator was constructed over
					// point data.
					pointData = Syrofen.DgnPlatform.Module1.getCurrentData((Syrofen.DgnPlatform.PointDataIterator*)nativeIterator.ToPointer());

					// A null native record is passed on as a null GeometryData rather than an
					// empty wrapper.
					if (pointData == null)
					{
						this.m_current = null;
					}
					else
					{
						this.m_current = new Syrofen.DgnPlatform.DgnDbPointData(pointData);
					}
				}

				return this.m_current;
			}
		}

		/// <summary>
		/// Registers 12 point fields in a fixed order: ECClassId, ECInstanceId, Text, Entity,
		/// Handle, Category, Elevation, Color, Thickness, Linetype, Priority and Transparency. Each
		/// DgnDbField pairs a static name and CAD field type with a Module1 getter delegate that
		/// supplies the value.
		/// </summary>
		protected override void BuildFieldCollection(Syrofen.DgnPlatform.DgnDbFieldCollection collection)
		{
			collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.ECClassId, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEcClassId)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.ECInstanceId, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEcInstanceId)));
            // Text is in the point list only; the polygon and polyline lists have no Text field.
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Text, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPointText)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Entity, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEntity)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Handle, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetHandle)));
			// Category is the field name, but its value comes from the Module1.GetLayer delegate.
			collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Category, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetLayer)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Elevation, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPointElevation)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Color, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetColorArgb)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Thickness, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPointThickness)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Linetype, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPointLinetype)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Priority, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPriority)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Transparency, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetTransparency)));
		}

		/// <summary>
		/// Wrapper built for m_previousPosition; null before the first read and whenever the native
		/// record was null.
		/// </summary>
		private Syrofen.DgnPlatform.DgnDbPointData m_current = null;

		/// <summary>
		/// Starting at -1 makes the first read at any non-negative Position build a wrapper.
		/// </summary>
		private int m_previousPosition = -1;
	}

	/// <summary>
	/// Polygon element, reported as entity type Area, built from a native PolygonData record.
	/// Extent, parts, perimeter, elevation, thickness, centroid and area are all read at
	/// construction.
	/// </summary>
	internal class DgnDbPolygonData : Syrofen.DgnPlatform.DgnDbBaseData, Syrofen.Support.Cad.ICADPolygonData
	{
		/// <summary>
		/// Base values come through an ElementData* view of the pointer, as in DgnDbPointData.
		/// Curve values come through a CurveData* view, and polygon-only values such as centroid
		/// and area come through the PolygonData pointer itself.
		/// </summary>
		internal unsafe DgnDbPolygonData(Syrofen.DgnPlatform.PolygonData* polygonData) :
            base(Syrofen.DgnPlatform.Module1.getECClassId((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getECInstanceId((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getElementId((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getModelId((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getModelName((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getPriority((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getTransparency((Syrofen.DgnPlatform.ElementData*)polygonData),
                Syrofen.DgnPlatform.Module1.getCategoryName((Syrofen.DgnPlatform.ElementData*)polygonData))
		{
            // The rectangle is built from 0.0, 0.0 and the native maxX and maxY; for example, maxX
            // 50 and maxY 20 give GeometryRectangle(0, 0, 50, 20). No native minimum is read.
            Syrofen.Support.Support.GeometryRectangle geometryRectangle = new Syrofen.Support.Support.GeometryRectangle(0.0, 0.0, Syrofen.DgnPlatform.Module1.getMaxX((Syrofen.DgnPlatform.CurveData*)polygonData), Syrofen.DgnPlatform.Module1.getMaxY((Syrofen.DgnPlatform.CurveData*)polygonData));
			this.m_rectangle = geometryRectangle;
            // All parts and their vertices are copied into managed DgnDbPartsData now, so Parts
            // needs no native access later.
            this.m_parts = new DgnDbPartsData(Syrofen.DgnPlatform.Module1.getPartsData((Syrofen.DgnPlatform.CurveData*)polygonData));
            this.m_linetype = new string(Syrofen.DgnPlatform.Module1.getLinetype((Syrofen.DgnPlatform.ElementData*)polygonData));
            // Perimeter comes from the getLength curve accessor, which also gives a polyline its
            // Length.
            this.m_perimeter = Syrofen.DgnPlatform.Module1.getLength((Syrofen.DgnPlatform.CurveData*)polygonData);
            this.m_elevation = Syrofen.DgnPlatform.Module1.getElevation((Syrofen.DgnPlatform.CurveData*)polygonData);
            this.m_thickness = Syrofen.DgnPlatform.Module1.getThickness((Syrofen.DgnPlatform.ElementData*)polygonData);
            this.m_centroidX = Syrofen.DgnPlatform.Module1.getCentroidX(polygonData);
            this.m_centroidY = Syrofen.DgnPlatform.Module1.getCentroidY(polygonData);
            this.m_centroidZ = Syrofen.DgnPlatform.Module1.getCentroidZ(polygonData);
            this.m_area = Syrofen.DgnPlatform.Module1.getArea(polygonData);
		}

		#region ICADPolygonData Members

		public virtual Syrofen.Support.Cad.CADEntityType EntityType
		{
			get
			{
				// Area, matching DgnDbPolygonDataIterator.EntityType.
				return Syrofen.Support.Cad.CADEntityType.Area;
			}
		}

		public virtual Syrofen.Support.Support.GeometryRectangle Extent
		{
			get
			{
				return this.m_rectangle;
			}
		}

		public virtual Syrofen.Support.Cad.ICADPartsData Parts
		{
			get
			{
				return this.m_parts;
			}
		}

		public virtual string Linetype
		{
			get
			{
				return this.m_linetype;
			}
		}

		public virtual string Text
		{
			get
			{
				// Polygons carry no text, so an empty string is returned, never null.
				return string.Empty;
			}
		}

		public virtual bool IsACI7
		{
			get
			{
				return false;
			}
		}

		public virtual double Perimeter
		{
			get
			{
				return this.m_perimeter;
			}
		}

		public virtual double Elevation
		{
			get
			{
				return this.m_elevation;
			}
		}

		public virtual double Thickness
		{
			get
			{
				return this.m_thickness;
			}
		}

		public virtual double CentroidX
		{
			get
			{
				return this.m_centroidX;
			}
		}

		public virtual double CentroidY
		{
			get
			{
				return this.m_centroidY;
			}
		}

		public virtual double CentroidZ
		{
			get
			{
				return this.m_centroidZ;
			}
		}

		public virtual double Area
		{
			get
			{
				return this.m_area;
			}
		}

		#endregion

		private Syrofen.Support.Support.GeometryRectangle m_rectangle;

		/// <summary>
		/// Declared as the interface, but the constructor always stores a DgnDbPartsData here.
		/// </summary>
		private Syrofen.Support.Cad.ICADPartsData m_parts;

		private string m_linetype;

		private double m_elevation;

		private double m_thickness;

		private double m_centroidX;

		private double m_centroidY;

		private double m_centroidZ;

		private double m_area;

        /// <summary>
        /// Set from getLength and exposed as Perimeter.
        /// </summary>
        private double m_perimeter;
	}

	/// <summary>
	/// Polygon iterator using the same cached-wrapper scheme as DgnDbPointDataIterator.
	/// </summary>
	internal class DgnDbPolygonDataIterator : Syrofen.DgnPlatform.DgnDbEntityDataIterator
	{
		internal unsafe DgnDbPolygonDataIterator(Syrofen.DgnPlatform.EntityDataIterator* iterator) :
            base(iterator)
		{
		}

        public override Syrofen.Support.Cad.CADEntityType EntityType
		{
            get { return Syrofen.Support.Cad.CADEntityType.Area; }
		}

        /// <summary>
        /// Rebuilds only on a Position change. The native iterator is read as PolygonDataIterator*,
        /// so it must have been created over polygon data.
        /// </summary>
        public override unsafe Syrofen.Support.Cad.ICADGeometryData GeometryData
		{
			get
			{
				if (this.m_previousPosition != this.Position)
				{
					// Recording Position first means a null record is remembered and not fetched
					// again at the same Position.
					this.m_previousPosition = this.Position;
					Syrofen.DgnPlatform.PolygonData* polygonData;

					IntPtr nativeIterator = this.NativeIterator;
					polygonData = Syrofen.DgnPlatform.Module1.getCurrentData((Syrofen.DgnPlatform.PolygonDataIterator*)nativeIterator.ToPointer());

					// A null native record gives a null GeometryData.
					if (polygonData == null)
					{
						this.m_current = null;
					}
					else
					{
						this.m_current = new Syrofen.DgnPlatform.DgnDbPolygonData(polygonData);
					}
				}

				return this.m_current;
			}
		}

		/// <summary>
		/// Registers 16 polygon fields in order. It has the same ids, entity, handle, category,
		/// colour, priority and transparency as the other lists, plus elevation, area, perimeter,
		/// the three centroid coordinates, thickness and linetype read by polygon getters, and no
		/// Text field.
		/// </summary>
		protected override void BuildFieldCollection(Syrofen.DgnPlatform.DgnDbFieldCollection collection)
		{
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.ECClassId, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEcClassId)));
			collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.ECInstanceId, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEcInstanceId)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Entity, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEntity)));
			collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Handle, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetHandle)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Category, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetLayer)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Elevation, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonElevation)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Area, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonArea)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Perimeter, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonPerimeter)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.CentroidX, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonCentroidX)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.CentroidY, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonCentroidY)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.CentroidZ, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonCentroidZ)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Color, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetColorArgb)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Thickness, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonThickness)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Linetype, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolygonLinetype)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Priority, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPriority)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Transparency, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetTransparency)));
		}

		/// <summary>
		/// Cached wrapper for the position in m_previousPosition, or null.
		/// </summary>
		private Syrofen.DgnPlatform.DgnDbPolygonData m_current = null;

		/// <summary>
		/// -1 forces a build on the first read.
		/// </summary>
		private int m_previousPosition = -1;
	}

	/// <summary>
	/// Polyline element built from a native PolylineData record; extent, parts, linetype, length,
	/// elevation and thickness are read at construction.
	/// </summary>
	internal class DgnDbPolylineData : Syrofen.DgnPlatform.DgnDbBaseData, Syrofen.Support.Cad.ICADPolylineData
	{
		/// <summary>
		/// Initialised like DgnDbPolygonData but without centroid and area, reading through
		/// ElementData* and CurveData* views of the one pointer.
		/// </summary>
		internal unsafe DgnDbPolylineData(Syrofen.DgnPlatform.PolylineData* polylineData) :
            base(Syrofen.DgnPlatform.Module1.getECClassId((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getECInstanceId((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getElementId((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getModelId((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getModelName((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getPriority((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getTransparency((Syrofen.DgnPlatform.ElementData*)polylineData),
                Syrofen.DgnPlatform.Module1.getCategoryName((Syrofen.DgnPlatform.ElementData*)polylineData))
		{
            // Same origin-anchored rectangle as polygons, using only the native maxX and maxY.
            Syrofen.Support.Support.GeometryRectangle geometryRectangle = new Syrofen.Support.Support.GeometryRectangle(0.0, 0.0, Syrofen.DgnPlatform.Module1.getMaxX((Syrofen.DgnPlatform.CurveData*)polylineData), Syrofen.DgnPlatform.Module1.getMaxY((Syrofen.DgnPlatform.CurveData*)polylineData));
            this.m_rectangle = geometryRectangle;
            // Every part of the native parts record is wrapped now, in native index order.
            this.m_parts = new DgnDbPartsData(Syrofen.DgnPlatform.Module1.getPartsData((Syrofen.DgnPlatform.CurveData*)polylineData));
            this.m_linetype = new string(Syrofen.DgnPlatform.Module1.getLinetype((Syrofen.DgnPlatform.ElementData*)polylineData));
            this.m_length = Syrofen.DgnPlatform.Module1.getLength((Syrofen.DgnPlatform.CurveData*)polylineData);
            this.m_elevation = Syrofen.DgnPlatform.Module1.getElevation((Syrofen.DgnPlatform.CurveData*)polylineData);
            this.m_thickness = Syrofen.DgnPlatform.Module1.getThickness((Syrofen.DgnPlatform.ElementData*)polylineData);
		}

		#region ICADPolylineData Members

		public virtual Syrofen.Support.Cad.CADEntityType EntityType
		{
			get
			{
				return Syrofen.Support.Cad.CADEntityType.Polyline;
			}
		}

		public virtual Syrofen.Support.Support.GeometryRectangle Extent
		{
			get
			{
				return this.m_rectangle;
			}
		}

		public virtual Syrofen.Support.Cad.ICADPartsData Parts
		{
			get
			{
				return this.m_parts;
			}
		}

		public virtual string Linetype
		{
			get
			{
				return this.m_linetype;
			}
		}

		public virtual string Text
		{
			get
			{
				// Always an empty string for polylines.
				return string.Empty;
			}
		}

		public virtual bool IsACI7
		{
			get
			{
				return false;
			}
		}

		public virtual double Length
		{
			get
			{
				return this.m_length;
			}
		}

		public virtual double Elevation
		{
			get
			{
				return this.m_elevation;
			}
		}

		public virtual double Thickness
		{
			get
			{
				return this.m_thickness;
			}
		}

		#endregion

		private Syrofen.Support.Support.GeometryRectangle m_rectangle;

		private Syrofen.Support.Cad.ICADPartsData m_parts;

		private string m_linetype;

		private double m_length;

		private double m_elevation;

		private double m_thickness;
	}

	/// <summary>
	/// Text element built from a native TextData record. Besides the shared element values it keeps
	/// extent, a single part from start and end coordinates, linetype, text, length, elevation,
	/// thickness and height.
	/// </summary>
	internal class DgnDbTextData : Syrofen.DgnPlatform.DgnDbBaseData, Syrofen.Support.Cad.ICADExtendedTextData
	{
		/// <summary>
		/// Unlike the curve classes, extent, length and elevation come through TextData-specific
		/// accessors. The parts come from start and end coordinates instead of a native parts list.
		/// </summary>
		internal unsafe DgnDbTextData(Syrofen.DgnPlatform.TextData* TextData) :
            base(Syrofen.DgnPlatform.Module1.getECClassId((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getECInstanceId((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getElementId((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getModelId((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getModelName((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getPriority((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getTransparency((Syrofen.DgnPlatform.ElementData*)TextData),
                Syrofen.DgnPlatform.Module1.getCategoryName((Syrofen.DgnPlatform.ElementData*)TextData))
		{
            // Rectangle from 0.0, 0.0 and the text record's maxX and maxY, in the same form as the
            // curve classes.
            Syrofen.Support.Support.GeometryRectangle geometryRectangle = new Syrofen.Support.Support.GeometryRectangle(0.0, 0.0, Syrofen.DgnPlatform.Module1.getMaxX(TextData), Syrofen.DgnPlatform.Module1.getMaxY(TextData));
			this.m_rectangle = geometryRectangle;
            // Uses the coordinate constructor of DgnDbPartsData, so Parts.Count is 1 for every
            // text element.
            this.m_parts = new DgnDbPartsData(Syrofen.DgnPlatform.Module1.getStartX(TextData), Syrofen.DgnPlatform.Module1.getStartY(TextData), Syrofen.DgnPlatform.Module1.getEndX(TextData), Syrofen.DgnPlatform.Module1.getEndY(TextData));
            this.m_linetype = new string(Syrofen.DgnPlatform.Module1.getLinetype((Syrofen.DgnPlatform.ElementData*)TextData));
            this.m_text = new string(Syrofen.DgnPlatform.Module1.getText(TextData));
            this.m_length = Syrofen.DgnPlatform.Module1.getLength(TextData);
            this.m_elevation = Syrofen.DgnPlatform.Module1.getElevation(TextData);
            this.m_thickness = Syrofen.DgnPlatform.Module1.getThickness((Syrofen.DgnPlatform.ElementData*)TextData);
            // Height reuses getMaxY, so it equals the Y maximum given to the extent; for example,
            // maxY 2.5 gives TextHeight 2.5 and a rectangle of (0, 0, maxX, 2.5).
            this.m_textheight = Syrofen.DgnPlatform.Module1.getMaxY(TextData);
		}

		#region ICADExtendedTextData Members

		public virtual Syrofen.Support.Cad.CADEntityType EntityType
		{
			get
			{
				return Syrofen.Support.Cad.CADEntityType.Text;
			}
		}

		public virtual Syrofen.Support.Support.GeometryRectangle Extent
		{
			get
			{
				return this.m_rectangle;
			}
		}

		public virtual Syrofen.Support.Cad.ICADPartsData Parts
		{
			get
			{
				return this.m_parts;
			}
		}

		public virtual string Linetype
		{
			get
			{
				return this.m_linetype;
			}
		}

		public virtual string Style
		{
			get
			{
				return this.m_text;
			}
		}

		public virtual string Text
		{
			get
			{
				return this.m_text;
			}
		}

		public virtual bool IsACI7
		{
			get
			{
				return false;
			}
		}

		public virtual double Length
		{
			get
			{
				return this.m_length;
			}
		}

		public virtual double Elevation
		{
			get
			{
				return this.m_elevation;
			}
		}

		public virtual double Thickness
		{
			get
			{
				return this.m_thickness;
			}
		}

		public virtual double Linewidth
		{
			get
			{
				return this.m_linewidth;
			}
		}

		public virtual double TextHeight
		{
			get
			{
				return this.m_textheight;
			}
		}

		public virtual double Rotation
		{
			get
			{
				return this.m_rotation;
			}
		}

		public virtual bool IsMirroredInX
		{
			get
			{
				return this.m_mirroredinx;
			}
		}

		public virtual bool IsMirroredInY
		{
			get
			{
				return this.m_mirrorediny;
			}
		}

		#endregion

		private Syrofen.Support.Support.GeometryRectangle m_rectangle;

		private Syrofen.Support.Cad.ICADPartsData m_parts;

		private string m_text;

		private string m_linetype;

		private string m_style;

		private double m_length;

		private double m_elevation;

		private double m_thickness;

		private double m_linewidth;

		private double m_textheight;

		private double m_rotation;

		private bool m_mirroredinx;

		private bool m_mirrorediny;
	}

	/// <summary>
	/// Text iterator using the same cached-wrapper scheme, reading the native iterator as
	/// TextDataIterator*.
	/// </summary>
	internal class DgnDbTextDataIterator : Syrofen.DgnPlatform.DgnDbEntityDataIterator
	{
		internal unsafe DgnDbTextDataIterator(Syrofen.DgnPlatform.EntityDataIterator* iterator) :
            base(iterator)
		{
		}

        public override Syrofen.Support.Cad.CADEntityType EntityType
		{
            get { return Syrofen.Support.Cad.CADEntityType.Text; }
		}

        /// <summary>
        /// A new DgnDbTextData is built only when Position changes; repeated reads at one Position
        /// share one instance.
        /// </summary>
        public override unsafe Syrofen.Support.Cad.ICADGeometryData GeometryData
		{
			get
			{
				if (this.m_previousPosition != this.Position)
				{
					// Set before the native call, so a null text record is cached too.
					this.m_previousPosition = this.Position;
					Syrofen.DgnPlatform.TextData* textData;

					IntPtr nativeIterator = this.NativeIterator;
					textData = Syrofen.DgnPlatform.Module1.getCurrentData((Syrofen.DgnPlatform.TextDataIterator*)nativeIterator.ToPointer());

					if (textData == null)
					{
						this.m_current = null;
					}
					else
					{
						this.m_current = new Syrofen.DgnPlatform.DgnDbTextData(textData);
					}
				}

				return this.m_current;
			}
		}

		/// <summary>
		/// Adds nothing, so the field collection of a text iterator is empty.
		/// </summary>
		protected override void BuildFieldCollection(Syrofen.DgnPlatform.DgnDbFieldCollection collection)
		{
		}

		private Syrofen.DgnPlatform.DgnDbTextData m_current = null;

		private int m_previousPosition = -1;
	}

	/// <summary>
	/// Polyline iterator using the same cached-wrapper scheme, reading the native iterator as
	/// PolylineDataIterator*.
	/// </summary>
	internal class DgnDbPolylineDataIterator : Syrofen.DgnPlatform.DgnDbEntityDataIterator
	{
		internal unsafe DgnDbPolylineDataIterator(Syrofen.DgnPlatform.EntityDataIterator* iterator) :
            base(iterator)
		{
		}

        public override Syrofen.Support.Cad.CADEntityType EntityType
		{
            get { return Syrofen.Support.Cad.CADEntityType.Polyline; }
		}

        /// <summary>
        /// A new DgnDbPolylineData is built only when Position differs from m_previousPosition;
        /// otherwise the cached wrapper, possibly null, is returned.
        /// </summary>
        public override unsafe Syrofen.Support.Cad.ICADGeometryData GeometryData
		{
			get
			{
				if (this.m_previousPosition != this.Position)
				{
					this.m_previousPosition = this.Position;
					Syrofen.DgnPlatform.PolylineData* polylineData;

					IntPtr nativeIterator = this.NativeIterator;
					polylineData = Syrofen.DgnPlatform.Module1.getCurrentData((Syrofen.DgnPlatform.PolylineDataIterator*)nativeIterator.ToPointer());

					// A null native record is cached and returned as null.
					if (polylineData == null)
					{
						this.m_current = null;
					}
					else
					{
						this.m_current = new Syrofen.DgnPlatform.DgnDbPolylineData(polylineData);
					}
				}

				return this.m_current;
			}
		}

		/// <summary>
		/// Registers 12 polyline fields in order: the shared ids, entity, handle and category, then
		/// elevation and length, then colour, thickness, linetype, priority and transparency, with
		/// elevation, length, thickness and linetype read by polyline getters.
		/// </summary>
		protected override void BuildFieldCollection(Syrofen.DgnPlatform.DgnDbFieldCollection collection)
		{
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.ECClassId, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEcClassId)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.ECInstanceId, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEcInstanceId)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Entity, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetEntity)));
			collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Handle, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetHandle)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Category, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetLayer)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Elevation, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolylineElevation)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Length, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolylineLength)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Color, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetColorArgb)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Thickness, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolylineThickness)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Linetype, Syrofen.Support.Cad.CADFieldType.String, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPolylineLinetype)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Priority, Syrofen.Support.Cad.CADFieldType.Long, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetPriority)));
            collection.Add(new Syrofen.DgnPlatform.DgnDbField(this, Syrofen.DgnPlatform.DgnDbStaticFieldName.Transparency, Syrofen.Support.Cad.CADFieldType.Double, new Syrofen.DgnPlatform.DgnDbField.GetValueDelegate(Syrofen.DgnPlatform.Module1.GetTransparency)));
		}

		private Syrofen.DgnPlatform.DgnDbPolylineData m_current = null;

		/// <summary>
		/// -1 makes the first GeometryData read build a wrapper.
		/// </summary>
		private int m_previousPosition = -1;
	}
}
