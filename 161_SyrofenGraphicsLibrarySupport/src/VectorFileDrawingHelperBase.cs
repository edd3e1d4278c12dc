/*
 * Keeps two id-keyed tables of drawing data, one built from CAD file data sets and one from
 * shape-file data sets, and leaves the actual drawing by id to subclasses through the abstract
 * Draw methods. Each Generate method follows the same path: it opens the data set if needed, pulls
 * coordinate, color, length and bounding-box arrays through IntPtr out parameters, shifts them
 * from GeometryPoint.Empty to the drawing offset, wraps them in a Background drawing-data object,
 * takes the next id from one shared counter and stores the object. The Update methods later shift
 * the stored arrays in place from an old offset to a new one, and the Delete methods and Dispose
 * call ReleaseReference on stored objects before dropping them. Clipping, view-lock, color-key and
 * device-context setters only record state, which subclasses read through the protected
 * properties.
 */
using System;
using System.Collections;
using System.Globalization;
using System.Runtime.InteropServices;
using Syrofen.Support.Cad;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;

namespace Syrofen.GraphicsLibrary.Support
{
	#region VectorFileDrawingHelperBase class

	public abstract partial class VectorFileDrawingHelperBase : IVectorFileDrawingHelper, IDisposable
	{
		#region Constructor & destructor

		/// <summary>
		/// Starts the id counter at 1, so the Generate methods never hand out 0, which the Add
		/// methods reject. No device context is held until SetDC is called.
		/// </summary>
		public unsafe VectorFileDrawingHelperBase()
		{
			m_elementBaseSize = GeometryPoint.Empty;
			m_deviceClippingRegion = System.Drawing.Rectangle.Empty;
			m_deviceToWorldRatio = new GeometryPoint(1, 1);
			m_clippingEnabled = false;
			m_viewLocked = false;

			m_drawingIdToCADDrawingDataMap = new Hashtable();
			m_drawingIdToShapeFileDrawingDataMap = new Hashtable();
			m_nextId = 1;

			m_colorKeyingEnabled = false;
			m_colorKey = new DrawingColor(0, 0, 0, 255);
			m_colorValue = new DrawingColor(255, 255, 255, 255);
			m_hDC = null;
		}

		/// <summary>
		/// Puts the view, clipping and counter state back to the constructor's values, so the
		/// object can be reused and ids start again at 1. The color key, color value and device
		/// context are left as they are. Each stored object that implements IReferenceCounted gets
		/// exactly one ReleaseReference, matching the one reference the table holds; the tables are
		/// cleared only after the loops finish, because Hashtable enumeration fails if the table
		/// changes mid-walk.
		/// </summary>
		public virtual void Dispose()
		{
			IDictionaryEnumerator enumerator = null;
			IReferenceCounted refCounted = null;
			m_elementBaseSize = GeometryPoint.Empty;
			m_deviceClippingRegion = System.Drawing.Rectangle.Empty;
			m_deviceToWorldRatio = new GeometryPoint(1, 1);
			m_clippingEnabled = false;
			m_viewLocked = false;
			m_nextId = 1;
			m_colorKeyingEnabled = false;

			// release each element
			enumerator = m_drawingIdToCADDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				refCounted = enumerator.Value as IReferenceCounted;
				if ( refCounted != null )
				{
					refCounted.ReleaseReference();
					refCounted = null;
				}
			}
			m_drawingIdToCADDrawingDataMap.Clear();

			// release each element
			enumerator = m_drawingIdToShapeFileDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				refCounted = enumerator.Value as IReferenceCounted;
				if ( refCounted != null )
				{
					refCounted.ReleaseReference();
					refCounted = null;
				}
			}
			m_drawingIdToShapeFileDrawingDataMap.Clear();
		}

		#endregion

		#region Methods

		#region Abstract drawing methods
		/// <summary>
		/// Subclasses draw a stored drawing looked up by the id returned from a Generate method.
		/// The Delete and Update methods return or do nothing for ids that are not in the tables,
		/// and subclasses would need to handle such ids in the same way.
		/// </summary>
		public abstract void DrawPoints(uint pointDrawingId, double scaleX, double scaleY);

		public abstract void DrawPolylines(uint polylineDrawingId);

		public abstract void DrawPolygons(uint polygonDrawingId);

		public abstract void DrawStrings(uint textDrawingId, IFontInfo fontInfo,
			[MarshalAs(UnmanagedType.U1)] bool useReorderedCharactersIfAvailable);
		#endregion

		#region IVectorFileDrawingHelper Members

		#region CAD file data
		#region Generate CAD drawings
		/// <summary>
		/// Builds a CAD point drawing that keeps the per-point ACI 7 flags and symbol data, so
		/// points flagged ACI 7 can be drawn in aci7Color with the given opacity. The returned id
		/// is what DrawPoints, UpdatePointDrawingToNewDrawingOffset and DeletePointDrawing expect.
		/// </summary>
		public virtual uint GeneratePointDrawingFromCADFile(ICADFileDataSet cadFileDataSet,
			GeometryPoint drawingOffset, byte opacity, DrawingColor aci7Color, uint symbolListId, double symbolScale,
			ISymbologyManager symbologyManager)
		{
			uint id = 0;

			// The data set must be open before its records are read, and an already open set is
			// reused as is.
			if ( !cadFileDataSet.IsOpen )
				cadFileDataSet.Open();

			int pointCount = 0;
			int symbolCount = 0;
			IntPtr i7Array = IntPtr.Zero;
			IntPtr clrArray = IntPtr.Zero;
			IntPtr firstSymbolPtAt = IntPtr.Zero;
			GetPointCADFileData(cadFileDataSet, out clrArray, out pointCount, out i7Array, out symbolCount,
				out firstSymbolPtAt);
			// move the points
			GeometryPoint customOrigin = GeometryPoint.Empty;
			// Passing IntPtr.Zero for lengths treats the array as pointCount single points rather
			// than polylines. The shift runs from GeometryPoint.Empty to drawingOffset, so stored
			// coordinates carry drawingOffset from then on, and later updates must pass it as the
			// old offset.
			UpdateCoordinatesToNewDrawingOffset(clrArray, IntPtr.Zero, pointCount, customOrigin, drawingOffset);

			BackgroundCADPointDrawingData pointData = new BackgroundCADPointDrawingData(
				symbologyManager, symbolListId, false, opacity, symbolScale,
				clrArray, pointCount, false, i7Array, 
				symbolCount, firstSymbolPtAt,
				aci7Color);

			id = GetNextID();
			AddCADDrawingData(id, pointData);

			return id;
		}

		/// <summary>
		/// Overload that draws every point in one pointColor. It fetches the same arrays as the
		/// opacity overload but builds the point data from the coordinates and count only.
		/// </summary>
		public virtual uint GeneratePointDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, DrawingColor pointColor, uint symbolListId, double symbolScale,
			ISymbologyManager symbologyManager)
		{
			uint id = 0;

			if ( !cadFileDataSet.IsOpen )
				cadFileDataSet.Open();

			int pointCount = 0;
			IntPtr clrArray = IntPtr.Zero;
			IntPtr i7Array = IntPtr.Zero;
			IntPtr firstSymbolPtAt = IntPtr.Zero;
			int symbolCount = 0;
			GetPointCADFileData(cadFileDataSet, 
				out clrArray, out pointCount, out i7Array, out symbolCount,
				out firstSymbolPtAt);

			// move the points
			GeometryPoint customOrigin = GeometryPoint.Empty;
			UpdateCoordinatesToNewDrawingOffset(clrArray, IntPtr.Zero, pointCount, customOrigin, drawingOffset);

			BackgroundCADPointDrawingData pointData = new BackgroundCADPointDrawingData(symbologyManager, symbolListId, false,
				pointColor, symbolScale, clrArray, pointCount, false);

			id = GetNextID();
			AddCADDrawingData(id, pointData);

			return id;
		}

		/// <summary>
		/// Builds a CAD polyline drawing in which each part of each polyline becomes one entry in
		/// the colors, lengths and bounding-box arrays, so polylineCount counts parts, not
		/// entities.
		/// </summary>
		public virtual uint GeneratePolylineDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, DrawingColor color, float lineWidthMultiplier)
		{
			int polylineCount = 0;
			uint id = 0;

			if ( !cadFileDataSet.IsOpen )
				cadFileDataSet.Open();

			IntPtr coordinatesPtr = IntPtr.Zero;
			IntPtr colorsPtr = IntPtr.Zero;
			IntPtr lengthsPtr = IntPtr.Zero;
			IntPtr boundingBoxesPtr = IntPtr.Zero;
			// Opacity 255 and useLineColor true, with color passed both as the ACI 7 color and the
			// line color. In the matching parameters of GetPolylineData this choice gives every
			// part the given color with its alpha untouched.
			GetPolylineCADFileData(cadFileDataSet, 255, true, color, color, 
				out coordinatesPtr, out colorsPtr, out lengthsPtr, out boundingBoxesPtr, out polylineCount);

			// move the polyline
			GeometryPoint lineCustomOrigin = GeometryPoint.Empty;
			UpdateCoordinatesToNewDrawingOffset(
				coordinatesPtr, lengthsPtr, 
				polylineCount, lineCustomOrigin, drawingOffset);

			// move the polyline bounding box
			GeometryPoint boxCustomOrigin = GeometryPoint.Empty;
			// The bounding boxes are shifted together with the coordinates so that box tests still
			// match the moved geometry.
			UpdateBoundingBoxesToNewDrawingOffset(boundingBoxesPtr,
				polylineCount, boxCustomOrigin, drawingOffset);

			BackgroundCADPolylineDrawingData polylineData = 
				new BackgroundCADPolylineDrawingData(
					coordinatesPtr, colorsPtr, lengthsPtr,
					boundingBoxesPtr, polylineCount, lineWidthMultiplier);

			id = GetNextID();
			AddCADDrawingData(id, polylineData);

			return id;
		}

		/// <summary>
		/// Overload that keeps each entity's own color. Entities flagged ACI 7 take aci7color
		/// instead, and every part gets its alpha set to opacity.
		/// </summary>
		public virtual uint GeneratePolylineDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, byte opacity, DrawingColor aci7color, float lineWidthMultiplier)
		{
			int polylineCount = 0;
			uint id = 0;
			if (!cadFileDataSet.IsOpen)
				cadFileDataSet.Open();

			IntPtr coordinatesPtr = IntPtr.Zero;
			IntPtr colorsPtr = IntPtr.Zero;
			IntPtr lengthsPtr = IntPtr.Zero;
			IntPtr boundingBoxesPtr = IntPtr.Zero;

			// With useLineColor false this black line color is never picked by the per-part color
			// choice in GetPolylineData. It is only filled in to satisfy the parameter list.
			DrawingColor color = new DrawingColor(0, 0, 0, 255);
			GetPolylineCADFileData(cadFileDataSet, opacity, false, aci7color, color, out coordinatesPtr, out colorsPtr, out lengthsPtr, out boundingBoxesPtr, out polylineCount);

			GeometryPoint dummyOrigin = GeometryPoint.Empty;
			UpdateCoordinatesToNewDrawingOffset(coordinatesPtr, lengthsPtr, polylineCount, dummyOrigin, drawingOffset);

			GeometryPoint boxCustomOrigin = GeometryPoint.Empty;
			UpdateBoundingBoxesToNewDrawingOffset(boundingBoxesPtr, polylineCount, boxCustomOrigin, drawingOffset);

			BackgroundCADPolylineDrawingData polylineData = new BackgroundCADPolylineDrawingData(coordinatesPtr, colorsPtr, lengthsPtr, boundingBoxesPtr, polylineCount, lineWidthMultiplier);

			id = GetNextID();
			AddCADDrawingData(id, polylineData);

			return id;
		}

		/// <summary>
		/// Same flow as the single-color polyline overload. Each polygon part is stored closed, so
		/// its length counts the repeated first point.
		/// </summary>
		public virtual uint GeneratePolygonDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, DrawingColor color)
		{
			int polygonCount = 0;
			uint id = 0;
			if ( !cadFileDataSet.IsOpen )
				cadFileDataSet.Open();

			IntPtr coordinatesPtr = IntPtr.Zero;
			IntPtr colorsPtr = IntPtr.Zero;
			IntPtr lengthsPtr = IntPtr.Zero;
			IntPtr boundingBoxesPtr = IntPtr.Zero;
			GetPolygonCADFileData(cadFileDataSet, 255, true, color, color, 
				out coordinatesPtr, out colorsPtr, out lengthsPtr, out boundingBoxesPtr, out polygonCount);

			// move the line
			GeometryPoint lineCustomOrigin = GeometryPoint.Empty;
			UpdateCoordinatesToNewDrawingOffset(
				coordinatesPtr, lengthsPtr, 
				polygonCount, lineCustomOrigin, drawingOffset);

			// move the line bounding box
			GeometryPoint boxCustomOrigin = GeometryPoint.Empty;
			UpdateBoundingBoxesToNewDrawingOffset(boundingBoxesPtr,
				polygonCount, boxCustomOrigin, drawingOffset);

			BackgroundCADPolygonDrawingData polygonData = 
				new BackgroundCADPolygonDrawingData(
				coordinatesPtr, colorsPtr, lengthsPtr, boundingBoxesPtr,
				polygonCount);

			id = GetNextID();
			AddCADDrawingData(id, polygonData);

			return id;
		}

		/// <summary>
		/// Per-entity-color polygon overload, choosing colors the same way as the opacity polyline
		/// overload.
		/// </summary>
		public virtual uint GeneratePolygonDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, byte opacity, DrawingColor aci7color)
		{
			int polygonCount = 0;
			uint id = 0;
			if (!cadFileDataSet.IsOpen)
				cadFileDataSet.Open();

			IntPtr coordinatesPtr = IntPtr.Zero;
			IntPtr colorsPtr = IntPtr.Zero;
			IntPtr lengthsPtr = IntPtr.Zero;
			IntPtr boundingBoxesPtr = IntPtr.Zero;

			DrawingColor color = new DrawingColor(0, 0, 0, 255);
			GetPolygonCADFileData(cadFileDataSet, opacity, false, aci7color, color, out coordinatesPtr, out colorsPtr, out lengthsPtr, out boundingBoxesPtr, out polygonCount);

			GeometryPoint dummyOrigin = GeometryPoint.Empty;
			UpdateCoordinatesToNewDrawingOffset(coordinatesPtr, lengthsPtr, polygonCount, dummyOrigin, drawingOffset);

			GeometryPoint boxCustomOrigin = GeometryPoint.Empty;
			UpdateBoundingBoxesToNewDrawingOffset(boundingBoxesPtr, polygonCount, boxCustomOrigin, drawingOffset);

			BackgroundCADPolygonDrawingData polygonData = new BackgroundCADPolygonDrawingData(coordinatesPtr, colorsPtr, lengthsPtr, boundingBoxesPtr, polygonCount);

			id = GetNextID();
			AddCADDrawingData(id, polygonData);

			return id;
		}

		/// <summary>
		/// Builds a CAD text drawing in one color. The device context handed to the text data is
		/// whatever SetDC last stored, and it is null if SetDC was never called.
		/// </summary>
		public virtual unsafe uint GenerateTextDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, DrawingColor color, IFontInfo fontInfo)
		{
			int stringCount = 0;
			uint id = 0;

			if ( !cadFileDataSet.IsOpen )
				cadFileDataSet.Open();

			// Must run after Open and before the text data is fetched, so that outline glyphs
			// exist for every character the strings use. It also moves the data set's cursor.
			ScanAndEnsureFontChars(cadFileDataSet, fontInfo);

			IntPtr stringOffsetsPtr = IntPtr.Zero;
			IntPtr characterCountPtr = IntPtr.Zero;
			IntPtr characterPtr = IntPtr.Zero;
			IntPtr colorPtr = IntPtr.Zero;
			IntPtr rotationAnglePtr = IntPtr.Zero;
			IntPtr characterScalesPtr = IntPtr.Zero;
			GetTextCADFileData(cadFileDataSet, 255, true, color, color, fontInfo,
				out characterPtr, out characterScalesPtr, out stringOffsetsPtr, 
				out rotationAnglePtr, out colorPtr, out characterCountPtr, out stringCount);

			// move the text
			GeometryPoint customOrigin = GeometryPoint.Empty;
			// Only the string anchor points are shifted, one per string, so IntPtr.Zero is passed
			// as lengths and stringCount as the count.
			UpdateCoordinatesToNewDrawingOffset(
				stringOffsetsPtr, IntPtr.Zero, 
				stringCount, customOrigin, drawingOffset);

			BackgroundCADTextDrawingData textData = 
				new BackgroundCADTextDrawingData(
				this.DC, fontInfo, characterPtr, characterScalesPtr, stringOffsetsPtr, rotationAnglePtr, colorPtr,
				characterCountPtr, stringCount);

			id = GetNextID();
			AddCADDrawingData(id, textData);

			return id;
		}

		/// <summary>
		/// Per-entity-color text overload. Entities flagged ACI 7 use aci7color, the others their
		/// own color, and all get their alpha set to opacity.
		/// </summary>
		public virtual unsafe uint GenerateTextDrawingFromCADFile(ICADFileDataSet cadFileDataSet, 
			GeometryPoint drawingOffset, byte opacity, DrawingColor aci7color, IFontInfo fontInfo)
		{
			int stringCount = 0;
			uint id = 0;
			if ( !cadFileDataSet.IsOpen )
				cadFileDataSet.Open();

			ScanAndEnsureFontChars(cadFileDataSet, fontInfo);

			IntPtr characterCountPtr = IntPtr.Zero;
			IntPtr characterPtr = IntPtr.Zero;
			IntPtr stringOffsetsPtr = IntPtr.Zero;
			IntPtr rotationAnglePtr = IntPtr.Zero;
			IntPtr colorPtr = IntPtr.Zero;
			IntPtr characterScalesPtr = IntPtr.Zero;
			DrawingColor color = new DrawingColor(0, 0, 0, 255);

			GetTextCADFileData(cadFileDataSet, opacity, false, aci7color, color, fontInfo, out characterPtr, out characterScalesPtr, out stringOffsetsPtr, out rotationAnglePtr, out colorPtr, out characterCountPtr, out stringCount);
			GeometryPoint dummyOrigin = GeometryPoint.Empty;
			UpdateCoordinatesToNewDrawingOffset(stringOffsetsPtr, IntPtr.Zero, stringCount, dummyOrigin, drawingOffset);
			BackgroundCADTextDrawingData textData = new BackgroundCADTextDrawingData(this.DC, fontInfo, characterPtr, characterScalesPtr, stringOffsetsPtr, rotationAnglePtr, colorPtr, characterCountPtr, stringCount);

			id = GetNextID();
			AddCADDrawingData(id, textData);

			return id;
		}
		#endregion
		#endregion

		#region Shape File data
		#region Generate Shape File drawings
		/// <summary>
		/// Unlike the CAD methods, this does not open the data set first. Coordinates are scaled by
		/// toFeetConversionFactor while being read, and they are moved to drawingOffset only when
		/// shouldAdjustCoordinates is true. Otherwise they stay in the converted data-set space, so
		/// later offset updates must assume GeometryPoint.Empty as the old offset.
		/// </summary>
		public virtual uint GeneratePointDrawingFromShapeFile(IShapeFileDataSet shapeFileDataSet, 
			GeometryPoint drawingOffset, DrawingColor pointColor, uint symbolListId, double symbolScale,
			ISymbologyManager symbologyManager, [MarshalAs(UnmanagedType.U1)] bool shouldAdjustCoordinates,
			double toFeetConversionFactor)
		{
			uint id = 0;

			int pointCount = 0;

			// get the coordinates
			IntPtr coordinates = GetPointShapeFileCoordinateData(shapeFileDataSet, toFeetConversionFactor, out pointCount);
			// move the coordinates
			if ( shouldAdjustCoordinates )
			{
				GeometryPoint customOrigin = GeometryPoint.Empty;
				UpdateCoordinatesToNewDrawingOffset(coordinates, IntPtr.Zero, pointCount, customOrigin, drawingOffset);
			}

			BackgroundShapeFilePointDrawingData pointData = 
				new BackgroundShapeFilePointDrawingData(symbologyManager, symbolListId,
					false, pointColor, symbolScale, coordinates, pointCount);

			id = GetNextID();
			AddShapeFileDrawingData(id, pointData);

			return id;
		}

		public virtual uint GeneratePolylineDrawingFromShapeFile(IShapeFileDataSet shapeFileDataSet, 
			GeometryPoint drawingOffset, DrawingColor lineColor, float lineWidth, 
			[MarshalAs(UnmanagedType.U1)] bool shouldAdjustCoordinates, double toFeetConversionFactor)
		{
			int polylineCount = 0;
			uint id = 0;
			IntPtr lengths = IntPtr.Zero;
			IntPtr boundingBoxes = IntPtr.Zero;
			// The data set's whole extent is passed to the drawing data as its record box,
			// together with the record number reported by the coordinate read.
			GeometryRectangle recordBox = shapeFileDataSet.Extent;
			int shapeRecordNumber = 0;

			// get the coordinates
			IntPtr coordinates = GetPolylineShapeFileCoordinateData(shapeFileDataSet, toFeetConversionFactor, 
				out lengths, out boundingBoxes, out polylineCount, out shapeRecordNumber);

			// move the polyline
			if ( shouldAdjustCoordinates )
			{
				GeometryPoint lineCustomOrigin = GeometryPoint.Empty;
				UpdateCoordinatesToNewDrawingOffset(coordinates, lengths, 
					polylineCount, lineCustomOrigin, drawingOffset);

				// move the polyline bounding box
				GeometryPoint boxCustomOrigin = GeometryPoint.Empty;
				UpdateBoundingBoxesToNewDrawingOffset(boundingBoxes,
					polylineCount,
					boxCustomOrigin, drawingOffset);
			}

			BackgroundShapeFilePolylineDrawingData polylineData = 
				new BackgroundShapeFilePolylineDrawingData(coordinates, lineColor, lengths, 
				boundingBoxes, polylineCount, lineWidth, recordBox, shapeRecordNumber);

			id = GetNextID();
			AddShapeFileDrawingData(id, polylineData);

			return id;
		}

		/// <summary>
		/// Same flow as the shape-file polyline method, with an extra fill color. The comments
		/// inside still speak of polylines, but the data is polygon parts.
		/// </summary>
		public virtual uint GeneratePolygonDrawingFromShapeFile(IShapeFileDataSet shapeFileDataSet,
			GeometryPoint drawingOffset, DrawingColor lineColor, float lineWidth, DrawingColor fillColor, 
			[MarshalAs(UnmanagedType.U1)] bool shouldAdjustCoordinates,
			double toFeetConversionFactor)
		{
			int polygonCount = 0;
			uint id = 0;
			IntPtr lengths = IntPtr.Zero;
			IntPtr boundingBoxes = IntPtr.Zero;
			GeometryRectangle recordBox = shapeFileDataSet.Extent;
			int shapeRecordNumber = 0;

			// get the coordinates
			IntPtr coordinates = GetPolygonShapeFileCoordinateData(shapeFileDataSet, toFeetConversionFactor, 
				out lengths, out boundingBoxes, out polygonCount, out shapeRecordNumber);

			// move the polyline
			if ( shouldAdjustCoordinates )
			{
				GeometryPoint lineCustomOrigin = GeometryPoint.Empty;
				UpdateCoordinatesToNewDrawingOffset(coordinates, lengths, 
					polygonCount, lineCustomOrigin, drawingOffset);

				// move the polyline bounding box
				GeometryPoint boxCustomOrigin = GeometryPoint.Empty;
				UpdateBoundingBoxesToNewDrawingOffset(boundingBoxes,
					polygonCount,
					boxCustomOrigin, drawingOffset);
			}

			BackgroundShapeFilePolygonDrawingData polygonData = 
				new BackgroundShapeFilePolygonDrawingData(coordinates, lineColor, fillColor, 
				lengths, boundingBoxes, polygonCount, lineWidth, recordBox, shapeRecordNumber);

			id = GetNextID();
			AddShapeFileDrawingData(id, polygonData);

			return id;
		}
		#endregion
		#endregion

		#region Delete drawing methods
		/// <summary>
		/// The id is looked up in both tables, and the result is true if either removal happened.
		/// Because all ids come from one counter, an id made by a Generate method sits in at most
		/// one table. Unknown ids return false without error.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool DeletePointDrawing(uint pointDrawingId, [MarshalAs(UnmanagedType.U1)] bool buddyDrawingOnly)
		{
			bool deleted = false;

			if ( IsCADDrawing(pointDrawingId) )
			{
				deleted = RemoveCADDrawingData(pointDrawingId);
			}

			if ( IsShapeFileDrawing(pointDrawingId) )
			{
                deleted |= RemoveShapeFileDrawingData(pointDrawingId);
			}

			return deleted;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool DeletePolylineDrawing(uint polylineDrawingId)
		{
			bool deleted = false;
			if ( IsCADDrawing(polylineDrawingId) )
			{
				deleted = RemoveCADDrawingData(polylineDrawingId);
			}

			if ( IsShapeFileDrawing(polylineDrawingId) )
			{
                deleted |= RemoveShapeFileDrawingData(polylineDrawingId);
			}

			return deleted;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool DeletePolygonDrawing(uint polygonDrawingId)
		{
			bool deleted = false;
			if ( IsCADDrawing(polygonDrawingId) )
			{
				deleted = RemoveCADDrawingData(polygonDrawingId);
			}

			if ( IsShapeFileDrawing(polygonDrawingId) )
			{
                deleted |= RemoveShapeFileDrawingData(polygonDrawingId);
			}

			return deleted;
		}

		/// <summary>
		/// Text drawings are only ever built from CAD files, so only the CAD table is searched.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		public virtual bool DeleteTextDrawing(uint textDrawingId)
		{
			bool deleted = RemoveCADDrawingData(textDrawingId);
			return deleted;
		}
		#endregion

		#region Update approximation methods
		/// <summary>
		/// Shifts a stored point drawing in place from oldDrawingOffset to newDrawingOffset. The
		/// caller must pass the offset the data currently carries, which is drawingOffset after a
		/// Generate call. Ids that are missing or that belong to another kind of drawing fail the
		/// type test and are silently ignored.
		/// </summary>
		public virtual void UpdatePointDrawingToNewDrawingOffset(uint pointDrawingId, 
			GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			if ( m_drawingIdToCADDrawingDataMap.Contains(pointDrawingId) )
			{
				object data = m_drawingIdToCADDrawingDataMap[pointDrawingId];
				BackgroundCADPointDrawingData pointData = data as BackgroundCADPointDrawingData;
				if ( pointData != null )
				{
					IntPtr coordinatesPtr = pointData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(
						coordinatesPtr, IntPtr.Zero, pointData.PointCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}

			if ( m_drawingIdToShapeFileDrawingDataMap.Contains(pointDrawingId) )
			{
				BackgroundShapeFilePointDrawingData pointData = 
					m_drawingIdToShapeFileDrawingDataMap[pointDrawingId] 
					as BackgroundShapeFilePointDrawingData;
				if ( pointData != null )
				{
					IntPtr coordinatesPtr = pointData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(
						coordinatesPtr, IntPtr.Zero, pointData.PointCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}
		}

		/// <summary>
		/// Coordinates and bounding boxes are moved with the same pair of offsets. If only one of
		/// them were moved, clipping by box would no longer match the drawn lines.
		/// </summary>
		public virtual void UpdatePolylineDrawingToNewDrawingOffset(uint polylineDrawingId, 
			GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			if ( m_drawingIdToCADDrawingDataMap.Contains(polylineDrawingId) )
			{
				object data = m_drawingIdToCADDrawingDataMap[polylineDrawingId];
				BackgroundCADPolylineDrawingData polylineData = data as BackgroundCADPolylineDrawingData;
				if ( polylineData != null )
				{
					IntPtr lengths, coordinates;
					lengths = polylineData.Lengths;
					coordinates = polylineData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(coordinates, lengths, 
						polylineData.PolylineCount,
						oldDrawingOffset, newDrawingOffset);

					IntPtr boundingBoxes;
					boundingBoxes = polylineData.BoundingBoxes;
					UpdateBoundingBoxesToNewDrawingOffset(boundingBoxes, 
						polylineData.PolylineCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}

			if ( m_drawingIdToShapeFileDrawingDataMap.Contains(polylineDrawingId) )
			{
				BackgroundShapeFilePolylineDrawingData polylineData = 
					m_drawingIdToShapeFileDrawingDataMap[polylineDrawingId]
					as BackgroundShapeFilePolylineDrawingData;
				if ( polylineData != null )
				{
					IntPtr lengths, coordinates;
					lengths = polylineData.Lengths;
					coordinates = polylineData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(coordinates, lengths, 
						polylineData.PolylineCount,
						oldDrawingOffset, newDrawingOffset);

					IntPtr boundingBoxes;
					boundingBoxes = polylineData.BoundingBoxes;
					UpdateBoundingBoxesToNewDrawingOffset(boundingBoxes, 
						polylineData.PolylineCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}
		}

		/// <summary>
		/// Same as the polyline update. The closing point stored for each polygon part is part of
		/// the coordinate array and moves with it.
		/// </summary>
		public virtual void UpdatePolygonDrawingToNewDrawingOffset(uint polygonDrawingId, 
			GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			if ( m_drawingIdToCADDrawingDataMap.Contains(polygonDrawingId) )
			{
				object data = m_drawingIdToCADDrawingDataMap[polygonDrawingId];
				BackgroundCADPolygonDrawingData polygonData = data as BackgroundCADPolygonDrawingData;
				if ( polygonData != null )
				{
					IntPtr lengths, coordinates;
					lengths = polygonData.Lengths;
					coordinates = polygonData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(coordinates, lengths, 
						polygonData.PolygonCount,
						oldDrawingOffset, newDrawingOffset);

					IntPtr boundingBoxes;
					boundingBoxes = polygonData.BoundingBoxes;
					UpdateBoundingBoxesToNewDrawingOffset(boundingBoxes, 
						polygonData.PolygonCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}

			if ( m_drawingIdToShapeFileDrawingDataMap.Contains(polygonDrawingId) )
			{
				BackgroundShapeFilePolygonDrawingData polygonData = 
					m_drawingIdToShapeFileDrawingDataMap[polygonDrawingId]
					as BackgroundShapeFilePolygonDrawingData;
				if ( polygonData != null )
				{
					IntPtr lengths, coordinates;
					lengths = polygonData.Lengths;
					coordinates = polygonData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(coordinates, lengths,
						polygonData.PolygonCount,
						oldDrawingOffset, newDrawingOffset);

					IntPtr boundingBoxes;
					boundingBoxes = polygonData.BoundingBoxes;
					UpdateBoundingBoxesToNewDrawingOffset(boundingBoxes,
						polygonData.PolygonCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}
		}

		/// <summary>
		/// Only the anchor point of each string is moved; character scales and rotations do not
		/// depend on the offset.
		/// </summary>
		public virtual void UpdateTextDrawingToNewDrawingOffset(uint textDrawingId, 
			GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			if ( m_drawingIdToCADDrawingDataMap.Contains(textDrawingId) )
			{
				object data = m_drawingIdToCADDrawingDataMap[textDrawingId];
				BackgroundCADTextDrawingData textData = data as BackgroundCADTextDrawingData;
				if ( textData != null )
				{
					IntPtr coordinatesPtr = textData.Coordinates;
					UpdateCoordinatesToNewDrawingOffset(
						coordinatesPtr, IntPtr.Zero, textData.StringCount,
						oldDrawingOffset, newDrawingOffset);
				}
			}
		}
		#endregion

		#region Clipping & drawing view methods
		/// <summary>
		/// These setters only store values. Nothing here uses them, and subclasses read them
		/// through ElementBaseSize, DeviceClippingRegion, DeviceToWorldRatio, ClippingEnabled and
		/// ViewLocked.
		/// </summary>
		public virtual void SetElementBaseSize(double width, double height)
		{
			m_elementBaseSize = new GeometryPoint(width, height);
		}

		public virtual void SetDeviceClippingRegion(System.Drawing.Rectangle region)
		{
			m_deviceClippingRegion = region;
		}

		public virtual void SetDeviceToWorldRatio(double ratioX, double ratioY)
		{
			m_deviceToWorldRatio = new GeometryPoint(ratioX, ratioY);
		}

		public virtual void EnableClipping()
		{
			m_clippingEnabled = true;
		}

		public virtual void DisableClipping()
		{
			m_clippingEnabled = false;
		}
 
		public virtual void LockView()
		{
			m_viewLocked = true;
		}

		public virtual void UnlockView()
		{
			m_viewLocked = false;
		}
		#endregion

		#region Color keying
		/// <summary>
		/// Color-keying state is only recorded here, and Dispose resets the enabled flag but not
		/// the key or value colors.
		/// </summary>
		public virtual void EnableColorKeying()
		{
			m_colorKeyingEnabled = true;
		}

		public virtual void DisableColorKeying()
		{
			m_colorKeyingEnabled = false;
		}

		public virtual void SetColorKey(DrawingColor colorKey)
		{
			m_colorKey = colorKey;
		}

		public virtual void SetColorValue(DrawingColor colorValue)
		{
			m_colorValue = colorValue;
		}
		#endregion

		#region Device context handle & disposal
		/// <summary>
		/// Stores the raw handle as given, without taking ownership. Dispose neither clears nor
		/// releases it, and text drawings created afterwards capture the handle current at their
		/// creation.
		/// </summary>
		public unsafe void SetDC(IntPtr hdc)
		{
			m_hDC = (HDC__*)hdc.ToPointer();
		}
		#endregion
		#endregion

		#region IVectorFileController members
		#region CAD point, polyline, polygon, text data
		/// <summary>
		/// Returns a new Hashtable holding only the CAD point entries, under the same uint ids. The
		/// values are the same objects the helper stores, not copies, and no reference is added for
		/// the caller. Removing entries from the result does not touch the helper's table.
		/// </summary>
		public virtual IDictionary GetAllCADPointDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundCADPointDrawingData pointData = null;
			Hashtable result = null;

			enumerator = null;
			pointData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToCADDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				pointData = enumerator.Value as BackgroundCADPointDrawingData;
				if ( pointData != null )
				{
					result[enumerator.Key] = pointData;
					pointData = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Same filter as the point version, keeping only entries whose type is the CAD polyline
		/// data.
		/// </summary>
		public virtual IDictionary GetAllCADPolylineDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundCADPolylineDrawingData polylineData = null;
			Hashtable result = null;

			enumerator = null;
			polylineData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToCADDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				polylineData = enumerator.Value as BackgroundCADPolylineDrawingData;
				if ( polylineData != null )
				{
					result[enumerator.Key] = polylineData;
					polylineData = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Same filter as the point version, keeping only entries whose type is the CAD polygon
		/// data.
		/// </summary>
		public virtual IDictionary GetAllCADPolygonDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundCADPolygonDrawingData polygonData = null;
			Hashtable result = null;

			enumerator = null;
			polygonData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToCADDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				polygonData = enumerator.Value as BackgroundCADPolygonDrawingData;
				if ( polygonData != null )
				{
					result[enumerator.Key] = polygonData;
					polygonData = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Same filter as the point version, keeping only entries whose type is the CAD text data.
		/// </summary>
		public virtual IDictionary GetAllCADTextDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundCADTextDrawingData textData = null;
			Hashtable result = null;

			enumerator = null;
			textData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToCADDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				textData = enumerator.Value as BackgroundCADTextDrawingData;
				if ( textData != null )
				{
					result[enumerator.Key] = textData;
					textData = null;
				}
			}

			return result;
		}
		#endregion

		#region Shape File point, polyline and polygon data
		/// <summary>
		/// Same filtering over the shape-file table. The returned objects are shared with the
		/// helper.
		/// </summary>
		public virtual IDictionary GetAllShapeFilePointDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundShapeFilePointDrawingData pointData = null;
			Hashtable result = null;

			enumerator = null;
			pointData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToShapeFileDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				pointData = enumerator.Value as BackgroundShapeFilePointDrawingData;
				if ( pointData != null )
				{
					result[enumerator.Key] = pointData;
					pointData = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Same filter over the shape-file table, keeping only entries whose type is the shape-file
		/// polyline data.
		/// </summary>
		public virtual IDictionary GetAllShapeFilePolylineDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundShapeFilePolylineDrawingData polylineData = null;
			Hashtable result = null;

			enumerator = null;
			polylineData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToShapeFileDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				polylineData = enumerator.Value as BackgroundShapeFilePolylineDrawingData;
				if ( polylineData != null )
				{
					result[enumerator.Key] = polylineData;
					polylineData = null;
				}
			}

			return result;
		}

		/// <summary>
		/// Same filter over the shape-file table, keeping only entries whose type is the shape-file
		/// polygon data.
		/// </summary>
		public virtual IDictionary GetAllShapeFilePolygonDrawingData()
		{
			IDictionaryEnumerator enumerator = null;
			BackgroundShapeFilePolygonDrawingData polygonData = null;
			Hashtable result = null;

			enumerator = null;
			polygonData = null;
			result = new Hashtable();

			enumerator = m_drawingIdToShapeFileDrawingDataMap.GetEnumerator();
			while ( enumerator.MoveNext() )
			{
				polygonData = enumerator.Value as BackgroundShapeFilePolygonDrawingData;
				if ( polygonData != null )
				{
					result[enumerator.Key] = polygonData;
					polygonData = null;
				}
			}

			return result;
		}
		#endregion
		#endregion

		#region Protected Methods

		#region Properties
		/// <summary>
		/// Read-only views of the state recorded by the public setters, for use by subclasses while
		/// drawing.
		/// </summary>
		protected GeometryPoint ElementBaseSize
		{
			get { return m_elementBaseSize; }
		}

		protected System.Drawing.Rectangle DeviceClippingRegion
		{
			get { return m_deviceClippingRegion; }
		}

		protected GeometryPoint DeviceToWorldRatio
		{
			get { return m_deviceToWorldRatio; }
		}

		protected bool ClippingEnabled
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_clippingEnabled; }
		}

		protected bool ViewLocked
		{
			[return: MarshalAs(UnmanagedType.U1)]
			get { return m_viewLocked; }
		}

		// get the handle to the device context
		protected unsafe HDC__* DC  
		{
			get { return m_hDC; }
		}
		#endregion

		#region Maintenance of the drawing data
		/// <summary>
		/// The Hashtable indexer returns null for an id that is not stored, so callers get null
		/// rather than an exception. Keys are boxed uint values, so an int id with the same number
		/// would not match.
		/// </summary>
		protected object GetCADDrawingData(uint drawingId)
		{
			return m_drawingIdToCADDrawingDataMap[drawingId];
		}

		protected object GetShapeFileDrawingData(uint drawingId)
		{
			return m_drawingIdToShapeFileDrawingDataMap[drawingId];
		}

		/// <summary>
		/// Contains on the boxed uint key. Used by the Delete methods to decide which table to
		/// remove from.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool IsCADDrawing(uint drawingId)
		{
			return m_drawingIdToCADDrawingDataMap.Contains(drawingId);
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool IsShapeFileDrawing(uint drawingId)
		{
			return m_drawingIdToShapeFileDrawingDataMap.Contains(drawingId);
		}

		/// <summary>
		/// Ignores id 0 and null data. Storing through the indexer replaces any entry already kept
		/// under the same id, and the replaced object is not released here.
		/// </summary>
		protected void AddCADDrawingData(uint drawingId, object drawingData)
		{
			if ( drawingId > 0 && drawingData != null )
			{
				m_drawingIdToCADDrawingDataMap[drawingId] = drawingData;
			}
		}

		protected void AddShapeFileDrawingData(uint drawingId, object drawingData)
		{
			if ( drawingId > 0 && drawingData != null )
			{
				m_drawingIdToShapeFileDrawingDataMap[drawingId] = drawingData;
			}
		}

		/// <summary>
		/// Releases the table's reference only when the stored object implements IReferenceCounted,
		/// and removes the entry either way. It returns false only when the id was not present.
		/// </summary>
		[return: MarshalAs(UnmanagedType.U1)]
		protected bool RemoveCADDrawingData(uint drawingId)
		{
			IReferenceCounted refCounted = null;

			if ( m_drawingIdToCADDrawingDataMap.Contains(drawingId) )
			{
				refCounted = m_drawingIdToCADDrawingDataMap[drawingId] as IReferenceCounted;
				if ( refCounted != null )
				{
					refCounted.ReleaseReference();
					refCounted = null;
				}

				m_drawingIdToCADDrawingDataMap.Remove(drawingId);
				return true;
			}

			return false;
		}

		[return: MarshalAs(UnmanagedType.U1)]
		protected bool RemoveShapeFileDrawingData(uint drawingId)
		{
			IReferenceCounted refCounted = null;

			if ( m_drawingIdToShapeFileDrawingDataMap.Contains(drawingId) )
			{
				refCounted = m_drawingIdToShapeFileDrawingDataMap[drawingId] as IReferenceCounted;
				if ( refCounted != null )
				{
					refCounted.ReleaseReference();
					refCounted = null;
				}

				m_drawingIdToShapeFileDrawingDataMap.Remove(drawingId);
				return true;
			}

			return false;
		}

		/// <summary>
		/// Post-increment hands out the current value: a fresh helper returns 1, then 2, and so on.
		/// In the default unchecked context the counter wraps to 0 after uint.MaxValue, and an id
		/// of 0 is then dropped by the Add methods.
		/// </summary>
		protected uint GetNextID()
		{
			uint currentID = m_nextId;
			++m_nextId;
			return currentID;
		}
		#endregion

		/// <summary>
		/// Does nothing unless a data set is given and the font is an outline font, and then only
		/// for text data sets. It walks every record and asks the font to build outlines for each
		/// record's characters, so the later text measuring and drawing find them. MoveNext is
		/// skipped after the last record, so for a count of 3 it is called twice and the cursor
		/// ends on the last record.
		/// </summary>
		protected void ScanAndEnsureFontChars(ICADFileDataSet cadFileDataSet, IFontInfo fontInfo)
		{
			if (cadFileDataSet == null || !(fontInfo is IOutlineFontInfo))
			{
				return;
			}

			ICADTextData textData = null;
			string text = null;
			IOutlineFontInfo outlineFontInfo = fontInfo as IOutlineFontInfo;

			if (cadFileDataSet.EntityType == CADEntityType.Text)
			{
				cadFileDataSet.MoveFirst();

				int count = cadFileDataSet.Count;
				for (int i = 0; i < count; ++i)
				{
					textData = cadFileDataSet.GeometryData as ICADTextData;
					if (textData != null)
					{
						text = textData.Text;
						if (text != null && text.Length > 0)
						{
							outlineFontInfo.CreateFontOutlineForChars(text.ToCharArray());
						}
					}

					if (i < count - 1)
					{
						cadFileDataSet.MoveNext();
					}
				}
			} // end text data
		}

		#region Helper functions
		/// <summary>
		/// Returns the float extent of the points, with the constructor taking xmin, xmax, ymin,
		/// ymax in that order. For example, (1,5) and (3,2) give xmin 1, xmax 3, ymin 2, ymax 5. A
		/// null or empty array gives an all-zero box instead of an error.
		/// </summary>
		protected GeometryRectangleFloat GetBoundingBox(GeometryPoint[] points)
		{
			float xmin, xmax, ymin, ymax;
			if ( points != null && points.Length > 0 )
			{
				xmin = (float)points[0].X;
				xmax = (float)points[0].X;
				ymin = (float)points[0].Y;
				ymax = (float)points[0].Y;
				for ( int i = 1; i < points.Length; i++ )
				{
					GeometryPoint currentPoint = points[i];
					xmin = Math.Min(xmin, (float)currentPoint.X);
					xmax = Math.Max(xmax, (float)currentPoint.X);
					ymin = Math.Min(ymin, (float)currentPoint.Y);
					ymax = Math.Max(ymax, (float)currentPoint.Y);
				}

				GeometryRectangleFloat bBox = 
					new GeometryRectangleFloat(xmin, xmax, ymin, ymax);
				return bBox;
			}
			else
			{
				GeometryRectangleFloat bBox = new GeometryRectangleFloat(0, 0, 0, 0);
				return bBox;
			}
		}

		#region Shape file data helpers
		/// <summary>
		/// Appends one point scaled on both axes by toFeetConversionFactor. For example, (10,4)
		/// with a factor of 0.5 becomes (5,2). A null record adds nothing.
		/// </summary>
		private void GetPointCoordinates(IPointData pointData, double toFeetConversionFactor,
			ArrayList coordinateList)
		{
			if ( pointData == null )
				return;

			GeometryPoint rawLocation = pointData.Location;
			GeometryPoint convertedLocation = new GeometryPoint( 
				rawLocation.X * toFeetConversionFactor, rawLocation.Y * toFeetConversionFactor);
			coordinateList.Add(convertedLocation);
		}
		#endregion

		#region CAD file data helpers
		/// <summary>
		/// Skips entities whose name is "insert", compared without regard to case under the current
		/// culture. For every other point it appends to all three lists at once, keeping them
		/// parallel so that index i of each describes the same point.
		/// </summary>
		private void GetPointCoordinates(ICADPointData pointData,
			ArrayList coordinateList, ArrayList colorList, ArrayList isACI7List)
		{
			if ( pointData == null )
				return;

			if ( String.Compare(pointData.Entity, "insert", true, CultureInfo.CurrentCulture) != 0 )
			{
				GeometryPoint location = pointData.Location;
				coordinateList.Add(location);

				DrawingColor color = pointData.Color;
				colorList.Add(color);

				bool isACI7 = pointData.IsACI7;
				isACI7List.Add(isACI7);
			}
		}

		/// <summary>
		/// Appends every point of the record in order. Null records and empty point arrays add
		/// nothing.
		/// </summary>
		private void GetMultipointCoordinates(ICADPointsData pointsData, ArrayList coordinateList)
		{
			GeometryPoint[] points = null;

			if ( pointsData == null )
				return;

			points = pointsData.Points;

			if ( points == null || points.Length <= 0 )
				return;

			coordinateList.AddRange(points);
		}

		/// <summary>
		/// Flattens every non-empty part into coordinateList and adds one color, one length and one
		/// bounding box per part, so the lengths are what later splits the flat coordinate list
		/// back into parts. For example, parts of 3 and 2 points add 5 coordinates and lengths 3
		/// and 2. Empty parts add nothing to any list, which keeps the four lists in step.
		/// </summary>
		private void GetPolylineData(ICADPolylineData polylineData,
			byte opacity, bool useLineColor, DrawingColor aci7Color, DrawingColor lineColor,
			ArrayList coordinateList, ArrayList colorList, ArrayList lengthList, ArrayList boundingBoxList)
		{
			GeometryPoint[] points = null;

			if ( polylineData == null )
				return;

			ICADPartsData parts = polylineData.Parts;

			int partsCount = parts.Count;
			for ( int partsIndex = 0; partsIndex < partsCount; partsIndex++ )
			{
				ICADPointsData partPoints = parts[partsIndex];
				points = partPoints.Points;
				if ( points == null || points.Length <= 0 )
					continue;

				DrawingColor color;
				// With useLineColor every part gets lineColor with its own alpha. Otherwise ACI 7
				// entities take aci7Color and others their own color, and the alpha is set to
				// opacity.
				if ( useLineColor )
				{
					color = lineColor;
				}
				else
				{
					if ( polylineData.IsACI7 )
						color = aci7Color;
					else
						color = polylineData.Color;

					color.Alpha = opacity;
				}

				// Starting from the extreme float values lets the first point set every bound. The
				// loop only runs for non-empty parts, so these values never reach the box
				// unchanged.
				float xmin, xmax, ymin, ymax;
				xmin = float.MaxValue;
				xmax = float.MinValue;
				ymin = float.MaxValue;
				ymax = float.MinValue;
				for ( int i = 0; i < points.Length; i++ )
				{
					GeometryPoint currentPoint = points[i];
					coordinateList.Add(currentPoint);

					xmin = Math.Min(xmin, (float)currentPoint.X);
					xmax = Math.Max(xmax, (float)currentPoint.X);
					ymin = Math.Min(ymin, (float)currentPoint.Y);
					ymax = Math.Max(ymax, (float)currentPoint.Y);
				}
				colorList.Add(color);
				lengthList.Add(points.Length);
				GeometryRectangleFloat bBox = 
					new GeometryRectangleFloat(xmin, xmax, ymin, ymax);
				boundingBoxList.Add(bBox);
			}
		}

		/// <summary>
		/// Same as GetPolylineData, except that each part is closed by appending its first point
		/// again. A 4-point part therefore adds 5 coordinates and length 5. The bounding box is
		/// computed before the closing point is added, which does not change it because that point
		/// is already inside.
		/// </summary>
		private void GetPolygonData(ICADPolygonData polygonData, 
			byte opacity, bool useLineColor, DrawingColor aci7Color, DrawingColor lineColor,
			ArrayList coordinateList, ArrayList colorList, ArrayList lengthList, ArrayList boundingBoxList)
		{
			GeometryPoint[] points = null;

			if ( polygonData == null )
				return;

			ICADPartsData parts = polygonData.Parts;

			int partsCount = parts.Count;
			for ( int partsIndex = 0; partsIndex < partsCount; partsIndex++ )
			{
				ICADPointsData partPoints = parts[partsIndex];
				points = partPoints.Points;
				if ( points == null || points.Length <= 0 )
					continue;

				DrawingColor color;
				if ( useLineColor )
				{
					color = lineColor;
				}
				else
				{
					if ( polygonData.IsACI7 )
						color = aci7Color;
					else
						color = polygonData.Color;

					color.Alpha = opacity;
				}

				float xmin, xmax, ymin, ymax;
				xmin = float.MaxValue;
				xmax = float.MinValue;
				ymin = float.MaxValue;
				ymax = float.MinValue;
				for ( int i = 0; i < points.Length; i++ )
				{
					GeometryPoint currentPoint = points[i];
					coordinateList.Add(currentPoint);

					xmin = Math.Min(xmin, (float)currentPoint.X);
					xmax = Math.Max(xmax, (float)currentPoint.X);
					ymin = Math.Min(ymin, (float)currentPoint.Y);
					ymax = Math.Max(ymax, (float)currentPoint.Y);
				}
				// to close polygon
				coordinateList.Add(points[0]);
				colorList.Add(color);
				lengthList.Add(points.Length + 1);
				GeometryRectangleFloat bBox = 
					new GeometryRectangleFloat(xmin, xmax, ymin, ymax);
				boundingBoxList.Add(bBox);
			}
		}

		/// <summary>
		/// Adds one string: every character goes to characterList, and its length, anchor point,
		/// color, scale pair and rotation go to the other lists, so the length is what splits the
		/// flat character list back into strings. Records with more than one part, empty text, no
		/// points or fewer than two coordinates add nothing to any list.
		/// </summary>
		private void GetTextData(ICADTextData textData, 
			byte opacity, bool useLineColor, DrawingColor aci7Color, DrawingColor lineColor,
			IFontInfo fontInfo,
			ArrayList characterList, ArrayList lengthList,
			ArrayList coordinateList, ArrayList colorList,
			ArrayList scaleList, ArrayList rotationList)
		{
			GeometryPoint[] coordinates = null;

			if ( textData == null )
				return;

			ICADPartsData parts = textData.Parts;

			if ( parts.Count > 1 )
				return;

			string text = textData.Text;
			if ( text == null || text.Length == 0 )
				return;

			int textLength = text.Length;

			// retrieve the points associated with this text object
			ICADPointsData pointsData = parts[0];
			if ( pointsData.Count <= 0 )
				return;
			coordinates = pointsData.Points;
			if ( coordinates.Length < 2 )
				return;

			// retrieve the useful coordinates
			int secondToLastPoint = coordinates.Length - 2;
			int useableCoordinateIndex = secondToLastPoint;
			double angle = MathLibrary.CalculateAngleOfLine(coordinates[secondToLastPoint],
				coordinates[secondToLastPoint + 1]);
			// if an angle of 180 degrees is returned, use the last point
			// because going from east (second to last) to west (last)
			// is an angle of 180 degrees
			if ( angle == 180 )
			{
				angle = 0;
				useableCoordinateIndex = secondToLastPoint + 1;
			}

			// calculate the xscale and yscale for the text line
			double lineLength = MathLibrary.CalculateLineLength(coordinates[secondToLastPoint], 
				coordinates[secondToLastPoint + 1]);

			double estimatedWidth = 0;
			double estimatedHeight = 0;
			IGlyphMetrics glyphMetrics = fontInfo.GlyphMetrics;
			glyphMetrics.MeasureString(text, out estimatedWidth, out estimatedHeight);

			// Stretches the measured string to fill the baseline. For example, a line of length 20
			// and a measured width of 10 give xscale 2.
			double xscale = lineLength / estimatedWidth;

			ICADExtendedTextData extendedTextData = textData as ICADExtendedTextData;
			DrawingColor color;
			if (useLineColor)
			{
				color = lineColor;
			}
			else
			{
				if ( textData.IsACI7 )
					color = aci7Color;
				else
					color = textData.Color;
				color.Alpha = opacity;
			}
			double textHeight = extendedTextData.TextHeight;
			// Scales the measured height to the entity's text height. For example, a TextHeight of
			// 5 and a measured height of 2.5 give yscale 2.
			double yscale = textHeight / estimatedHeight;

			char[] characters = text.ToCharArray();
			for (int i = 0; i < textLength; i++)
			{
				characterList.Add(characters[i]);
			}
			lengthList.Add(textLength);
			coordinateList.Add(coordinates[useableCoordinateIndex]);
			colorList.Add(color);
			// The scale pair is stored as a GeometryPoint, with X holding xscale and Y holding
			// yscale.
			GeometryPoint location = new GeometryPoint(xscale, yscale);
			scaleList.Add(location);
			rotationList.Add(angle);
		}
		#endregion
		#endregion

		#endregion

		#endregion

		#region Private Data
		/// <summary>
		/// Set by SetElementBaseSize as (width, height), and reset by Dispose.
		/// </summary>
		private GeometryPoint m_elementBaseSize;

		/// <summary>
		/// Device-space clipping rectangle, only recorded here. It is used by subclasses together
		/// with m_clippingEnabled.
		/// </summary>
		private System.Drawing.Rectangle m_deviceClippingRegion;

		/// <summary>
		/// Device-to-world ratio per axis. It starts as (1,1) and is restored to that by Dispose.
		/// </summary>
		private GeometryPoint m_deviceToWorldRatio;

		private bool m_clippingEnabled;

		private bool m_viewLocked;

		/// <summary>
		/// Maps each uint drawing id to the CAD drawing-data object built for it. Entries that
		/// implement IReferenceCounted are released once when removed or when Dispose runs.
		/// </summary>
		private IDictionary m_drawingIdToCADDrawingDataMap;

		/// <summary>
		/// Same ownership rules as the CAD table, for drawings built from shape-file data sets.
		/// </summary>
		private IDictionary m_drawingIdToShapeFileDrawingDataMap;

		/// <summary>
		/// Next id to hand out. It is shared by both tables, so CAD and shape-file drawings never
		/// receive the same id from the Generate methods.
		/// </summary>
		private uint m_nextId;

		private bool m_colorKeyingEnabled;

		/// <summary>
		/// Set only by the constructor and SetColorKey. Dispose leaves it unchanged.
		/// </summary>
		private DrawingColor m_colorKey;

		/// <summary>
		/// Set only by the constructor and SetColorValue. Dispose leaves it unchanged.
		/// </summary>
		private DrawingColor m_colorValue;

		/// <summary>
		/// Raw device-context pointer from SetDC. It is null until SetDC is called and is passed to
		/// each text drawing when it is created.
		/// </summary>
		unsafe private HDC__* m_hDC;		// handle to device context
		#endregion
	}
	#endregion
}
