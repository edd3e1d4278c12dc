/*
 * Declares what a drawing host must provide to show domain elements as features. It creates,
 * reshapes, activates, removes and restores node, link and polygon features, each keyed by
 * project, element type id and id. It hands pick, select and mouse-move interaction objects to the
 * host's user input. It pushes symbology such as colors, multipliers, connections, visibility,
 * zoom thresholds, legends, contours and after-draw graphics. It also answers view, zoom and
 * selection queries. Members whose state varies by scenario take a scenarioId, and display-wide
 * settings take a symbologyDefinitionId instead.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using System.Collections.Generic;

namespace Syrofen.Mapping.Support
{
	/// <summary>
	/// Besides its own members, implementers also supply everything in the selected-elements
	/// provider, platform support, selection interaction and feature transaction interfaces.
	/// </summary>
	public interface IFeatureManager : ISelectedElementsProvider, IFeaturesSupportedByPlatform, ISelectionInteraction, IFeatureTransactionManager
	{		
		/// <summary>
		/// A node is placed at one point, and isActive is recorded per scenarioId from the start.
		/// </summary>
		void CreateNodeFeature(IDomainProject project, Int32 scenarioId, Int32 elementTypeID, Int32 id, GeometryPoint point, bool isActive);

		/// <summary>
		/// Link geometry is an ordered vertex array. startId and stopId name the end elements and
		/// can later be changed one at a time through UpdateLinkFeatureStartID and
		/// UpdateLinkFeatureStopID.
		/// </summary>
		void CreateLinkFeature(IDomainProject project, Int32 scenarioId, Int32 elementTypeID, Int32 id, GeometryPoint[] points, bool isActive, Int32 startId, Int32 stopId);

		/// <summary>
		/// A polygon is passed as an array of rings, and each inner array holds the points of one
		/// ring.
		/// </summary>
		void CreatePolygonFeature(IDomainProject project, Int32 scenarioId, Int32 elementTypeID, Int32 id, GeometryPoint[][] rings, bool isActive);
		
		/// <summary>
		/// Geometry updates take no scenarioId, unlike creation and UpdateFeatureIsActive, so a
		/// feature's shape is addressed only by project, element type id and id.
		/// </summary>
		void UpdateNodeFeatureGeometry(IDomainProject project, Int32 elementTypeID, Int32 id, GeometryPoint point);

		void UpdateLinkFeatureGeometry(IDomainProject project, Int32 elementTypeID, Int32 id, GeometryPoint[] points);

		void UpdatePolygonFeatureGeometry(IDomainProject project, Int32 elementTypeID, Int32 id, GeometryPoint[][] rings);

		/// <summary>
		/// Active state is the scenario-dependent part of a feature, so it alone among these
		/// updates needs the scenarioId.
		/// </summary>
		void UpdateFeatureIsActive(IDomainProject project, Int32 scenarioId, Int32 elementTypeID, Int32 id, bool isActive);

		void UpdateLinkFeatureStartID(IDomainProject project, Int32 elementTypeID, Int32 id, Int32 startId);

		void UpdateLinkFeatureStopID(IDomainProject project, Int32 elementTypeID, Int32 id, Int32 stopId);
		
		/// <summary>
		/// Removal works on a whole id set of one element type at a time.
		/// </summary>
		void RemoveFeatures(IDomainProject project, Int32 elementTypeID, HmIDCollection ids);

        /// <summary>
        /// This overload adds the makeRestorable flag. RestoreFeatures takes the same project,
        /// element type id and id set as these removals.
        /// </summary>
        void RemoveFeatures(IDomainProject project, Int32 elementTypeID, HmIDCollection ids, bool makeRestorable);

		void RestoreFeatures(IDomainProject project, Int32 elementTypeID, HmIDCollection ids);

		/// <summary>
		/// Takes only the project, so it is not tied to any element type or id set.
		/// </summary>
		void NotifyFeaturesChanged(IDomainProject project);

		// User Input

		void DoSinglePick(ISinglePick singlePick, bool isModal, string prompt);
		
		/// <summary>
		/// Each Do* call gives the host an interaction object plus isModal and a prompt string. The
		/// object's own events and methods carry the picked ids back.
		/// </summary>
		void DoMultiplePick(IMultiplePick multiplePick, bool isModal, string prompt);

		void DoMultipleSelect(IMultipleSelect multipleSelect, bool isModal, string prompt);

		void DoMouseMove(IMouseMove mouseMove, bool isModal, string prompt);

		/// <summary>
		/// Takes no argument, so the caller does not name which interaction is meant.
		/// </summary>
		void CancelUserInteraction();

		// General Symbology

		void UpdateSymbology(ElementSymbologyManagerCollection elementSymbologyManagercollection, DomainElementsChangedEventArgs e, IDomainElementManager manager);

		/// <summary>
		/// Time-variant and non-time-variant result symbology are refreshed by separate calls, both
		/// from the application model rather than a project.
		/// </summary>
		void UpdateTimeVariantResultsSymbology(ElementSymbologyManagerCollection elementSymbologyManagercollection, IDomainApplicationModel domainApplicationModel);

		void UpdateNonTimeVariantResultsSymbology(ElementSymbologyManagerCollection elementSymbologyManagerCollection, IDomainApplicationModel domainApplicationModel);

		/// <summary>
		/// Colors are per-feature int values passed with the id set of one element type under one
		/// scenario and symbology definition.
		/// </summary>
		void UpdateFeaturesColor(IDomainProject project, Int32 scenarioId, Int32 symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors);

		void UpdateFeaturesMultipliers(IDomainProject project, Int32 scenarioId, Int32 symbologyDefinitionId, int elementTypeID, HmIDCollection ids, double[] multipliers);

		/// <summary>
		/// Takes both the colors and the multipliers arrays that the two methods above take
		/// separately.
		/// </summary>
		void UpdateFeaturesAttributes(IDomainProject project, Int32 scenarioId, Int32 symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors, double[] multipliers);
		
		/// <summary>
		/// These element-type-wide settings take no scenarioId or ids, so they apply per symbology
		/// definition to a whole type.
		/// </summary>
		void UpdateElementTypeMultiplier(IDomainProject project, Int32 symbologyDefinitionId, int elementTypeID, double multiplier);

		void UpdateElementTypeColor(IDomainProject project, Int32 symbologyDefinitionId, int elementTypeID, int color);

		void UpdateLinkElementTypeLineWidthMultiplier(IDomainProject project, Int32 symbologyDefinitionId, int elementTypeID, double multiplier);

		// Link Specific Symbology

		void UpdateFeaturesLandaVioions(IDomainProject project, Int32 scenarioId, int elementTypeID, IDictionary idToLandaVioionMap);

		/// <summary>
		/// A connection is identified by a start element (type id and id) and a stop element (type
		/// id and id) within a scenario.
		/// </summary>
		void UpdateFeatureConnection(IDomainProject project, Int32 scenarioId, int startElementTypeID, Int32 startId, int stopElementTypeId, Int32 stopId);

		void RemoveFeatureConnection(IDomainProject project, Int32 scenarioId, int startElementTypeID, Int32 startId, int stopElementTypeId, Int32 stopId);

		/// <summary>
		/// This overload names only the start element, with no stop element.
		/// </summary>
		void RemoveFeatureConnection(IDomainProject project, Int32 scenarioId, int startElementTypeID, Int32 startId);

        /// <summary>
        /// Turns connection display on or off for every start element of one type under one
        /// symbology definition.
        /// </summary>
        void ShowFeatureConnectionForElementType(IDomainProject project, Int32 symbologyDefinitionId, int startElementTypeID, bool showConnections);
		
		/// <summary>
		/// The control structure is set and removed per link within a scenario.
		/// </summary>
		void UpdateLinkFeatureControlStructure(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id, LinkControlStructureType controlStructureType);

		void RemoveLinkFeatureControlStructure(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id);

        void UpdateLinkFeatureHasCheckValve(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id, bool hasCheckValve);

		void UpdateNodeFeatureIsConstituentSource(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id, bool isConstituentSource);

		void UpdateFeatureIsControlledElement(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id, bool isControlledElement);

		void UpdateLinkFeatureIsClosed(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id, bool isClosed);
		
		void UpdateLinkFeatureIsDiversionLink(IDomainProject project, Int32 scenarioId, int elementTypeId, Int32 id, bool isDiversionLink);

		/// <summary>
		/// Unlike the flag updates above, this takes no scenarioId.
		/// </summary>
		void SetDirectedNodeDownstreamLinkId(IDomainProject project, int elementTypeId, Int32 id, Int32 downstreamLinkId);
		
		// Visibility			
		void ShowFeatures(IDomainProject project, Int32 symbologyDefinitionId, Int32 elementTypeID, bool visible);	

        /// <summary>
        /// LandaVioions display is toggled per element type and symbology definition, next to
        /// UpdateFeaturesLandaVioions, which takes an IDictionary keyed by id.
        /// </summary>
        void ShowFeaturesLandaVioions(IDomainProject project, Int32 symbologyDefinitionId, int elementTypeID, bool visible);

		// Color Coding
		void CreateColorCodingLegend(IDomainProject project, Int32 elementTypeID, Int32 colorCodingDefinitionId, string title, string description, 
			DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue);

		/// <summary>
		/// Same as the overload above, plus an x and y position for the legend.
		/// </summary>
		void CreateColorCodingLegend(IDomainProject project, Int32 elementTypeID, Int32 colorCodingDefinitionId, string title, string description, 
			DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue, double x, double y);

		/// <summary>
		/// Removal and visibility work on the same element type id and color coding definition id
		/// that the legend was created with.
		/// </summary>
		void RemoveColorCodingLegend(IDomainProject project, Int32 elementTypeID, Int32 colorCodingDefinitionId);

		void ShowColorCodingLegend(IDomainProject project, Int32 elementTypeID, Int32 colorCodingDefinitionId, bool visible);

		// Contour Legend
		void CreateContourLegend(IDomainProject project, Int32 contourDefinitionId, string title, string description,
			DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator);
		
		/// <summary>
		/// A contour legend is keyed by contourDefinitionId alone, with no element type.
		/// </summary>
		void RemoveContourLegend(IDomainProject project, Int32 contourDefinitionId);
		
		void ShowContourLegend(IDomainProject project, Int32 contourDefinitionId, bool visible);

		// Layout Editor
		void DisableLayoutToolbar(bool disable);

		// Zooming
		void CenterOn(IDomainProject project, Int32 elementTypeID, Int32 id, double zoom);
		
		/// <summary>
		/// Takes only a zoom value, with no project or element.
		/// </summary>
		void ZoomTo(double zoom); 

		void ZoomToElementType(IDomainProject project, Int32 elementTypeID);

		void ZoomToElements(IDomainProject project, Syrofen.Framework.Support.SelectionSetItemCollection elements); 

		double GetCurrentZoom();		

		/// <summary>
		/// The view window is described by its lower-left and upper-right corners. Get returns them
		/// through out parameters, and SetCurrentViewWindow takes the same pair.
		/// </summary>
		void GetCurrentViewWindow(out GeometryPoint lowerLeft, out GeometryPoint upperRight);

		void SetCurrentViewWindow(GeometryPoint lowerLeft, GeometryPoint upperRight);

		// AutoCAD
		bool IsAutoCADObserving();

		// Select From Drawing Assistence Form Helper
		void SelectElements(IDomainProject project, Syrofen.Framework.Support.SelectionSetItemCollection aelements, bool clearSelection);

		/// <summary>
		/// Unlike the other selection calls, this takes an extended multiple select and a domain
		/// manager rather than a project.
		/// </summary>
		void DoSmartActiveTopologySelection(IMultipleSelectEx amultipleSelectEx, IDomainManager domainManager);

		// ZoomDependentVisibility
		void UpdateZoomDependentVisibility(IDomainProject project, Int32 symbologyDefinitionId, Int32 elementTypeID, bool zoomDependentVisibilityEnabled,
			double minimumZoomThreshold, double maximumZoomThreshold);

		/// <summary>
		/// The minimum and maximum thresholds can be set one at a time, besides together with the
		/// enabled flag.
		/// </summary>
		void UpdateZoomDependentVisibilityMinimum(IDomainProject project, Int32 symbologyDefinitionId, Int32 elementTypeID, double minimumZoomThreshold);

		void UpdateZoomDependentVisibilityMaximum(IDomainProject project, Int32 symbologyDefinitionId, int elementTypeID, double maximumZoomThreshold);

		/// <summary>
		/// Same settings as UpdateZoomDependentVisibility, but for one SubDrawingObject of the
		/// element type.
		/// </summary>
		void UpdateSubObjectZoomDependentVisibility(IDomainProject project, Int32 symbologyDefinitionId, Int32 elementTypeID, 
			SubDrawingObject subObject, bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold);
		
		/// <summary>
		/// Returns the matching ids as an HmIDCollection and passes back an error message string
		/// through out. Message and progress handlers are passed in.
		/// </summary>
		HmIDCollection ExecuteDrawingQuery(DrawingQueryType drawingQueryType, IDomainProject project, NumericPresentationManager numericPresentationManager,
			IQueryParameter[] queryParameters, IMessageHandler messageHandler, IProgressIndicator progressIndicator, out string errorMessage);
			
		// Contours
		void UpdateContourLines(IDomainProject project, Int32 scenarioId, Int32 contourId, GeometryPoint[] points, int[] lengths, 
			DrawingColor[] colors, double lineWeight);

		/// <summary>
		/// This overload takes the line data bundled in a ContourDefinitionDrawingData instead of
		/// separate arrays.
		/// </summary>
		void UpdateContourLines(IDomainProject project, Int32 scenarioId, Int32 contourId, ContourDefinitionDrawingData contourDefinitionDrawingData);

		void ShowContourLines(IDomainProject project, Int32 contourId, bool visible);

		void RemoveContourLines(IDomainProject project, Int32 contourId);

        /// <summary>
        /// Swaps the drawing order of two contours identified by their ids.
        /// </summary>
        void SwapContourLinesOrder(IDomainProject project, Int32 contourId1, Int32 contourId2);

		/// <summary>
		/// Export calls return a bool, and the xy and z values are written through the two
		/// NumericFormatter arguments.
		/// </summary>
		bool ExportContourLines(IDomainProject project, Int32 contourId, GeometryPoint[] points, int[] lengths, 
				DrawingColor[] colors, double[] zValues, int[] indexContourIndices, double lineWeight,
				NumericFormatter xyFormatter, NumericFormatter zFormatter);

		bool ExportContourLines(IDomainProject project, int contourId, ContourDefinitionDrawingData contourDefinitionDrawingData, double[] zValues,
				NumericFormatter xyFormatter, NumericFormatter zFormatter);

		/// <summary>
		/// The file exports take a filename and no project.
		/// </summary>
		bool ExportContourLinesToShapefile(string filename, ContourDefinitionDrawingData contourDefinitionDrawingData, double[] zValues,
				NumericFormatter xyFormatter, NumericFormatter zFormatter);

		bool ExportContourLinesToDXF(string filename, ContourDefinitionDrawingData contourDefinitionDrawingData, double[] zValues,
				NumericFormatter xyFormatter, NumericFormatter zFormatter);

		// After Draw
		void UpdateAfterDraw(IDomainProject project, Int32 id, 
			GeometryPoint[] pointGeometry, DrawingColor[] pointColors, float pointSize, 
			GeometryPoint[] polylineGeometry, int[] polylineLengths, DrawingColor[] polylineColors, float polylineWidth,
			GeometryPoint[] polygonGeometry, int[] polygonLengths, DrawingColor[] polygonColors, float polygonWidth,
			GeometryPoint[] stippledLineGeometry, int[] stippledLineLengths, DrawingColor[] stippledLineColors, float stippledLineWidth,
			AfterDrawCustomShapeType[] customShapeType, GeometryPoint[] customShapeGeometry, int[] customShapeLength, DrawingColor[] customShapeColor, float[] customShapeThickness, double[] customShapeScaleX, double[] customShapeScaleY);

		/// <summary>
		/// Shorter overload without sizes, widths, stippled lines or custom shapes.
		/// </summary>
		void UpdateAfterDraw(IDomainProject project, Int32 id, 
			GeometryPoint[] pointGeometry, DrawingColor[] pointColors, 
			GeometryPoint[] polylineGeometry, int[] polylineLengths, DrawingColor[] polylineColors,
			GeometryPoint[] polygonGeometry, int[] polygonLengths, DrawingColor[] polygonColors);

		/// <summary>
		/// Takes all after-draw graphics bundled in one AfterDrawDrawingData object.
		/// </summary>
		void UpdateAfterDraw(IDomainProject project, Int32 id, AfterDrawDrawingData afterDrawDrawingData);

		void RemoveAfterDraw(IDomainProject project, Int32 id);

		/// <summary>
		/// Reports per project and id whether after-draw graphics are enabled.
		/// </summary>
		bool IsAfterDrawEnabled(IDomainProject project, Int32 id);

		void SetDrawingStylesForAllLayers(IDomainProject project, Int32 symbologyDefinitionId, SymbolStyle drawingStyle);

		// Invert Selection
		void InvertSelection(IDomainProject project);

		/// <summary>
		/// The result is one of None, One or Many.
		/// </summary>
		SelectionState GetSelectionState(IDomainProject project);

		/// <summary>
		/// The file is placed at lowerLeftBasePoint, and profileId is passed alongside it.
		/// </summary>
		void InsertDXFFileInDrawing(IDomainProject project, Int32 profileId, string fileName, GeometryPoint lowerLeftBasePoint);

		void AddBackgroundFile(IDomainProject project, string fileName);

		void NotifyUndoManagerReset(IDomainProject project);
		
		/// <summary>
		/// These queries return their id arrays through out parameters.
		/// </summary>
		void GetScenariosInUse(IDomainProject project, out Int32[] scenarioIds);

		/// <summary>
		/// The symbology queries take an IMappingProject rather than a plain IDomainProject.
		/// </summary>
		void GetSymbologyDefinitionsInUse(IMappingProject project, out Int32[] symbologyDefinitionIds);

		/// <summary>
		/// Each pair holds two Int32 values, a scenario id and a symbology definition id.
		/// </summary>
		void GetScenarioSymbologyDefinitionPairsInUse(IMappingProject project, out GenericPair<Int32,Int32>[] scenarioSymbologyDefinitionPairs);

		/// <summary>
		/// Read-only, so callers can only query it.
		/// </summary>
		bool IsSwitchingViews { get; }
	}
}
