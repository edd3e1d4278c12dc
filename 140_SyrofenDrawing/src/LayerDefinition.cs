/*
 * Keeps one drawing layer's objects in step with the native-memory table module that feeds the
 * drawing device. Adding, removing and restoring an object updates the managed list, the ID map
 * and the table together. Removing a composite object also removes its decorations from the
 * per-symbol sub drawing object data and its annotation text from the per-definition annotation
 * data. The internal factories CreateSubDrawingObject and CreateAnnotation make sure that shared
 * data exists before a sub object is built. Colour-coding legends keep a separate list and table,
 * and GetDrawingObject falls back to them. Write and Read must keep exactly the same field order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Syrofen.Drawing.Support;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Mapping;
using Syrofen.Support.Storage;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing
{
	/// <summary>
	/// One layer of the drawing: the drawing objects of one element type, drawn with one symbol.
	/// The geometry, colours and states of the objects live in the layer's table module (a
	/// native-memory table whose pointers feed the drawing device); the objects themselves only
	/// hold their IDs. Decorations (flow arrows, check valves, connections...) and text of the
	/// layer's objects live in sub drawing object data, one per symbol, and annotation text in
	/// annotation data, one per annotation definition. Colour-coding legends of the layer have a
	/// table of their own.
	/// </summary>
	public class LayerDefinition : ILayerDefinition, IStorageAtom
	{
		#region Constants

		/// <summary>
		/// World width and height that a new layer starts with, before a caller or Read sets them.
		/// </summary>
		private const double DEFAULT_SYMBOL_SIZE = 1.0;
		private const int DEFAULT_SYMBOL_PIXEL_SIZE = 16;

		#endregion

		#region Member Variables

		/// <summary>
		/// The owning drawing. FontInfo, Hdc and TextOptionsQuery fall back to null or IntPtr.Zero
		/// when it is null, but link-end lookup, connections, legends and DXF export call it
		/// directly.
		/// </summary>
		IDrawing m_drawing;
		/// <summary>
		/// Chooses the table module class (NewTableModule), the drawing object class
		/// (NewDrawingObject) and which Add*DrawingObjects batch call the layer accepts.
		/// </summary>
		ShapeType m_shapeType = ShapeType.Point;
		int m_elementTypeID = -1;
		DrawingSymbol m_symbol = DrawingSymbol.Circle;
		/// <summary>
		/// Read only when a point layer makes its objects: directed nodes take precedence over
		/// non-connective ones.
		/// </summary>
		bool m_hasDirectedNodes;
		bool m_hasNonConnectiveNodes;
		bool m_hasReferenceNodes;
		bool m_canBeSplit = true;
		/// <summary>
		/// Cleared by both Write and Read, so it stays true only for a layer that has not yet been
		/// stored or loaded.
		/// </summary>
		bool m_isNew = true;

		double m_symbolWidth = DEFAULT_SYMBOL_SIZE;
		double m_symbolHeight = DEFAULT_SYMBOL_SIZE;
		int m_symbolPixelWidth = DEFAULT_SYMBOL_PIXEL_SIZE;
		int m_symbolPixelHeight = DEFAULT_SYMBOL_PIXEL_SIZE;
		/// <summary>
		/// Stays -1 until a caller assigns the layer a position.
		/// </summary>
		int m_index = -1;
		/// <summary>
		/// Never null, because the Label setter turns null into an empty string; a non-empty label
		/// becomes the DXF layer name.
		/// </summary>
		string m_label = string.Empty;
		bool m_isVisible = true;
		bool m_canDelete = true;
		bool m_canChangeSymbol = true;
		SymbolStyle m_symbolStyle = SymbolStyle.CAD;
		bool m_canChangeSymbolStyle = true;
		double m_symbolSizeMultiplier = 1.0;
		double m_lineWidthMultiplier = 1.0;
		/// <summary>
		/// Gives the DXF layer colour and the colour of an exported polyline that has no vertex
		/// colours.
		/// </summary>
		DrawingColor m_defaultColor = ColorLibrary.ToDrawingColor(System.Drawing.Color.Black);
		/// <summary>
		/// Stored by ShowConnections(bool) and returned by ShowConnections(); connections
		/// re-evaluate their active state when it changes.
		/// </summary>
		bool m_showConnections = true;
		/// <summary>
		/// Gates flow arrows: a flow arrow is active only while this flag and its link's IsActive
		/// are both true.
		/// </summary>
		bool m_showLandaVioions = true;

		/// <summary>
		/// Thresholds tested by IsVisibleAtZoom; changed only through the Update methods, so
		/// minimum never exceeds maximum through them.
		/// </summary>
		ZoomDependentVisibilityData m_zoomDependentVisibilityData = new ZoomDependentVisibilityData();

		/// <summary>
		/// Null after the read-from-storage constructor until the TableModule getter or Read
		/// creates one for the current shape type.
		/// </summary>
		IDrawingObjectTableModule m_tableModule;
		/// <summary>
		/// Built with true here and rebuilt the same way in Read; legend rows are keyed by
		/// colour-coding definition ID.
		/// </summary>
		PointDrawingObjectTableModule m_colorCodingLegendTableModule = new PointDrawingObjectTableModule(true);

		/// <summary>
		/// The list and the ID map always hold the same live objects; list order is the order of
		/// Write, export and every per-object loop.
		/// </summary>
		ArrayList m_drawingObjects = new ArrayList();
		Hashtable m_idToDrawingObject = new Hashtable();
		/// <summary>
		/// Objects removed with makeRestorable, kept until RestoreDrawingObject,
		/// RemoveAllDrawingObjects or ClearRestorableDrawingObjectData. Write does not store them.
		/// </summary>
		Hashtable m_idToRemovedDrawingObject = new Hashtable();

		// Sub drawing object data, keyed by DrawingSymbol, in the order they were created.
		ArrayList m_subDrawingObjectData = new ArrayList();
		// Annotation data, keyed by annotation definition ID, in the order they were created.
		ArrayList m_annotationData = new ArrayList();

		/// <summary>
		/// Searched linearly by ID in TryGetColorCodingLegend, so it holds at most one legend per
		/// definition ID when added only through UpdateColorCodingLegend.
		/// </summary>
		ArrayList m_colorCodingLegendDrawingObjects = new ArrayList();
		/// <summary>
		/// Colour-coding definition ID to the drawing ID of its legend data; Write stores one entry
		/// per legend, 0 where none is mapped.
		/// </summary>
		IHmIDToObjectDictionary m_colorCodingIDToDrawingIDMap = new HmIDToObjectHashtable();

		#endregion

		#region Constructors

		/// <summary>
		/// A layer to be read from storage.
		/// </summary>
		public LayerDefinition(IDrawing drawing)
		{
			// The table module is left unmade here; Read builds it from the stored shape type.
			m_drawing = drawing;
		}

		/// <summary>
		/// A layer whose point objects, if any, are plain connective nodes.
		/// </summary>
		public LayerDefinition(IDrawing drawing, ShapeType shapeType, int elementTypeID, DrawingSymbol symbol)
			: this(drawing, shapeType, elementTypeID, symbol, false, false)
		{
		}

		public LayerDefinition(IDrawing drawing, ShapeType shapeType, int elementTypeID, DrawingSymbol symbol,
			bool hasDirectedNodes, bool hasNonConnectiveNodes)
		{
			m_drawing = drawing;
			m_shapeType = shapeType;
			m_elementTypeID = elementTypeID;
			m_symbol = symbol;
			m_hasDirectedNodes = hasDirectedNodes;
			m_hasNonConnectiveNodes = hasNonConnectiveNodes;
			// Made now so the table matches the shape type passed in, rather than the Point
			// default.
			m_tableModule = NewTableModule();
		}

		#endregion

		#region Drawing objects

		public IDrawingObject AddDrawingObject(int id)
		{
			// Adding is idempotent: an ID already present returns that object untouched. Because
			// GetDrawingObject also searches legends, an ID equal to a legend's definition ID
			// returns the legend instead of adding anything.
			IDrawingObject drawingObject = GetDrawingObject(id);
			if (drawingObject != null)
				return drawingObject;

			// NewDrawingObject picks the class from the shape type, then the object joins both the
			// list and the ID map.
			drawingObject = NewDrawingObject(id);
			AddToCollections(drawingObject);
			return drawingObject;
		}

		public bool AddNodeDrawingObjects(int[] ids, GeometryPoint[] locations, DrawingColor[] colors,
			int[] lengths, bool[] isActives)
		{
			// Only a point layer takes nodes. ids, locations, colors and isActives are parallel
			// arrays; colors and isActives may be null and are then left as they are.
			if (ids == null || m_shapeType != ShapeType.Point)
				return false;

			for (int i = 0; i < ids.Length; i++)
			{
				// Returns false at the first ID that does not give a point object, such as a
				// legend's ID; nodes handled before it stay in the layer.
				IPointDrawingObject node = AddDrawingObject(ids[i]) as IPointDrawingObject;
				if (node == null)
					return false;

				node.Location = locations[i];
				if (colors != null)
					node.Color = colors[i];
				if (isActives != null)
					node.IsActive = isActives[i];
			}
			return true;
		}

		public bool AddLinkDrawingObjects(int[] ids, GeometryPoint[] points, DrawingColor[] colors,
			int[] lengths, bool[] isActives, int[] startIds, int[] stopIds)
		{
			if (ids == null || m_shapeType != ShapeType.Polyline)
				return false;

			// points holds every link's vertices back to back and lengths[i] is link i's vertex
			// count. For lengths {2, 3}, link 0 takes points[0..1], link 1 takes points[2..4], and
			// pointIndex ends at 5.
			int pointIndex = 0;
			for (int i = 0; i < ids.Length; i++)
			{
				int length = lengths[i];
				GeometryPoint[] linkPoints = new GeometryPoint[length];
				Array.Copy(points, pointIndex, linkPoints, 0, length);
				pointIndex += length;

				IPolylineDrawingObject link = AddDrawingObject(ids[i]) as IPolylineDrawingObject;
				if (link == null)
					return false;

				link.Points = linkPoints;
				if (colors != null)
					link.Colors = FilledColors(colors[i], length);
				if (isActives != null)
					link.IsActive = isActives[i];

				// Only LinkDrawingObject instances take start and stop nodes; each end ID is
				// resolved through the drawing's search of its layers, and a result that is not a
				// link end object becomes null.
				LinkDrawingObject linkDrawingObject = link as LinkDrawingObject;
				if (linkDrawingObject != null && m_drawing != null)
				{
					if (startIds != null)
						linkDrawingObject.StartNode = m_drawing.FindDrawingObjectInLayers(startIds[i]) as ILinkEndDrawingObject;
					if (stopIds != null)
						linkDrawingObject.StopNode = m_drawing.FindDrawingObjectInLayers(stopIds[i]) as ILinkEndDrawingObject;
				}
			}
			return true;
		}

		public bool AddPolygonDrawingObjects(int[] ids, GeometryPoint[] points, DrawingColor[] colors,
			int[] lengths, bool[] isActives)
		{
			if (ids == null || m_shapeType != ShapeType.Polygon)
				return false;

			// Same flat-buffer layout as links: lengths {4, 3} gives the first polygon
			// points[0..3] and the second points[4..6].
			int pointIndex = 0;
			for (int i = 0; i < ids.Length; i++)
			{
				int length = lengths[i];
				GeometryPoint[] polygonPoints = new GeometryPoint[length];
				Array.Copy(points, pointIndex, polygonPoints, 0, length);
				pointIndex += length;

				IPolygonDrawingObject polygon = AddDrawingObject(ids[i]) as IPolygonDrawingObject;
				if (polygon == null)
					return false;

				polygon.Points = polygonPoints;
				if (colors != null)
					polygon.Colors = FilledColors(colors[i], length);
				if (isActives != null)
					polygon.IsActive = isActives[i];
			}
			return true;
		}

		public void RemoveDrawingObject(int id)
		{
			RemoveDrawingObjects(new int[] { id }, false);
		}

		public void RemoveDrawingObjects(int[] ids)
		{
			RemoveDrawingObjects(ids, false);
		}

		/// <summary>
		/// Each known ID is taken out in this order: references, sub objects and annotation, then
		/// the list and map. The whole ID array, unknown IDs included, then goes to the table
		/// module in one call.
		/// </summary>
		public void RemoveDrawingObjects(int[] ids, bool makeRestorable)
		{
			if (ids == null)
				return;

			foreach (int id in ids)
			{
				IDrawingObject drawingObject = m_idToDrawingObject[id] as IDrawingObject;
				if (drawingObject == null)
					continue;

				// References are dropped before the sub objects and collections are cleared, while
				// the object is still fully in place.
				drawingObject.RemoveReferences();
				RemoveSubObjectsOf(drawingObject as ICompositeDrawingObject, makeRestorable);
				m_drawingObjects.Remove(drawingObject);
				m_idToDrawingObject.Remove(id);
				// Kept under its ID, so a later RestoreDrawingObject can put the same instance
				// back with its sub objects.
				if (makeRestorable)
					m_idToRemovedDrawingObject[id] = drawingObject;
			}
			TableModule.RemoveDrawingObjects(ids, makeRestorable);
		}

		/// <summary>
		/// index is a position in list order, not a table row; the object leaves through the ID
		/// path, so it is not restorable.
		/// </summary>
		public void RemoveDrawingObjectAt(int index)
		{
			IDrawingObject drawingObject = m_drawingObjects[index] as IDrawingObject;
			RemoveDrawingObject(drawingObject.ID);
		}

		/// <summary>
		/// Empties the objects, the restorable record and every sub drawing object and annotation
		/// data, but keeps those data entries in their lists, so their symbol and visibility
		/// settings remain. Legends are not touched.
		/// </summary>
		public void RemoveAllDrawingObjects()
		{
			foreach (IDrawingObject drawingObject in m_drawingObjects)
				drawingObject.RemoveReferences();

			m_drawingObjects.Clear();
			m_idToDrawingObject.Clear();
			m_idToRemovedDrawingObject.Clear();
			TableModule.RemoveAllDrawingObjects();
			foreach (DrawingObjectData data in m_subDrawingObjectData)
				data.RemoveAllDrawingObjects();
			foreach (AnnotationData data in m_annotationData)
				data.RemoveAllAnnotation();
		}

		/// <summary>
		/// Both the managed record and the table module must agree the ID can come back; otherwise
		/// null and nothing changes.
		/// </summary>
		public IDrawingObject RestoreDrawingObject(int id)
		{
			IDrawingObject drawingObject = m_idToRemovedDrawingObject[id] as IDrawingObject;
			if (drawingObject == null || !TableModule.CanRestoreDrawingObject(id))
				return null;

			// Undoes RemoveDrawingObjects in reverse: table row, sub objects, references, then
			// collections. The object is appended, so it now comes last in list order.
			TableModule.RestoreDrawingObject(id);
			m_idToRemovedDrawingObject.Remove(id);
			RestoreSubObjectsOf(drawingObject as ICompositeDrawingObject);
			drawingObject.RestoreReferences();
			AddToCollections(drawingObject);
			return drawingObject;
		}

		/// <summary>
		/// The legends are consulted only when no layer object has the ID, so layer objects win
		/// where IDs coincide.
		/// </summary>
		public IDrawingObject GetDrawingObject(int id)
		{
			IDrawingObject drawingObject = m_idToDrawingObject[id] as IDrawingObject;
			if (drawingObject == null)
			{
				ColorCodingLegendDrawingObject legend;
				if (TryGetColorCodingLegend(id, out legend))
					return legend;
			}
			return drawingObject;
		}

		/// <summary>
		/// Missing IDs are skipped, so the result can be shorter than ids; a null ids gives an
		/// empty array.
		/// </summary>
		public IDrawingObject[] GetDrawingObjects(int[] ids)
		{
			ArrayList drawingObjects = new ArrayList();
			if (ids != null)
			{
				foreach (int id in ids)
				{
					IDrawingObject drawingObject = GetDrawingObject(id);
					if (drawingObject != null)
						drawingObjects.Add(drawingObject);
				}
			}
			return (IDrawingObject[])drawingObjects.ToArray(typeof(IDrawingObject));
		}

		public IDrawingObject[] GetDrawingObjects(HmIDCollection ids)
		{
			return GetDrawingObjects(ids == null ? null : ids.ToArray());
		}

		/// <summary>
		/// indices are row positions in the table module; each is mapped to the ID stored in that
		/// row. For indices {0, 2} the result holds the IDs of rows 0 and 2, in that order. A null
		/// array throws.
		/// </summary>
		public int[] GetDomainElementIDs(int[] indices)
		{
			int[] ids = new int[indices.Length];
			for (int i = 0; i < indices.Length; i++)
				ids[i] = TableModule.GetIDAt(indices[i]);
			return ids;
		}

		/// <summary>
		/// After this no removed object can be restored: RestoreDrawingObject returns null for
		/// every ID.
		/// </summary>
		public void ClearRestorableDrawingObjectData()
		{
			m_idToRemovedDrawingObject.Clear();
			TableModule.ClearRestorableDrawingObjectData();
			foreach (DrawingObjectData data in m_subDrawingObjectData)
				data.ClearRestorableDrawingObjectData();
			foreach (AnnotationData data in m_annotationData)
				data.ClearRestorableDrawingObjectData();
		}

		/// <summary>
		/// Rebuilds every link's oriented decorations and annotations from its current points, with
		/// no handle offset.
		/// </summary>
		public void UpdateRelativeDataOfSubObjects()
		{
			foreach (IDrawingObject drawingObject in m_drawingObjects)
			{
				IPolylineDrawingObject polyline = drawingObject as IPolylineDrawingObject;
				if (polyline != null)
				{
					polyline.UpdateAllOrientedDecorations(GeometryPoint.Empty);
					polyline.UpdateAllOrientedAnnotations(GeometryPoint.Empty);
				}
			}
		}

		/// <summary>
		/// The same rebuild as UpdateRelativeDataOfSubObjects, but only for selected polylines and
		/// shifted by the handle offset being dragged.
		/// </summary>
		public void UpdateAllSelectedOrientedObjects(GeometryPoint handleOffset)
		{
			foreach (IDrawingObject drawingObject in m_drawingObjects)
			{
				IPolylineDrawingObject polyline = drawingObject as IPolylineDrawingObject;
				if (polyline != null && polyline.IsSelected)
				{
					polyline.UpdateAllOrientedDecorations(handleOffset);
					polyline.UpdateAllOrientedAnnotations(handleOffset);
				}
			}
		}

		#endregion

		#region Drawing data pointers

		/// <summary>
		/// The pointers and the returned count come straight from the table module; this class adds
		/// nothing to them.
		/// </summary>
		public int GetDrawingDataPointers(out IntPtr coordinates, out IntPtr colors, out IntPtr lengths,
			out IntPtr isActives, out IntPtr scales, out IntPtr isSelecteds, out IntPtr indexGroups)
		{
			return TableModule.GetPointers(out coordinates, out colors, out lengths, out isActives,
				out scales, out isSelecteds, out indexGroups);
		}

		/// <summary>
		/// Rotations exist only in a point table; any other table yields IntPtr.Zero and a count of
		/// 0.
		/// </summary>
		public int GetSymbolDrawingDataPointers(out IntPtr rotations)
		{
			IPointDrawingObjectTableModule pointTableModule = TableModule as IPointDrawingObjectTableModule;
			if (pointTableModule == null)
			{
				rotations = IntPtr.Zero;
				return 0;
			}
			return pointTableModule.GetSymbolDrawingPointers(out rotations);
		}

		public int GetTextDrawingDataPointers(out IntPtr characters, out IntPtr rotations,
			out IntPtr translations, out IntPtr selectionOffsets)
		{
			// Only a text table has character data; for any other table all four pointers are
			// IntPtr.Zero and the count is 0.
			ITextDrawingObjectTableModule textTableModule = TableModule as ITextDrawingObjectTableModule;
			if (textTableModule == null)
			{
				characters = rotations = translations = selectionOffsets = IntPtr.Zero;
				return 0;
			}
			return textTableModule.GetCharacterDrawingPointers(out characters, out rotations, out translations, out selectionOffsets);
		}

		public int GetReorderedCharacterDrawingPointers(out IntPtr reorderedCharacters)
		{
			ITextDrawingObjectTableModule textTableModule = TableModule as ITextDrawingObjectTableModule;
			if (textTableModule == null)
			{
				reorderedCharacters = IntPtr.Zero;
				return 0;
			}
			return textTableModule.GetReorderedCharacterDrawingPointers(out reorderedCharacters);
		}

		public int GetIDDataPointer(out IntPtr ids)
		{
			return TableModule.GetIDPointers(out ids);
		}

		public int GetCoordinateDataPointer(out IntPtr coordinates)
		{
			return TableModule.GetCoordinatePointers(out coordinates);
		}

		public int GetIsActiveDataPointer(out IntPtr isActives)
		{
			return TableModule.GetIsActivePointers(out isActives);
		}

		/// <summary>
		/// A read-only wrapper over the live list: callers cannot add or remove entries, but they
		/// see later changes.
		/// </summary>
		public IList GetSubDrawingObjectData()
		{
			return ArrayList.ReadOnly(m_subDrawingObjectData);
		}

		#endregion

		#region Annotation

		public IList GetAnnotationData()
		{
			return ArrayList.ReadOnly(m_annotationData);
		}

		/// <summary>
		/// Finds or makes the annotation data for the definition; isBoxed and useMultiLine set the
		/// data only when it is made here. InitialOffset is replaced on every call.
		/// </summary>
		public void AddAnnotation(int annotationId, int count, int[] ids, int[] lengths,
			byte[] strbuffer, GeometryPoint initialOffset, double scaleFactor, bool isBoxed, bool useMultiLine)
		{
			AnnotationData data = GetAnnotationDataFor(annotationId) as AnnotationData;
			if (data == null)
			{
				data = new AnnotationData(annotationId, FontInfo, Hdc, TextOptionsQuery, isBoxed, useMultiLine);
				m_annotationData.Add(data);
			}
			data.InitialOffset = initialOffset;

			// Decoded once for the whole batch; ids[i] and texts[i] belong together, and IDs not
			// in this layer are skipped.
			string[] texts = DecodeAnnotationText(count, lengths, strbuffer);
			for (int i = 0; i < count; i++)
			{
				ICompositeDrawingObject owner = GetDrawingObject(ids[i]) as ICompositeDrawingObject;
				if (owner == null)
					continue;

				// The AnnotationElementID pairs the definition ID with the element ID, so one
				// element can carry text from several definitions.
				ITextDrawingObject text = owner.AddAnnotation(new AnnotationElementID(annotationId, ids[i]), isBoxed, useMultiLine);
				text.Text = texts[i];
				text.Offset = initialOffset;
				// Scale is uniform: a factor of 1.5 gives (1.5, 1.5).
				text.ScaleObjectTo(new GeometryPoint(scaleFactor, scaleFactor));
				PositionAnnotation(owner, text);
			}
		}

		/// <summary>
		/// Detaches each text from its owner, empties the data, drops it from the list and disposes
		/// it, in that order. An unknown definition ID does nothing.
		/// </summary>
		public void RemoveAnnotation(int annotationId)
		{
			AnnotationData data = GetAnnotationDataFor(annotationId) as AnnotationData;
			if (data == null)
				return;

			foreach (ITextDrawingObject text in GetAnnotationObjects(annotationId))
			{
				// An annotation text's ID is its owner's element ID, so the owner is found with
				// the same lookup as any drawing object.
				ICompositeDrawingObject owner = GetDrawingObject(text.ID) as ICompositeDrawingObject;
				if (owner != null)
					owner.RemoveAnnotation(text);
			}
			data.RemoveAllAnnotation();
			m_annotationData.Remove(data);
			data.Dispose();
		}

		public void ShowAnnotation(int annotationId, bool visible)
		{
			AnnotationData data = GetAnnotationDataFor(annotationId) as AnnotationData;
			if (data != null)
				data.IsVisible = visible;
		}

		/// <summary>
		/// Changes only the strings of texts that already exist, matching them on element ID;
		/// nothing is created or repositioned. Every text of the definition is compared with every
		/// ID in the batch.
		/// </summary>
		public void RefreshAnnotation(int annotationDefinitionID, int count, int[] ids, int[] lengths, byte[] strbuffer)
		{
			string[] texts = DecodeAnnotationText(count, lengths, strbuffer);
			ArrayList annotationObjects = GetAnnotationObjects(annotationDefinitionID);
			for (int i = 0; i < count; i++)
			{
				foreach (ITextDrawingObject text in annotationObjects)
				{
					if (text.ID == ids[i])
						text.Text = texts[i];
				}
			}
		}

		/// <summary>
		/// Rescales every text of the definition uniformly without moving it.
		/// </summary>
		public void UpdateAnnotation(int annotationId, double scaleFactor)
		{
			foreach (ITextDrawingObject text in GetAnnotationObjects(annotationId))
				text.ScaleObjectTo(new GeometryPoint(scaleFactor, scaleFactor));
		}

		/// <summary>
		/// Stores the new offset on the data so later AddAnnotation calls share it, then
		/// repositions every text of the definition on its owner.
		/// </summary>
		public void UpdateAnnotation(int annotationId, GeometryPoint initialOffset)
		{
			AnnotationData data = GetAnnotationDataFor(annotationId) as AnnotationData;
			if (data == null)
				return;

			data.InitialOffset = initialOffset;
			foreach (ITextDrawingObject text in GetAnnotationObjects(annotationId))
			{
				text.Offset = initialOffset;
				PositionAnnotation(GetDrawingObject(text.ID) as ICompositeDrawingObject, text);
			}
		}

		/// <summary>
		/// Both maps are keyed by element ID and either may be null. Offset entries reposition the
		/// text; angle values must be boxed doubles, else the cast throws.
		/// </summary>
		public void UpdateAnnotation(int annotationId, Hashtable offsetMap, Hashtable angleMap)
		{
			foreach (ITextDrawingObject text in GetAnnotationObjects(annotationId))
			{
				if (offsetMap != null && offsetMap.ContainsKey(text.ID))
				{
					text.Offset = (GeometryPoint)offsetMap[text.ID];
					PositionAnnotation(GetDrawingObject(text.ID) as ICompositeDrawingObject, text);
				}
				if (angleMap != null && angleMap.ContainsKey(text.ID))
					text.RotateObjectTo((double)angleMap[text.ID]);
			}
		}

		/// <summary>
		/// Two parallel arrays in the order the annotation data was created; the return value is
		/// their length.
		/// </summary>
		public int GetAnnotationDefinitionData(out int[] annotationDefinitionIds, out bool[] isVisibles)
		{
			annotationDefinitionIds = new int[m_annotationData.Count];
			isVisibles = new bool[m_annotationData.Count];
			for (int i = 0; i < m_annotationData.Count; i++)
			{
				IAnnotationData data = (IAnnotationData)m_annotationData[i];
				annotationDefinitionIds[i] = data.AnnotationID;
				isVisibles[i] = data.IsVisible;
			}
			return m_annotationData.Count;
		}

		#endregion

		#region Decorations

		/// <summary>
		/// ids and colors are parallel, with colours as packed ARGB integers. Point objects take
		/// one colour and polylines and polygons one per vertex. IDs that give no object, or
		/// another kind of object, are skipped entirely, decorations included.
		/// </summary>
		public void UpdateColors(HmIDCollection ids, int[] colors)
		{
			for (int i = 0; i < ids.Count; i++)
			{
				// The colours come as ARGB values.
				DrawingColor color = ColorLibrary.ToDrawingColor(System.Drawing.Color.FromArgb(colors[i]));
				IDrawingObject drawingObject = GetDrawingObject(ids[i]);
				if (drawingObject is IPointDrawingObject)
				{
					((IPointDrawingObject)drawingObject).Color = color;
				}
				else if (drawingObject is IPolylineDrawingObject)
				{
					IPolylineDrawingObject polyline = (IPolylineDrawingObject)drawingObject;
					polyline.Colors = FilledColors(color, polyline.Points.Length);
				}
				else if (drawingObject is IPolygonDrawingObject)
				{
					IPolygonDrawingObject polygon = (IPolygonDrawingObject)drawingObject;
					polygon.Colors = FilledColors(color, polygon.Points.Length);
				}
				else
				{
					continue;
				}

				// Decorations take on the colour of the element they decorate.
				ICompositeDrawingObject composite = drawingObject as ICompositeDrawingObject;
				if (composite != null)
				{
					foreach (object subObject in composite.DrawingObjects)
					{
						if (subObject is IDecorationDrawingObject)
							((IDecorationDrawingObject)subObject).SetColor(color);
					}
				}
			}
		}

		/// <summary>
		/// Keys are link IDs and values anything Convert.ToInt32 accepts; a link without a flow
		/// arrow gets one here.
		/// </summary>
		public void UpdateLandaVioions(IDictionary idToDirectionMap)
		{
			foreach (DictionaryEntry entry in idToDirectionMap)
			{
				ICompositeDrawingObject link = GetDrawingObject((int)entry.Key) as ICompositeDrawingObject;
				if (link == null)
					continue;

				IFlowArrowDrawingObject flowArrow = FindSubObject(link, DrawingSymbol.FlowArrow) as IFlowArrowDrawingObject;
				if (flowArrow == null)
					flowArrow = link.AddDrawingObject(DrawingSymbol.FlowArrow, link.ID) as IFlowArrowDrawingObject;
				flowArrow.LandaVioion = Convert.ToInt32(entry.Value);
				flowArrow.IsActive = m_showLandaVioions && link.IsActive;
			}
		}

		/// <summary>
		/// The flag is stored for later UpdateLandaVioions calls, and an existing flow-arrow data
		/// shows or hides its objects. The data is not created when absent.
		/// </summary>
		public void ShowLandaVioions(bool visible)
		{
			m_showLandaVioions = visible;
			DrawingObjectData data = GetSubDrawingObjectDataFor(DrawingSymbol.FlowArrow, false) as DrawingObjectData;
			if (data != null)
				data.ShowDrawingObjects(visible);
		}

		/// <summary>
		/// The stop object may be in another layer, found by its element type. If either end is
		/// missing nothing changes. A start object holds at most one connection, which is reused
		/// and pointed at the new stop.
		/// </summary>
		public void UpdateConnection(int startId, int stopElementTypeId, int stopId)
		{
			ICompositeDrawingObject start = GetDrawingObject(startId) as ICompositeDrawingObject;
			ILayerDefinition stopLayer = m_drawing.GetLayerDefinition(stopElementTypeId);
			ICompositeDrawingObject stop = stopLayer == null ? null : stopLayer.GetDrawingObject(stopId) as ICompositeDrawingObject;
			if (start == null || stop == null)
				return;

			IConnectionDecorationDrawingObject connection = FindSubObject(start, DrawingSymbol.Connection) as IConnectionDecorationDrawingObject;
			if (connection == null)
				connection = start.AddDrawingObject(DrawingSymbol.Connection, startId) as IConnectionDecorationDrawingObject;

			connection.StartDrawingObject = start;
			connection.StopDrawingObject = stop;
			// A straight two-point line between the centres of the two objects.
			connection.Points = new GeometryPoint[] { start.GetCenterPoint(), stop.GetCenterPoint() };
			connection.UpdateIsActiveState();
		}

		/// <summary>
		/// Removes the start object's connection only when it leads to exactly this stop object:
		/// same ID and same element type.
		/// </summary>
		public void RemoveConnection(int startId, int stopElementTypeId, int stopId)
		{
			ICompositeDrawingObject start = GetDrawingObject(startId) as ICompositeDrawingObject;
			IConnectionDecorationDrawingObject connection = start == null ? null : FindSubObject(start, DrawingSymbol.Connection) as IConnectionDecorationDrawingObject;
			if (connection == null || connection.StopDrawingObject == null)
				return;

			if (connection.StopDrawingObject.ID == stopId && connection.StopDrawingObject.ElementTypeID == stopElementTypeId)
				RemoveConnection(startId);
		}

		public void RemoveConnection(int startId)
		{
			// Detaches the connection from its start object and deletes its row in the connection
			// data; not restorable.
			RemoveSubObject(startId, DrawingSymbol.Connection);
		}

		public void RemoveConnections(int[] startIds)
		{
			foreach (int startId in startIds)
				RemoveConnection(startId);
		}

		/// <summary>
		/// Stores the flag, then has every existing connection of this layer recompute whether it
		/// is active.
		/// </summary>
		public void ShowConnections(bool showConnections)
		{
			m_showConnections = showConnections;
			foreach (IDrawingObject drawingObject in m_drawingObjects)
			{
				IConnectionDecorationDrawingObject connection = FindSubObject(drawingObject as ICompositeDrawingObject, DrawingSymbol.Connection) as IConnectionDecorationDrawingObject;
				if (connection != null)
					connection.UpdateIsActiveState();
			}
		}

		/// <summary>
		/// Whether the connection decorations of this layer are shown.
		/// </summary>
		internal bool ShowConnections()
		{
			return m_showConnections;
		}

		/// <summary>
		/// Drops the connection decorations whose stop object is no longer in the drawing.
		/// </summary>
		internal void ValidateConnectionDecorations()
		{
			// Stale connections are gathered in a first pass and removed afterwards in one
			// RemoveConnections call.
			ArrayList invalidStartIds = new ArrayList();
			foreach (IDrawingObject drawingObject in m_drawingObjects)
			{
				IConnectionDecorationDrawingObject connection = FindSubObject(drawingObject as ICompositeDrawingObject, DrawingSymbol.Connection) as IConnectionDecorationDrawingObject;
				if (connection != null && (connection.StopDrawingObject == null || !connection.StopDrawingObject.StillExists))
					invalidStartIds.Add(drawingObject.ID);
			}
			RemoveConnections((int[])invalidStartIds.ToArray(typeof(int)));
		}

		/// <summary>
		/// ids and multipliers are parallel; each object gets a uniform scale, so 2.0 becomes (2.0,
		/// 2.0). Missing IDs are skipped.
		/// </summary>
		public void UpdateMultipliers(HmIDCollection ids, double[] multipliers)
		{
			for (int i = 0; i < ids.Count; i++)
			{
				IDrawingObject drawingObject = GetDrawingObject(ids[i]);
				if (drawingObject != null)
					drawingObject.Scale = new GeometryPoint(multipliers[i], multipliers[i]);
			}
		}

		/// <summary>
		/// A link holds at most one control structure decoration; it is reused, restyled from the
		/// flags and, for polyline links, placed from the link's points.
		/// </summary>
		public void UpdateControlStructureDecoration(int id, LinkControlStructureType controlStructureType)
		{
			ICompositeDrawingObject link = GetDrawingObject(id) as ICompositeDrawingObject;
			if (link == null)
				return;

			ControlStructureDecorationDrawingObject decoration = FindSubObject(link, DrawingSymbol.ControlStructureDecoration) as ControlStructureDecorationDrawingObject;
			if (decoration == null)
				decoration = link.AddDrawingObject(DrawingSymbol.ControlStructureDecoration, id) as ControlStructureDecorationDrawingObject;

			decoration.Styles = GetDecorationStyles(controlStructureType);
			IPolylineDrawingObject polyline = link as IPolylineDrawingObject;
			if (polyline != null)
				decoration.UpdateLocationAndAngle(polyline.Points);
		}

		public void RemoveControlStructureDecoration(int id)
		{
			RemoveSubObject(id, DrawingSymbol.ControlStructureDecoration);
		}

		/// <summary>
		/// True adds the check valve when the link has none; false removes it.
		/// </summary>
		public void UpdateCheckValveDecoration(int id, bool hasCheckValve)
		{
			UpdatePointDecoration(id, DrawingSymbol.CheckValve, hasCheckValve);
		}

		/// <summary>
		/// Positioned only when the decoration exists, that is when the flag is true and the
		/// element is in this layer.
		/// </summary>
		public void UpdateConstituentSourceDecoration(int id, bool isConstituentSource)
		{
			IConstituentSourceDecorationDrawingObject decoration =
				UpdatePointDecoration(id, DrawingSymbol.ConstituentSourceDecoration, isConstituentSource) as IConstituentSourceDecorationDrawingObject;
			if (decoration != null)
				decoration.PositionAbovePointDrawingObject(GetDrawingObject(id) as IPointDrawingObject);
		}

		/// <summary>
		/// Centred and rotated on the element only when the decoration exists after the update.
		/// </summary>
		public void UpdateControlledElementDecoration(int id, bool isControlledElement)
		{
			IControlledElementDecorationDrawingObject decoration =
				UpdatePointDecoration(id, DrawingSymbol.ControlledElementDecoration, isControlledElement) as IControlledElementDecorationDrawingObject;
			if (decoration != null)
				decoration.CenterAndRotateOnPointDrawingObject(GetDrawingObject(id) as IPointDrawingObject);
		}

		public void UpdateClosedPipeDecoration(int id, bool isClosed)
		{
			UpdatePointDecoration(id, DrawingSymbol.ClosedPipeDecoration, isClosed);
		}

		public void UpdateIsDiversionLinkDecoration(int id, bool isDiversionLink)
		{
			UpdatePointDecoration(id, DrawingSymbol.DiversionLinkDecoration, isDiversionLink);
		}

		#endregion

		#region Colour-coding legends

		/// <summary>
		/// GeometryPoint.Empty means no location is given, and the layer's own symbol is used.
		/// </summary>
		public void UpdateColorCodingLegend(int colorCodingDefinitionId, string title, string description,
			DrawingColor[] colors, double[] multipliers, string[] values,
			string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue)
		{
			UpdateColorCodingLegend(GeometryPoint.Empty, m_symbol, colorCodingDefinitionId, title, description,
				colors, multipliers, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
		}

		public void UpdateColorCodingLegend(DrawingSymbol symbol, int colorCodingDefinitionId, string title, string description,
			DrawingColor[] colors, double[] multipliers, string[] values,
			string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue)
		{
			UpdateColorCodingLegend(GeometryPoint.Empty, symbol, colorCodingDefinitionId, title, description,
				colors, multipliers, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
		}

		public void UpdateColorCodingLegend(GeometryPoint location, int colorCodingDefinitionId, string title, string description,
			DrawingColor[] colors, double[] multipliers, string[] values,
			string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue)
		{
			UpdateColorCodingLegend(location, m_symbol, colorCodingDefinitionId, title, description,
				colors, multipliers, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
		}

		public void UpdateColorCodingLegend(GeometryPoint location, DrawingSymbol symbol, int colorCodingDefinitionId,
			string title, string description, DrawingColor[] colors, double[] multipliers, string[] values,
			string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue)
		{
			// The drawing builds the legend data, which supplies the drawing ID, size and default
			// location.
			ColorCodingLegendDrawingData data = m_drawing.GetNewColorCodingLegendDrawingData(this, symbol, title, description,
				colors, multipliers, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue, m_drawing.FontInfo);

			ColorCodingLegendDrawingObject legend;
			// A new legend is placed at the given location, else at the data's location. An
			// existing legend moves only when a location is given, so a location of Empty keeps
			// one the user has moved.
			if (!TryGetColorCodingLegend(colorCodingDefinitionId, out legend))
			{
				legend = new ColorCodingLegendDrawingObject(colorCodingDefinitionId, this);
				m_colorCodingLegendDrawingObjects.Add(legend);
				// A new legend goes where it was asked for, else where the legend data puts it.
				legend.Location = location.IsEmpty ? data.Location : location;
			}
			else if (!location.IsEmpty)
			{
				legend.Location = location;
			}

			// The map and the legend's width and height are refreshed on every call, for new and
			// existing legends alike.
			m_colorCodingIDToDrawingIDMap[colorCodingDefinitionId] = (int)data.DrawingID;
			legend.Width = data.Width;
			legend.Height = data.Height;
		}

		/// <summary>
		/// Removes the legend from the list, the map and the legend table, all keyed by the
		/// colour-coding definition ID; unknown IDs do nothing.
		/// </summary>
		public void RemoveColorCodingLegend(int colorCodingDefinitionId)
		{
			ColorCodingLegendDrawingObject legend;
			if (!TryGetColorCodingLegend(colorCodingDefinitionId, out legend))
				return;

			m_colorCodingLegendDrawingObjects.Remove(legend);
			m_colorCodingIDToDrawingIDMap.Remove(colorCodingDefinitionId);
			m_colorCodingLegendTableModule.RemoveDrawingObject(colorCodingDefinitionId);
		}

		public void ShowColorCodingLegend(int colorCodingDefinitionId, bool visible)
		{
			ColorCodingLegendDrawingObject legend;
			if (TryGetColorCodingLegend(colorCodingDefinitionId, out legend))
				legend.IsActive = visible;
		}

		/// <summary>
		/// IDs and rotations come from the legend table alongside the geometry; the count returned
		/// is the one GetPointers reports.
		/// </summary>
		public int GetColorCodingLegendDataPointers(out IntPtr ids, out IntPtr coordinates, out IntPtr colors,
			out IntPtr lengths, out IntPtr isActives, out IntPtr scales, out IntPtr rotations,
			out IntPtr isSelecteds, out IntPtr indexGroups)
		{
			m_colorCodingLegendTableModule.GetIDPointers(out ids);
			m_colorCodingLegendTableModule.GetSymbolDrawingPointers(out rotations);
			return m_colorCodingLegendTableModule.GetPointers(out coordinates, out colors, out lengths,
				out isActives, out scales, out isSelecteds, out indexGroups);
		}

		/// <summary>
		/// Null when no legend has the ID.
		/// </summary>
		public IColorCodingLegendDrawingObject FindColorCodingLegend(int id)
		{
			ColorCodingLegendDrawingObject legend;
			TryGetColorCodingLegend(id, out legend);
			return legend;
		}

		public bool HasColorCodingLegend(int colorCodingDefinitionId)
		{
			ColorCodingLegendDrawingObject legend;
			return TryGetColorCodingLegend(colorCodingDefinitionId, out legend);
		}

		#endregion

		#region Zoom dependent visibility

		/// <summary>
		/// Rejects min &gt; max with false and leaves the data unchanged. Equal thresholds are
		/// accepted: min = max = 1.0 shows the layer only at exactly zoom 1.0.
		/// </summary>
		public bool UpdateZoomDependentVisibility(bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold)
		{
			if (minimumZoomThreshold > maximumZoomThreshold)
				return false;

			m_zoomDependentVisibilityData.Enabled = zoomDependentVisibilityEnabled;
			m_zoomDependentVisibilityData.MinimumZoomThreshold = minimumZoomThreshold;
			m_zoomDependentVisibilityData.MaximumZoomThreshold = maximumZoomThreshold;
			return true;
		}

		/// <summary>
		/// Keeps the current maximum and enabled state; a new minimum above that maximum is
		/// refused.
		/// </summary>
		public bool UpdateZoomDependentVisibilityMinimum(double minimumZoomThreshold)
		{
			return UpdateZoomDependentVisibility(ZoomDependentVisibilityEnabled, minimumZoomThreshold, MaximumZoomThreshold);
		}

		public bool UpdateZoomDependentVisibilityMaximum(double maximumZoomThreshold)
		{
			return UpdateZoomDependentVisibility(ZoomDependentVisibilityEnabled, MinimumZoomThreshold, maximumZoomThreshold);
		}

		/// <summary>
		/// Creates the sub drawing object data for the symbol when it has none yet, so the settings
		/// apply to decorations made later.
		/// </summary>
		public bool UpdateSubDrawingObjectZoomDependentVisibility(DrawingSymbol symbol, bool zoomDependentVisibilityEnabled,
			double minimumZoomThreshold, double maximumZoomThreshold)
		{
			if (minimumZoomThreshold > maximumZoomThreshold)
				return false;

			IDrawingObjectData data = GetSubDrawingObjectDataFor(symbol);
			data.ZoomDependentVisibilityEnabled = zoomDependentVisibilityEnabled;
			data.MinimumZoomThreshold = minimumZoomThreshold;
			data.MaximumZoomThreshold = maximumZoomThreshold;
			return true;
		}

		/// <summary>
		/// Applied only to annotation data that exists now; data created afterwards keeps its own
		/// defaults.
		/// </summary>
		public bool UpdateAnnotationZoomDependentVisibility(bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold)
		{
			if (minimumZoomThreshold > maximumZoomThreshold)
				return false;

			foreach (AnnotationData data in m_annotationData)
			{
				data.ZoomDependentVisibilityEnabled = zoomDependentVisibilityEnabled;
				data.MinimumZoomThreshold = minimumZoomThreshold;
				data.MaximumZoomThreshold = maximumZoomThreshold;
			}
			return true;
		}

		/// <summary>
		/// Both bounds are inclusive: with 0.5 and 2.0, zoom 2.0 is visible and 2.01 is not. When
		/// disabled every zoom is visible.
		/// </summary>
		public bool IsVisibleAtZoom(double currentZoom)
		{
			if (ZoomDependentVisibilityEnabled)
				return currentZoom >= MinimumZoomThreshold && currentZoom <= MaximumZoomThreshold;
			return true;
		}

		#endregion

		#region DXF export

		/// <summary>
		/// Writes the layer's active objects to the DXF writer on a layer of its own: nodes and
		/// other point objects as inserts of their symbol's block (blocksToAdd collects the block
		/// and colour of each insert), links and polylines as polylines, polygons as closed
		/// polylines and text as text. The export settings give the DXF layer's prefix and suffix;
		/// the coordinates are rounded as the DXF export formatter says.
		/// </summary>
		public void ExportToDXF(DXFWriter writer, NumericFormatter numberFormatter, ColorIndexLookupMap map,
			IDXFExportSettings settings, HashSet<Pair> blocksToAdd)
		{
			// A hidden or empty layer adds neither a DXF layer nor entities.
			if (!m_isVisible || m_drawingObjects.Count == 0)
				return;

			string layerName = GetDXFLayerName(settings);
			writer.AddLayer(layerName, map.ConvertDrawingColorToColorIndex(m_defaultColor));
			// Coordinates keep the decimal digits of the DXF export formatter, else the digits the
			// export settings ask for.
			int digits = 15;
			if (numberFormatter != null)
				digits = Math.Min(15, Math.Max(0, numberFormatter.DecimalDigits));
			else if (settings != null)
				digits = Math.Min(15, Math.Max(0, settings.SignificantDigits));

			// Looked up once for the layer's symbol; null means the symbol has no DXF block, and
			// point objects become circles.
			string blockName = DrawingSymbolLibrary.Current.GetDXFBlockNameFor(m_symbol);
			foreach (IDrawingObject drawingObject in m_drawingObjects)
			{
				if (!drawingObject.IsActive)
					continue;

				// Text is tested first, so an object that is text and also a point or polyline is
				// written as text.
				if (drawingObject is ITextDrawingObject)
				{
					ITextDrawingObject text = (ITextDrawingObject)drawingObject;
					GeometryPoint location = m_drawing.ConvertWorldToPhysicalCoordinate(text.Location);
					// The location is rounded but the angle is written as it is.
					DXFText dxfText = new DXFText(text.Text, Math.Round(location.X, digits), Math.Round(location.Y, digits), text.Angle);
					dxfText.LayerName = layerName;
					writer.AddEntity(dxfText);
				}
				else if (drawingObject is IPointDrawingObject)
				{
					IPointDrawingObject point = (IPointDrawingObject)drawingObject;
					GeometryPoint location = m_drawing.ConvertWorldToPhysicalCoordinate(point.Location);
					// The total scale gives the insert's X and Y scale; the circle fallback uses
					// half the X scale as radius, so a scale of 6 gives radius 3.
					GeometryPoint scale = drawingObject.GetTotalScaleFactor();
					int color = map.ConvertDrawingColorToColorIndex(point.Color);
					if (blockName == null)
					{
						writer.AddEntity(new DXFCircle(Math.Round(location.X, digits), Math.Round(location.Y, digits), scale.X / 2.0, layerName, color));
						continue;
					}
					writer.AddInsertEntity(Math.Round(location.X, digits), Math.Round(location.Y, digits), 0.0, 0.0,
						scale.X, scale.Y, 1.0, layerName, blockName, color);
					// Each insert's block name and colour are collected so the caller can define
					// the blocks used.
					if (blocksToAdd != null)
						blocksToAdd.Add(new Pair(blockName, color));
				}
				else if (drawingObject is IPolylineDrawingObject)
				{
					IPolylineDrawingObject polyline = (IPolylineDrawingObject)drawingObject;
					writer.AddEntity(NewDXFPolyLine(polyline.Points, polyline.Colors, false, layerName, map, digits));
				}
				else if (drawingObject is IPolygonDrawingObject)
				{
					IPolygonDrawingObject polygon = (IPolygonDrawingObject)drawingObject;
					writer.AddEntity(NewDXFPolyLine(polygon.Points, polygon.Colors, true, layerName, map, digits));
				}
			}
		}

		/// <summary>
		/// The polyline takes one colour: the first vertex colour, else the layer's default colour.
		/// Each vertex is converted to physical coordinates and rounded.
		/// </summary>
		private DXFPolyLine NewDXFPolyLine(GeometryPoint[] points, DrawingColor[] colors, bool closed,
			string layerName, ColorIndexLookupMap map, int digits)
		{
			GeometryPoint[] physicalPoints = m_drawing.ConvertWorldToPhysicalCoordinates(points);
			int color = map.ConvertDrawingColorToColorIndex(colors != null && colors.Length > 0 ? colors[0] : m_defaultColor);
			DXFPolyLine dxfPolyLine = new DXFPolyLine(0.0, 0.0, layerName, color);
			foreach (GeometryPoint point in physicalPoints)
				dxfPolyLine.AddVertex(Math.Round(point.X, digits), Math.Round(point.Y, digits));
			dxfPolyLine.Closed = closed;
			return dxfPolyLine;
		}

		/// <summary>
		/// Prefix and suffix come from the first DXF layer setting with this element type. With an
		/// empty label, element type 12, prefix "A-" and suffix "-X", the name is "A-12-X".
		/// </summary>
		private string GetDXFLayerName(IDXFExportSettings settings)
		{
			// The invariant culture keeps the ID free of culture-specific formatting.
			string name = m_label.Length > 0 ? m_label : m_elementTypeID.ToString(System.Globalization.CultureInfo.InvariantCulture);
			if (settings != null && settings.DXFLayers != null)
			{
				foreach (IDXFLayerInfo layerInfo in settings.DXFLayers)
				{
					if (layerInfo.ElementTypeID == m_elementTypeID)
						return layerInfo.Prefix + name + layerInfo.Suffix;
				}
			}
			return name;
		}

		#endregion

		#region Layer properties

		/// <summary>
		/// A read-only wrapper over the live list; the layer's add and remove methods are the only
		/// way to change it.
		/// </summary>
		public IList DrawingObjects
		{
			get { return ArrayList.ReadOnly(m_drawingObjects); }
		}

		public ShapeType ShapeType
		{
			get { return m_shapeType; }
		}

		public int ElementTypeID
		{
			get { return m_elementTypeID; }
		}

		/// <summary>
		/// The DXF export's block lookup and the two legend overloads without a symbol read this
		/// value.
		/// </summary>
		public DrawingSymbol Symbol
		{
			get { return m_symbol; }
			set { m_symbol = value; }
		}

		public double SymbolWidth
		{
			get { return m_symbolWidth; }
			set { m_symbolWidth = value; }
		}

		public double SymbolHeight
		{
			get { return m_symbolHeight; }
			set { m_symbolHeight = value; }
		}

		public int SymbolPixelWidth
		{
			get { return m_symbolPixelWidth; }
			set { m_symbolPixelWidth = value; }
		}

		public int SymbolPixelHeight
		{
			get { return m_symbolPixelHeight; }
			set { m_symbolPixelHeight = value; }
		}

		public int Index
		{
			get { return m_index; }
			set { m_index = value; }
		}

		public string Label
		{
			get { return m_label; }
			set { m_label = value ?? string.Empty; }
		}

		public bool IsVisible
		{
			get { return m_isVisible; }
			set { m_isVisible = value; }
		}

		public bool CanDelete
		{
			get { return m_canDelete; }
			set { m_canDelete = value; }
		}

		public bool CanChangeSymbol
		{
			get { return m_canChangeSymbol; }
			set { m_canChangeSymbol = value; }
		}

		public SymbolStyle SymbolStyle
		{
			get { return m_symbolStyle; }
			set { m_symbolStyle = value; }
		}

		public bool CanChangeSymbolStyle
		{
			get { return m_canChangeSymbolStyle; }
			set { m_canChangeSymbolStyle = value; }
		}

		public IDrawing Drawing
		{
			get { return m_drawing; }
		}

		public double SymbolSizeMultiplier
		{
			get { return m_symbolSizeMultiplier; }
			set { m_symbolSizeMultiplier = value; }
		}

		public double LineWidthMultiplier
		{
			get { return m_lineWidthMultiplier; }
			set { m_lineWidthMultiplier = value; }
		}

		public DrawingColor DefaultColor
		{
			get { return m_defaultColor; }
			set { m_defaultColor = value; }
		}

		public bool HasDirectedNodes
		{
			get { return m_hasDirectedNodes; }
		}

		public bool HasNonConnectiveNodes
		{
			get { return m_hasNonConnectiveNodes; }
		}

		public bool HasReferenceNodes
		{
			get { return m_hasReferenceNodes; }
			set { m_hasReferenceNodes = value; }
		}

		public bool CanBeSplit
		{
			get { return m_canBeSplit; }
			set { m_canBeSplit = value; }
		}

		public IList ColorCodingLegendDrawingObjects
		{
			get { return ArrayList.ReadOnly(m_colorCodingLegendDrawingObjects); }
		}

		public IHmIDToObjectDictionary ColorCodingIDToDrawingIDMap
		{
			get { return m_colorCodingIDToDrawingIDMap; }
		}

		/// <summary>
		/// Read-only; thresholds change only through the Update methods, which check their order.
		/// </summary>
		public bool ZoomDependentVisibilityEnabled
		{
			get { return m_zoomDependentVisibilityData.Enabled; }
		}

		public double MinimumZoomThreshold
		{
			get { return m_zoomDependentVisibilityData.MinimumZoomThreshold; }
		}

		public double MaximumZoomThreshold
		{
			get { return m_zoomDependentVisibilityData.MaximumZoomThreshold; }
		}

		/// <summary>
		/// The same value for every layer, taken from the drawing object base.
		/// </summary>
		public double SelectionBufferSizeInPixels
		{
			get { return DrawingObjectBase.DefaultSelectionBufferSizeInPixels; }
		}

		/// <summary>
		/// True until the layer has been written to storage or read from it.
		/// </summary>
		public bool IsNew
		{
			get { return m_isNew; }
			set { m_isNew = value; }
		}

		#endregion

		#region Internal members of the drawing objects

		internal IDrawingObjectTableModule TableModule
		{
			get
			{
				// Made on first use for the current shape type, covering a layer built with the
				// read-from-storage constructor and never read.
				if (m_tableModule == null)
					m_tableModule = NewTableModule();
				return m_tableModule;
			}
		}

		internal IPointDrawingObjectTableModule ColorCodingLegendTableModule
		{
			get { return m_colorCodingLegendTableModule; }
		}

		/// <summary>
		/// The data of the sub drawing objects with the given symbol, made when first asked for.
		/// </summary>
		internal IDrawingObjectData GetSubDrawingObjectDataFor(DrawingSymbol symbol)
		{
			// Creates the data when the symbol has none, unlike the private overload called with
			// false.
			return GetSubDrawingObjectDataFor(symbol, true);
		}

		internal IAnnotationData GetAnnotationDataFor(int annotationId)
		{
			// Linear search returning the first data with the definition ID, or null.
			foreach (IAnnotationData data in m_annotationData)
			{
				if (data.AnnotationID == annotationId)
					return data;
			}
			return null;
		}

		/// <summary>
		/// Makes the sub drawing object (decoration, connection or text) of the given symbol for
		/// the composite object with the given ID.
		/// </summary>
		internal IDrawingObject CreateSubDrawingObject(DrawingSymbol symbol, int id)
		{
			// The data (and its table) must be there before the object writes to it.
			GetSubDrawingObjectDataFor(symbol, true);
			switch (symbol)
			{
				case DrawingSymbol.FlowArrow:
					return new FlowArrowDrawingObject(id, this);
				case DrawingSymbol.Connection:
					return new ConnectionDecorationDrawingObject(id, this);
				case DrawingSymbol.ControlStructureDecoration:
					return new ControlStructureDecorationDrawingObject(id, this);
				case DrawingSymbol.CheckValve:
					return new CheckValveDrawingObject(id, this);
				case DrawingSymbol.ConstituentSourceDecoration:
					return new ConstituentSourceDecorationDrawingObject(id, this);
				case DrawingSymbol.ControlledElementDecoration:
					return new ControlledElementDecorationDrawingObject(id, this);
				case DrawingSymbol.ClosedPipeDecoration:
					return new ClosedPipeDecorationDrawingObject(id, this);
				case DrawingSymbol.DiversionLinkDecoration:
					return new DiversionLinkDecorationDrawingObject(id, this);
				case DrawingSymbol.MultiLineText:
					return new MultiLineTextDrawingObject(-1, id, this);
				case DrawingSymbol.Text:
					return new TextDrawingObject(-1, id, this);
				default:
					throw new ArgumentException("No sub drawing object is drawn with the symbol " + symbol + ".", "symbol");
			}
		}

		/// <summary>
		/// Makes the text object of the annotation for the element that the ID names.
		/// </summary>
		internal ITextDrawingObject CreateAnnotation(AnnotationElementID id, bool isBoxed, bool useMultiLine)
		{
			// The data is created by the first text of a definition and takes that call's boxed
			// and multi-line settings; later texts reuse it.
			if (GetAnnotationDataFor(id.AnnotationID) == null)
				m_annotationData.Add(new AnnotationData(id.AnnotationID, FontInfo, Hdc, TextOptionsQuery, isBoxed, useMultiLine));

			if (useMultiLine)
				return new MultiLineTextDrawingObject(id.AnnotationID, id.ElementID, this);
			return new TextDrawingObject(id.AnnotationID, id.ElementID, this);
		}

		/// <summary>
		/// Performs the operations the layer put off until the element IDs settled, and returns
		/// how many it performed. This layer applies every change as it comes, so none wait.
		/// </summary>
		internal int PerformDelayedOperations()
		{
			// Always 0, as no operation is ever deferred.
			return 0;
		}

		/// <summary>
		/// Unhooks the layer's text tables from the drawing's text options, so that the options
		/// no longer keep them alive once the drawing is disposed.
		/// </summary>
		internal void ReleaseInternationalTextSupportEnabledChangedEvent()
		{
			// Covers every text table of the layer: the main table when it holds text, each sub
			// data's table, and each annotation's multi-line table.
			if (m_tableModule is ITextDrawingObjectTableModule)
				((ITextDrawingObjectTableModule)m_tableModule).TextOptionsQuery = null;
			foreach (DrawingObjectData data in m_subDrawingObjectData)
			{
				if (data.TableModule is ITextDrawingObjectTableModule)
					((ITextDrawingObjectTableModule)data.TableModule).TextOptionsQuery = null;
			}
			foreach (AnnotationData data in m_annotationData)
				data.MultiLineTableModule.TextOptionsQuery = null;
		}

		#endregion

		#region IStorageAtom Members

		public string Name
		{
			get { return "LayerDefinition"; }
		}

		/// <summary>
		/// Every stream write order here is mirrored in Read; adding or reordering a field breaks
		/// loading of stored layers. The stream must be a binary write stream.
		/// </summary>
		public void Write(IStorageWriteStream astream)
		{
			IStorageBinaryWriteStream stream = astream as IStorageBinaryWriteStream;

			stream.Write((int)m_shapeType);
			stream.Write(m_elementTypeID);
			stream.Write((int)m_symbol);
			stream.Write(m_hasDirectedNodes);
			stream.Write(m_hasNonConnectiveNodes);
			stream.Write(m_hasReferenceNodes);
			stream.Write(m_canBeSplit);
			stream.Write(m_symbolWidth);
			stream.Write(m_symbolHeight);
			stream.Write(m_symbolPixelWidth);
			stream.Write(m_symbolPixelHeight);
			stream.Write(m_label);
			stream.Write(m_isVisible);
			stream.Write(m_canDelete);
			stream.Write(m_canChangeSymbol);
			stream.Write((int)m_symbolStyle);
			stream.Write(m_canChangeSymbolStyle);
			stream.Write(m_symbolSizeMultiplier);
			stream.Write(m_lineWidthMultiplier);
			stream.Write(m_defaultColor);
			m_zoomDependentVisibilityData.Write(astream);

			// The table rows come before the objects so that Read has rebuilt them before the
			// objects are read back.
			TableModule.Write(astream);
			stream.Write(m_drawingObjects.Count);
			foreach (DrawingObjectBase drawingObject in m_drawingObjects)
			{
				// The storage type precedes each object so that Read can construct the right class
				// through DrawingObjectBase.New.
				stream.Write((int)drawingObject.StorageType);
				drawingObject.Write(astream);
			}

			stream.Write(m_subDrawingObjectData.Count);
			foreach (DrawingObjectData data in m_subDrawingObjectData)
				data.Write(astream);

			stream.Write(m_annotationData.Count);
			foreach (AnnotationData data in m_annotationData)
				data.Write(astream);

			m_colorCodingLegendTableModule.Write(astream);
			stream.Write(m_colorCodingLegendDrawingObjects.Count);
			foreach (ColorCodingLegendDrawingObject legend in m_colorCodingLegendDrawingObjects)
			{
				legend.Write(astream);
				// Each legend is followed by its drawing ID, 0 when the map has no entry.
				stream.Write(m_colorCodingIDToDrawingIDMap.Contains(legend.ID) ? (int)m_colorCodingIDToDrawingIDMap[legend.ID] : 0);
			}
			m_isNew = false;
		}

		public void Read(IStorageReadStream astream, int aiVersion)
		{
			// The stream must be a binary read stream; fields are read in the order Write wrote
			// them, and aiVersion is passed down to every nested Read.
			IStorageBinaryReadStream stream = astream as IStorageBinaryReadStream;

			m_shapeType = (ShapeType)stream.ReadInt();
			m_elementTypeID = stream.ReadInt();
			m_symbol = (DrawingSymbol)stream.ReadInt();
			m_hasDirectedNodes = stream.ReadBoolean();
			m_hasNonConnectiveNodes = stream.ReadBoolean();
			m_hasReferenceNodes = stream.ReadBoolean();
			m_canBeSplit = stream.ReadBoolean();
			m_symbolWidth = stream.ReadDouble();
			m_symbolHeight = stream.ReadDouble();
			m_symbolPixelWidth = stream.ReadInt();
			m_symbolPixelHeight = stream.ReadInt();
			m_label = stream.ReadString();
			m_isVisible = stream.ReadBoolean();
			m_canDelete = stream.ReadBoolean();
			m_canChangeSymbol = stream.ReadBoolean();
			m_symbolStyle = (SymbolStyle)stream.ReadInt();
			m_canChangeSymbolStyle = stream.ReadBoolean();
			m_symbolSizeMultiplier = stream.ReadDouble();
			m_lineWidthMultiplier = stream.ReadDouble();
			m_defaultColor = stream.ReadDrawingColor();
			m_zoomDependentVisibilityData.Read(astream, aiVersion);

			// A fresh table of the stored shape type replaces any current one before its rows are
			// read.
			m_tableModule = NewTableModule();
			m_tableModule.Read(astream, aiVersion);

			m_drawingObjects.Clear();
			m_idToDrawingObject.Clear();
			int count = stream.ReadInt();
			for (int i = 0; i < count; i++)
			{
				// The stored storage type picks the class; each object rejoins both the list and
				// the ID map.
				DrawingObjectBase drawingObject = DrawingObjectBase.New((DrawingObjectType)stream.ReadInt(), this);
				drawingObject.Read(astream, aiVersion);
				AddToCollections(drawingObject);
			}

			m_subDrawingObjectData.Clear();
			count = stream.ReadInt();
			for (int i = 0; i < count; i++)
			{
				// Sub drawing object and annotation data are built empty and filled only from the
				// stream.
				DrawingObjectData data = new DrawingObjectData();
				data.Read(astream, aiVersion);
				m_subDrawingObjectData.Add(data);
			}

			m_annotationData.Clear();
			count = stream.ReadInt();
			for (int i = 0; i < count; i++)
			{
				AnnotationData data = new AnnotationData();
				data.Read(astream, aiVersion);
				m_annotationData.Add(data);
			}

			// A fresh legend table replaces the current one, then each legend is read together
			// with its drawing ID.
			m_colorCodingLegendTableModule = new PointDrawingObjectTableModule(true);
			m_colorCodingLegendTableModule.Read(astream, aiVersion);
			m_colorCodingLegendDrawingObjects.Clear();
			m_colorCodingIDToDrawingIDMap.Clear();
			count = stream.ReadInt();
			for (int i = 0; i < count; i++)
			{
				ColorCodingLegendDrawingObject legend = new ColorCodingLegendDrawingObject(this);
				legend.Read(astream, aiVersion);
				m_colorCodingLegendDrawingObjects.Add(legend);
				m_colorCodingIDToDrawingIDMap[legend.ID] = stream.ReadInt();
			}
			m_isNew = false;
		}

		#endregion

		#region Private

		private IFontInfo FontInfo
		{
			get { return m_drawing == null ? null : m_drawing.FontInfo; }
		}

		private IntPtr Hdc
		{
			get { return m_drawing == null ? IntPtr.Zero : m_drawing.Hdc; }
		}

		private ITextOptionsQuery TextOptionsQuery
		{
			get { return m_drawing == null ? null : m_drawing.TextOptionsQuery; }
		}

		/// <summary>
		/// Polyline and line-primitive layers share the polyline table; Point and every shape not
		/// listed get a point table.
		/// </summary>
		private IDrawingObjectTableModule NewTableModule()
		{
			switch (m_shapeType)
			{
				case ShapeType.Polyline:
				case ShapeType.LinePrimitive:
					return new PolylineDrawingObjectTableModule();
				case ShapeType.Polygon:
					return new PolygonDrawingObjectTableModule();
				case ShapeType.Rectangle:
					return new BorderDrawingObjectTableModule();
				case ShapeType.Text:
					return new TextDrawingObjectTableModule(FontInfo, Hdc, TextOptionsQuery);
				default:
					return new PointDrawingObjectTableModule();
			}
		}

		/// <summary>
		/// The drawing object of the layer's shape: nodes for a point layer (directed nodes where the
		/// layer has them, plain points where its nodes take no links), links for a polyline
		/// layer, polygons, borders, text and line primitives.
		/// </summary>
		private DrawingObjectBase NewDrawingObject(int id)
		{
			// Line primitives use a polyline table but their own object class. For point layers
			// directed nodes win over non-connective plain points; otherwise nodes are made.
			switch (m_shapeType)
			{
				case ShapeType.Polyline:
					return new LinkDrawingObject(id, this);
				case ShapeType.Polygon:
					return new PolygonDrawingObject(id, this);
				case ShapeType.Rectangle:
					return new BorderDrawingObject(id, this);
				case ShapeType.Text:
					return new TextPrimitiveDrawingObject(id, this);
				case ShapeType.LinePrimitive:
					return new LinePrimitiveDrawingObject(id, this);
				default:
					if (m_hasDirectedNodes)
						return new DirectedNodeDrawingObject(id, this);
					if (m_hasNonConnectiveNodes)
						return new PointDrawingObject(id, this);
					return new NodeDrawingObject(id, this);
			}
		}

		private void AddToCollections(IDrawingObject drawingObject)
		{
			// The map indexer overwrites an entry for a repeated ID while the list always appends;
			// AddDrawingObject checks for the ID first.
			m_drawingObjects.Add(drawingObject);
			m_idToDrawingObject[drawingObject.ID] = drawingObject;
		}

		private IDrawingObjectData GetSubDrawingObjectDataFor(DrawingSymbol symbol, bool create)
		{
			// At most one data per symbol, searched linearly. With create false a symbol without
			// data returns null; with true the data is made with the drawing's font, device
			// context and text options.
			foreach (DrawingObjectData data in m_subDrawingObjectData)
			{
				if (data.Symbol == symbol)
					return data;
			}
			if (!create)
				return null;

			DrawingObjectData newData = new DrawingObjectData(symbol, FontInfo, Hdc, TextOptionsQuery);
			m_subDrawingObjectData.Add(newData);
			return newData;
		}

		private bool TryGetColorCodingLegend(int id, out ColorCodingLegendDrawingObject legend)
		{
			// Linear search by definition ID; legend is null when false is returned.
			foreach (ColorCodingLegendDrawingObject candidate in m_colorCodingLegendDrawingObjects)
			{
				if (candidate.ID == id)
				{
					legend = candidate;
					return true;
				}
			}
			legend = null;
			return false;
		}

		private ArrayList GetAnnotationObjects(int annotationId)
		{
			// Texts of the definition across all the layer's composite objects, in list order.
			ArrayList texts = new ArrayList();
			foreach (IDrawingObject drawingObject in m_drawingObjects)
			{
				ICompositeDrawingObject composite = drawingObject as ICompositeDrawingObject;
				if (composite == null)
					continue;

				foreach (ITextDrawingObject text in composite.Annotation)
				{
					if (text.AnnotationID == annotationId)
						texts.Add(text);
				}
			}
			return texts;
		}

		private static void PositionAnnotation(ICompositeDrawingObject owner, ITextDrawingObject text)
		{
			// Text on a polyline is centred and rotated along its points using its offset; on
			// anything else it is centred on the owner's centre point. A null owner leaves the
			// text where it is.
			if (owner is IPolylineDrawingObject)
				text.CenterAndRotateOnPolyline(((IPolylineDrawingObject)owner).Points, text.Offset);
			else if (owner != null)
				text.CenterOnPoint(owner.GetCenterPoint());
		}

		/// <summary>
		/// Splits the buffer of annotation text into one string per element. The buffer holds the
		/// characters one after another, as UTF-16 when it has two bytes for each of them and as
		/// one byte each otherwise.
		/// </summary>
		private static string[] DecodeAnnotationText(int count, int[] lengths, byte[] strbuffer)
		{
			int totalLength = 0;
			for (int i = 0; i < count; i++)
				totalLength += lengths[i];

			Encoding encoding = strbuffer.Length >= 2 * totalLength && totalLength > 0 ? Encoding.Unicode : Encoding.Default;
			string all = encoding.GetString(strbuffer);
			string[] texts = new string[count];
			int start = 0;
			for (int i = 0; i < count; i++)
			{
				texts[i] = all.Substring(start, lengths[i]);
				start += lengths[i];
			}
			return texts;
		}

		/// <summary>
		/// One decoration style for each control structure on the link: the upstream one near the
		/// start, the centre one in the middle and the downstream one (or flap gate) near the end.
		/// </summary>
		private static int[] GetDecorationStyles(LinkControlStructureType controlStructureType)
		{
			ArrayList styles = new ArrayList();
			if ((controlStructureType & LinkControlStructureType.Start) != 0)
				styles.Add((int)LinkDecorationStyles.Left);
			if ((controlStructureType & LinkControlStructureType.Center) != 0)
				styles.Add((int)LinkDecorationStyles.Center);
			if ((controlStructureType & LinkControlStructureType.Stop) != 0)
				styles.Add((int)LinkDecorationStyles.Downstream);
			if ((controlStructureType & LinkControlStructureType.FlapGate) != 0)
				styles.Add((int)LinkDecorationStyles.Upstream);
			return (int[])styles.ToArray(typeof(int));
		}

		/// <summary>
		/// For count 3 every one of the three entries is the same colour.
		/// </summary>
		private static DrawingColor[] FilledColors(DrawingColor color, int count)
		{
			DrawingColor[] colors = new DrawingColor[count];
			for (int i = 0; i < count; i++)
				colors[i] = color;
			return colors;
		}

		/// <summary>
		/// The first sub object with the symbol, or null, including for a null composite.
		/// </summary>
		private static IDrawingObject FindSubObject(ICompositeDrawingObject composite, DrawingSymbol symbol)
		{
			if (composite == null)
				return null;

			foreach (IDrawingObject subObject in composite.DrawingObjects)
			{
				if (subObject.Symbol == symbol)
					return subObject;
			}
			return null;
		}

		/// <summary>
		/// False removes the decoration and returns null; true returns the existing decoration or
		/// adds one. An element not in this layer gives null.
		/// </summary>
		private IDrawingObject UpdatePointDecoration(int id, DrawingSymbol symbol, bool hasDecoration)
		{
			if (!hasDecoration)
			{
				RemoveSubObject(id, symbol);
				return null;
			}

			ICompositeDrawingObject owner = GetDrawingObject(id) as ICompositeDrawingObject;
			if (owner == null)
				return null;

			IDrawingObject decoration = FindSubObject(owner, symbol);
			if (decoration == null)
				decoration = owner.AddDrawingObject(symbol, id);
			return decoration;
		}

		/// <summary>
		/// Detaches the sub object from its owner, then deletes its row in the symbol's data when
		/// that data exists; this removal is not restorable.
		/// </summary>
		private void RemoveSubObject(int id, DrawingSymbol symbol)
		{
			ICompositeDrawingObject owner = GetDrawingObject(id) as ICompositeDrawingObject;
			IDrawingObject subObject = FindSubObject(owner, symbol);
			if (subObject == null)
				return;

			owner.RemoveDrawingObject(subObject);
			IDrawingObjectData data = GetSubDrawingObjectDataFor(symbol, false);
			if (data != null)
				data.RemoveDrawingObject(id);
		}

		/// <summary>
		/// The sub objects and texts stay attached to the composite, so RestoreSubObjectsOf can
		/// find them again; only their rows in the shared data are removed.
		/// </summary>
		private void RemoveSubObjectsOf(ICompositeDrawingObject composite, bool makeRestorable)
		{
			if (composite == null)
				return;

			foreach (IDrawingObject subObject in composite.DrawingObjects)
			{
				IDrawingObjectData data = GetSubDrawingObjectDataFor(subObject.Symbol, false);
				if (data != null)
					data.RemoveDrawingObject(subObject.ID, makeRestorable);
			}
			foreach (ITextDrawingObject text in composite.Annotation)
			{
				AnnotationData data = GetAnnotationDataFor(text.AnnotationID) as AnnotationData;
				if (data != null)
					data.RemoveAnnotation(text);
			}
		}

		/// <summary>
		/// Restores sub object rows only where the data reports them restorable; annotation texts
		/// go back to any annotation data still present.
		/// </summary>
		private void RestoreSubObjectsOf(ICompositeDrawingObject composite)
		{
			if (composite == null)
				return;

			foreach (IDrawingObject subObject in composite.DrawingObjects)
			{
				IDrawingObjectData data = GetSubDrawingObjectDataFor(subObject.Symbol, false);
				if (data != null && data.CanRestoreDrawingObject(subObject.ID))
					data.RestoreDrawingObject(subObject.ID);
			}
			foreach (ITextDrawingObject text in composite.Annotation)
			{
				AnnotationData data = GetAnnotationDataFor(text.AnnotationID) as AnnotationData;
				if (data != null)
					data.RestoreAnnotation(text);
			}
		}

		#endregion
	}
}
