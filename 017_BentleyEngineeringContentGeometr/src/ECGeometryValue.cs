using System;
using System.Collections.Generic;
using System.Text;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Ogc.Geometry;
using Bentley.Ogc.SpatialReferenceSystems;
using Bentley.Collections;

namespace Bentley.EngineeringContent.Geometry
{
	#region ECGeometryValue and related classes

	/// <summary>
	/// ECGeometryValue is the base class for all geometry value types.
	/// </summary>
	/// <remarks>
	/// This class implements the IECStructValue to enable the expected
	/// custom property definition style.
	/// </remarks>
	[Serializable]
	[SerializeExtendedData]
	public abstract class ECGeometryValue : ECPropertyValue, IOgcGeometry, ICloneable, IExtendable
	{
		/// <summary>
		/// Copied by Assign from any source geometry, even one that is not an ECGeometryValue.
		/// </summary>
		private IOgcSpatialReference m_spatialReference;
		/// <summary>
		/// Cleared by both constructors and set only by SetToNull. Assign also copies it from one
		/// ECGeometryValue to another.
		/// </summary>
		private bool m_isNull;

		#region ICloneable members

		/// <summary>
		/// Make a clone of this object.
		/// </summary>
		/// <returns>An clone of the object.</returns>
		public abstract object Clone();

		#endregion

		/// <summary>
		/// Internal hooks for re-parenting a value after construction, for example once it has been
		/// placed in a container.
		/// </summary>
		internal void SetContainer(IECValueContainer container)
		{
			m_container = container;
		}

		internal void SetProperty(IECProperty property)
		{
			m_property = property;
		}

		internal ECGeometryValue() 
			: this(null, null, -1)
		{
			m_isNull = false;
		}

		internal ECGeometryValue(IECProperty property, IECValueContainer container, int arrayIndex)
			: base(property, container, arrayIndex)
		{
			m_isNull = false;
		}

		/// <summary>
		/// This property indicates whether the value contained in the derived classes is considered 'null'.
		/// </summary>
		/// <remarks>
		/// This allows a higher level construct to have a null geometry or sub-geometry. 
		///<para>
		/// This property is not ECDb-specific and will work as expected regardless of where the geometry came from.
		/// </para>
		/// </remarks>
		public override bool IsNull
		{
			get
			{
				return m_isNull;
			}
		}

		///<summary>Sets this geometry value to NULL. </summary>
		public override void SetToNull()
		{
			// Only the flag changes. The geometry held by derived classes stays in place and can
			// still be read.
			m_isNull = true;
		}

		#region IOpcGeometry implementation

		/// <summary>
		/// Gets or sets the spatial reference system of this geometry.
		/// </summary>
		public IOgcSpatialReference SpatialReference
		{
			get
			{
				return m_spatialReference;
			}
			set
			{
				m_spatialReference = value;
			}
		}

		///<summary>
		/// Gets the lower-left corner of this geometry's 2D bounding box.
		///</summary>
		/// <remarks>
		/// The bounding box is based on the outermost boundary of this geometry.
		/// For example, if this is a polygon, the outermost boundary is the
		/// outer ring of the polygon.
		/// <para>
		/// For raster geometries, this value is different than the LowerLeft of
		/// the PCS area because it is further offset so that the coordinates
		/// refer to a pixel and not the intersection of pixels.
		/// </para>
		/// </remarks>
		public virtual IOgcPoint LowerLeft
		{
			get
			{
				// Derived geometry types must override this. The base class has no bounding box to
				// report.
				throw new NotImplementedException();
			}
		}

		/// <summary>
		/// Gets the upper right corner of this geometry's 2D bounding box.
		/// </summary>
		/// <remarks>
		/// For more information, see <see cref="LowerLeft"/>
		/// </remarks>
		public virtual IOgcPoint UpperRight 
		{ 
			get
			{
				throw new NotImplementedException();
			}
		}
		#endregion

		#region assignment of geometry values

		/// <summary>
		/// Assigns a geometry to a specific value.
		/// </summary>
		/// <param name="target">The geometry to be overwritten.</param>
		/// <param name="source">The geometry to be copied.</param>
		/// <remarks>
		/// There are many different valid scenarios for assigning geometries.
		/// For example, a point can be assigned to a curve (results in a single-length
		/// curve), or a polyline to a point (results in last point in the polyline).
		/// For detailed behavior, refer to the documentation of each of the types
		/// involved.
		/// </remarks>
		public static void Assign(IOgcGeometry target, IOgcGeometry source)
		{
			// Assigning a geometry to itself returns at once, so the clears inside the AssignTo
			// helpers can never empty the source they are copying from.
			if (target == source)
				return;

			// Throws when no conversion path exists. Helpers may already have changed the target
			// before returning false, for example the spatial reference or a cleared collection.
			if (!AssignToGeometry(source, target))
			{
				throw new NotSupportedException(StringResourceManager.GetString("GeometryAssignmentUnsupported"));
			}

			// It is useful to transfer important properties not reflected in the geometric
			// type.
			ECGeometryValue sourceNew = source as ECGeometryValue;
			if (null != sourceNew)
			{
				ECGeometryValue targetNew = target as ECGeometryValue;
				if (null != targetNew)
				{
					// Nullness and extended data move only when both sides are ECGeometryValue.
					// The extended data is shared by reference, not copied, so later edits through
					// either value show up in both.
					targetNew.m_isNull = sourceNew.m_isNull;
					targetNew.m_extendedData = sourceNew.m_extendedData;
				}
			}
		}

		private static bool AssignToGeometry(IOgcGeometry source, IOgcGeometry target)
		{
			// Set before the target kind is tested, so this happens even when the assignment then
			// fails.
			target.SpatialReference = source.SpatialReference;

			// Target kinds are tried in this fixed order, and the first interface the target
			// implements decides which helper runs.
			IOgcPoint targetPoint = target as IOgcPoint;
			if (target is IOgcPoint)
			{
				return AssignToPoint(source, targetPoint);
			}

			IOgcCurve targetCurve = target as IOgcCurve;
			if (targetCurve != null)
			{
				return AssignToCurve(source, targetCurve);
			}

			IOgcCurveRing targetCurveRing = target as IOgcCurveRing;
			if (targetCurveRing != null)
			{
				return AssignToCurveRing(source, targetCurveRing);
			}

			IOgcPolygon targetPolygon = target as IOgcPolygon;
			if (targetPolygon != null)
			{
				return AssignToPolygon(source, targetPolygon);
			}

			IOgcMultiPoint targetMultiPoint = target as IOgcMultiPoint;
			if (targetMultiPoint != null)
			{
				return AssignToMultiPoint(source, targetMultiPoint);
			}

			IOgcMultiCurve targetMultiCurve = target as IOgcMultiCurve;
			if (targetMultiCurve != null)
			{
				return AssignToMultiCurve(source, targetMultiCurve);
			}

			IOgcMultiPolygon targetMultiPolygon = target as IOgcMultiPolygon;
			if (targetMultiPolygon != null)
			{
				return AssignToMultiPolygon(source, targetMultiPolygon);
			}

			return false;
		}

		/// <summary>
		/// Multipolygon and collection sources replace the target's polygons. Polygon, curve and
		/// segment sources append one polygon to the existing ones.
		/// </summary>
		private static bool AssignToMultiPolygon(IOgcGeometry source, IOgcMultiPolygon targetMultiPolygon)
		{
			IOgcMultiPolygon multiPolygonSource = source as IOgcMultiPolygon;
			if (multiPolygonSource != null)
			{
				targetMultiPolygon.Polygons.Clear();
				// The source polygons are added as they are, not cloned, so both multipolygons
				// hold the same polygon objects afterwards.
				foreach (IOgcPolygon polygon in multiPolygonSource.Polygons)
				{
					targetMultiPolygon.Polygons.Add(polygon);
				}
				return true;
			}

			IOgcPolygon polygonSource = source as IOgcPolygon;
			if (polygonSource != null)
			{
				targetMultiPolygon.Polygons.Add(polygonSource);
				return true;
			}

			IOgcCurve curveSource = source as IOgcCurve;
			IOgcCurveSegment curveSegmentSource = source as IOgcCurveSegment;
			if (curveSource != null || curveSegmentSource != null)
			{
				// Curves and segments need a new polygon first. This cast requires the target to
				// be an ECMultiPolygonValue, and any other implementation throws
				// InvalidCastException.
				IOgcPolygon poly = (IOgcPolygon)((ECMultiPolygonValue)targetMultiPolygon).Add();
				ECGeometryValue.Assign(poly, source);
				return true;
			}

			// The target is cleared before any polygon is found. A collection with no polygons
			// therefore leaves it empty and returns false, which makes Assign throw.
			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				targetMultiPolygon.Polygons.Clear();
				bool dataAssigned = false;
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (curGeom is IOgcPolygon)
					{
						// Only polygons and multipolygons directly inside the collection are
						// taken. Other members and nested collections are skipped.
						targetMultiPolygon.Polygons.Add(curGeom);
						dataAssigned = true;
					}
					else if (curGeom is IOgcMultiPolygon)
					{
						IOgcMultiPolygon subMultiPolygon = curGeom as IOgcMultiPolygon;
						foreach (IOgcPolygon curPoly in subMultiPolygon.Polygons)
						{
							targetMultiPolygon.Polygons.Add(curPoly);
							// An empty nested multipolygon adds nothing and does not count as
							// assigned data.
							dataAssigned = true;
						}
					}
				}

				return dataAssigned;
			}

			return false;
		}

		/// <summary>
		/// The rules mirror AssignToMultiPolygon: multicurve and collection sources replace the
		/// target's curves, while curve and segment sources append.
		/// </summary>
		private static bool AssignToMultiCurve(IOgcGeometry source, IOgcMultiCurve targetMultiCurve)
		{
			IOgcMultiCurve multiCurveSource = source as IOgcMultiCurve;
			if (multiCurveSource != null)
			{
				targetMultiCurve.Curves.Clear();
				foreach (IOgcCurve curve in multiCurveSource.Curves)
				{
					targetMultiCurve.Curves.Add(curve);
				}
				return true;
			}

			IOgcCurve curveSource = source as IOgcCurve;
			if (curveSource != null)
			{
				targetMultiCurve.Curves.Add(curveSource);
				return true;
			}

			IOgcCurveSegment curveSegmentSource = source as IOgcCurveSegment;
			if (curveSegmentSource != null)
			{
				// A segment is wrapped in a new curve created by the target. The cast requires an
				// ECMultiCurveValue.
				IOgcCurve curve = (IOgcCurve)((ECMultiCurveValue)targetMultiCurve).Add();
				ECGeometryValue.Assign(curve, source);
				return true;
			}

			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				targetMultiCurve.Curves.Clear();
				bool dataAssigned = false;
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (curGeom is IOgcCurve)
					{
						targetMultiCurve.Curves.Add(curGeom);
						dataAssigned = true;
					}
					else if (curGeom is IOgcMultiCurve)
					{
						IOgcMultiCurve subMultiCurve = curGeom as IOgcMultiCurve;
						foreach (IOgcCurve curCurve in subMultiCurve.Curves)
						{
							targetMultiCurve.Curves.Add(curCurve);
							dataAssigned = true;
						}
					}
				}

				return dataAssigned;
			}
	
			return false;
		}

		/// <summary>
		/// Multipoint and collection sources replace the target's points. A single point is
		/// appended, so assigning two points in turn leaves the target holding both.
		/// </summary>
		private static bool AssignToMultiPoint(IOgcGeometry source, IOgcMultiPoint targetMultiPoint)
		{
			IOgcMultiPoint multiPointSource = source as IOgcMultiPoint;
			if (multiPointSource != null)
			{
				targetMultiPoint.Points.Clear();
				foreach (IOgcPoint point in multiPointSource.Points)
				{
					targetMultiPoint.Points.Add(point);
				}
				return true;
			}

			IOgcPoint pointSource = source as IOgcPoint;
			if (pointSource != null)
			{
				targetMultiPoint.Points.Add(pointSource);
				return true;
			}

			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				targetMultiPoint.Points.Clear();
				bool dataAssigned = false;
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (curGeom is IOgcPoint)
					{
						targetMultiPoint.Points.Add(curGeom);
						dataAssigned = true;
					}
					else if (curGeom is IOgcMultiPoint)
					{
						IOgcMultiPoint subMultiPoint = curGeom as IOgcMultiPoint;
						foreach (IOgcPoint curPoint in subMultiPoint.Points)
						{
							targetMultiPoint.Points.Add(curPoint);
							dataAssigned = true;
						}
					}
				}

				return dataAssigned;
			}

			return false;
		}

		/// <summary>
		/// From a collection, the first member that converts wins and the rest are ignored. An
		/// empty collection returns false.
		/// </summary>
		private static bool AssignToPolygon(IOgcGeometry source, IOgcPolygon targetPolygon)
		{
			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (AssignToPolygon(curGeom, targetPolygon))
					{
						return true;
					}
				}

				return false;
			}

			IOgcPolygon polygonSource = source as IOgcPolygon;
			if (polygonSource == null)
			{
				IOgcMultiPolygon multiPolygonSource = source as IOgcMultiPolygon;
				// A multipolygon converts only when it holds exactly one polygon. With zero or two
				// or more polygons it falls through, matches none of the later kinds and returns
				// false.
				if (multiPolygonSource != null && multiPolygonSource.Polygons.Count == 1)
				{
					polygonSource = multiPolygonSource.Polygons[0] as IOgcPolygon;
				}
			}
			if (polygonSource != null)
			{
				// The exterior ring keeps its own object, and only its base curve is replaced by
				// the source's. Interior rings are shared with the source, not copied.
				targetPolygon.Exterior.BaseCurve = polygonSource.Exterior.BaseCurve;
				targetPolygon.Interiors.Clear();
				for (int i = 0; i < polygonSource.Interiors.Count; i++)
				{
					targetPolygon.Interiors.Add(polygonSource.Interiors[i]);
				}

				// The associated raster is copied only when both source and target are raster
				// polygons. Otherwise the copy is geometry only.
				ECRasterPolygonValue rasterPolygonSource = polygonSource as ECRasterPolygonValue;
				if (rasterPolygonSource == null)
					return true;
				ECRasterPolygonValue targetRasterPolygon = targetPolygon as ECRasterPolygonValue;
				if (targetRasterPolygon == null)
					return true;
				targetRasterPolygon.AssociatedRaster = rasterPolygonSource.AssociatedRaster;
				return true;
			}

			IOgcCurve curveSource = source as IOgcCurve;
			if (curveSource != null)
			{
				// A curve becomes the exterior boundary as it stands, and any holes are dropped.
				targetPolygon.Exterior.BaseCurve = curveSource;
				targetPolygon.Interiors.Clear();
				return true;
			}

			IOgcCurveSegment curveSegmentSource = source as IOgcCurveSegment;
			if (curveSegmentSource != null)
			{
				// A single segment becomes the whole exterior. This edits the target's current
				// base curve in place rather than swapping in a new one.
				targetPolygon.Exterior.BaseCurve.Segments.Clear();
				targetPolygon.Exterior.BaseCurve.Segments.Add(curveSegmentSource);
				targetPolygon.Interiors.Clear();
				return true;
			}

			return false;
		}

		/// <summary>
		/// From a collection, the first member that converts wins.
		/// </summary>
		private static bool AssignToCurveRing(IOgcGeometry source, IOgcCurveRing targetCurveRing)
		{
			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (AssignToCurveRing(curGeom, targetCurveRing))
					{
						return true;
					}
				}

				return false;
			}

			IOgcCurve curveSource = source as IOgcCurve;
			if (curveSource == null)
			{
				IOgcCurveRing curveRingSource = source as IOgcCurveRing;
				if (curveRingSource != null)
				{
					// The check for exactly one curve below runs even after a ring matched. A
					// source that is both a ring and a one-curve multicurve therefore takes the
					// multicurve's curve.
					curveSource = curveRingSource.BaseCurve;
				}
				IOgcMultiCurve multiCurveSource = source as IOgcMultiCurve;
				if (multiCurveSource != null && multiCurveSource.Curves.Count == 1)
				{
					curveSource = multiCurveSource.Curves[0] as IOgcCurve;
				}
			}
			if (curveSource != null)
			{
				// The segments are copied into the ring's existing base curve, so the base curve
				// object keeps its identity and the segment objects are shared with the source.
				targetCurveRing.BaseCurve.Segments.Clear();
				for (int i = 0; i < curveSource.Segments.Count; i++)
				{
					targetCurveRing.BaseCurve.Segments.Add(curveSource.Segments[i]);
				}
				return true;
			}

			IOgcCurveSegment curveSegmentSource = source as IOgcCurveSegment;
			if (curveSegmentSource != null)
			{
				targetCurveRing.BaseCurve.Segments.Clear();
				targetCurveRing.BaseCurve.Segments.Add(curveSegmentSource);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Curves and single-member multicurves copy their segment list. A segment source becomes
		/// the only segment. From a collection, the first member that converts wins.
		/// </summary>
		private static bool AssignToCurve(IOgcGeometry source, IOgcCurve targetCurve)
		{
			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (AssignToCurve(curGeom, targetCurve))
					{
						return true;
					}
				}

				return false;
			}

			IOgcCurve curveSource = source as IOgcCurve;
			if (curveSource == null)
			{
				IOgcMultiCurve multiCurveSource = source as IOgcMultiCurve;
				if (multiCurveSource != null && multiCurveSource.Curves.Count == 1)
				{
					curveSource = multiCurveSource.Curves[0] as IOgcCurve;
				}
			}
			if (curveSource != null)
			{
				targetCurve.Segments.Clear();
				// The segment objects are shared with the source, not cloned.
				for (int i = 0; i < curveSource.Segments.Count; i++)
				{
					targetCurve.Segments.Add(curveSource.Segments[i]);
				}
				return true;
			}

			IOgcCurveSegment curveSegmentSource = source as IOgcCurveSegment;
			if (curveSegmentSource != null)
			{
				targetCurve.Segments.Clear();
				targetCurve.Segments.Add(curveSegmentSource);
				return true;
			}

			return false;
		}

		/// <summary>
		/// A point is taken from the first convertible member of a collection, from a multipoint
		/// with exactly one point, or from the start point of a curve, a one-curve multicurve or a
		/// segment.
		/// </summary>
		private static bool AssignToPoint(IOgcGeometry source, IOgcPoint targetPoint)
		{
			ECCollectionGeometryValue collectionSource = source as ECCollectionGeometryValue;
			if (collectionSource != null)
			{
				foreach (IOgcGeometry curGeom in collectionSource.Geometry)
				{
					if (AssignToPoint(curGeom, targetPoint))
					{
						return true;
					}
				}

				return false;
			}

			IOgcPoint pointSource = source as IOgcPoint;
			if (pointSource == null)
			{
				IOgcMultiPoint multiPointSource = source as IOgcMultiPoint;
				// A multipoint with zero or several points converts to nothing. The curve branch
				// is never tried for it, so Assign throws.
				if (multiPointSource != null)
				{
					if (multiPointSource.Points.Count == 1)
					{
						pointSource = multiPointSource.Points[0] as IOgcPoint;
					}
				}
				else
				{
					IOgcCurve curveSource = source as IOgcCurve;
					if (curveSource == null)
					{
						IOgcMultiCurve multiCurveSource = source as IOgcMultiCurve;
						if (multiCurveSource != null && multiCurveSource.Curves.Count == 1)
						{
							curveSource = multiCurveSource.Curves[0] as IOgcCurve;
						}
					}
					if (curveSource != null)
					{
						// A curve gives its start point, not its end point. For example, a curve
						// from (0,0) to (5,5) assigns (0,0).
						pointSource = curveSource.StartPoint;
					}
					else
					{
						IOgcCurveSegment curveSegmentSource = source as IOgcCurveSegment;
						if (curveSegmentSource != null)
						{
							// ECCurveSegmentValue's own StartPoint throws NotSupportedException,
							// so such segments fail here.
							pointSource = curveSegmentSource.StartPoint;
						}
					}
				}
			}
			if (pointSource != null)
			{
				// Z is copied as well, so a 2D source point carries its Z value, whatever that is,
				// into the target.
				targetPoint.X = pointSource.X;
				targetPoint.Y = pointSource.Y;
				targetPoint.Z = pointSource.Z;

				ECPointValue pointSourceECP = pointSource as ECPointValue;
				ECPointValue targetPointECP = targetPoint as ECPointValue;
				// Scale is copied only between two ECPointValues, and rotation only between two
				// ECRotatedPointValues. The coordinates alone still count as success.
				if (targetPointECP == null || pointSourceECP == null)
					return true;
				targetPointECP.XScale = pointSourceECP.XScale;
				targetPointECP.YScale = pointSourceECP.YScale;

				ECRotatedPointValue targetPointECRP = targetPoint as ECRotatedPointValue;
				ECRotatedPointValue pointSourceECRP = pointSource as ECRotatedPointValue;
				if (targetPointECRP != null && pointSourceECRP != null)
				{
					targetPointECRP.Rotation = pointSourceECRP.Rotation;
				}
				return true;
			}

			return false;
		}

		#endregion

		#region overrides for IECPropertyValue members

		/// <summary>
		/// Indicates that this class does not support IECValue NativeValue property.
		/// </summary>
		/// <exception cref="ECObjectsException.CantConvert">Thrown when trying to set or get this property.</exception>
		public override object NativeValue
		{
			get
			{
				// Geometry has no single native value, so both reading and writing always throw.
				throw new ECObjectsException.CantConvert(this.Property.Type.Name, "object");
			}
			set
			{
				throw new ECObjectsException.CantConvert("object", this.Property.Type.Name);
			}
		}

		#endregion

		#region IExtendable interface

		/// <summary>
		/// Gets the extended data for this value.
		/// </summary>
		/// <remarks>
		/// Extended data is useful for holding data associated with a specific geometry value that doesn't
		/// affect the geometry itself. The extended data participates in serialization/deserialzation.
		/// For example, ECDb extended data only participates in ECDb transactions (reads and writes
		/// to/from the database).
		/// </remarks>
		public Bentley.Collections.IReadAndRemoveNamedValues<object> ExtendedData
		{
			get
			{
				// m_extendedData may be null until something is set. The helper builds the read
				// view from whatever is there.
				return OptimizedDictionary<object>.GetToReadAndRemoveNamedValues(m_extendedData);
			}
		}

		/// <summary>
		/// Gets the value setter for this object's extended data.
		/// </summary>
		public IAddAndSetNamedValues<object> ExtendedDataValueSetter
		{
			get
			{
				// Passed by ref so the helper can create the dictionary on first write and store
				// it in this field.
				return OptimizedDictionary<object>.GetToAddAndSetNamedValues(ref m_extendedData);
			}
		}

		/// <summary>
		/// Extended data, that doesn't affect how the type is interpreted
		/// </summary>
		protected OptimizedDictionary<object> m_extendedData;
		#endregion
	}
	#endregion

	#region Structure geometry value classes

	/// <summary>
	/// Base class for ECGeometryValues that are intended to be used 
	/// as pseudo-structs for geometry definition.
	/// </summary>
	[Serializable]
	public abstract class ECStructGeometryValue : ECGeometryValue, IECStructValue
	{
		#region IECStructValue Members

		/// <summary>
		/// Not supported.
		/// </summary>
		/// <param name="propertyValue"></param>
		public virtual void RemoveValue(IECPropertyValue propertyValue)
		{
			// Geometry values have a fixed set of members, so removing one always throws.
			string messageString = Geometry.StringResourceManager.GetString("RemoveValueNotSupportedForGeometryPropertyValues");
			string message = String.Format(messageString, this.Type.Name);
			throw new InvalidOperationException(message);
		}

		/// <summary>
		/// Indexer that gets or sets a the value of a child property by property name.
		/// </summary>
		/// <remarks>
		/// <para>
		/// This indexer supports simple access strings only.  
		/// "NestedStruct.Point" is not supported in this version.
		/// </para>
		/// <para>
		/// This indexer is also used by the IECInstance.GetValue(string) method.
		/// </para>
		/// </remarks>
		public abstract IECPropertyValue this[string propertyName]
		{
			// Implementations take simple property names only. Dotted access paths are not
			// resolved.
			get;
		}

		#endregion

		#region constructors

		/// <summary>
		///  Initializes an ECStructGeometryValue
		/// </summary>
		protected ECStructGeometryValue() : this(null, null, -1)
		{
		}

		/// <summary>
		/// Initializes an ECStructGeometryValue
		/// </summary>
		/// <param name="property"></param>
		/// <param name="container"></param>
		/// <param name="arrayIndex"></param>
		protected ECStructGeometryValue(IECProperty property, IECValueContainer container, int arrayIndex)
			: base(property, container, arrayIndex)
		{
		}

		#endregion

		/// <summary>
		/// IECPropertyValue implementation
		/// </summary>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator()
		{
			// Every enumerator overload returns the same enumerator, so includeAll has no effect.
			return new ECStructIndirectPropertyEnumerator(this);
		}

		/// <summary>
		/// IECPropertyValue implementation
		/// </summary>
		/// <param name="includeAll"></param>
		/// <returns></returns>
		public System.Collections.Generic.IEnumerator<IECPropertyValue> GetEnumerator(bool includeAll)
		{
			// includeAll is ignored and the full enumeration is returned.
			return new ECStructIndirectPropertyEnumerator(this);
		}

		/// <summary>
		/// IECPropertyValue implementation.
		/// </summary>
		/// <returns></returns>
		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return new ECStructIndirectPropertyEnumerator(this);
		}

		#region IECInstance-like members

		/// <summary>
		/// Gets the value of a child property by property name as a string.
		/// </summary>
		/// <param name="accessString"></param>
		/// <returns></returns>
		public virtual string GetAsString(string accessString)
		{
			// Throws NullReferenceException if the indexer returns null for an unknown name.
			return this[accessString].StringValue;
		}

		/// <summary>
		/// Asynchronous update of the value in this instance of the property specified by accessString
		/// </summary>
		/// <param name="accessString"></param>
		/// <param name="newValue"></param>
		public virtual void SetAsString(string accessString, string newValue)
		{
			this[accessString].StringValue = newValue;
		}

		/// <summary>
		/// Gets the ECClass defining the properties accessible in this IECStructValue. 
		/// </summary>
		/// <returns></returns>
		public virtual Bentley.ECObjects.Schema.IECClass ClassDefinition
		{
			get
			{
				return this.Type as IECClass;
			}
		}

		/// <summary>
		/// Gets the IECPropertyValue via access string.
		/// </summary>
		/// <param name="accessString"></param>
		/// <returns></returns>
		public virtual IECPropertyValue GetPropertyValue(string accessString)
		{
			return this[accessString];
		}

		/// <summary>
		/// Gets the IECPropertyValue via an access string.
		/// </summary>
		/// <param name="accessString">Supported string syntax for accessing value of any
		/// type in the ECStructGeometryValue.</param>
		/// <param name="createPropertyIfNotFound">True will cause a requested property
		/// (not struct or array) to be added to this value if not found.</param>
		/// <param name="createStructIfNotFound">True will cause a requested struct
		/// to be added to this value if not found.</param>
		/// <param name="createArrayIfNotFound">True will cause a requested array to be
		/// added to this value if not found.</param>
		public virtual IECPropertyValue FindPropertyValue(string accessString, 
			bool createPropertyIfNotFound, 
			bool createStructIfNotFound, 
			bool createArrayIfNotFound)
		{
			// The create flags are ignored. Lookup is the indexer alone, so nothing is ever added.
			return this[accessString];
		}

		/// <summary>
		/// Returns true if this IECPropertyValue is of type ECStruct
		/// </summary>
		/// <returns></returns>
		public override bool IsStruct
		{
			get
			{
				return true;
			}
		}

		/// <summary>
		/// Gets the container for the values whose Property container is this value
		/// </summary>
		public override IECValueContainer ContainedValues
		{
			get
			{
				// A struct value holds its own children, so it is its own container.
				return this;
			}
		}

		#endregion

		/// <summary>
		/// Dump implementation
		/// </summary>
		/// <param name="writer"></param>
		/// <param name="prefix"></param>
		public override void Dump(System.IO.TextWriter writer, string prefix)
		{
		}
	}

	/// <summary>
	/// ECCurveSegmentValue is the base class for EC types that implement the IOpcCurveSegment interface.
	/// </summary>
	[Serializable]
	public abstract class ECCurveSegmentValue : ECStructGeometryValue, IOgcCurveSegment
	{
		internal ECCurveSegmentValue() : this(null, null, -1)
		{
		}
		internal ECCurveSegmentValue(IECProperty property, IECValueContainer container, int arrayIndex)
			: base(property, container, arrayIndex) 
		{ 
		}

		#region IOgcCurveSegment members

		IOgcPoint IOgcCurveSegment.StartPoint 
		{
			// Hidden behind explicit implementation. Any call through IOgcCurveSegment throws
			// unless a derived class re-implements the interface.
			get { throw new NotSupportedException(); }
		}
		IOgcPoint IOgcCurveSegment.EndPoint
		{
			get 
			{
				// Like StartPoint, this always throws here.
				throw new NotSupportedException();
			}
		}

		/// <summary>
		/// Gets whether this IOgcCurveSegment is closed or not.
		/// </summary>
		public abstract bool IsClosed 
		{
			get;
		}

		#endregion
	}
	#endregion
}
