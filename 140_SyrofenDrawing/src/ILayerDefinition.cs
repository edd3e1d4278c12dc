using System;
using System.Drawing.Imaging;
using System.Collections;

using Syrofen.Mapping;
using Syrofen.Support.Support;

        

namespace Syrofen.Drawing
{

    /// <summary>
    /// Interface to Layer Definitions
    /// </summary>
    public interface ILayerDefinition
    {

        /// <summary>
        /// Adds a drawing object with the given ID to this layer and returns it.
        /// </summary>
        IDrawingObject AddDrawingObject(int id);



        /// <summary>
        /// Adds the specified <see cref="PointDrawingObject"/> to this
        /// <see cref="Layer"/>.
        /// </summary>
        bool AddNodeDrawingObjects(
            int[] ids,
            GeometryPoint[] locations, DrawingColor[] colors,
            int[] lengths, bool[] isActives);

        /// <summary>
        /// Adds the specified <see cref="LinkDrawingObject"/> to this
        /// <see cref="Layer"/>.
        /// </summary>
        bool AddLinkDrawingObjects(
            int[] ids,
            GeometryPoint[] points, DrawingColor[] colors,
            int[] lengths, bool[] isActives,
            int[] startIds, int[] stopIds);

        /// <summary>
        /// Adds the specified <see cref="PolygonDrawingObject"/> to this
        /// <see cref="Layer"/>.
        /// </summary>
        bool AddPolygonDrawingObjects(
            int[] ids,
            GeometryPoint[] points, DrawingColor[] colors,
            int[] lengths, bool[] isActives);


        /// <summary>
        /// Removes the drawing object with the specified ID from this layer.
        /// </summary>
        void RemoveDrawingObject(int id);
     

        /// <summary>
        /// Removes the drawing objects with the specified IDs from this layer.
        /// </summary>
        void RemoveDrawingObjects(int[] ids);


        /// <summary>
        /// Removes the drawing object with the specified ID from this layer,
        /// allowing the choice for non-restore.
        /// </summary>
        void RemoveDrawingObjects(int[] ids, bool makeRestorable);

        /// <summary>
        /// Removes the drawing object at the specified index from this layer.
        /// </summary>
        void RemoveDrawingObjectAt(int index);

        /// <summary>
        /// Removes all the drawing objects from this layer.
        /// </summary>
        void RemoveAllDrawingObjects();

        /// <summary>
        /// Restores the drawing object with the specified ID previously removed from this
        /// layer.
        /// </summary>
        IDrawingObject RestoreDrawingObject(int id);

        /// <summary>
        /// Gets the <see cref="DrawingObject"/> with the specified ID that is kept by
        /// this layer.
        /// </summary>
        IDrawingObject GetDrawingObject(int id);

        /// <summary>
        /// Gets the <see cref="DrawingObject"/>s with the specified IDs that are kept by
        /// this layer.
        /// </summary>
        IDrawingObject[] GetDrawingObjects(int[] ids);
        /// <summary>
        /// This overload takes an HmIDCollection instead of an int array.
        /// </summary>
        IDrawingObject[] GetDrawingObjects(HmIDCollection ids);

        /// <summary>
        /// Contains the drawing data needed by the GraphicsLibrary.GLDrawingControl.
        /// </summary>
        int GetDrawingDataPointers(
            out IntPtr coordinates,
            out IntPtr colors,
            out IntPtr lengths,
            out IntPtr isActives,
            out IntPtr scales,
            out IntPtr isSelecteds,
            out IntPtr indexGroups);
        int GetSymbolDrawingDataPointers(
            out IntPtr rotations);

        int GetTextDrawingDataPointers(
            out IntPtr characters,
            out IntPtr rotations,
            out IntPtr translations,
            out IntPtr selectionOffsets);  
      
        /// <summary>
        /// Supplies the character data in a reordered arrangement, next to the plain order given by
        /// GetTextDrawingDataPointers.
        /// </summary>
        int GetReorderedCharacterDrawingPointers(
            out IntPtr reorderedCharacters);

        int GetIDDataPointer(out IntPtr ids);

        #region Update Data methods
        int GetCoordinateDataPointer(out IntPtr coordinates);
        int GetIsActiveDataPointer(out IntPtr isActives);
        #endregion

        System.Collections.IList GetSubDrawingObjectData();

        #region Annotation
        System.Collections.IList GetAnnotationData();

        /// <summary>
        /// The text of count elements is packed into strbuffer. ids and lengths give, for each
        /// element, its ID and its byte length in the buffer.
        /// </summary>
        void AddAnnotation(int annotationId, int count, int[] ids, int[] lengths,
            byte[] strbuffer, GeometryPoint initialOffset,
            double scaleFactor, bool isBoxed, bool useMultiLine);

        void RemoveAnnotation(int annotationId);
        void ShowAnnotation(int annotationId, bool visible);
        void RefreshAnnotation(int annotationDefinitionID, int count, int[] ids, int[] lengths, byte[] strbuffer);

        void UpdateAnnotation(int annotationId, double scaleFactor);
        void UpdateAnnotation(int annotationId, GeometryPoint initialOffset);
        /// <summary>
        /// The maps give per-element offsets and angles for the annotation.
        /// </summary>
        void UpdateAnnotation(int annotationId, Hashtable offsetMap, Hashtable angleMap);
      
        int GetAnnotationDefinitionData(out int[] annotationDefinitionIds,
                                        out bool[] isVisibles);
        #endregion  
		#region Decorations
      

        /// <summary>
        /// The colors array is matched by position with the ids.
        /// </summary>
        void UpdateColors(HmIDCollection ids, int[] colors);
        void UpdateLandaVioions(IDictionary idToDirectionMap);
        void ShowLandaVioions(bool visible);
        /// <summary>
        /// Connects element startId on this layer to element stopId of type stopElementTypeId.
        /// </summary>
        void UpdateConnection(
            int startId,
            int stopElementTypeId,
            int stopId);

        void RemoveConnection(
            int startId,
            int stopElementTypeId,
            int stopId);

        /// <summary>
        /// Removes every connection that starts at startId.
        /// </summary>
        void RemoveConnection(int startId);
        void RemoveConnections(int[] startIds);
        void ShowConnections(bool showConnections);
        /// <summary>
        /// The multipliers array is matched by position with the ids.
        /// </summary>
        void UpdateMultipliers(HmIDCollection ids, double[] multipliers);

        void UpdateControlStructureDecoration(int id,
            LinkControlStructureType controlStructureType);

        void RemoveControlStructureDecoration(int id);

        void UpdateCheckValveDecoration(int id, bool hasCheckValve);

        void UpdateConstituentSourceDecoration(int id, bool isConstituentSource);

        void UpdateControlledElementDecoration(int id, bool isControlledElement);

        void UpdateClosedPipeDecoration(int id, bool isClosed);

        void UpdateIsDiversionLinkDecoration(int id, bool isDiversionLink);

        /// <summary>
        /// The colors, multipliers and values arrays describe the legend entries.
        /// includeAboveRangeValue adds an extra entry for values above the last range. The other
        /// overloads also set a symbol and/or a location.
        /// </summary>
        void UpdateColorCodingLegend(int colorCodingDefinitionId,
            string title, string description,
            DrawingColor[] colors, double[] multipliers,
            string[] values,
            string inrangeOperator, string aboverangeOperator,
            bool includeAboveRangeValue);

        void UpdateColorCodingLegend(DrawingSymbol symbol, int colorCodingDefinitionId,
            string title, string description,
            DrawingColor[] colors, double[] multipliers,
            string[] values,
            string inrangeOperator, string aboverangeOperator,
            bool includeAboveRangeValue);

        void UpdateColorCodingLegend(GeometryPoint location,
            int colorCodingDefinitionId,
            string title, string description,
            DrawingColor[] colors, double[] multipliers,
            string[] values,
            string inrangeOperator, string aboverangeOperator,
            bool includeAboveRangeValue);

        void UpdateColorCodingLegend(GeometryPoint location,
            DrawingSymbol symbol,
            int colorCodingDefinitionId,
            string title, string description,
            DrawingColor[] colors, double[] multipliers,
            string[] values,
            string inrangeOperator, string aboverangeOperator,
            bool includeAboveRangeValue);

        void RemoveColorCodingLegend(int colorCodingDefinitionId);
        void ShowColorCodingLegend(int colorCodingDefinitionId, bool visible);
        /// <summary>
        /// Supplies the legend objects' data as parallel arrays of the same kind as the layer data,
        /// with IDs and rotations added.
        /// </summary>
        int GetColorCodingLegendDataPointers(out IntPtr ids,
            out IntPtr coordinates,
            out IntPtr colors,
            out IntPtr lengths,
            out IntPtr isActives,
            out IntPtr scales,
            out IntPtr rotations,
            out IntPtr isSelecteds,
            out IntPtr indexGroups);

        IColorCodingLegendDrawingObject FindColorCodingLegend(int id);
        bool HasColorCodingLegend(int colorCodingDefinitionId);
		#endregion

        /// <summary>
        /// This is called when a model is opened while a drawing exists.  After the model is opened the
        /// selected drawing objects and flow direction arrows need to be re-oriented.  This happens
        /// automatically for topology changes but not when opening a file.
        /// </summary>
        void UpdateAllSelectedOrientedObjects(GeometryPoint handleOffset);

        /// <summary>
        /// Converts row indices in this layer's data into domain element IDs.
        /// </summary>
        int[] GetDomainElementIDs(int[] indices);
        /// <summary>
        /// The return value tells whether the visibility settings were applied.
        /// </summary>
        bool UpdateZoomDependentVisibility(bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold);
        bool UpdateZoomDependentVisibilityMinimum(double minimumZoomThreshold);
        bool UpdateZoomDependentVisibilityMaximum(double maximumZoomThreshold);
        bool UpdateSubDrawingObjectZoomDependentVisibility(DrawingSymbol symbol, bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold);
        bool UpdateAnnotationZoomDependentVisibility(bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold);
        bool IsVisibleAtZoom(double currentZoom);
        void ClearRestorableDrawingObjectData();
        void UpdateRelativeDataOfSubObjects();
        #region Layer properties
        IList DrawingObjects { get; }
        ShapeType ShapeType { get; }
        int ElementTypeID { get; }
        DrawingSymbol Symbol { get; set; }
        double SymbolWidth { get; set; }
        double SymbolHeight { get; set; }
        int SymbolPixelWidth { get; set; }
        int SymbolPixelHeight { get; set; }
        int Index { get; set; }
        string Label { get; set; }
        bool IsVisible { get; set; }
        bool CanDelete { get; set; }
        bool CanChangeSymbol { get; set; }
        SymbolStyle SymbolStyle { get; set; }
        bool CanChangeSymbolStyle { get; set; }
        IDrawing Drawing { get; }
		double SymbolSizeMultiplier { get; set; }
        double LineWidthMultiplier { get; set; }
        DrawingColor DefaultColor { get; set; }
        bool HasDirectedNodes { get; }
        bool HasNonConnectiveNodes { get; }  
      

        bool HasReferenceNodes { get; set; }
 
        
        bool CanBeSplit { get; set; }

        IList ColorCodingLegendDrawingObjects { get; }

        IHmIDToObjectDictionary ColorCodingIDToDrawingIDMap { get; }     
        bool ZoomDependentVisibilityEnabled { get;  }
        double MinimumZoomThreshold { get;  }
        double MaximumZoomThreshold { get; }
        /// <summary>
        /// The extra pixels around a point used when hit-testing elements on this layer.
        /// </summary>
        double SelectionBufferSizeInPixels { get; }
		#endregion
    }
}
