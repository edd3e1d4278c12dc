/*
 * Reads CAD and shape file data sets into flat buffers allocated with the C runtime malloc, shifts
 * such buffers to a new drawing offset, and merges reference-counted drawing records from another
 * map into this helper's CAD or shape file map. Each reader walks its data set's cursor from the
 * first record to the last and gathers values into ArrayLists. The Copy helpers then copy each
 * list into one malloc buffer of the matching element type. Polyline, polygon and text data are
 * flattened, with all points or characters end to end and a parallel length buffer giving each
 * item's share. The offset methods rewrite such buffers in place and rely on the lengths and
 * counts the readers returned.
 */
using System;
using System.Collections;
using Syrofen.Support.Cad;
using Syrofen.Support.Support;
using Syrofen.GraphicsFileLibrary.VectorFileLibrary.ShapeFile;

namespace Syrofen.GraphicsLibrary.Support
{
	/// <summary>
	/// The native half of VectorFileDrawingHelperBase: reading CAD and shape file data sets into
	/// the C runtime buffers that the background drawing records own, moving those buffers to a
	/// new drawing offset, and taking over the records of another helper.
	/// Buffer layouts: coordinates as GeometryPoint (two doubles), colours as DrawingColor (RGBA
	/// bytes), lengths as int, bounding boxes as GeometryRectangleFloat, ACI 7 flags as one byte,
	/// characters as UTF-16 units, scales as GeometryPoint and rotations as double degrees.
	/// </summary>
	public abstract partial class VectorFileDrawingHelperBase
	{
		#region Generate drawings from data
		/// <summary>
		/// The records are shared with the helper they come from: each gains a reference and keeps
		/// its drawing id here, and later ids are handed out past the highest one taken over.
		/// </summary>
		public virtual void GeneratePointCADDrawingsFromData(IDictionary drawingIdToPointDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToPointDrawingDataMap, m_drawingIdToCADDrawingDataMap);
		}

		/// <summary>
		/// Point, polyline, polygon and text records all go into the one CAD map, so a drawing id
		/// names at most one CAD drawing of any kind.
		/// </summary>
		public virtual void GeneratePolylineCADDrawingsFromData(IDictionary drawingIdToPolylineDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToPolylineDrawingDataMap, m_drawingIdToCADDrawingDataMap);
		}

		public virtual void GeneratePolygonCADDrawingsFromData(IDictionary drawingIdToPolygonDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToPolygonDrawingDataMap, m_drawingIdToCADDrawingDataMap);
		}

		public virtual void GenerateTextCADDrawingsFromData(IDictionary drawingIdToTextDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToTextDrawingDataMap, m_drawingIdToCADDrawingDataMap);
		}

		/// <summary>
		/// Shape file records go into a separate map, so one id can name both a CAD and a shape
		/// file drawing, though both maps raise the same m_nextId.
		/// </summary>
		public virtual void GeneratePointShapeFileDrawingsFromData(IDictionary drawingIdToPointDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToPointDrawingDataMap, m_drawingIdToShapeFileDrawingDataMap);
		}

		public virtual void GeneratePolylineShapeFileDrawingsFromData(IDictionary drawingIdToPolylineDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToPolylineDrawingDataMap, m_drawingIdToShapeFileDrawingDataMap);
		}

		public virtual void GeneratePolygonShapeFileDrawingsFromData(IDictionary drawingIdToPolygonDrawingDataMap)
		{
			AddDrawingsFromData(drawingIdToPolygonDrawingDataMap, m_drawingIdToShapeFileDrawingDataMap);
		}

		/// <summary>
		/// Copies each usable entry of the source map into targetMap under the same id; a null
		/// source map adds nothing.
		/// </summary>
		private void AddDrawingsFromData(IDictionary drawingIdToDrawingDataMap, IDictionary targetMap)
		{
			if (drawingIdToDrawingDataMap == null)
				return;

			IDictionaryEnumerator enumerator = drawingIdToDrawingDataMap.GetEnumerator();
			while (enumerator.MoveNext())
			{
				// The key is unboxed straight to uint, so a source map keyed by any other type
				// throws InvalidCastException here.
				uint drawingId = (uint)enumerator.Key;
				IReferenceCounted refCounted = enumerator.Value as IReferenceCounted;
				// Id 0 and values that are not IReferenceCounted are skipped, so they gain no
				// reference and do not move m_nextId.
				if (drawingId == 0 || refCounted == null)
					continue;

				// The incoming record gains its reference before anything is released; a different
				// record already stored under the same id gives up one reference.
				refCounted.AddReference();
				IReferenceCounted replaced = targetMap[drawingId] as IReferenceCounted;
				if (replaced != null && replaced != refCounted)
					replaced.ReleaseReference();
				targetMap[drawingId] = refCounted;
				// Keeps m_nextId above every id taken: with m_nextId 5 and ids 3 and 9, it ends at
				// 10.
				if (drawingId >= m_nextId)
					m_nextId = drawingId + 1;
			}
		}
		#endregion

		#region CAD file data
		/// <summary>
		/// A single point adds its coordinate, colour and ACI 7 flag, but a multipoint adds
		/// coordinates only, so colorCount can be smaller than pointCount.
		/// </summary>
		private void GetPointCADFileData(ICADFileDataSet cadFileDataSet, out IntPtr coordinates, out int pointCount,
			out IntPtr colors, out int colorCount, out IntPtr isACI7s)
		{
			ArrayList coordinateList = new ArrayList();
			ArrayList colorList = new ArrayList();
			ArrayList isACI7List = new ArrayList();

			int count = cadFileDataSet.Count;
			// MoveFirst runs only when there is a record and MoveNext only between records, so the
			// cursor never moves past the last one; GeometryData is read at the current position.
			if (count > 0)
				cadFileDataSet.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				ICADGeometryData geometryData = cadFileDataSet.GeometryData;
				// Records of any other geometry type add nothing.
				if (geometryData is ICADPointData)
					GetPointCoordinates((ICADPointData)geometryData, coordinateList, colorList, isACI7List);
				else if (geometryData is ICADPointsData)
					GetMultipointCoordinates((ICADPointsData)geometryData, coordinateList);
				if (i < count - 1)
					cadFileDataSet.MoveNext();
			}

			// An empty list is copied as IntPtr.Zero, paired with a count of 0.
			pointCount = coordinateList.Count;
			coordinates = CopyPoints(coordinateList);
			colorCount = colorList.Count;
			colors = CopyColors(colorList);
			isACI7s = CopyFlags(isACI7List);
		}

		/// <summary>
		/// Each record is handed to GetPolylineData as ICADPolylineData, null when the cast fails;
		/// polylineCount is the number of lengths added, not the record count.
		/// </summary>
		private void GetPolylineCADFileData(ICADFileDataSet cadFileDataSet, byte opacity, bool useLineColor,
			DrawingColor aci7Color, DrawingColor lineColor, out IntPtr coordinates, out IntPtr colors, out IntPtr lengths,
			out IntPtr boundingBoxes, out int polylineCount)
		{
			ArrayList coordinateList = new ArrayList();
			ArrayList colorList = new ArrayList();
			ArrayList lengthList = new ArrayList();
			ArrayList boundingBoxList = new ArrayList();

			int count = cadFileDataSet.Count;
			if (count > 0)
				cadFileDataSet.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				GetPolylineData(cadFileDataSet.GeometryData as ICADPolylineData, opacity, useLineColor, aci7Color, lineColor,
					coordinateList, colorList, lengthList, boundingBoxList);
				if (i < count - 1)
					cadFileDataSet.MoveNext();
			}

			polylineCount = lengthList.Count;
			coordinates = CopyPoints(coordinateList);
			colors = CopyColors(colorList);
			lengths = CopyInts(lengthList);
			boundingBoxes = CopyBoxes(boundingBoxList);
		}

		/// <summary>
		/// Same cursor walk as GetPolylineCADFileData, with each record handed to GetPolygonData as
		/// ICADPolygonData.
		/// </summary>
		private void GetPolygonCADFileData(ICADFileDataSet cadFileDataSet, byte opacity, bool useLineColor,
			DrawingColor aci7Color, DrawingColor lineColor, out IntPtr coordinates, out IntPtr colors, out IntPtr lengths,
			out IntPtr boundingBoxes, out int polygonCount)
		{
			ArrayList coordinateList = new ArrayList();
			ArrayList colorList = new ArrayList();
			ArrayList lengthList = new ArrayList();
			ArrayList boundingBoxList = new ArrayList();

			int count = cadFileDataSet.Count;
			if (count > 0)
				cadFileDataSet.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				GetPolygonData(cadFileDataSet.GeometryData as ICADPolygonData, opacity, useLineColor, aci7Color, lineColor,
					coordinateList, colorList, lengthList, boundingBoxList);
				if (i < count - 1)
					cadFileDataSet.MoveNext();
			}

			polygonCount = lengthList.Count;
			coordinates = CopyPoints(coordinateList);
			colors = CopyColors(colorList);
			lengths = CopyInts(lengthList);
			boundingBoxes = CopyBoxes(boundingBoxList);
		}

		/// <summary>
		/// Characters of all strings lie end to end in one UTF-16 buffer, and the lengths buffer
		/// gives each string's character count; stringCount is the number of lengths added.
		/// </summary>
		private void GetTextCADFileData(ICADFileDataSet cadFileDataSet, byte opacity, bool useLineColor,
			DrawingColor aci7Color, DrawingColor lineColor, IFontInfo fontInfo, out IntPtr characters, out IntPtr lengths,
			out IntPtr coordinates, out IntPtr colors, out IntPtr scales, out IntPtr rotations, out int stringCount)
		{
			ArrayList characterList = new ArrayList();
			ArrayList lengthList = new ArrayList();
			ArrayList coordinateList = new ArrayList();
			ArrayList colorList = new ArrayList();
			ArrayList scaleList = new ArrayList();
			ArrayList rotationList = new ArrayList();

			int count = cadFileDataSet.Count;
			if (count > 0)
				cadFileDataSet.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				GetTextData(cadFileDataSet.GeometryData as ICADTextData, opacity, useLineColor, aci7Color, lineColor, fontInfo,
					characterList, lengthList, coordinateList, colorList, scaleList, rotationList);
				if (i < count - 1)
					cadFileDataSet.MoveNext();
			}

			stringCount = lengthList.Count;
			characters = CopyCharacters(characterList);
			lengths = CopyInts(lengthList);
			coordinates = CopyPoints(coordinateList);
			colors = CopyColors(colorList);
			scales = CopyPoints(scaleList);
			rotations = CopyDoubles(rotationList);
		}
		#endregion

		#region Shape file data
		/// <summary>
		/// Each point is scaled by toFeetConversionFactor on both axes: with factor 2, (1.5, 3)
		/// becomes (3, 6); a multipoint whose Points is null adds nothing.
		/// </summary>
		private IntPtr GetPointShapeFileCoordinateData(IShapeFileDataSet shapeFileDataSet, double toFeetConversionFactor,
			out int pointCount)
		{
			ArrayList coordinateList = new ArrayList();

			int count = shapeFileDataSet.Count;
			if (count > 0)
				shapeFileDataSet.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				object shapeData = shapeFileDataSet.ShapeData;
				if (shapeData is IPointData)
				{
					GetPointCoordinates((IPointData)shapeData, toFeetConversionFactor, coordinateList);
				}
				else if (shapeData is IMultipointData)
				{
					GeometryPoint[] points = ((IMultipointData)shapeData).Points;
					if (points != null)
					{
						foreach (GeometryPoint point in points)
							coordinateList.Add(new GeometryPoint(point.X * toFeetConversionFactor, point.Y * toFeetConversionFactor));
					}
				}
				if (i < count - 1)
					shapeFileDataSet.MoveNext();
			}

			pointCount = coordinateList.Count;
			return CopyPoints(coordinateList);
		}

		/// <summary>
		/// Polylines and polygons share one reader, which accepts either shape whichever wrapper is
		/// called.
		/// </summary>
		private IntPtr GetPolylineShapeFileCoordinateData(IShapeFileDataSet shapeFileDataSet, double toFeetConversionFactor,
			out IntPtr lengths, out IntPtr boundingBoxes, out int polylineCount, out int totalPointCount)
		{
			return GetPartsShapeFileCoordinateData(shapeFileDataSet, toFeetConversionFactor, out lengths, out boundingBoxes,
				out polylineCount, out totalPointCount);
		}

		private IntPtr GetPolygonShapeFileCoordinateData(IShapeFileDataSet shapeFileDataSet, double toFeetConversionFactor,
			out IntPtr lengths, out IntPtr boundingBoxes, out int polygonCount, out int totalPointCount)
		{
			return GetPartsShapeFileCoordinateData(shapeFileDataSet, toFeetConversionFactor, out lengths, out boundingBoxes,
				out polygonCount, out totalPointCount);
		}

		/// <summary>
		/// Each non-empty part of every record becomes one polyline or polygon ring, with its own
		/// length and bounding box.
		/// </summary>
		private IntPtr GetPartsShapeFileCoordinateData(IShapeFileDataSet shapeFileDataSet, double toFeetConversionFactor,
			out IntPtr lengths, out IntPtr boundingBoxes, out int partCount, out int totalPointCount)
		{
			ArrayList coordinateList = new ArrayList();
			ArrayList lengthList = new ArrayList();
			ArrayList boundingBoxList = new ArrayList();

			int count = shapeFileDataSet.Count;
			if (count > 0)
				shapeFileDataSet.MoveFirst();
			for (int i = 0; i < count; i++)
			{
				object shapeData = shapeFileDataSet.ShapeData;
				GeometryPoint[][] parts = null;
				if (shapeData is IPolylineData)
					parts = ((IPolylineData)shapeData).Parts;
				else if (shapeData is IPolygonData)
					parts = ((IPolygonData)shapeData).Parts;

				if (parts != null)
				{
					foreach (GeometryPoint[] part in parts)
					{
						// Null and empty parts are skipped, so no stored length is 0 and partCount
						// counts only parts that have points.
						if (part == null || part.Length <= 0)
							continue;
						// Each part is scaled into a new array before its bounding box is taken,
						// so the box is in the scaled units: [(0,0),(2,4)] with factor 3 becomes
						// [(0,0),(6,12)].
						GeometryPoint[] converted = new GeometryPoint[part.Length];
						for (int j = 0; j < part.Length; j++)
							converted[j] = new GeometryPoint(part[j].X * toFeetConversionFactor, part[j].Y * toFeetConversionFactor);
						coordinateList.AddRange(converted);
						lengthList.Add(converted.Length);
						boundingBoxList.Add(GetBoundingBox(converted));
					}
				}
				if (i < count - 1)
					shapeFileDataSet.MoveNext();
			}

			partCount = lengthList.Count;
			// totalPointCount equals the sum of the stored lengths and is the size of the returned
			// coordinate buffer.
			totalPointCount = coordinateList.Count;
			lengths = CopyInts(lengthList);
			boundingBoxes = CopyBoxes(boundingBoxList);
			return CopyPoints(coordinateList);
		}
		#endregion

		#region Drawing offset
		/// <summary>
		/// Moves count points (or, with lengths, the points of count polylines) from oldDrawingOffset
		/// to newDrawingOffset: each point gains the old offset and loses the new one.
		/// </summary>
		private unsafe void UpdateCoordinatesToNewDrawingOffset(IntPtr coordinates, IntPtr lengths, int count,
			GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			// With lengths, that buffer must hold count ints and coordinates their sum in points;
			// without lengths, coordinates holds count points.
			if (coordinates == IntPtr.Zero || count <= 0)
				return;

			int pointCount = count;
			if (lengths != IntPtr.Zero)
			{
				int* lengthArray = (int*)lengths.ToPointer();
				pointCount = 0;
				for (int i = 0; i < count; i++)
					pointCount += lengthArray[i];
			}

			// The shift is old minus new: old offset (100, 50) and new (110, 40) give dx -10 and
			// dy 10, so (5, 5) becomes (-5, 15).
			double dx = oldDrawingOffset.X - newDrawingOffset.X;
			double dy = oldDrawingOffset.Y - newDrawingOffset.Y;
			GeometryPoint* points = (GeometryPoint*)coordinates.ToPointer();
			for (int i = 0; i < pointCount; i++)
				points[i] = new GeometryPoint(points[i].X + dx, points[i].Y + dy);
		}

		/// <summary>
		/// Boxes move by the same old-minus-new shift as the coordinates, cast to float to match
		/// GeometryRectangleFloat; count is the number of boxes.
		/// </summary>
		private unsafe void UpdateBoundingBoxesToNewDrawingOffset(IntPtr boundingBoxes, int count,
			GeometryPoint oldDrawingOffset, GeometryPoint newDrawingOffset)
		{
			if (boundingBoxes == IntPtr.Zero || count <= 0)
				return;

			float dx = (float)(oldDrawingOffset.X - newDrawingOffset.X);
			float dy = (float)(oldDrawingOffset.Y - newDrawingOffset.Y);
			GeometryRectangleFloat* boxes = (GeometryRectangleFloat*)boundingBoxes.ToPointer();
			for (int i = 0; i < count; i++)
			{
				boxes[i].XMin += dx;
				boxes[i].XMax += dx;
				boxes[i].YMin += dy;
				boxes[i].YMax += dy;
			}
		}
		#endregion

		#region Native buffers
		/// <summary>
		/// A count of 0 or less gives IntPtr.Zero, which the copy loops then never touch; the byte
		/// size is multiplied in 64 bits so a large count cannot overflow int.
		/// </summary>
		private static unsafe IntPtr Allocate(int count, int size)
		{
			if (count <= 0)
				return IntPtr.Zero;
			IntPtr buffer = NativeMethods.malloc(new UIntPtr((ulong)count * (ulong)size));
			// A failed malloc is raised as OutOfMemoryException instead of being handed back as a
			// null buffer.
			if (buffer == IntPtr.Zero)
				throw new OutOfMemoryException();
			return buffer;
		}

		/// <summary>
		/// Each Copy helper unboxes its items to the buffer's element type, so an item of another
		/// type throws InvalidCastException; the malloc buffer is not freed by the garbage
		/// collector.
		/// </summary>
		private static unsafe IntPtr CopyPoints(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(GeometryPoint));
			GeometryPoint* target = (GeometryPoint*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (GeometryPoint)list[i];
			return buffer;
		}

		private static unsafe IntPtr CopyColors(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(DrawingColor));
			DrawingColor* target = (DrawingColor*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (DrawingColor)list[i];
			return buffer;
		}

		private static unsafe IntPtr CopyInts(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(int));
			int* target = (int*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (int)list[i];
			return buffer;
		}

		private static unsafe IntPtr CopyDoubles(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(double));
			double* target = (double*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (double)list[i];
			return buffer;
		}

		/// <summary>
		/// True is stored as 1 and false as 0, one byte per flag.
		/// </summary>
		private static unsafe IntPtr CopyFlags(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(byte));
			byte* target = (byte*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (bool)list[i] ? (byte)1 : (byte)0;
			return buffer;
		}

		/// <summary>
		/// One UTF-16 unit per character, with no terminating zero added.
		/// </summary>
		private static unsafe IntPtr CopyCharacters(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(char));
			char* target = (char*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (char)list[i];
			return buffer;
		}

		private static unsafe IntPtr CopyBoxes(ArrayList list)
		{
			IntPtr buffer = Allocate(list.Count, sizeof(GeometryRectangleFloat));
			GeometryRectangleFloat* target = (GeometryRectangleFloat*)buffer.ToPointer();
			for (int i = 0; i < list.Count; i++)
				target[i] = (GeometryRectangleFloat)list[i];
			return buffer;
		}
		#endregion
	}
}
