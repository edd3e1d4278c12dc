/*
 * Declares the contracts around the drawing: IDrawing covers layer definitions, selection,
 * extents, bitmap and metafile export, contour and after-draw overlays, and world-to-physical
 * coordinate conversion. Smaller interfaces cover annotation buffers, coordinate transforms,
 * composite, decoration and border drawing objects, and bitmaps. Several callback delegates share
 * the exact signatures of IDrawing methods, so those methods can be passed as the callbacks. Bulk
 * geometry travels as flat point arrays with separate int length and color arrays, and annotation
 * data is handed out as raw native pointers.
 */
using System;
using System.Collections;
using System.Drawing;
using Syrofen.Domain;
using Syrofen.GraphicsLibrary.Support;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Mapping;
using Syrofen.Framework.Support;
using Syrofen.Framework;

namespace Syrofen.Drawing
{
	#region Callbacks

	/// <summary>
	/// Same shape as IDrawing.GetBitmap, so that method group fits wherever this callback is
	/// expected.
	/// </summary>
	public delegate System.Drawing.Bitmap GetBitmapCallback( System.Drawing.Size sizeInPixels );

	/// <summary>
	/// Matches IDrawing.GetCurrentViewWindow; because both corners are out parameters, any
	/// implementation must assign them before it returns.
	/// </summary>
	public delegate void GetCurrentViewWindowCallback( out GeometryPoint lowerLeft, out GeometryPoint upperRight );

	/// <summary>
	/// The region comes as four doubles for the bottom-left and top-right corners rather than as
	/// GeometryPoint values, and the params array passes any extra arguments, or none, through to
	/// the implementation.
	/// </summary>
	public delegate NetworkImage[] GetMetafileFromBoundsCallback(
		double BottomLeftX,
		double BottomLeftY,
		double TopRightX,
		double TopRightY,
		IProcessInProgressEx processInProgress,
		params object[] args
		);

	/// <summary>
	/// Matches IDrawing.GetMetafiles exactly, so that method can serve as this callback.
	/// </summary>
	public delegate NetworkImage[] GetMetafilesCallback( SizeF sizeInInches, bool scaleToFit, bool keepMetafilesOpen, IProcessInProgressEx processInProgress );

	#endregion

	#region Drawing

	public interface IDrawing
	{
		#region Drawing Data

		/// <summary>
		/// Layer definitions are reached by list position through the At, Insert and IndexOf
		/// members, and separately by element type ID through GetLayerDefinition, whose int is a
		/// type ID, not a position.
		/// </summary>
		ILayerDefinition[] GetLayerDefinitions();

		ILayerDefinition GetLayerDefinitionAt( int index );

		ILayerDefinition GetLayerDefinition( int elementTypeID );

		void AddLayerDefinition( ILayerDefinition layerDefinition );
		void InsertLayerDefinition( ILayerDefinition layerDefinition, int index );
		void RemoveLayerDefinition( ILayerDefinition layerDefinition );
		void RemoveLayerDefinitionAt( int index );
		int IndexOfLayerDefinition( ILayerDefinition layerDefinition );

		INodeDrawingObject FindNodeInLayers( int id );
		IDrawingObject FindDrawingObjectInLayers( int id );
		IDrawingObject FindDrawingObjectInLayers( int id, bool includeNonDomainLayers );

		/// <summary>
		/// Determine extents of all drawing elements in the drawing. This includes the network and annotation,
		/// but not other elements like contour lines, etc.
		/// </summary>
		/// <returns>The extents, or an empty rectangle if drawing has no elements</returns>
		GeometryRectangle GetExtents( IDrawingControl drawingControl );

		/// <summary>
		/// Determine extents of all drawing elements in the drawing. This includes the network and annotation,
		/// but not other elements like contour lines, etc.
		/// </summary>
		/// <param name="includeGISStyleLayers">Includes GIS-style layers, like flood maps, aerial photos, etc.</param>
		GeometryRectangle GetExtents( IDrawingControl drawingControl, bool includeGISStyleLayers );

		/// <summary>
		/// Determine the bounding rectangle for all selected drawing elements
		/// </summary>
		/// <returns>The extents, or an empty rectangle if nothing is selected</returns>
		GeometryRectangle GetSelectionExtents( IDrawingControl drawingControl );

		/// <summary>
		/// Determine the bounding rectangle for all selected drawing elements
		/// </summary>
		/// <returns>The extents, or an empty rectangle if nothing is selected</returns>
		GeometryRectangle GetSelectionExtents( IDrawingControl drawingControl, bool includeGISStyleLayers );

		/// <summary>
		/// Determine extents of the specified layer
		/// </summary>
		/// <returns>The extents, or an empty rectangle if the layer has no elements</returns>
		GeometryRectangle GetLayerExtents( ILayerDefinition layerDefinition, IDrawingControl drawingControl );
		/// <summary>
		/// Determine extents of the specified layer
		/// </summary>
		/// <param name="includeGISStyleLayers">Includes GIS-style layers, like flood maps, aerial photos, etc.</param>
		GeometryRectangle GetLayerExtents( ILayerDefinition layerDefinition, IDrawingControl drawingControl, bool includeGISStyleLayers );

		IDrawingObjectSelection DrawingObjectSelection
		{
			get;
		}

		/// <summary>
		/// Adding and removing each come in four forms, with or without an element type ID and
		/// plain or Exact; ClearSelection takes no IDs.
		/// </summary>
		void AddSelection( HmIDCollection ids );
		void AddSelection( int elementTypeId, HmIDCollection ids );
		void AddSelectionExact( HmIDCollection ids );
		void AddSelectionExact( int elementTypeId, HmIDCollection ids );
		void RemoveSelection( HmIDCollection ids );
		void RemoveSelection( int elementTypeId, HmIDCollection ids );
		void RemoveSelectionExact( HmIDCollection ids );
		void RemoveSelectionExact( int elementTypeId, HmIDCollection ids );
		void ClearSelection();

		/// <summary>
		/// Looks for connections that should be connected to a drawing object,
		/// and makes those connections. For example, links whose start nodes are missing will
		/// be connected to nearby nodes.
		/// </summary>
		void FixupBrokenConnections();

		System.Drawing.Bitmap GetBitmap( System.Drawing.Size sizeInPixels );

		/// <summary>
		/// Returns metafiles of the entire drawing, which may consist of more than one metafile if
		/// the drawing is large enough.
		/// </summary>
		/// <param name="sizeInInches">Target size of the drawing</param>
		/// <param name="scaleToFit">If true, will scale the drawing to fit the specified size (sizeInInches). If false,
		/// will print the drawing at a 1:1 zoom level, and ignore sizeInInches</param>
		NetworkImage[] GetMetafiles( SizeF sizeInInches, bool scaleToFit, bool keepMetafilesOpen, IProcessInProgressEx processInProgress );

		/// <summary>
		/// This is called after the drawing options have changed.
		/// </summary>
		void UpdateDrawingOptions();

		/// <summary>
		/// Both view windows are read and written as the same lower-left and upper-right pair, so a
		/// window read here can be written back unchanged.
		/// </summary>
		void GetStartingViewWindow( out GeometryPoint lowerLeft, out GeometryPoint upperRight );
		void SetStartingViewWindow( GeometryPoint lowerLeft, GeometryPoint upperRight );
		void GetCurrentViewWindow( out GeometryPoint lowerLeft, out GeometryPoint upperRight );
		void SetCurrentViewWindow( GeometryPoint lowerLeft, GeometryPoint upperRight );

        #endregion

        GeometryRectangle BackgroundExtents {
			get;
			set;
		}

		int LayerDefinitionCount
		{
			get;
		}

		event System.EventHandler FontChanged;
		IFontInfo FontInfo {
			get;
			set;
		}

		IntPtr Hdc {
			get;
			set;
		}

		ITextOptionsQuery TextOptionsQuery {
			get;
			set;
		}

		double DrawingScaleInFeet {
			get;
			set;
		}

		/// <summary>
		/// Read-only, unlike DrawingScaleInFeet, so going back to the default means reading this
		/// and assigning it to that property.
		/// </summary>
		double DefaultDrawingScaleInFeet {
			get;
		}

		void SetAnnotationToDefaultColor();
		void SetAnnotationToColorOfParent();

		/// <summary>
		/// These queries return HmIDCollection, the type the selection methods take, so their
		/// results can go straight to AddSelection.
		/// </summary>
		HmIDCollection GetNodeIdsWithNAttachedLinks( int attachedLinkCount );
		HmIDCollection GetLinkIdsWithMissingEndNodes();
		HmIDCollection GetLinkIdsWithCommonEndNodes();

		HmIDCollection GetNodeIdsInCloseProximity( double tolerance );

		/// <summary>
		/// Besides its returned collection, it reports nearestLinkSplitCandidates and distances
		/// through out parameters, the latter as an untyped ArrayList; the last two flags govern
		/// inactive candidate nodes and inactive candidate pipes separately.
		/// </summary>
		HmIDCollection GetLinkSplitCandidateNodeIds(
			double tolerance,
			bool findClosestNodeWithinTolerance,
			out HmIDCollection nearestLinkSplitCandidates,
			out ArrayList distances,
			HmIDCollection linkSplitScopeIds,
			bool allowInActiveCandidateNodes,
			bool allowInActiveCandidatePipes );

        #region Contour Lines

        /// <summary>
        /// Geometry arrives as one flat GeometryPoint array plus an int lengths array rather than
        /// nested arrays, with a color array and a single line weight; every contour member keys on
        /// the same int contourId.
        /// </summary>
        void UpdateContourData(
			int contourId,
			GeometryPoint[] points,
			int[] lengths,
			DrawingColor[] colors,
			double lineWeight
			);
		/// <summary>
		/// Adds labels whose text comes as a flat char array with its own labelLengths, mirroring
		/// the points-plus-lengths layout instead of using strings.
		/// </summary>
		void UpdateContourData(
			int contourId,
			GeometryPoint[] points,
			int[] lengths,
			DrawingColor[] colors,
			double lineWeight,
			GeometryPoint[] labelPoints,
			char[] labelCharacters,
			int[] labelLengths,
			DrawingColor[] labelColors,
			double textHeightMultiplier
			);
		void ShowContourData( int contourId, bool visible );
		void RemoveContourData( int contourId );
		void SwapContourDataOrder( int contourId1, int contourId2 );
		ContourDrawingData GetContourDrawingData( int contourId );
		ContourDrawingData[] GetAllContourDrawingData();

		#endregion

		#region Surface Drawing

        /// <summary>
        /// Each overload extends the previous one: this one takes geometry and colors for points,
        /// polylines and polygons, the next adds a size or width and a color style per kind, and
        /// the last adds stippled lines and custom shapes. All share the int id that
        /// RemoveAfterDrawData and GetAfterDrawData take.
        /// </summary>
        void UpdateAfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors
			);

		void UpdateAfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
            float pointSize,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			float polylineWidth,
            AfterDrawColorDataStyle polylineColorDataStyle,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			float polygonWidth,
            AfterDrawColorDataStyle polygonColorDataStyle
			);

		/// <summary>
		/// Custom shapes get per-shape arrays for type, thickness and X and Y scale, while every
		/// other kind has a single width or size.
		/// </summary>
		void UpdateAfterDrawData(
			int id,
			GeometryPoint[] pointGeometry,
			DrawingColor[] pointColors,
            float pointSize,
			GeometryPoint[] polylineGeometry,
			int[] polylineLengths,
			DrawingColor[] polylineColors,
			float polylineWidth,
            AfterDrawColorDataStyle polylineColorDataStyle,
			GeometryPoint[] polygonGeometry,
			int[] polygonLengths,
			DrawingColor[] polygonColors,
			float polygonWidth,
            AfterDrawColorDataStyle polygonColorDataStyle,
			GeometryPoint[] stippledLineGeometry,
			int[] stippledLineLengths,
			DrawingColor[] stippledLineColors,
			float stippledLineWidth,
            AfterDrawColorDataStyle stippledLineColorDataStyle,
			AfterDrawCustomShapeType[] customShapeType,
			GeometryPoint[] customShapeGeometry,
			int[] customShapeLength,
			DrawingColor[] customShapeColor,
			float[] customShapeThickness,
			double[] customShapeScaleX,
			double[] customShapeScaleY,
            AfterDrawColorDataStyle customShapeColorDataStyle
			);

		void RemoveAfterDrawData( int id );
		AfterDrawData GetAfterDrawData( int id );
		AfterDrawData[] GetAllAfterDrawData();

        #endregion

        #region Coordinate Transformation

        /// <summary>
        /// Get-only on this interface, so callers change the offset through SetDrawingOffset or
        /// UpdateDrawingOffsetIfNecessary, the latter returning a bool.
        /// </summary>
        GeometryPoint DrawingOffset {
			get;
		}
		event DrawingOffsetChangedEventHandler DrawingOffsetChanged;
		/// <summary>
		/// Each direction has four overloads, a single point or an array, each with or without an
		/// explicit drawingOffset, so a conversion can use an offset other than the current
		/// DrawingOffset.
		/// </summary>
		GeometryPoint ConvertWorldToPhysicalCoordinate( GeometryPoint coordinate );
		GeometryPoint ConvertWorldToPhysicalCoordinate( GeometryPoint coordinate, GeometryPoint drawingOffset );
		GeometryPoint[] ConvertWorldToPhysicalCoordinates( GeometryPoint[] coordinates );
		GeometryPoint[] ConvertWorldToPhysicalCoordinates( GeometryPoint[] coordinates, GeometryPoint drawingOffset );
		GeometryPoint ConvertPhysicalToWorldCoordinate( GeometryPoint coordinate );
		GeometryPoint ConvertPhysicalToWorldCoordinate( GeometryPoint coordinate, GeometryPoint drawingOffset );
		GeometryPoint[] ConvertPhysicalToWorldCoordinates( GeometryPoint[] coordinates );
		GeometryPoint[] ConvertPhysicalToWorldCoordinates( GeometryPoint[] coordinates, GeometryPoint drawingOffset );
		void SetDrawingOffset( GeometryPoint drawingOffset );
		bool UpdateDrawingOffsetIfNecessary( GeometryPoint offset );

		#endregion

		bool AlignTextWithPipes {
			get;
			set;
		}

		bool ApplyColorCodingToText {
			get;
			set;
		}

		bool AllowRefresh
		{
			get;
			set;
		}

		/// <summary>
		/// Settable as a whole, so assigning a new ICoordinateTransformer replaces all four
		/// TransformPoint functions at once.
		/// </summary>
		ICoordinateTransformer CoordinateTransformer {
			get;
			set;
		}

		double TextHeightMultiplier {
			get;
			set;
		}

		double SymbolSizeMultiplier {
			get;
			set;
		}

		/// <summary>
		/// A settable delegate, so the method that builds ColorCodingLegendDrawingData can be
		/// swapped at run time for any method with that signature.
		/// </summary>
		GetColorCodingLegendDrawingDataDelegate GetNewColorCodingLegendDrawingData {
			get;
			set;
		}

		UpdateDrawingOptionsCallback UpdateDrawingOptionsCallback {
			get;
			set;
		}

		void ClearRestorableDrawingObjectData();

		bool ElementTypeIDsWereChanged {
			get;
			set;
		}
	}

	#endregion

	#region AnnotationData

	/// <summary>
	/// Visibility, initial offset and zoom thresholds are settable, while IsBoxed, UseMultiLine and
	/// NumberOfLines are read-only; IsVisibleAtZoom takes the zoom value from its caller.
	/// </summary>
	public interface IAnnotationData
	{
		int AnnotationID
		{
			get;
		}

		bool IsVisible
		{
			get;
			set;
		}

		bool IsBoxed
		{
			get;
		}

		bool UseMultiLine
		{
			get;
		}

		int NumberOfLines
		{
			get;
		}

		GeometryPoint InitialOffset
		{
			get;
			set;
		}

		bool ZoomDependentVisibilityEnabled
		{
			get;
			set;
		}
		double MinimumZoomThreshold
		{
			get;
			set;
		}
		double MaximumZoomThreshold
		{
			get;
			set;
		}
		bool IsVisibleAtZoom( double currentZoom );

		/// <summary>
		/// Returns raw IntPtr buffers for one line's coordinates, colors, lengths, active and
		/// selected flags, scales and index groups; their element types and sizes are not in the
		/// signature, and the int result is the only value it returns directly.
		/// </summary>
		int GetDrawingDataPointers(
			int lineNumber,
			out IntPtr coordinates,
			out IntPtr colors,
			out IntPtr lengths,
			out IntPtr isActives,
			out IntPtr scales,
			out IntPtr isSelecteds,
			out IntPtr indexGroups
			);

		/// <summary>
		/// Takes the same lineNumber; GetReorderedCharacterDrawingPointers yields only a character
		/// buffer, and GetOffsetDrawingArray alone returns a managed GeometryPoint array.
		/// </summary>
		int GetCharacterDrawingPointers(
			int lineNumber,
			out IntPtr characters,
			out IntPtr rotations,
			out IntPtr translations,
			out IntPtr selectionOffsets
			);

		int GetOffsetDrawingArray( int lineNumber, out GeometryPoint[] offsets );

		int GetReorderedCharacterDrawingPointers( int lineNumber, out IntPtr reorderedCharacters );

		/// <summary>
		/// Removal takes one text object or an array of IDs, whereas RestoreAnnotation takes only a
		/// text object.
		/// </summary>
		void RemoveAnnotation( ITextDrawingObject textObject );
		void RemoveAnnotation( int[] ids );
		void RemoveAllAnnotation();
		void RestoreAnnotation( ITextDrawingObject textObject );

		int[] GetElementIDs( int[] indices );

		void ClearRestorableDrawingObjectData();
	}

	#endregion

	#region Message_TransformPoint

	public delegate GeometryPoint TransformPoint( GeometryPoint point );

	/// <summary>
	/// Holds four settable functions, point and distance in each direction; the distance pair also
	/// passes GeometryPoint values.
	/// </summary>
	public interface ICoordinateTransformer
	{
		TransformPoint WorldToDevice {
			get;
			set;
		}

		TransformPoint DeviceToWorld {
			get;
			set;
		}

		TransformPoint WorldToDeviceDistance {
			get;
			set;
		}

		TransformPoint DeviceToWorldDistance {
			get;
			set;
		}
	}

	#endregion

	#region CompositeDrawingObject

	public interface ICompositeDrawingObject : IDrawingObject
	{
		/// <summary>
		/// Both lists are get-only untyped ArrayLists: that stops a list from being replaced, not
		/// from being changed through the reference returned, and their element types are not
		/// checked at compile time.
		/// </summary>
		ArrayList DrawingObjects
		{
			get;
		}

		ArrayList Annotation
		{
			get;
		}

		/// <summary>
		/// Takes a symbol and an int id and returns an IDrawingObject, while AddAnnotation returns
		/// an ITextDrawingObject instead.
		/// </summary>
		IDrawingObject AddDrawingObject( DrawingSymbol symbol, int id );
		void RemoveDrawingObject( IDrawingObject drawingObject );
		void RemoveDrawingObjectAt( int index );

		ITextDrawingObject AddAnnotation( AnnotationElementID id, bool isBoxed, bool useMultiLine );
		void RemoveAnnotation( ITextDrawingObject drawingObject );
		void RemoveAnnotationAt( int index );

		DrawingColor GetAnnotationColor();
		DrawingColor GetMainColor();
	}

	#endregion

    #region NodeDrawingObject

    #region IDirectedNodeDrawingObject
    /// <summary>
    /// Combines the node, link-end and domain composite contracts; Angle has a setter as well as
    /// UpdateAngle, and only the downstream side has a settable link ID, with the upstream side
    /// exposing just a bool.
    /// </summary>
    public interface IDirectedNodeDrawingObject : INodeDrawingObject, ILinkEndDrawingObject, IDomainCompositeDrawingObject
	{
        double Angle { get; set; }

        int DownstreamLinkID { get; set; }

        bool HasUpstreamLinks { get; }

		bool HasDownstreamLinks { get; }

		void UpdateAngle();

		void ReverseDirectedNode();
    }
    #endregion

    #endregion

    #region Indicate interfaces to decorate drawing elements
    public interface IDecorationDrawingObject: ICompositeSubDrawingObject
    {
        /// <summary>
        /// The only member decorations add to ICompositeSubDrawingObject, a color setter with no
        /// getter.
        /// </summary>
        void SetColor( DrawingColor color );
    }
    #endregion

    #region IColorCodingLegendDrawingObject
    public interface IColorCodingLegendDrawingObject : IPointDrawingObject, INonDomainCompositeDrawingObject
		{
			double Width
			{
				get;
				set;
			}

			double Height
			{
				get;
				set;
			}
		}
    #endregion

    #region IBorderDrawingObject
    public interface IBorderDrawingObject : INonDomainCompositeDrawingObject
	{
		/// <summary>
		/// Points and Colors are separate settable arrays; IBorderDrawingObjectTableModule offers
		/// the same pair keyed by int id.
		/// </summary>
		GeometryPoint[] Points
		{
			get;
			set;
		}

		DrawingColor[] Colors
		{
			get;
			set;
		}

		/// <summary>
		/// Updates the handles when the border is resized, but avoids expensive operations if only the active state of the border has changed
		/// </summary>
		bool SmartHandleUpdatesEnabled
		{
			get;
			set;
		}
	}
	#endregion

	#region IConnectionDecorationDrawingObject
	public interface IConnectionDecorationDrawingObject: IPolylineDecorationDrawingObject
	{
		ICompositeDrawingObject StartDrawingObject
		{
			get;
			set;
		}

		ICompositeDrawingObject StopDrawingObject
		{
			get;
			set;
		}

		void UpdateSelectionState();
		void UpdateIsActiveState();
	}
	#endregion

	#region IConstituentSourceDecorationDrawingObject
	public interface IConstituentSourceDecorationDrawingObject : IPointDecorationDrawingObject
	{
		void PositionAbovePointDrawingObject( IPointDrawingObject pointDrawingObject );
	}
	#endregion

	#region IControlStructureDecorationDrawingObject
	public interface IControlStructureDecorationDrawingObject: IMultiStyleDecorationDrawingObject
	{
		double PercentMargin
		{
			get;
			set;
		}

		double MaxMarginLength
		{
			get;
			set;
		}

		void UpdateLocationAndAngle( GeometryPoint[] points );
	}
	#endregion

	#region IControlledElementDecorationDrawingObject
	public interface IControlledElementDecorationDrawingObject: IPointDecorationDrawingObject
	{
		void CenterAndRotateOnPointDrawingObject( IPointDrawingObject pointDrawingObject );
	}
	#endregion

	#region IBorderDrawingObjectTableModule
	/// <summary>
	/// Internal, so usable only within this assembly; its methods read or replace points and colors
	/// by int id, the same pair IBorderDrawingObject exposes as properties.
	/// </summary>
	internal interface IBorderDrawingObjectTableModule : IDrawingObjectTableModule
	{
		GeometryPoint[] GetCoordinatesAt( int id );
		DrawingColor[] GetColorsAt( int id );
		void SetCoordinatesAt( int id, GeometryPoint[] newVal );
		void SetColorsAt( int id, DrawingColor[] newVal );
	}
	#endregion

	#region IBitmap
	public interface IBitmap
	{
		Bitmap Bitmap
		{
			get;
		}

		bool CopyBitmapToClipboard();
	}
	#endregion
}
