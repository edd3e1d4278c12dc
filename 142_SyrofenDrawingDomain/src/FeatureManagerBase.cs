/*
 * Provides a platform-neutral base for drawing-layer feature managers. Most feature, symbology,
 * legend, contour, annotation and interaction hooks are empty virtuals for a platform subclass to
 * override, and the capability flags are derived from the abstract PlatformType.
 * ExecuteDrawingQuery dispatches network-check queries to private routines. These pull element
 * type ids, topology maps, geometry and active flags for the active scenario through overridable
 * QuerySupportLibrary wrappers and return matching element ids. Selection helpers read the current
 * selection through GetSelectedElementIdentifiers, regroup it into per-type SelectionSetItem
 * objects and hand them to SelectElements. Contour data can also be written to a shapefile or a
 * DXF file.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Mixed.Geometry;

using Syrofen.Mapping;
using Syrofen.Mapping.Support;

using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Export.DXFWriter;
using Syrofen.Framework.Support.Export.DXFWriter.Shapes;

using Syrofen.Domain;

using Syrofen.Shapefile;
using Syrofen.Network;
using Syrofen.Network.Algorithm;
using Syrofen.NetworkBuilder;

namespace Syrofen.Drawing.Domain
{
    #region FeatureManagerBase class

    /// <summary>
    /// One instance implements every listed interface. PlatformType is the only abstract member, so
    /// a subclass must supply that and nothing else. Every other member has a default, and many
    /// defaults are empty bodies, so the concrete platform decides which hooks actually do
    /// something.
    /// </summary>
    public abstract class FeatureManagerBase : IFeatureManager, ISelectedElementsProvider, IFeaturesSupportedByPlatform, ISelectionInteraction, IFeatureTransactionManager, IFeatureAnnotationManager
    {
        #region Class Variables

        /// <summary>
        /// Backs the Project property and stays null until a caller assigns it.
        /// </summary>
        private IProject  m_project;
        /// <summary>
        /// Set by BeginUpdateFeatures and cleared by EndUpdateFeatures. It is a single flag, not a
        /// depth counter. With nested Begin/End pairs, the inner End clears it while the outer pair
        /// is still open.
        /// </summary>
        private bool m_isUpdateFeaturesActive;

        #endregion

        #region Abstract Methods

        /// <summary>
        /// The capability properties in the Drawing Options region re-evaluate this on every read,
        /// so a value that changes over time also changes what they report.
        /// </summary>
        public abstract PlatformType PlatformType
        {
            get;
        }

        #endregion

        public FeatureManagerBase()
        {
        }

        #region Virtual Methods

        /// <summary>
        /// This method and the others down to RestoreFeatures have empty bodies. A platform
        /// subclass that does not override one of them silently drops that create, geometry,
        /// activity, endpoint, removal or restore request, without an error or a return value to
        /// signal it.
        /// </summary>
        public virtual void CreateNodeFeature(IDomainProject project, int scenarioId, int elementTypeID, int id, 
                                              GeometryPoint point, 
                                              bool isActive)
        {
            // Default implementation.
        }

        public virtual void CreateLinkFeature(IDomainProject project, int scenarioId, int elementTypeID, int id, 
                                              GeometryPoint[] points, 
                                              bool isActive,
                                              int startId, int stopId)
        {
            // Default implementation.
        }

        public virtual void CreatePolygonFeature(IDomainProject project, int scenarioId, int elementTypeID, int id, 
                                                 GeometryPoint[][] rings,
                                                 bool isActive)
        {
            // Default implementation.
        }

        public virtual void UpdateNodeFeatureGeometry(IDomainProject project, int elementTypeID, int id, 
                                                      GeometryPoint point)
        {
            // Default implementation.
        }

        public virtual void UpdateLinkFeatureGeometry(IDomainProject project, int elementTypeID, int id, 
                                                      GeometryPoint[] points)
        {
            // Default implementation.
        }

        public virtual void UpdatePolygonFeatureGeometry(IDomainProject project, int elementTypeID, int id, 
                                                         GeometryPoint[][] rings)
        {
            // Default implementation.
        }

        public virtual void UpdateFeatureIsActive(IDomainProject project, int scenarioId, int elementTypeID, int id, 
                                                  bool isActive)
        {
            // Default implementation.
        }

        public virtual void UpdateLinkFeatureStartID(IDomainProject project, int elementTypeID, int id, 
                                                     int startId)
        {
            // Default implementation.
        }

        public virtual void UpdateLinkFeatureStopID(IDomainProject project, int elementTypeID, int id, 
                                                    int stopId)
        {
            // Default implementation.
        }

        public virtual void RemoveFeatures(IDomainProject project, int elementTypeID, HmIDCollection ids)
        {
            // Default implementation.
        }

        public virtual void RemoveFeatures(IDomainProject project, int elementTypeID, HmIDCollection ids, 
                                           bool makeRestorable)
        {
            // Default implementation.
        }

        public virtual void RestoreFeatures(IDomainProject project, int elementTypeID, HmIDCollection ids)
        {
            // Default implementation.
        }

        public virtual void NotifyFeaturesChanged(IDomainProject project)
        {
            // Default implementation.
        }

        /// <summary>
        /// The pick and select entry points down to CancelUserInteraction return at once and never
        /// call back into the supplied pick or select object. A caller that waits on that callback
        /// gets none from the base implementation.
        /// </summary>
        public virtual void DoSinglePick(ISinglePick singlePick, bool isModal, string prompt)
        {
            // Default implementation.
        }

        public virtual void DoMultiplePick(IMultiplePick multiplePick, bool isModal, string prompt)
        {
            // Default implementation.
        }

        public virtual void DoMultipleSelect(IMultipleSelect multipleSelect, bool isModal, string prompt)
        {
            // Default implementation.
        }

        public virtual void Do(IMultipleSelect multipleSelect, bool isModal, string prompt)
        {
            // Default implementation.
        }

        public virtual void DoProfileSelectionMultiplePick(IMultiplePick aprofilePick)
        {
            // Default implementation.
        }

        public virtual void CancelUserInteraction()
        {
            // Default implementation.
        }
        
        /// <summary>
        /// UpdateFeaturesAttributes calls this first, then UpdateFeaturesMultipliers. A subclass
        /// that overrides only one of the two still has the other reached, with its empty default.
        /// </summary>
        public virtual void UpdateFeaturesColor(IDomainProject project, int scenarioId, int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors)
        {
            // Default implementation.
        }

        public virtual void UpdateFeaturesMultipliers(IDomainProject project, int scenarioId, int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, double[] multipliers)
        {
            // Default implementation.
        }

        public virtual void UpdateFeaturesLandaVioions(IDomainProject project, int scenarioId, int elementTypeID, IDictionary idToLandaVioionMap)
        {
            // Default implementation.
        }

        public virtual void UpdateFeatureConnection(IDomainProject project, int scenarioId, int startElementTypeID, int startId, int stopElementTypeId, int stopId)
        {
            // Default implementation.
        }

        public virtual void RemoveFeatureConnection(IDomainProject project, int scenarioId, int startElementTypeID, int startId, int stopElementTypeId, int stopId)
        {
            // Default implementation.
        }

        public virtual void ShowFeatures(IDomainProject project, int symbologyDefinitionId, int elementTypeID, bool visible)
        {
            // Default implementation.
        }

        public virtual void ShowFeaturesLandaVioions(IDomainProject project, int symbologyDefinitionId, int elementTypeID, bool visible)
        {
            // Default implementation.
        }

        public virtual void CenterOn(IDomainProject project, int elementTypeId, int Id, double zoom)
        {
            // Default implementation.
        }

        /// <summary>
        /// Returns a constant 1. ZoomTo is empty too, so the base class keeps no zoom state to
        /// report.
        /// </summary>
        public virtual double GetCurrentZoom()
        {
            // Default implementation.

            return 1;
        }

        public virtual void ZoomTo(double zoom)
        {
            // Default implementation.
        }

        /// <summary>
        /// Fixed at false in the base class; only a subclass can report an observing host.
        /// </summary>
        public virtual bool IsAutoCADObserving()
        {
            return false;
        }

        public virtual void UpdateLinkFeatureControlStructure(IDomainProject project, int scenarioId, int elementTypeId, int id, LinkControlStructureType controlStructureType)
        {
            // Default implementation.
        }

        public virtual void RemoveLinkFeatureControlStructure(IDomainProject project, int scenarioId, int elementTypeId, int id)
        {
            // Default implementation.
        }

        /// <summary>
        /// The default selection is empty: the out array has length 0 and the return value, which
        /// callers treat as the count, is 0. GetSelectionState, InvertSelection, the
        /// selection-removal helpers and the adjacency queries all read the selection through this
        /// method, so in the base class they all see nothing selected.
        /// </summary>
        public virtual int GetSelectedElementIdentifiers(IDomainProject project, out ElementIdentifier[] elementIdentifiers)
        {
            elementIdentifiers = new ElementIdentifier[0];

            return 0;
        }

        /// <summary>
        /// Classifies the count returned by GetSelectedElementIdentifiers, not the array length, so
        /// an override has to return a count that matches the identifiers it reports.
        /// </summary>
        public virtual SelectionState GetSelectionState(IDomainProject project)
        {
            ElementIdentifier[] elementIdentifiers;

            int count = GetSelectedElementIdentifiers(project, out elementIdentifiers);
            // A count of 0 gives None and 1 gives One. Any other value, such as 2 or even a
            // negative count, falls through to Many.
            if (count == 0)
            {
                return SelectionState.None;
            }
            else if (count == 1)
            {
                return SelectionState.One;
            }

            return SelectionState.Many;
        }

        public virtual void UpdateElementTypeMultiplier(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double multiplier)
        {
            // Default implementation.
        }

        public virtual void CreateColorCodingLegend(IDomainProject project, int elementTypeID, int colorCodingDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue) 
        { 
            // Default implementation.
        }

        public virtual void RemoveColorCodingLegend(IDomainProject project, int elementTypeID, int colorCodingLegendId)
        {
            // Default implementation.
        }

        public virtual void ShowColorCodingLegend(IDomainProject project, int elementTypeId, int colorCodingLegendId, bool visible)
        {
            // Default implementation.
        }

        public virtual void CreateContourLegend(IDomainProject project, int contourDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator)
        {
            // Default implementation.
        }

        public virtual void RemoveContourLegend(IDomainProject project, int contourDefinitionId)
        {
            // Default implementation.
        }

        public virtual void ShowContourLegend(IDomainProject project, int contourDefinitionId, bool visible)
        {
            // Default implementation.
        }

        /// <summary>
        /// The x and y position arguments are dropped and the call goes to the positionless
        /// overload. A position is honoured only if a subclass overrides this overload.
        /// </summary>
        public virtual void CreateColorCodingLegend(IDomainProject project, int elementTypeID, int colorCodingDefinitionId, string title, string description, DrawingColor[] colors, double[] multipliers, string[] values, string inrangeOperator, string aboverangeOperator, bool includeAboveRangeValue, double x, double y)
        {
            CreateColorCodingLegend(project, elementTypeID, colorCodingDefinitionId, title, description, colors, multipliers, values, inrangeOperator, aboverangeOperator, includeAboveRangeValue);
        }

        public virtual void DisableLayoutToolbar(bool disable)
        {
            // Default Implementation
        }

        public virtual void UpdateElementTypeColor(IDomainProject project, int symbologyDefinitionId, int elementTypeID, int color)
        {
            // Default implementation.
        }

        /// <summary>
        /// Applies colors, then multipliers, through two separate virtual calls. Both calls receive
        /// the same project, scenario, symbology definition, type and ids.
        /// </summary>
        public virtual void UpdateFeaturesAttributes(IDomainProject project, int scenarioId, int symbologyDefinitionId, int elementTypeID, HmIDCollection ids, int[] colors, double[] multipliers)
        {
            this.UpdateFeaturesColor(project, scenarioId, symbologyDefinitionId, elementTypeID, ids, colors);
            this.UpdateFeaturesMultipliers(project, scenarioId, symbologyDefinitionId, elementTypeID, ids, multipliers);
        }
        
        /// <summary>
        /// Both corners come back as GeometryPoint.Empty, so callers of the base class get no
        /// usable extent.
        /// </summary>
        public virtual void GetCurrentViewWindow(out GeometryPoint lowerLeft, out GeometryPoint upperRight)
        {
            lowerLeft = GeometryPoint.Empty;
            upperRight = GeometryPoint.Empty;
        }

        public virtual void SetCurrentViewWindow(GeometryPoint lowerLeft, GeometryPoint upperRight)
        {
            // Default implementation
        }

        public virtual void UpdateContourLines(IDomainProject project, int scenarioId, int contourId, GeometryPoint[] points, int[] lengths, 
                                               DrawingColor[] colors, double lineWeight)
        {
            // Default implementation
        }

        public virtual void ShowContourLines(IDomainProject project, int contourId, bool visible)
        {
            // Default implementation
        }
        
        public virtual void RemoveContourLines(IDomainProject project, int contourId)
        {
            // Default implementation
        }

        public virtual void SwapContourLinesOrder(IDomainProject project, int contourId1, int contourId2)
        {
            // Default implementation
        }

        /// <summary>
        /// Returns false to report that no platform export took place. The shapefile and DXF
        /// exporters further down are separate public methods, and a subclass can call them from an
        /// override of this method.
        /// </summary>
        public virtual bool ExportContourLines(IDomainProject project, int contourId,
                                               GeometryPoint[] points,
                                               int[] lengths,
                                               DrawingColor[] colors,
                                               double[] zValues,
                                               int[] indexContourIndices,
                                               double lineWeight,
                                               NumericFormatter xyFormatter,
                                               NumericFormatter zFormatter)
        {
            // Default implementation.
            return false;
        }

        public virtual bool ExportContourLines(IDomainProject project, int contourId, ContourDefinitionDrawingData contourDefinitionDrawingData, double[] zValues, NumericFormatter xyFormatter, NumericFormatter zFormatter)
        {
            // Default implementation
            return false;
        }

        /// <summary>
        /// Unpacks line geometry, per-line lengths, colors and line weight from the drawing data
        /// and forwards them to the array overload. The label data in the object is not passed on,
        /// and a null contourDefinitionDrawingData throws NullReferenceException here.
        /// </summary>
        public virtual void UpdateContourLines(IDomainProject project, int scenarioId, int contourId, ContourDefinitionDrawingData contourDefinitionDrawingData)
        {
            UpdateContourLines(project, scenarioId, contourId,
                               contourDefinitionDrawingData.LineGeometry,
                               contourDefinitionDrawingData.LineLengths,
                               contourDefinitionDrawingData.LineColors,
                               contourDefinitionDrawingData.LineWeight);
        }

        public virtual bool IsAfterDrawEnabled(IDomainProject project, int id)
        {
            // Default implementation.
            return false;
        }

        public virtual void UpdateAfterDraw(IDomainProject project, int id, GeometryPoint[] pointGeometry, DrawingColor[] pointColors, GeometryPoint[] polylineGeometry, int[] polylineLengths, DrawingColor[] polylineColors, GeometryPoint[] polygonGeometry, int[] polygonLengths, DrawingColor[] polygonColors)
        {
            // Should be implemented in child classes as needed.
        }

        public virtual void UpdateAfterDraw(IDomainProject project, int id, GeometryPoint[] pointGeometry, DrawingColor[] pointColors, float pointSize, GeometryPoint[] polylineGeometry, int[] polylineLengths, DrawingColor[] polylineColors, float polylineWidth, GeometryPoint[] polygonGeometry, int[] polygonLengths, DrawingColor[] polygonColors, float polygonWidth, GeometryPoint[] stippledLineGeometry, int[] stippledLineLengths, DrawingColor[] stippledLineColors, float stippledLineWidth, AfterDrawCustomShapeType[] customShapeType, GeometryPoint[] customShapeGeometry, int[] customShapeLength, DrawingColor[] customShapeColor, float[] customShapeThickness, double[] customShapeScaleX, double[] customShapeScaleY)
        {
            // Should be implemented in child classes as needed.
        }

        /// <summary>
        /// Flattens an AfterDrawDrawingData object into the long UpdateAfterDraw overload. Each
        /// category (points, polylines, polygons, stippled lines, custom shapes) is read only when
        /// its Has...Data check passes. Otherwise its arrays stay null and its size or width stays
        /// at 1.0, so the receiver sees null arrays for absent categories.
        /// </summary>
        public virtual void UpdateAfterDraw(IDomainProject project, int id, AfterDrawDrawingData afterDrawDrawingData)
        {
            // A null data object is ignored outright, so no UpdateAfterDraw call reaches a
            // subclass for it.
            if (afterDrawDrawingData == null)
            {
                return;
            }

            GeometryPoint[] pointsGeometry = null;
            DrawingColor[] pointsColors = null;
            float pointSize = 1.0f;
            if (afterDrawDrawingData.HasPointData())
            {
                afterDrawDrawingData.GetPointData(out pointsGeometry, out pointsColors, out pointSize);
            }

            GeometryPoint[] polylineGeometry = null;
            int[] polylineLength = null;
            DrawingColor[] polylineColors = null;
            float polylineWidth = 1.0f;
            AfterDrawColorDataStyle polylineColorStyle = AfterDrawColorDataStyle.ColorPerElement;
            if (afterDrawDrawingData.HasPolylineData())
            {
                afterDrawDrawingData.GetPolylineData(out polylineGeometry, out polylineLength, out polylineColors, out polylineWidth, out polylineColorStyle);
            }

            GeometryPoint[] polygonGeometry = null;
            int[] polygonLength = null;
            DrawingColor[] polygonColors = null;
            float polygonWidth = 1.0f;
            AfterDrawColorDataStyle polygonColorStyle = AfterDrawColorDataStyle.ColorPerElement;
            if (afterDrawDrawingData.HasPolygonData())
            {
                afterDrawDrawingData.GetPolygonData(out polygonGeometry, out polygonLength, out polygonColors, out polygonWidth, out polygonColorStyle);
            }
 
            GeometryPoint[] stippledLineGeometry = null;
            int[] stippledLineLength = null;
            DrawingColor[] stippledLineColors = null;
            float stippledLineWidth = 1.0f;
            AfterDrawColorDataStyle stippledLineColorStyle = AfterDrawColorDataStyle.ColorPerElement;
            if (afterDrawDrawingData.HasStippledLineData())
            {
                afterDrawDrawingData.GetStippledLineData(out stippledLineGeometry, out stippledLineLength, out stippledLineColors, out stippledLineWidth, out stippledLineColorStyle);
            }

            AfterDrawCustomShapeType[] customShapeType = null;
            GeometryPoint[] customShapeGeometry = null;
            int[] customShapeLength = null;
            DrawingColor[] customShapeColor = null;
            float[] customShapeThickness = null;
            double[] customShapeScaleX = null;
            double[] customShapeScaleY = null;
            AfterDrawColorDataStyle shapeColorStyle = AfterDrawColorDataStyle.ColorPerElement;
            if (afterDrawDrawingData.HasCustomShapeData())
            {
                afterDrawDrawingData.GetCustomShapeData(out customShapeType, out customShapeGeometry, out customShapeLength, out customShapeColor, out customShapeThickness, out customShapeScaleX, out customShapeScaleY, out shapeColorStyle);
            }

            // Everything goes to the overload that carries widths and custom shapes. The shorter
            // overload without them is not called from here, so a subclass that overrides only the
            // shorter one gets no data from this path.
            this.UpdateAfterDraw(project, id, pointsGeometry, pointsColors, pointSize, polylineGeometry, polylineLength, polylineColors, polylineWidth, polygonGeometry, polygonLength, polygonColors, polygonWidth, stippledLineGeometry, stippledLineLength, stippledLineColors, stippledLineWidth, customShapeType, customShapeGeometry, customShapeLength, customShapeColor, customShapeThickness, customShapeScaleX, customShapeScaleY);
        }

        /// <summary>
        /// Method needed to remove after-draw features when data is deleted.
        /// </summary>
        /// <param name="project"></param>
        /// <param name="id"></param>
        public virtual void RemoveAfterDraw(IDomainProject project, int id)
        {
            // Should be implemented in child classes as needed.
        }

        public virtual void SetDirectedNodeDownstreamLinkId(IDomainProject project, int elementTypeId, int id, int downstreamLinkId)
        {
            // Default Implementation
        }


        public virtual void DoMouseMove(IMouseMove mouseMove, bool isModal, string prompt)
        {
        }

        public virtual void UpdateLinkElementTypeLineWidthMultiplier(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double multiplier)
        {
        }

        /// <summary>
        /// Forwards with the stop element type and stop id both set to 0. The six-argument overload
        /// is empty in the base class, so what a 0 stop side means is up to a subclass.
        /// </summary>
        public virtual void RemoveFeatureConnection(IDomainProject project, int scenarioId, int startElementTypeID, int startId)
        {
            RemoveFeatureConnection(project, scenarioId, startElementTypeID, startId, 0, 0);
        }

        public virtual void ShowFeatureConnectionForElementType(IDomainProject project, int symbologyDefinitionId, int startElementTypeID, bool showConnections)
        {

        }

        /// <summary>
        /// Marks the start of a batch of feature updates. A second Begin before End is only traced
        /// at debug level; the flag stays true and no nesting depth is kept.
        /// </summary>
        public virtual void BeginUpdateFeatures(IDomainProject project)
        {
            if (this.IsUpdateFeaturesActive() == true)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Debug, 
                                       this, 
                                       "BeginUpdateFeatures", 
                                       "Unexpected call to BeginUpdateFeatures when IsUpdateFeaturesActive");
            }

            m_isUpdateFeaturesActive = true;
        }

        /// <summary>
        /// Clears the flag whatever refresh says and however many Begin calls came before; refresh
        /// is not consulted in the base class.
        /// </summary>
        public virtual void EndUpdateFeatures(IDomainProject project, bool refresh)
        {
            m_isUpdateFeaturesActive = false;
        }

        /// <summary>
        /// Not virtual, so a subclass that overrides Begin or End without calling the base methods
        /// leaves this reporting a stale value.
        /// </summary>
        public bool IsUpdateFeaturesActive()
        {
            return m_isUpdateFeaturesActive;
        }

        /// <summary>
        /// Routes a query type to its handler. Most handlers compute their result from topology
        /// maps and active flags for the active scenario. Query types not listed in the switch fall
        /// to the application's predefined query wrapper. errorMessage is set to empty first, then
        /// overwritten by the handler that runs, and some handlers set it to null.
        /// </summary>
        public virtual HmIDCollection ExecuteDrawingQuery(DrawingQueryType drawingQueryType, 
                                                          IDomainProject project,  
                                                          NumericPresentationManager numericPresentationManager, 
                                                          IQueryParameter[] queryParameters,
                                                          IMessageHandler messageHandler,
                                                          IProgressIndicator progressIndicator,
                                                          out string errorMessage)
        {
            errorMessage = String.Empty;
            switch (drawingQueryType)
            {
                // Queries common across drawing layers. 
                #region Common Queries

                case DrawingQueryType.DeadEndNodes:
                    // The dead-end and orphan checks take no parameters; they scan every node type
                    // the project reports.
                    return GetDeadEndNodeIds(project, messageHandler, out errorMessage);
                case DrawingQueryType.DeadEndJunctions:
                    return GetDeadEndJunctionIds(project, messageHandler, out errorMessage); 
                case DrawingQueryType.DuplicateLinks:
                    return GetDuplicateLinkIds(project, messageHandler, out errorMessage);
                case DrawingQueryType.OrphanedNodes:
                    return GetOrphanedNodeIds(project, messageHandler, out errorMessage);
                case DrawingQueryType.TerminalNodesWithNoDemand:
                    return this.GetTerminalNodeIdsWithNoDemand(project, messageHandler, out errorMessage);
                case DrawingQueryType.LinksMissingNodes:
                    return GetLinkMissingNodeIds(project, messageHandler, out errorMessage);
                case DrawingQueryType.LinkSplitCandidates:
                    // The tolerance-based queries read a single numeric value from
                    // queryParameters. A parameter array that is null or not of length one makes
                    // them return null rather than an empty collection.
                    return GetLinkSplitCandidateIds(project, numericPresentationManager, queryParameters, messageHandler, out errorMessage);
                case DrawingQueryType.NodesInCloseProximity:
                    return GetNodeInCloseProximityIds(project, numericPresentationManager, queryParameters, messageHandler, out errorMessage);
                case DrawingQueryType.FindAdjacentStartNodes:
                    // The three adjacency modes differ only in which link end they collect: start
                    // nodes, stop nodes, or both. The choice is passed as FindAdjacentMode flags.
                    return this.FindAdjacentNodeIds(project, FeatureManagerBase.FindAdjacentMode.StartNode);
                case DrawingQueryType.FindAdjacentStopNodes:
                    return this.FindAdjacentNodeIds(project, FeatureManagerBase.FindAdjacentMode.StopNode);
                case DrawingQueryType.FindAdjacent:
                    return this.FindAdjacentNodeIds(project, FeatureManagerBase.FindAdjacentMode.AnyNode);
                case DrawingQueryType.FindAdjacentLinks:
                    {
                        // Each selected element is classified by its element type. Ids of a node
                        // type go to nodeIds and ids of a link type go to linkIds. An id whose
                        // type is in neither list is dropped. Both collections are sized by the
                        // full selection length, so their capacity can exceed what is used.
                        ElementIdentifier[] elementIdentifiers;
                        GetSelectedElementIdentifiers(project, out elementIdentifiers);

                        HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);
                        HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

                        HmIDCollection nodeIds = new HmIDCollection(elementIdentifiers.Length);
                        HmIDCollection linkIds = new HmIDCollection(elementIdentifiers.Length);

                        for (int i = 0; i < elementIdentifiers.Length; ++i)
                        {
                            if (nodeElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                            {
                                nodeIds.Add(elementIdentifiers[i].ID);
                            }
                            if (linkElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                            {
                                linkIds.Add(elementIdentifiers[i].ID);
                            }
                        }

                        // The result holds active links that touch the selected nodes or the end
                        // nodes of selected links. Links already in the selection are excluded.
                        return FindAdjacentLinkIds(project, nodeIds, linkIds, out errorMessage);
                    }
                case DrawingQueryType.FindInitiallyIsolatedElements:
                    return this.FindInitiallyIsolatedElementsIds(project, out errorMessage);
                case DrawingQueryType.ElementsWithSCADALinks:
                    // The element-type filter comes from the single query parameter;
                    // FindElementsWithSCADALinks maps that value to type ids.
                    return FindElementsWithSCADALinks(project, queryParameters, out errorMessage);
                case DrawingQueryType.FindAssociatedCustomers:
                    {
                        ElementIdentifier[] elementIdentifiers;
                        GetSelectedElementIdentifiers(project, out elementIdentifiers);

                        HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);
                        HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

                        HmIDCollection nodeIds = new HmIDCollection(elementIdentifiers.Length);
                        HmIDCollection linkIds = new HmIDCollection(elementIdentifiers.Length);

                        for (int i = 0; i < elementIdentifiers.Length; ++i)
                        {
                            if (nodeElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                            {
                                nodeIds.Add(elementIdentifiers[i].ID);
                            }
                            if (linkElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                            {
                                linkIds.Add(elementIdentifiers[i].ID);
                            }
                        }

                        // Both the selected node ids and the selected link ids go to the customer
                        // library, which performs the lookup.
                        return FindAssociatedCustomers(project, nodeIds, linkIds, out errorMessage);
                    }
                case DrawingQueryType.FindAssociatedScadaElements:
                    {
                        ElementIdentifier [] elementIdentifiers;
                        GetSelectedElementIdentifiers(project, out elementIdentifiers);

                        HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);
                        HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

                        HmIDCollection nodeIds = new HmIDCollection(elementIdentifiers.Length);
                        HmIDCollection linkIds = new HmIDCollection(elementIdentifiers.Length);

                        for (int i = 0; i < elementIdentifiers.Length; ++i)
                        {
                            if (nodeElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                            {
                                nodeIds.Add(elementIdentifiers[i].ID);
                            }
                            if (linkElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                            {
                                linkIds.Add(elementIdentifiers[i].ID);
                            }
                        }

                        // Same split as above. The SCADA library receives both the node ids and
                        // the link ids.
                        return FindAssociatedScadaElements(project, nodeIds, linkIds, out errorMessage);
                    }
                case DrawingQueryType.FindElementsAssociatedWithSelectedCustomerMeters:
                {
                    ElementIdentifier[] elementIdentifiers;
                    GetSelectedElementIdentifiers(project, out elementIdentifiers);

                    HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);
                    HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

                    HmIDCollection nodeIds = new HmIDCollection(elementIdentifiers.Length);
                    HmIDCollection linkIds = new HmIDCollection(elementIdentifiers.Length);

                    for (int i = 0; i < elementIdentifiers.Length; ++i)
                    {
                        if (nodeElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                        {
                            nodeIds.Add(elementIdentifiers[i].ID);
                        }
                        if (linkElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                        {
                            linkIds.Add(elementIdentifiers[i].ID);
                        }
                    }

                    // Only the node ids are passed on. The loop also fills linkIds, but this query
                    // does not use it.
                    return FindElementsAssociatedWithSelectedCustomerMeters(project, nodeIds, out errorMessage);
                }
                    // Unlike the other handlers, this one drives the progress indicator, so
                    // progressIndicator must not be null for this query.
                    case DrawingQueryType.CrossingPipes:
                    return FindCrossingPipes(project, progressIndicator, out errorMessage);
                #endregion
                
                default:
                {
                    // Query types not listed above go to the PredefinedQueryWrapper reached
                    // through the project's application model. The cast throws
                    // InvalidCastException if that model is not an IMappingApplicationModel.
                    IPredefinedQueries predefinedQueryWrapper = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.PredefinedQueryWrapper;
                    return predefinedQueryWrapper.ExecuteQuery(drawingQueryType, project, queryParameters, messageHandler, progressIndicator, out errorMessage);
                }
            }
        }

        /// <summary>
        /// Returns a new, empty set on every call, whatever the element type.
        /// </summary>
        public virtual ISet ElementIDs(IDomainProject project, int elementTypeID)
        {
            return new Hashset();
        }

        /// <summary>
        /// Every selection helper in this class ends in this call, so in the base class they change
        /// nothing visible. CreateSelection, RemoveFromSelection, InvertSelection and
        /// SelectInCurrentSelection pass clearSelection true; AddToSelection passes false.
        /// </summary>
        public virtual void SelectElements(IDomainProject project, SelectionSetItemCollection elements, bool clearSelection)
        {
            // Default implementation
        }

        public virtual void DoSmartActiveTopologySelection(IMultipleSelectEx amultipleSelectEx, IDomainManager domainManager)
        {
            // Default implementation.
        }

        public virtual void UpdateZoomDependentVisibility(IDomainProject project, int symbologyDefinitionId, int elementTypeID, bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold)
        {
            // Default implementation.
        }

        public virtual void UpdateZoomDependentVisibilityMinimum(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double minimumZoomThreshold)
        {
            // Default implementation.
        }

        public virtual void UpdateZoomDependentVisibilityMaximum(IDomainProject project, int symbologyDefinitionId, int elementTypeID, double maximumZoomThreshold)
        {
            // Default implementation.
        }

        public virtual void ZoomToElementType(IDomainProject project, int elementTypeID)
        { 
            // Default implementation.
        }

        public virtual void UpdateLinkFeatureHasCheckValve(IDomainProject project, int scenarioId, int elementTypeId, int id, bool hasCheckValve)
        {
            // Default implementation.
        }

        public virtual void UpdateNodeFeatureIsConstituentSource(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isConstituentSource)
        {
            // Default implementation.
        }

        public virtual void UpdateFeatureIsControlledElement(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isControlledElement)
        {
            // Default implementation.
        }

        public virtual void UpdateLinkFeatureIsClosed(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isClosed)
        {
            // Default implementation.
        }

        public virtual void UpdateLinkFeatureIsDiversionLink(IDomainProject project, int scenarioId, int elementTypeId, int id, bool isDiversionLink)
        {
            // Default implementation.
        }

        public virtual void SetDrawingStylesForAllLayers(IDomainProject project, int symbologyDefinitionId, SymbolStyle drawingStyle)
        {
            // Default implementation.
        }

        public virtual void UpdateSubObjectZoomDependentVisibility(IDomainProject project, int symbologyDefinitionId, int elementTypeID, SubDrawingObject subObject, bool zoomDependentVisibilityEnabled, double minimumZoomThreshold, double maximumZoomThreshold)
        {
            // Default implementation.
        }

        #region Shapefile Operations

        #region Public Methods

        /// <summary>
        /// Exports the specified contour lines to a shapefile.
        /// </summary>
        /// <param name="filename">The filename to which the contour lines are to be exported.</param>
        /// <param name="contourDefinitionDrawingData">ContourDefinitionDrawingData object containing information about the contour lines to be exported.</param>
        /// <param name="zValues">The elevations or other Z values for the contour lines to be exported.</param>
        /// <param name="xyFormatter">The formatter for the x and y values of each geometry point.</param>
        /// <param name="zFormatter">The formatter for the z values of each contour line.</param>
        /// <returns>A boolean indicating whether the contour lines were successfully exported to the shapefile.</returns>
        public bool ExportContourLinesToShapefile(string filename,
                                                  ContourDefinitionDrawingData contourDefinitionDrawingData,
                                                  double[] zValues,
                                                  NumericFormatter xyFormatter,
                                                  NumericFormatter zFormatter)
        {
            // Writes one polyline record per contour, with a single float attribute holding that
            // contour's z value. The geometry is one flat array cut into consecutive runs by
            // LineLengths: lengths {3, 2} put points 0 to 2 in record 0 and points 3 to 4 in
            // record 1. zValues needs at least as many entries as LineLengths. Returns true only
            // when the file was created and every record was written.
            string fieldName = "ELEVATION";
            bool success = false;

            var dbfFields =   new DBFFieldInfo[1];

            // The field is declared under fieldName, and WriteFieldData below addresses it by the
            // same name, so the two must stay identical.
            dbfFields[0] = new DBFFieldInfo(fieldName, DBFFieldType.Float);

            GeometryPoint[] contourGeometry = contourDefinitionDrawingData.LineGeometry;
            int[] contourLengths = contourDefinitionDrawingData.LineLengths;

            var dataSource = new ShapefileDataSourceWriter();
            
            // Create a shapefile creator.
            if (dataSource.CreateDataFile(filename, dbfFields, true, Syrofen.Shapefile.ShapeType.Polyline))
            {
                try
                {
                    int geometryIndex = 0;

                    // geometryIndex runs across all contours and is never reset, so each contour
                    // starts where the previous one ended in the flat geometry array.
                    for (int lengthsIndex = 0; lengthsIndex < contourLengths.Length; ++lengthsIndex)
                    {
                        var currentGeometry =  new GeometryPoint[contourLengths[lengthsIndex]];

                        for (int currentLength = 0; currentLength < currentGeometry.Length; ++currentLength)
                        {
                            // Each x and y goes through the display unit's ConvertFrom with
                            // Unit.Feet, the same conversion the DXF exporter applies. The zValues
                            // are written without conversion.
                            currentGeometry[currentLength] = new GeometryPoint(xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex].X, Unit.Feet),
                                                                               xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex].Y, Unit.Feet));                           
                            ++geometryIndex;  
                        }
                        // AddRecordBegin and AddRecordEnd bracket each record; the field value and
                        // the geometry are written between them.
                        dataSource.AddRecordBegin();

                        dataSource.WriteFieldData(zValues[lengthsIndex], fieldName);
                        dataSource.WritePolylineGeometry(currentGeometry);
                        dataSource.AddRecordEnd();
                    }

                    // Reached only when no exception occurred. An exception still disposes the
                    // writer in finally and then propagates, so a partly written file never yields
                    // a true result.
                    success = true;
                }
                finally
                {
                    dataSource.Dispose();
                }
            }

            // False here means CreateDataFile failed and nothing was written.
            return success;
        }
 
        #endregion

        #endregion

        #region DXF Operations

        #region Public Methods

        /// <summary>
        /// Exports the specified contour lines to a Drawing-Exchange-Format (DXF) file.
        /// </summary>
        /// <param name="filename">The filename to which the contour lines are to be exported.</param>
        /// <param name="contourDefinitionDrawingData">The ContourDefinitionDrawingData object containing the information about the contour lines to be exported.</param>
        /// <param name="zValues">The elevations or other Z values for the contour lines to be exported.</param>
        /// <param name="xyFormatter">The formatter for the x and y values of each geometry point.</param>
        /// <param name="zFormatter">The formatter for the z values of each contour line.</param>
        /// <returns>A boolean indicating whether the contour lines were successfully exported to the DXF file.</returns>
        public bool ExportContourLinesToDXF(string filename,
                                            ContourDefinitionDrawingData contourDefinitionDrawingData,
                                            double[] zValues,
                                            NumericFormatter xyFormatter,
                                            NumericFormatter zFormatter)
        {
            // Collects the layer and entities on the writer through ExportContourLinesToDXFImpl,
            // then returns the result of writer.Write. An exception inside the helper escapes
            // before Write is called.
            var  writer =  new DXFWriter(filename);

            ExportContourLinesToDXFImpl(writer, contourDefinitionDrawingData, zValues, xyFormatter, zFormatter);

            return writer.Write();
        }

        #endregion
        #endregion

        /// <summary>
        /// Replaces the selection with its complement across all domain element types. With
        /// something selected, each type contributes the ids not currently selected, and a type
        /// with no selected ids contributes all its ids. With nothing selected, every element of
        /// every type is selected. Both paths call SelectElements with clearSelection true and
        /// publish the same items on the selection event channel.
        /// </summary>
        public virtual void InvertSelection(IDomainProject project)
        {

            IDomainDataSet dataSet = project.DomainDataSet;

            // Get all element identifiers.
            ElementIdentifier[] elementIdentifiers = null;
            this.GetSelectedElementIdentifiers(project, out elementIdentifiers);
            
            // no selection, so it essentially is everything
            if (elementIdentifiers != null && elementIdentifiers.Length > 0)
            {
                // Add the element type ids for each element id selected.
                DomainElementTypeCollection domainElementTypes = dataSet.DomainDataSetType().DomainElementTypes(false);

                // outer HashTable has keys of elementTypeIDs -- inner has a key of Element ID and the value the ElementTypeID
                IHmIDToObjectDictionary elementTypeIDs = new HmIDToObjectHashtable(domainElementTypes.Count); 
                // Builds a two-level lookup from element type id to a table of that type's
                // selected ids, each mapped back to its type. Example: the selection {(type 5, id
                // 10), (type 5, id 11), (type 7, id 20)} gives 5 -> {10, 11} and 7 -> {20}.
                for (int index = 0; index < elementIdentifiers.Length; index++)
                {
                    if (!elementTypeIDs.Contains(elementIdentifiers[index].ElementTypeID))
                    {
                        elementTypeIDs[elementIdentifiers[index].ElementTypeID] = new HmIDToObjectHashtable(elementIdentifiers.Length);
                    }
                    IHmIDToObjectDictionary elelementIDs = (IHmIDToObjectDictionary)elementTypeIDs[elementIdentifiers[index].ElementTypeID];
                    elelementIDs[elementIdentifiers[index].ID] = elementIdentifiers[index].ElementTypeID;
                }

                // Go through all the elements and add IDs if those elements aren't already in the selection.
                IHmIDToObjectDictionary elementsForEachTypeID = new HmIDToObjectHashtable(domainElementTypes.Count);

                // Walks every type from the data set's type list, not just the selected types, so
                // types missing from the selection are handled too.
                for (int index = 0; index < domainElementTypes.Count; index++)
                {
                    IDomainElementType type = domainElementTypes[index];
                    IDomainElementManager domainElementManager = dataSet.DomainElementManager(type.Id);
                    bool allElementsAreInverted = false;
                    if (!elementsForEachTypeID.Contains(type.Id))
                    {
                        IHmIDToObjectDictionary selectedElementsForType = null;
                        if (elementTypeIDs.Contains(type.Id))
                        {
                            selectedElementsForType = (IHmIDToObjectDictionary)elementTypeIDs[type.Id];
                        }
                        // countOfSelectedElements is 0 for a type with no entry in the lookup.
                        // That case sets allElementsAreInverted, and every id of the type is added
                        // below.
                        int countOfSelectedElements = (selectedElementsForType != null) ? selectedElementsForType.Count : 0;
                        allElementsAreInverted = (countOfSelectedElements == 0); // If this is true all elements will be selected.
                        int capacity = 0;
                        // The capacity is the expected size of the complement: 100 elements with
                        // 30 selected gives 70. If all 100 are selected, the else branch computes
                        // 100 - 100 = 0. The value only sizes the new collection and does not
                        // change the result.
                        if (countOfSelectedElements < domainElementManager.Count)
                        {
                            capacity = domainElementManager.Count - countOfSelectedElements;
                        }
                        else // They have selected all the elements for a given type, so capacity 0
                        {
                            capacity = countOfSelectedElements - domainElementManager.Count;
                        }

                        elementsForEachTypeID[type.Id] = new SelectionSetItem(type.Id, new HmIDCollection(capacity));                      
                    }
                    SelectionSetItem selectionSetItem = (SelectionSetItem)elementsForEachTypeID[type.Id];
                    HmIDCollection ids = domainElementManager.ElementIDs();
                    // On a type's first visit this branch means the type had selected ids, so its
                    // lookup entry exists and the cast inside the loop finds a table. Each id of
                    // the type that is not in that table is added.
                    if (!allElementsAreInverted)
                    {
                        for (int j = 0; j < ids.Count; j++)
                        {
                            IHmIDToObjectDictionary currentSelectedElements = (IHmIDToObjectDictionary)elementTypeIDs[type.Id];
                            if (!currentSelectedElements.Contains(ids[j]))
                            {
                                selectionSetItem.Ids.Add(ids[j]);
                            }
                        }
                    }
                    else // Otherwise all elements will be inverted, and therefore selected, since nothing is selected.
                    {
                        selectionSetItem.Ids.AddRange(ids);
                    }
                }

                // Loop through elementsForEachTypeID and create the SelectionSet from that semi-wacky structure.
                SelectionSetItemCollection itemsToSelect = new SelectionSetItemCollection();
                // Collects one SelectionSetItem per visited type into the collection handed to
                // SelectElements, including types whose complement is empty.
                IHmIDToObjectDictionaryEnumerator enumerator = elementsForEachTypeID.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    itemsToSelect.Add((SelectionSetItem)enumerator.Value);
                }

                // The same collection is applied and then published on the selection event
                // channel. The cast to IDomainApplicationModel requires the project's application
                // model to implement it.
                SelectElements(project, itemsToSelect, true);

                ((IDomainApplicationModel)project.ProjectManager.ApplicationModel).DomainSelectionEventChannel.NotifySelectionChanged(itemsToSelect);

                return;
            }

            // select everything
            DomainElementTypeCollection newDomainElementTypes = dataSet.DomainDataSetType().DomainElementTypes(false);
            
            // key is ElementTypeID and value is a SelectionSetItem containing that element type id and a hmidcollection of element is
            IHmIDToObjectDictionary newElementsForEachTypeID = new HmIDToObjectHashtable(newDomainElementTypes.Count); 

            // Empty-selection branch: each type's item is sized by its manager's count and filled
            // with every id that manager reports.
            for (int index = 0; index < newDomainElementTypes.Count; index++)
            {
                IDomainElementType type = newDomainElementTypes[index];
                IDomainElementManager domainElementManager = dataSet.DomainElementManager(type.Id);
                if (!newElementsForEachTypeID.Contains(type.Id))
                {
                    newElementsForEachTypeID[type.Id] = new SelectionSetItem(type.Id, new HmIDCollection(domainElementManager.Count));
                }
                SelectionSetItem selectionSetItem = (SelectionSetItem)newElementsForEachTypeID[type.Id];
                HmIDCollection ids = domainElementManager.ElementIDs();
                selectionSetItem.Ids.AddRange(ids);
            }
           
            // Loop through elementsForEachTypeID and create the SelectionSet from that semi-wacky structure.
            SelectionSetItemCollection newItemsToSelect = new SelectionSetItemCollection();
            IHmIDToObjectDictionaryEnumerator newEnumerator = newElementsForEachTypeID.GetEnumerator();
            while (newEnumerator.MoveNext())
            {
                newItemsToSelect.Add((SelectionSetItem)newEnumerator.Value);
            }

            SelectElements(project, newItemsToSelect, true);

            ((IDomainApplicationModel)project.ProjectManager.ApplicationModel).DomainSelectionEventChannel.NotifySelectionChanged(newItemsToSelect);
            return;
        }

        /// <summary>
        /// Both file-insertion hooks return without doing anything in the base class.
        /// HasSupportForInsertingDXFInDrawing reports which platforms claim DXF insertion.
        /// </summary>
        public virtual void InsertDXFFileInDrawing(IDomainProject project, int profileId, string fileName, GeometryPoint lowerLeftBasePoint)
        {
            return;
        }
        
        public virtual void AddBackgroundFile(IDomainProject project, string fileName)
        {
            return;
        }

        #region Zoom functions

        /// <summary>
        /// Zooms to fit the given selection items. Items of the Feature, FeatureMap,
        /// FeatureMapLayer and WaterPumpControlStationData types are left out of the extent. The
        /// other items' ids are looked up in a point table built for their types, and the view is
        /// set to their bounding box widened by 10 units on every side. With fewer than two points,
        /// it centres on the first id of elements[0] at zoom 1.5, even when that item was an
        /// excluded type.
        /// </summary>
        public virtual void ZoomToElements(IDomainProject project, SelectionSetItemCollection elements)
        {
            // An empty collection returns before any lookup. elements[0] is read in the fallback
            // below, so this check keeps that access in range.
            if (elements.Count == 0)
            {
                return;
            }

            // Holds one element type id per kept item, possibly repeated, which is what
            // GetGeometryForAllNodes takes. alteredElementItemIndex keeps each kept item's
            // position in elements.
            HmIDCollection alteredElementIDs = new HmIDCollection(elements.Count); 
            IList alteredElementItemIndex = new ArrayList(elements.Count);

            // Add only element selections to the collection that are valid after defining the extents of the zoom.
            int count = 0;
            for (int i = 0; i < elements.Count; i++)
            {            
                SelectionSetItem item = elements[i];

                DomainElementType type = (DomainElementType)item.ElementTypeId;

                if (type != DomainElementType.Feature &&
                    type != DomainElementType.FeatureMap &&
                    type != DomainElementType.FeatureMapLayer &&
                    type != DomainElementType.WaterPumpControlStationData)
                {
                    alteredElementIDs.Add(item.ElementTypeId);
                    alteredElementItemIndex.Add(i);
                    count++;
                }
            }

            //Get a hmIDToObjectDictionary of points.
            IHmIDToObjectDictionary itemIDToPointDictionary = QuerySupportLibrary.GetGeometryForAllNodes(project, alteredElementIDs);

            //double used to store the current extents of the current zoom
            double left = double.MaxValue;
            // The extents start inverted (left and bottom at MaxValue, right and top at MinValue),
            // so the first point sets all four.
            double bottom = double.MaxValue;
            double right = double.MinValue;
            double top = double.MinValue;

            int validIds = 0;

            //Loop through all the elements with geometry we have kept.
            for (int i = 0; i < alteredElementItemIndex.Count; i++)
            {
                // Retrieve the item index and item.
                int itemIndex = (int) alteredElementItemIndex[i];
                SelectionSetItem item = elements[itemIndex];

                // Loop through all the ids in the SelectionSet item.
                for (int j = 0; j < item.Ids.Count; j++)
                {
                    int id = item.Ids[j];
                    // The table is keyed by element id and its value is cast straight to
                    // GeometryPoint, so every id of a kept item needs an entry with node geometry.
                    GeometryPoint point = (GeometryPoint) itemIDToPointDictionary[id];
                    if (point.X < left)
                    {
                        left = point.x;
                    }
                    if (point.y < bottom)
                    {
                        bottom = point.y;
                    }
                    if (point.X > right)
                    {
                        right = point.x;
                    }
                    if (point.Y > top)
                    {
                        top = point.Y;
                    }
                    validIds ++;
                }
            }

            // Needs at least one kept item and more than one point. Example: points (0, 0) and
            // (100, 50) give a window from (-10, -10) to (110, 60). A single point has no width or
            // height, so it goes to the centre-on branch.
            if (count > 0 && validIds > 1)
            {
                GeometryPoint zoomBottomLeft = new GeometryPoint(left - 10.0, bottom - 10);
                GeometryPoint zoomTopRight = new GeometryPoint(right + 10.0, top + 10);

                this.SetCurrentViewWindow(zoomBottomLeft, zoomTopRight);                
            }
            else
            {
                //zoom to one button
                this.CenterOn(project, elements[0].ElementTypeId, elements[0].Ids[0], 1.5);
            }
        }

        #endregion

        /// <summary>
        /// A dynamically bound method that is used to notify an AutoCAD drawing package when the internal state of the 
        /// undo manager has been updated because a given GroupUndoManager.Reset(ModelExecuteOptions) has been called (as
        /// of now the only undo stack that will notify AutoCAD about this information is the Undo/Redo Manager built in
        /// the core drawing layer.
        /// </summary>
        /// <param name="project">The project that the Drawing Board corresponds to.</param>
        public virtual void NotifyUndoManagerReset(IDomainProject project)
        {
        }

        /// <summary>
        /// Reports only the active scenario, as a one-element array; an override can report more.
        /// </summary>
        public virtual void GetScenariosInUse(IDomainProject project, out int[] scenarioIds)
        {
            scenarioIds = new int[] { project.ScenarioManager.ActiveScenarioID };
        }

        /// <summary>
        /// Likewise returns only the active symbology definition id, read through the mapping
        /// project's symbology manager collection.
        /// </summary>
        public virtual void GetSymbologyDefinitionsInUse(IMappingProject project, out int[] symbologyDefinitionIds)
        {
            symbologyDefinitionIds = new int[] { project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID };
        }

        /// <summary>
        /// Pairs the active scenario id, placed first, with the active symbology definition id in a
        /// one-element array.
        /// </summary>
        public virtual void GetScenarioSymbologyDefinitionPairsInUse(IMappingProject project, out GenericPair<int, int>[] scenarioSymbologyDefinitionPairs)
        {
            scenarioSymbologyDefinitionPairs = new GenericPair<int, int>[] { new GenericPair<int,int>(project.ScenarioManager.ActiveScenarioID, project.ElementSymbologyManagerCollection.SymbologyDefinitionsManager.ActiveSymbologyDefinitionID) };
        }

        public virtual bool IsSwitchingViews
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// Drops isBoxed and useMultiLine and forwards the rest to the nine-argument overload. This
        /// matches HasSupportForBoxedAnnotation, which is always false in this class.
        /// </summary>
        public virtual void AddAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer, GeometryPoint initialOffset, double scaleFactor, bool isBoxed, bool useMultiLine)
        {
            this.AddAnnotation(project, annotationDefinitionID, elementTypeID, count, ids, lengths, strbuffer, initialOffset, scaleFactor);
        }

        public virtual void AddAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strings, GeometryPoint initialOffset, double scaleFactor)
        {
            //Default Implementation
        }

        public virtual void RemoveAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID)
        {
            //Default Implementation
        }

        public virtual void ShowAnnotation(IDomainProject project, int symbologyDefinitionId, int annotationDefinitionID, int elementTypeID, bool visible)
        {
            //Default Implementation
        }

        public virtual void RefreshAnnotation(IDomainProject project, int scenarioId, int annotationDefinitionID, int elementTypeID, int count, int[] ids, int[] lengths, byte[] strbuffer)
        {
            //Default Implementation
        }

        public virtual void UpdateAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, GeometryPoint initialOffset)
        {
            //Default Implementation
        }

        public virtual void UpdateAnnotation(IDomainProject project, int annotationDefinitionID, int elementTypeID, double scaleFactor)
        {
            //Default Implementation
        }

        /// <summary>
        /// Both outputs are null rather than empty arrays, so callers have to test for null before
        /// reading a length.
        /// </summary>
        public virtual void GetAnnotationDefinitionData(IDomainProject project, int symbologyDefinitionId,  int elementTypeID, out int[] annotationDefinitionIDs, out bool[] isVisibles)
        {
            //Default Implementation
            annotationDefinitionIDs = null;
            isVisibles = null;
        }

        /// <summary>
        /// Passes this manager into ElementSymbologyManagerCollection.UpdateSymbology, together
        /// with the change arguments and the element manager; the symbology work is done there.
        /// </summary>
        public virtual void UpdateSymbology(ElementSymbologyManagerCollection elementSymbologyManagercollection, DomainElementsChangedEventArgs e, IDomainElementManager manager)
        {
            elementSymbologyManagercollection.UpdateSymbology(e, manager, this);
        }

        /// <summary>
        /// Same delegation for time-variant results; the method below does the same for
        /// non-time-variant results.
        /// </summary>
        public virtual void UpdateTimeVariantResultsSymbology(ElementSymbologyManagerCollection elementSymbologyManagercollection, IDomainApplicationModel domainApplicationModel)
        {
            elementSymbologyManagercollection.UpdateTimeVariantSymbology(this, domainApplicationModel);
        }

        public virtual void UpdateNonTimeVariantResultsSymbology(ElementSymbologyManagerCollection elementSymbologyManagerCollection, IDomainApplicationModel domainApplicationModel)
        {
            elementSymbologyManagerCollection.UpdateNonTimeVariantResultsSymbology(this, domainApplicationModel);
        }

        #endregion

        #region Public Methods

        public IProject Project
        {
            get
            {
                return m_project;
            }
            set
            {
                m_project = value;
            }
        }

        #region Drawing Options

        /// <summary>
        /// The capability flags here depend only on PlatformType, apart from the constants and the
        /// two virtual properties. Geodatabase support holds only for ArcGIS.
        /// </summary>
        public bool HasGeoDatabaseSupport
        {
            get
            {
                return (this.PlatformType == PlatformType.ArcGIS);
            }
        }

        public bool HasProjectWiseSupport
        {
            get
            {
                return (PlatformType != PlatformType.StandAlone);
            }
        }

        public bool HasExtendedGlobalOptionsSupport
        {
            get
            {
                return (PlatformType == PlatformType.AutoCAD);
            }
        }

        /// <summary>
        /// Returns false only for ArcGIS, so it is always the inverse of HasGeoDatabaseSupport.
        /// </summary>
        public bool HasDrawingOptionsSupport
        {
            get
            {
                if (this.PlatformType == PlatformType.ArcGIS)
                {
                    return false;
                }
                return true;
            }
        }   

        /// <summary>
        /// Virtual, unlike most flags in this region; by default true only for AutoCAD.
        /// </summary>
        public virtual bool HasSupportForVariousDrawingStyles
        {
            get
            {
                return this.PlatformType == PlatformType.AutoCAD;
            }
        }
        
        /// <summary>
        /// Constant false on every platform.
        /// </summary>
        public bool HasSupportForBoxedAnnotation
        {
            get
            {
                return false;
            }
        }
        
        public bool HasSupportForContourExportToNativeFormat
        {
            get
            {
                return ((PlatformType == PlatformType.AutoCAD) ||
                        (PlatformType == PlatformType.StandAlone) ||
                        (PlatformType == PlatformType.Microstation));
                        
            }
        }

        /// <summary>
        /// Narrower than the previous flag: true only for Microstation, which the previous flag
        /// also includes.
        /// </summary>
        public bool HasSupportForContourExportToNativeFormatAsPoints
        {
            get
            {
                return (PlatformType == PlatformType.Microstation);
            }
        }


        public bool HasSupportForAnnotationSync
        {
            get
            {
                return (PlatformType == PlatformType.AutoCAD ||
                        PlatformType == PlatformType.Microstation ||
                        PlatformType == PlatformType.StandAlone);
            }
        }

        /// <summary>
        /// Returns whether inserting a DXF file in the current drawing is supported in a given drawing layer.
        /// </summary>
        public bool HasSupportForInsertingDXFInDrawing
        {
            get
            {
                return (PlatformType == PlatformType.StandAlone || PlatformType == PlatformType.Microstation);
            }
        }

        public bool HasSupportForContourPreview
        {
            get
            {
                return (PlatformType == PlatformType.AutoCAD ||
                        PlatformType == PlatformType.Microstation ||
                        PlatformType == PlatformType.StandAlone ||
                        PlatformType == PlatformType.ArcGIS);
            }
        }

        public bool HasSupportForGradiantAfterDraw
        {
            get
            {
                return (this.PlatformType == PlatformType.AutoCAD);
            }
        }

        public bool RequiresNullForMarshallingStrings
        {
            get
            {
                return (this.PlatformType == PlatformType.StandAlone);
            }
        }

        public bool HasSupportForImportingIntoNewProject
        {
            get
            {
                return this.PlatformType == PlatformType.AutoCAD;
            }
        }

        public virtual bool HasSupportForMultipleViewIndependence
        {
            get
            {
                return false;
            }
        }

        /// <summary>
        /// True for every platform except StandAlone, the same rule as HasProjectWiseSupport.
        /// </summary>
        public bool ShouldNotifyPlatformOfElementSymbologyUndo
        {
            get
            {
                return (this.PlatformType != PlatformType.StandAlone);
            }
        }

        /// <summary>
        /// True for StandAlone or ArcGIS.
        /// </summary>
        public bool ShouldManuallyLoadBentleyDlls
        {
            get
            {
                return (this.PlatformType == PlatformType.StandAlone) || (this.PlatformType == PlatformType.ArcGIS);
            }
        }

        #endregion

        #region Drawing Queries

        /// <summary>
        /// The element-type, topology, geometry and active-flag queries in this region each forward
        /// their arguments unchanged to QuerySupportLibrary. They are virtual, and the private
        /// query routines below get most of their type ids, topology maps, geometry and active
        /// flags through them.
        /// </summary>
        public virtual HmIDCollection GetDirectedNodeElementTypeIDs(IDomainProject project)
        {
            return QuerySupportLibrary.GetDirectedNodeElementTypeIDs(project);
        }

        public virtual IHmIDToObjectDictionary GetDownstreamLinkIDsForAllDirectedNodes(IDomainProject project)
        {
            return QuerySupportLibrary.GetDownstreamLinkIDsForAllDirectedNodes(project);
        }

        public virtual IHmIDToObjectDictionary GetDownstreamLinkIDsForDirectedNodes(IDomainProject project, HmIDCollection nodeTypeIds)
        {
            return QuerySupportLibrary.GetDownstreamLinkIDsForDirectedNodes(project, nodeTypeIds);
        }

        public virtual HmIDCollection GetNodeElementTypeIDs(IDomainProject project)
        {
            return QuerySupportLibrary.GetNodeElementTypeIDs(project);
        }

        public virtual ArrayList GetNodeElementTypeNames(IDomainProject project)
        {
            return QuerySupportLibrary.GetNodeElementTypeNames(project);
        }

        public virtual HmIDCollection GetLinkElementTypeIDs(IDomainProject project)
        {
            return QuerySupportLibrary.GetLinkElementTypeIDs(project);
        }

        public virtual ArrayList GetLinkElementTypeNames(IDomainProject project)
        {
            return QuerySupportLibrary.GetLinkElementTypeNames(project);
        }

        public virtual HmIDCollection GetPolygonElementTypeIDs(IDomainProject project)
        {
            return QuerySupportLibrary.GetPolygonElementTypeIDs(project);
        }

        public virtual ArrayList GetPolygonElementTypeNames(IDomainProject project)
        {
            return QuerySupportLibrary.GetPolygonElementTypeNames(project);
        }

        /// <summary>
        /// Returns two maps at once: element type id to that type's element ids, which
        /// GetIDsForTypes reads, and element id to element type id.
        /// </summary>
        public virtual void GetDomainElementMapForAllElementTypes(IDomainProject project,
                                                                  HmIDCollection nodeTypeIds, 
                                                                  HmIDCollection linkTypeIds,
                                                                  out IHmIDToObjectDictionary elementTypeIdToElementIdsMap, 
                                                                  out IHmIDToObjectDictionary elementIdToElementTypeIdMap)
        {
            QuerySupportLibrary.GetDomainElementMapForAllElementTypes(project, nodeTypeIds, linkTypeIds, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
        }

        public virtual IHmIDToObjectDictionary GetGeometryForAllNodes(IDomainProject project, HmIDCollection nodeTypeIds)
        {
            return QuerySupportLibrary.GetGeometryForAllNodes(project, nodeTypeIds);
        }

        public virtual IHmIDToObjectDictionary GetGeometryForAllLinks(IDomainProject project, HmIDCollection linkTypeIds)
        {
            return QuerySupportLibrary.GetGeometryForAllLinks(project, linkTypeIds);
        }

        /// <summary>
        /// Fills three maps for the given link types: link id to start node id, link id to stop
        /// node id, and node id to its attached link ids as an HmIDCollection.
        /// </summary>
        public virtual void GetTopologyForAllNodesAndLinks(IDomainProject project, HmIDCollection linkTypeIds, out IHmIDToObjectDictionary linkIdToStartNodeIdMap, out IHmIDToObjectDictionary linkIdToStopNodeIdMap, out IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap)
        {
            QuerySupportLibrary.GetTopologyForAllNodesAndLinks(project, linkTypeIds, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);
        }

        /// <summary>
        /// Active flags come back keyed by element id and are unboxed to bool by the callers.
        /// </summary>
        public virtual IHmIDToObjectDictionary GetIsActiveForAllNodes(IDomainProject project, int scenarioId, HmIDCollection nodeTypeIds)
        {
            return QuerySupportLibrary.GetIsActiveForAllNodes(project, scenarioId, nodeTypeIds);
        }

        public virtual IHmIDToObjectDictionary GetIsActiveForAllLinks(IDomainProject project, int scenarioId, HmIDCollection linkTypeIds)
        {
            return QuerySupportLibrary.GetIsActiveForAllLinks(project, scenarioId, linkTypeIds);
        }

        public virtual IHmIDToObjectDictionary GetIsActiveForAllPolygons(IDomainProject project, int scenarioId, HmIDCollection polygonTypeIds)
        {
            return QuerySupportLibrary.GetIsActiveForAllPolygons(project, scenarioId, polygonTypeIds);
        }

        #endregion

        /// <summary>
        /// Finds the element IDs with SCADA links.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="queryParameters"></param>
        /// <param name="errorMessage">The parameter for returning error messages in case something goes wrong.</param>
        /// <returns>Returns the IDCollection of element IDs with SCADA links. </returns>
        public HmIDCollection FindElementsWithSCADALinks(IDomainProject project, IQueryParameter[] queryParameters, out string errorMessage)
        {
            // Maps the single query parameter to element type ids and asks
            // GetElementIDsWithSCADALinksImpl for the matching elements. A parameter array that is
            // null or not of length one returns an empty collection. A null or non-int value
            // counts as 0.
            errorMessage = null;
            if(queryParameters == null || queryParameters.Length != 1)
            {
                return new HmIDCollection();
            }

            int queryParam = 0; //1=value
            object value = queryParameters[0].Value;

            if(value != null)
            {
                if(value is int)
                {
                    queryParam = (int) value;
                }
            }

            int[] domainElementTypeIds;
            // Values from -3 to 0 are treated as QueryParameterElementShapeTypeId codes and
            // expanded to type ids by the wrapper, which is cast to the concrete PredefinedQueries
            // class. Any other int, say 55, is used as a single element type id.
            if(queryParam >= -3 && queryParam <= 0)
            {
                PredefinedQueries predefinedQueryWrapper = (PredefinedQueries)((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.PredefinedQueryWrapper;
                domainElementTypeIds = predefinedQueryWrapper.GetDomainElementTypeIdsForQueryParameterElementShapeTypeId((QueryParameterElementShapeTypeId)queryParam, project.DomainDataSet);
            }
            else
            {
                domainElementTypeIds = new int[] { queryParam };
            }

            // The base Impl returns an empty collection, so this query finds nothing unless a
            // subclass overrides it.
            return GetElementIDsWithSCADALinksImpl(project, domainElementTypeIds);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Scans the drawing's layer definitions in order and returns the first whose ElementTypeID
        /// matches. Returns null when drawing is null or no layer matches.
        /// </summary>
        protected ILayerDefinition FindLayerDefinition(int elementTypeID, Drawing drawing)
        {
            if(drawing != null)
            {
                ILayerDefinition[] layerDefinitions = drawing.GetLayerDefinitions();
                for(int i=0; i < layerDefinitions.Length; ++i)
                {
                    if(layerDefinitions[i].ElementTypeID == elementTypeID)
                    {
                        return layerDefinitions[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// The found layer is not null-checked, so an element type with no layer definition, or a
        /// null drawing, makes this throw NullReferenceException. Callers need a type that is known
        /// to be on the drawing.
        /// </summary>
        protected IDrawingObject GetDrawingObject(int elementTypeID, int id, Drawing drawing)
        {
            ILayerDefinition layerDefinition = FindLayerDefinition(elementTypeID,drawing);
            return layerDefinition.GetDrawingObject(id);
        }

        /// <summary>
        /// Scales the DXF label height in ExportContourLinesToDXFImpl; 1 leaves the data's own
        /// multiplier unchanged.
        /// </summary>
        protected virtual double GetDrawingTextHeightMultiplier()
        {
            return 1;
        }
        
        protected virtual HmIDCollection GetElementIDsWithSCADALinksImpl(IDomainProject domainProject, int[] elementTypeIDs)
        {
            return new HmIDCollection();
        }

        // Methods related to drawing queries.
        private HmIDCollection GetDeadEndNodeIds(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
        {
            // An empty node-type collection means every node type in the overload below.
            return this.GetDeadEndNodeIds(project, new HmIDCollection(), messageHandler, out errorMessage);
        }

        /// <summary>
        /// Flags active nodes that have exactly one active attached link in the active scenario. A
        /// node with no entry in the attached-link map is not flagged. Example: a node with links A
        /// (active) and B (inactive) counts 1 and is flagged; with both active it counts 2 and is
        /// not.
        /// </summary>
        private HmIDCollection GetDeadEndNodeIds(IDomainProject project, HmIDCollection nodeTypesCollection, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            
            HmIDCollection deadEndFlaggedElementIds = new HmIDCollection();

            HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

            HmIDCollection validNodeTypes = null;
            // A non-empty nodeTypesCollection narrows the scan, as GetDeadEndJunctionIds does; an
            // empty one means every node type.
            if(nodeTypesCollection.Count > 0)
            {
                validNodeTypes = nodeTypesCollection;
            }
            else
            {
                validNodeTypes = GetNodeElementTypeIDs(project);
            }

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, validNodeTypes, linkElementTypeIds, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            // GetIDsForTypes with false skips the meter zone, meter and fire-flow result types, so
            // ids of those types never appear in the result.
            HmIDCollection nodeIds = GetIDsForTypes(validNodeTypes, elementTypeIdToElementIdsMap, false);
            
            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            // Topology is built from every link type even when the node types are narrowed, so a
            // node's count includes attached links of all link types.
            GetTopologyForAllNodesAndLinks(project, linkElementTypeIds, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, validNodeTypes);
            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypeIds);

            for (int i = 0; i < nodeIds.Count; i++)
            {
                int nodeId = nodeIds[i];
               
                object nodeStatus = nodeIdIsActive[nodeId];
                // A missing active flag is treated like false, and the node is skipped.
                if (nodeStatus != null && (bool)nodeStatus == true)
                {
                    HmIDCollection attachedLinkIds = nodeIdToAttachedLinkIdsMap[nodeId] as HmIDCollection;
                    if (attachedLinkIds != null)
                    {
                        int numberOfActiveAttachedLinks = 0;
                        for (int j = 0; j < attachedLinkIds.Count; j++)
                        {
                            int attachedLinkId = attachedLinkIds[j];
                            object linkStatus = linkIdIsActive[attachedLinkId];
                            if(linkStatus != null && (bool)linkStatus == true)
                            {
                                ++numberOfActiveAttachedLinks;
                            }
                        }
                        // Exactly one active link is required. A node with two or more active
                        // links is not flagged here, and one with zero falls under the
                        // orphaned-node rule instead.
                        if (numberOfActiveAttachedLinks == 1)
                        {
                            deadEndFlaggedElementIds.Add(nodeId);
                        }
                    }
                }
            }

            return deadEndFlaggedElementIds;
        }

        private HmIDCollection GetTerminalNodeIdsWithNoDemand(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
        {
            return GetTerminalNodeIdsWithNoDemand(project, new HmIDCollection(), messageHandler, out errorMessage);
        }

        /// <summary>
        /// Narrows the dead-end result to nodes whose demand collection has no entries. The
        /// collection is read from the Demand alternative of the active scenario. An empty dead-end
        /// list is returned as it is at once. errorMessage is whatever the dead-end call set.
        /// </summary>
        private HmIDCollection GetTerminalNodeIdsWithNoDemand(IDomainProject project, HmIDCollection nodeTypesCollection, IMessageHandler messageHandler, out string errorMessage)
        {
            HmIDCollection deadEndNodeIds = GetDeadEndNodeIds(project, nodeTypesCollection, messageHandler, out errorMessage);

            if (deadEndNodeIds.Count == 0)
            {
                return deadEndNodeIds;
            }

            int currentScenarioId = project.ScenarioManager.ActiveScenarioID;
            IScenario scenario = (IScenario)project.DomainDataSet.ScenarioManager.Element(currentScenarioId);
            // The active scenario supplies its Demand alternative id, which is then resolved
            // through the Demand alternative manager.
            int alternativeId = scenario.AlternativeID("Demand");
            IAlternativeManager alternativeManager = project.DomainDataSet.AlternativeManager("Demand");
            IAlternative defaultDemandAlternative = (IAlternative)alternativeManager.Element(alternativeId);

            ICollectionField collectionField;
            ICollectionFieldListManager collectionFieldListManager;
            HmIDCollection terminalNodeIdsWithNoDemand = new HmIDCollection();

            //using HashTable because BCL Dictionary collection throws errors in COM 
            HmIDToObjectHashtable elementTypeDemandFieldCache = new HmIDToObjectHashtable();
            // The DemandCollection field is fetched once per element type and cached. A type that
            // has no such field caches null, and its nodes are skipped.
            for (int i = 0; i < deadEndNodeIds.Count; ++i)
            {
                int nodeId = deadEndNodeIds[i];
                int nodeElementTypeId = project.DomainDataSet.DomainElementTypeID(nodeId);
                if (elementTypeDemandFieldCache.ContainsKey(nodeElementTypeId) == true)
                {
                    collectionField = (ICollectionField)elementTypeDemandFieldCache[nodeElementTypeId];
                }
                else
                {
                    collectionField = (ICollectionField)defaultDemandAlternative.AlternativeField("DemandCollection", nodeElementTypeId);
                    elementTypeDemandFieldCache.Add(nodeElementTypeId, collectionField);
                }
                if (collectionField != null)
                {
                    // If reading one node's value throws, that type's cache entry becomes null.
                    // That node and every later node of the same type are then skipped, not
                    // retried.
                    try
                    {
                        collectionFieldListManager = (ICollectionFieldListManager)collectionField.GetValue(nodeId);
                        if (collectionFieldListManager.Count == 0)
                        {
                            terminalNodeIdsWithNoDemand.Add(nodeId);
                        }
                    }
                    catch
                    {
                        elementTypeDemandFieldCache[nodeElementTypeId] = null;
                    }
                }
            }

            return terminalNodeIdsWithNoDemand;
        }

        /// <summary>
        /// The same dead-end rule, restricted to the single IdahoJunctionElementManager type.
        /// </summary>
        private HmIDCollection GetDeadEndJunctionIds(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
        {
            int[] nodeTypes = new int[] { (int)DomainElementType.IdahoJunctionElementManager };
            return GetDeadEndNodeIds(project, new HmIDCollection(nodeTypes), messageHandler, out errorMessage);
        }

        /// <summary>
        /// Flags active links whose end nodes, in either direction, match those of a link met
        /// earlier, when both links have the same element type. The first link met for a pair of
        /// end nodes is recorded in topologyIdsToLinkIdMap and is itself never flagged.
        /// </summary>
        private HmIDCollection GetDuplicateLinkIds(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            
            HmIDCollection duplicateFlaggedElementIds = new HmIDCollection();

            HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);
            HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypeIds, linkElementTypeIds, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            // Although named linkIds, this collection is filled from the node element types. The
            // outer loop therefore walks node ids and inspects the links attached to each.
            HmIDCollection linkIds = GetIDsForTypes(nodeElementTypeIds, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            GetTopologyForAllNodesAndLinks(project, linkElementTypeIds, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypeIds);

            IDictionary topologyIdsToLinkIdMap = new Hashtable();
            IHmIDToObjectDictionary duplicateLinks = new HmIDToObjectHashtable();

            for (int i = 0; i < linkIds.Count; i++)
            {
                int linkId = linkIds[i];

                HmIDCollection attachedLinkIds = nodeIdToAttachedLinkIdsMap[linkId] as HmIDCollection;

                if( attachedLinkIds == null || attachedLinkIds.Count == 0)
                {
                    continue;
                }

                for (int j = 0; j < attachedLinkIds.Count; j++)
                {
                    int attachedLinkId = attachedLinkIds[j];

                    // Inactive links, and links missing a start or stop node, are skipped.
                    object linkStatus = linkIdIsActive[attachedLinkId];
                    if (linkStatus == null || (bool)linkStatus == false)
                    {
                        continue;
                    }

                    object startNodeId = linkIdToStartNodeIdMap[attachedLinkId];
                    object stopNodeId = linkIdToStopNodeIdMap[attachedLinkId];
                
                    if (startNodeId == null || stopNodeId == null)
                    {
                        continue;
                    }

                    // The first time a link between nodes 4 and 9 is met, both (4, 9) and (9, 4)
                    // are stored as keys, so a later link running from 9 to 4 matches as well.
                    Pair nodeIdsOfLink = new Pair(startNodeId, stopNodeId);

                    if (topologyIdsToLinkIdMap.Contains(nodeIdsOfLink))
                    {
                        int alternateLink = (int)topologyIdsToLinkIdMap[nodeIdsOfLink];
                        // A match that returns the same link id means the link is being met again
                        // from its other end node, and it is ignored.
                        if (alternateLink != attachedLinkId)
                        {
                            // duplicateLinks records every link already involved in a match. Once
                            // the first link of a pair is in it, later links with the same end
                            // nodes are recorded but not added. With L1, L2 and L3 all between 4
                            // and 9 and met in that order, only L2 is flagged.
                            duplicateLinks[attachedLinkId] = null;
                            if (!duplicateLinks.Contains(alternateLink))
                            {
                                int duplicateElementTypeId = project.DomainDataSet.DomainElementTypeID(alternateLink);
                                int candidateElementTypeId = project.DomainDataSet.DomainElementTypeID(attachedLinkId);
                                // Links of different element types that share end nodes are not
                                // flagged. The earlier link is then left unmarked, so a later link
                                // of its own type can still match it.
                                if (duplicateElementTypeId == candidateElementTypeId)
                                {
                                    duplicateFlaggedElementIds.Add(attachedLinkId);
                                    duplicateLinks[alternateLink] = null;
                                }
                            }
                        }
                    }
                    else
                    {
                        topologyIdsToLinkIdMap[nodeIdsOfLink] = attachedLinkId;
                        topologyIdsToLinkIdMap[new Pair(nodeIdsOfLink.Second, nodeIdsOfLink.First)] = attachedLinkId;
                    }
                }
            }

            return duplicateFlaggedElementIds;
        }

        /// <summary>
        /// Flags active links whose start or stop node is missing from the topology maps, or whose
        /// end node has an active flag that is explicitly false. An end node with no active-flag
        /// entry at all does not flag the link.
        /// </summary>
        private HmIDCollection GetLinkMissingNodeIds(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;
            
            HmIDCollection linkMissingNodeFlaggedElementIds = new HmIDCollection();

            HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);
            HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypeIds, linkElementTypeIds, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            // Here the ids come from the link types, so each loop pass handles one link.
            HmIDCollection linkIds = GetIDsForTypes(linkElementTypeIds, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            GetTopologyForAllNodesAndLinks(project, linkElementTypeIds, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypeIds);
            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypeIds);

            for (int i = 0; i < linkIds.Count; i++)
            {
                int linkId = linkIds[i];

                // The link is not active so ignore it.
                object linkStatus = linkIdIsActive[linkId];
                if (linkStatus == null || (bool)linkStatus == false)
                {
                    continue;
                }

                object startNodeId = linkIdToStartNodeIdMap[linkId];
                object stopNodeId = linkIdToStopNodeIdMap[linkId];
                
                if (startNodeId == null || stopNodeId == null)
                {
                    linkMissingNodeFlaggedElementIds.Add(linkId);
                    continue;
                }
                else
                {
                    object startStatus = nodeIdIsActive[(int)startNodeId];
                    object stopStatus = nodeIdIsActive[(int)stopNodeId];

                    if((startStatus != null && (bool)startStatus == false) || (stopStatus != null && (bool)stopStatus == false))
                    {
                        linkMissingNodeFlaggedElementIds.Add(linkId);
                    }

                }
            }

            return linkMissingNodeFlaggedElementIds;
        }

        /// <summary>
        /// The query results in getting all possible link elment Ids where link split can be done.  The query essentially goes through  all the lnks overall and tries to find candidate
        /// nodes that may be split candidates for those links.  That essentially results in an O(N^2) approach to the query.
        /// </summary>
        /// <param name="project">The current project.</param>
        /// <param name="numericPresentationManager"></param>
        /// <param name="tolerance">The distance between the candidate node and candidate link</param>
        /// <param name="findClosestNodeWithinTolerance">This specifies whether all candidate nodes within a specified tolerance are to be identified, or only the closest node for each candidate link.</param>
        /// <param name="messageHandler">The messaging object.</param>
        /// <param name="errorMessage">The error collection</param>
        /// <param name="nearestLinkSplitCandidates">The OUT parameter that is returned when the query is run</param>
        /// <param name="distances">The OUT parameter returns the distances of the corresponding LinkPossibleSplitCandidate</param>
        /// <param name="linkSplitScopeIds"></param>
        /// <param name="allowInActiveCandidateNodes"></param>
        /// <param name="allowInActiveCandidatePipes"></param>
        /// <returns></returns>
        public virtual HmIDCollection GetLinkSplitCandidateIds(IDomainProject project, NumericPresentationManager numericPresentationManager, double tolerance, bool findClosestNodeWithinTolerance, IMessageHandler messageHandler, out string errorMessage, out HmIDCollection nearestLinkSplitCandidates, out ArrayList distances, HmIDCollection linkSplitScopeIds, bool allowInActiveCandidateNodes, bool allowInActiveCandidatePipes)
        {
            // Finds node ids that lie within tolerance of a link they are not an end of. The
            // results are three parallel lists: the returned node ids, nearestLinkSplitCandidates
            // with the matching link id at the same index, and distances with the measured
            // distance. Valve link types and protection agent node types are removed before the
            // search.
            errorMessage = null;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;

            nearestLinkSplitCandidates = new HmIDCollection();
            distances = new ArrayList();

            HmIDCollection linkSplitCandidateIds = new HmIDCollection();

            HmIDCollection linkElementTypes = GetLinkElementTypeIDs(project);
            HmIDCollection nodeElementTypes = GetNodeElementTypeIDs(project);

            // The filter helpers remove from, and return, the same collection instance they
            // receive, here the one just returned by the type-id queries.
            linkElementTypes = GetFilteredSplitTypeLinkIDS(linkElementTypes);
            nodeElementTypes = GetFilteredSplitTypeNodeIDs(nodeElementTypes);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypes, linkElementTypes, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            HmIDCollection nodeIds = GetIDsForTypes(nodeElementTypes, elementTypeIdToElementIdsMap, false);
            HmIDCollection linkIds = GetIDsForTypes(linkElementTypes, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            GetTopologyForAllNodesAndLinks(project, linkElementTypes, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypes);

            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypes);

            IHmIDToObjectDictionary nodeIdToGeometry = GetGeometryForAllNodes(project, nodeElementTypes);
            IHmIDToObjectDictionary linkIdToGeometry = GetGeometryForAllLinks(project, linkElementTypes);

            Int32Collection filteredNodeIds = new Int32Collection();
            DoubleCollection filteredNodesXCoord = new DoubleCollection();
            DoubleCollection filteredNodesYCoord = new DoubleCollection();
            for (int i = 0; i < nodeIds.Count; i++)
            {
                int nodeId = nodeIds[i];

                // The node is not active so ignore it.
                object nodeStatus = nodeIdIsActive[nodeId];
                // With allowInActiveCandidateNodes true, nodes are kept whatever their active
                // flag, including nodes that have no flag.
                if (!allowInActiveCandidateNodes)
                {
                    if (nodeStatus == null || (bool)nodeStatus == false)
                    {
                        continue;
                    }
                }

                // A non-empty linkSplitScopeIds limits candidate nodes to the ids it contains;
                // null or empty means no limit.
                if (linkSplitScopeIds != null && linkSplitScopeIds.Count > 0)
                {
                    if (linkSplitScopeIds.Contains(nodeId))
                    {
                        filteredNodeIds.Add(nodeId);
                        GeometryPoint point = (GeometryPoint)nodeIdToGeometry[nodeId];
                        filteredNodesXCoord.Add(point.X);
                        filteredNodesYCoord.Add(point.Y);
                    }
                    else
                    {
                        continue;
                    }
                }
                else
                {
                    filteredNodeIds.Add(nodeId);
                    GeometryPoint point = (GeometryPoint)nodeIdToGeometry[nodeId];
                    filteredNodesXCoord.Add(point.X);
                    filteredNodesYCoord.Add(point.Y);
                }
            }

            // The candidate nodes are indexed once in a SpatialNodeLocator built from the parallel
            // id, x and y arrays filled above.
            SpatialNodeLocator locator = new SpatialNodeLocator(filteredNodeIds.ToArray(), filteredNodesXCoord.ToArray(), filteredNodesYCoord.ToArray());
            // linkBounds is reused for every link, and GetBoundingBox overwrites it on each pass.
            GeometryRectangle linkBounds = GeometryRectangle.Empty;

            for (int i = 0; i < linkIds.Count; i++)
            {
                int linkId = linkIds[i];
                
                // The link is not active so ignore it.
                object linkStatus = linkIdIsActive[linkId];
                if (!allowInActiveCandidatePipes)
                {
                    if (linkStatus == null || (bool)linkStatus == false)
                    {
                        continue;
                    }
                }

                GeometryPoint[] linkPoints = (GeometryPoint[])linkIdToGeometry[linkId];
                GetBoundingBox(linkPoints, ref linkBounds);

                // The coarse search takes the nodes inside the link's bounding box widened by
                // tolerance on each side; the exact distance check follows.
                HmIDCollection nodesInVicinity = locator.NodesIn(linkBounds.Left - tolerance, linkBounds.Bottom - tolerance, linkBounds.Right + tolerance, linkBounds.Top + tolerance);
                
                for(int j = 0; j < nodesInVicinity.Count; j++)
                {
                    int nodeId = nodesInVicinity[j];
                    // The link's own start and stop nodes are excluded, so a link is never
                    // reported as a split candidate for its own ends.
                    object linkStartNodeId = linkIdToStartNodeIdMap[linkId];
                    object linkEndNodeId = linkIdToStopNodeIdMap[linkId];
                    
                    if (linkStartNodeId != null)
                    {
                        if ((int)linkStartNodeId == nodeId)
                        {
                            continue;
                        }
                    }
                       
                    if (linkEndNodeId != null)
                    {
                        if ((int)linkEndNodeId == nodeId)
                        {
                            continue;
                        }
                    }

                    // Need to do a refined search
                   
                    GeometryPoint candidateNodePoint = (GeometryPoint)nodeIdToGeometry[nodeId];

                    int segmentIndex;
                    double distance;

                    // Returns the index of the segment closest to the node and the distance to it.
                    // A negative index excludes the node in the check below.
                    MathLibrary.CalculatePolylineClosestSegment(linkPoints,candidateNodePoint, out segmentIndex, out distance);

                    // Example: with a tolerance of 0.5, a node 0.3 from a segment is recorded with
                    // distance 0.3, while one 0.6 away is not. The comparison is inclusive, so
                    // exactly 0.5 counts.
                    if (segmentIndex >= 0 && distance <= tolerance)
                    {
                        linkSplitCandidateIds.Add(nodeId);
                        nearestLinkSplitCandidates.Add(linkId);
                        distances.Add(distance);

                        // With findClosestNodeWithinTolerance false, the node leaves the locator
                        // after its first match and pairs with at most one link: the first in
                        // iteration order within tolerance, not necessarily the nearest. With true
                        // it stays, and it can pair with several links.
                        if (!findClosestNodeWithinTolerance)
                        {
                           locator.RemoveNode(nodeId);
                        }
                    }
                }
            }

            return linkSplitCandidateIds;
        }

        /// <summary>
        /// Drawing-query entry for split candidates. It returns null unless there is exactly one
        /// query parameter. The parameter's Value overrides DefaultValue unless it is DBNull. Both
        /// are unboxed to double, so a value of another type throws InvalidCastException.
        /// </summary>
        private HmIDCollection GetLinkSplitCandidateIds(IDomainProject project, NumericPresentationManager numericPresentationManager, IQueryParameter[] queryParameters, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;
            if(queryParameters == null || queryParameters.Length != 1)
            {
                return null;
            }

            double tolerance = (double) queryParameters[0].DefaultValue;
            if (queryParameters[0].Value != System.DBNull.Value)
            {
                tolerance = (double)queryParameters[0].Value;
            }

            HmIDCollection linkSplitCandidateIds;
            ArrayList distances;
            HmIDCollection linkSplitScopeIds = null;
            bool allowInActiveCandidateNodes = false;
            bool allowInActiveCandidatePipes = false;
            bool findClosestNodeWithinTolerance = false;

            // Runs with no scope limit, with inactive nodes and links excluded, and with
            // findClosestNodeWithinTolerance false. The local named linkSplitCandidateIds receives
            // the nearestLinkSplitCandidates output, the link ids, and is discarded. The value
            // returned is the node ids.
            return GetLinkSplitCandidateIds(project, numericPresentationManager, tolerance, findClosestNodeWithinTolerance, messageHandler, out errorMessage, out linkSplitCandidateIds, out distances, linkSplitScopeIds, allowInActiveCandidateNodes, allowInActiveCandidatePipes);
        }

        /// <summary>
        /// Returns the active nodes at either end of the active links that touch the given
        /// selection, excluding nodes in currentSelectionNodeIds. The links are those attached to
        /// each selected node plus the selected links themselves, each kept once.
        /// </summary>
        private HmIDCollection FindAdjacentNodeIds(IDomainProject project, HmIDCollection currentSelectionNodeIds, HmIDCollection currentSelectionLinkIds, out string errorMessage)
        {
            errorMessage = String.Empty;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;

            HmIDCollection elementIDList = new HmIDCollection();

            HmIDCollection nodeElementTypes = GetNodeElementTypeIDs(project);
            HmIDCollection linkElementTypes = GetLinkElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypes, linkElementTypes, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            HmIDCollection linkIds = GetIDsForTypes(linkElementTypes, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            GetTopologyForAllNodesAndLinks(project, linkElementTypes, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypes);
            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypes);
            
            IDictionary linkIds2Internal = new Hashtable();

            #region Gather linkIds based on nodes
            HmIDCollection.IHmIDCollectionEnumerator currentNodeIDsEnumerator = currentSelectionNodeIds.GetEnumerator();       
            while(currentNodeIDsEnumerator.MoveNext())
            {
                int nodeId = currentNodeIDsEnumerator.Current;
                
                HmIDCollection attachedLinkIds = (HmIDCollection)nodeIdToAttachedLinkIdsMap[nodeId];
                if(attachedLinkIds == null || attachedLinkIds.Count < 0)
                {
                    continue;
                }

                HmIDCollection.IHmIDCollectionEnumerator linkIDsEnumerator = attachedLinkIds.GetEnumerator();
                while(linkIDsEnumerator.MoveNext())
                {
                    int linkId = linkIDsEnumerator.Current;
                    //if link already come from earlier node selection, go to next one
                    if(linkIds2Internal.Contains(linkId))
                    {
                        continue;
                    } 

                    // Active flags are unboxed without a null check here, so every attached or
                    // selected link needs an entry in linkIdIsActive.
                    if ((bool)linkIdIsActive[linkId] == false)
                    {
                        continue;
                    }

                    linkIds2Internal[linkId] = linkId;
                }
            }
            #endregion

            #region Gather linkIds based on links
            if(currentSelectionLinkIds != null && currentSelectionLinkIds.Count > 0)
            {
                HmIDCollection.IHmIDCollectionEnumerator currentLinkIDsEnumerator = currentSelectionLinkIds.GetEnumerator();
                while(currentLinkIDsEnumerator.MoveNext())
                {
                    int linkId = currentLinkIDsEnumerator.Current;
                    if(linkIds2Internal.Contains(linkId))
                    {
                        continue;
                    }

                    if ((bool)linkIdIsActive[linkId] == false)
                    {
                        continue;
                    }

                    linkIds2Internal[linkId] = linkId;
                }
            }
            #endregion
            
            IDictionary nodeIds = new Hashtable();
            if (linkIds2Internal.Count > 0)
            {
                IEnumerator linkIds2InternalEnumerator = linkIds2Internal.GetEnumerator();
                while (linkIds2InternalEnumerator.MoveNext())
                {
                    int linkId2 = (int)((DictionaryEntry)linkIds2InternalEnumerator.Current).Value;

                    int linkStartNodeId = (int)linkIdToStartNodeIdMap[linkId2];
                    // A node is added only once, only when active, and only when it is not itself
                    // selected.
                    if (!nodeIds.Contains(linkStartNodeId) && (bool)nodeIdIsActive[linkStartNodeId] && !currentSelectionNodeIds.Contains(linkStartNodeId))
                    {
                        nodeIds[linkStartNodeId] = linkStartNodeId;
                    }

                    int linkStopNodeId = (int)linkIdToStopNodeIdMap[linkId2];
                    if (!nodeIds.Contains(linkStopNodeId) && (bool)nodeIdIsActive[linkStopNodeId] && !currentSelectionNodeIds.Contains(linkStopNodeId))
                    {
                        nodeIds[linkStopNodeId] = linkStopNodeId;
                    }
                }
            }
            ArrayList filteredNodeIds = new ArrayList(nodeIds.Values);

            if (nodeIds.Count > 0)
            {
                elementIDList = new HmIDCollection((int[])filteredNodeIds.ToArray(typeof(int)));
            }

            return elementIDList;
        }

        /// <summary>
        /// Mode-driven variant used by ExecuteDrawingQuery. It splits the current selection into
        /// node ids and link ids by element type. It then collects the active links attached to
        /// selected nodes plus the selected active links. From those links it adds the active start
        /// nodes, stop nodes or both, excluding selected nodes.
        /// </summary>
        private HmIDCollection FindAdjacentNodeIds(IDomainProject project, FindAdjacentMode mode)
        {
            ElementIdentifier[] elementIdentifiers;
            this.GetSelectedElementIdentifiers(project, out elementIdentifiers);

            HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);
            HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);

            HmIDCollection nodeIds = new HmIDCollection(elementIdentifiers.Length);
            HmIDCollection linkIds = new HmIDCollection(elementIdentifiers.Length);

            for (int i = 0; i < elementIdentifiers.Length; ++i)
            {
                if (nodeElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                {
                    nodeIds.Add(elementIdentifiers[i].ID);
                }
                if (linkElementTypeIds.Contains(elementIdentifiers[i].ElementTypeID) == true)
                {
                    linkIds.Add(elementIdentifiers[i].ID);
                }
            }

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;

            HmIDCollection elementIDList = new HmIDCollection();

            nodeElementTypeIds = GetNodeElementTypeIDs(project);
            linkElementTypeIds = GetLinkElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypeIds, linkElementTypeIds, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            HmIDCollection unfilteredLinkIds = GetIDsForTypes(linkElementTypeIds, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            GetTopologyForAllNodesAndLinks(project, linkElementTypeIds, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypeIds);
            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypeIds);
            
            IDictionary linkIds2Internal = new Hashtable();
            #region Gather linkIds based on nodes
            
            HmIDCollection.IHmIDCollectionEnumerator currentNodeIDsEnumerator = nodeIds.GetEnumerator();
            while (currentNodeIDsEnumerator.MoveNext())
            {
                int nodeId = currentNodeIDsEnumerator.Current;

                HmIDCollection attachedLinkIds = (HmIDCollection)nodeIdToAttachedLinkIdsMap[nodeId];
                if (attachedLinkIds == null || attachedLinkIds.Count < 0)
                {
                    continue;
                }

                HmIDCollection.IHmIDCollectionEnumerator linkIDsEnumerator = attachedLinkIds.GetEnumerator();
                while (linkIDsEnumerator.MoveNext())
                {
                    int linkId = linkIDsEnumerator.Current;
                    //if link already come from earlier node selection, go to next one
                    if (linkIds2Internal.Contains(linkId))
                    {
                        continue;
                    }

                    if ((bool)linkIdIsActive[linkId] == false)
                    {
                        continue;
                    }

                    linkIds2Internal[linkId] = linkId;
                }
            }
            #endregion

            #region Gather linkIds based on links
            if (linkIds != null && linkIds.Count > 0)
            {
                HmIDCollection.IHmIDCollectionEnumerator currentLinkIDsEnumerator = linkIds.GetEnumerator();
                while (currentLinkIDsEnumerator.MoveNext())
                {
                    int linkId = currentLinkIDsEnumerator.Current;
                    if (linkIds2Internal.Contains(linkId))
                    {
                        continue;
                    }

                    if ((bool)linkIdIsActive[linkId] == false)
                    {
                        continue;
                    }

                    linkIds2Internal[linkId] = linkId;
                }
            }
            #endregion

            IDictionary nodeIdsDictionary = new Hashtable();
            if (linkIds2Internal.Count > 0)
            {
                // Tests each bit of the mode: StartNode (1) enables start ends, StopNode (2)
                // enables stop ends, and AnyNode (3) enables both. Example: a selected link from
                // node 4 to node 9 gives {4} in StartNode mode, {9} in StopNode mode and {4, 9} in
                // AnyNode mode, provided both nodes are active and unselected.
                bool findStartNodes = ((mode & FindAdjacentMode.StartNode) == FindAdjacentMode.StartNode);
                bool findStopNodes = ((mode & FindAdjacentMode.StopNode) == FindAdjacentMode.StopNode);

                IEnumerator linkIds2InternalEnumerator = linkIds2Internal.GetEnumerator();
                while (linkIds2InternalEnumerator.MoveNext())
                {
                    int linkId2 = (int)((DictionaryEntry)linkIds2InternalEnumerator.Current).Value;

                    if (findStartNodes == true)
                    {
                        int linkStartNodeId = (int)linkIdToStartNodeIdMap[linkId2];
                        // The start id and its active flag are unboxed directly, so every gathered
                        // link needs a start entry and its start node needs an active flag.
                        if (!nodeIdsDictionary.Contains(linkStartNodeId) && (bool)nodeIdIsActive[linkStartNodeId] && !nodeIds.Contains(linkStartNodeId))
                        {
                            nodeIdsDictionary[linkStartNodeId] = linkStartNodeId;
                        }
                    }

                    if (findStopNodes == true)
                    {
                        int linkStopNodeId = (int)linkIdToStopNodeIdMap[linkId2];
                        if (!nodeIdsDictionary.Contains(linkStopNodeId) && (bool)nodeIdIsActive[linkStopNodeId] && !nodeIds.Contains(linkStopNodeId))
                        {
                            nodeIdsDictionary[linkStopNodeId] = linkStopNodeId;
                        }
                    }
                }
            }
            ArrayList filteredNodeIds = new ArrayList(nodeIdsDictionary.Values);

            if (nodeIdsDictionary.Count > 0)
            {
                elementIDList = new HmIDCollection((int[])filteredNodeIds.ToArray(typeof(int)));
            }

            return elementIDList;
        }

        /// <summary>
        /// Returns the active links attached to a set of active nodes, excluding the selected
        /// links. That node set is the active ends of each selected active link plus each selected
        /// active node.
        /// </summary>
        private HmIDCollection FindAdjacentLinkIds(IDomainProject project, HmIDCollection currentSelectionNodeIds, HmIDCollection currentSelectionLinkIds, out string errorMessage)
        {
            errorMessage = String.Empty;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;

            HmIDCollection elementIDList = new HmIDCollection();
            
            HmIDCollection nodeElementTypes = GetNodeElementTypeIDs(project);
            HmIDCollection linkElementTypes = GetLinkElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypes, linkElementTypes, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            HmIDCollection linkIds = GetIDsForTypes(linkElementTypes, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;
            GetTopologyForAllNodesAndLinks(project, linkElementTypes, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypes);
            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypes);
            
            IDictionary nodeIds2Internal = new Hashtable();

            #region Gather nodeIds based on links
            if(currentSelectionLinkIds != null && currentSelectionLinkIds.Count > 0)
            {
                HmIDCollection.IHmIDCollectionEnumerator currentLinkIDsEnumerator = currentSelectionLinkIds.GetEnumerator();
                while(currentLinkIDsEnumerator.MoveNext())
                {
                    int linkId = currentLinkIDsEnumerator.Current;
                    
                    if ((bool)linkIdIsActive[linkId] == false)
                    {
                        continue;
                    }

                    // The start and stop ids are unboxed without a null check, so each selected
                    // active link needs both ends in the topology maps.
                    int startNodeId = (int) linkIdToStartNodeIdMap[linkId];

                    if ((bool)nodeIdIsActive[startNodeId] == true)
                    {
                        if(!nodeIds2Internal.Contains(startNodeId))
                        {
                            nodeIds2Internal[startNodeId] = startNodeId;
                        }
                    }

                    int stopNodeId = (int) linkIdToStopNodeIdMap[linkId];

                    if ((bool)nodeIdIsActive[stopNodeId] == true)
                    {
                        if(!nodeIds2Internal.Contains(stopNodeId))
                        {
                            nodeIds2Internal[stopNodeId] = stopNodeId;
                        }
                    }
                }
            }

            #endregion

            #region Gather nodeIds based on nodes
            if(currentSelectionNodeIds != null && currentSelectionNodeIds.Count > 0)
            {
                HmIDCollection.IHmIDCollectionEnumerator currentNodeIDsEnumerator = currentSelectionNodeIds.GetEnumerator();
                while(currentNodeIDsEnumerator.MoveNext())
                {
                    int nodeId = currentNodeIDsEnumerator.Current;

                    if ((bool)nodeIdIsActive[nodeId] == true)
                    {
                        if(!nodeIds2Internal.Contains(nodeId))
                        {
                            nodeIds2Internal[nodeId] = nodeId;
                        }
                    }
                }
            }
            #endregion

            IDictionary linkIdsDictionary = new Hashtable(nodeIds2Internal.Count);
            if (nodeIds2Internal.Count > 0)
            {
                IEnumerator nodeIds2InternalEnumerator = nodeIds2Internal.GetEnumerator();
                while (nodeIds2InternalEnumerator.MoveNext())
                {
                    int nodeId = (int)((DictionaryEntry)nodeIds2InternalEnumerator.Current).Value;
                    
                    HmIDCollection attachedLinkIds = (HmIDCollection)nodeIdToAttachedLinkIdsMap[nodeId];
                    if (attachedLinkIds == null || attachedLinkIds.Count == 0)
                    {
                        continue;
                    }

                    HmIDCollection.IHmIDCollectionEnumerator linkIDsEnumerator = attachedLinkIds.GetEnumerator();
                    while (linkIDsEnumerator.MoveNext())
                    {
                        int linkId = linkIDsEnumerator.Current;

                        if ((bool)linkIdIsActive[linkId] == false)
                        {
                            continue;
                        }

                        // A link enters the result only when currentSelectionLinkIds is non-null.
                        // ExecuteDrawingQuery always passes a constructed collection, possibly
                        // empty. Example: selecting node 4, with active links 10 (4 to 9) and 11
                        // (4 to 12), returns {10, 11}. Also selecting link 10 returns 11 plus any
                        // other active links at node 9.
                        if (!linkIdsDictionary.Contains(linkId) && currentSelectionLinkIds != null && !currentSelectionLinkIds.Contains(linkId))
                        {
                            linkIdsDictionary[linkId] = linkId;
                        }
                    }
                }
            }

            if (linkIdsDictionary.Count > 0)
            {
                ArrayList linkIdsInternal = new ArrayList(linkIdsDictionary.Values);
                elementIDList = new HmIDCollection((int[])linkIdsInternal.ToArray(typeof(int)));
            }

            return elementIDList;
        }

        /// <summary>
        /// Collects the ids of node and link elements whose has-calculation-messages result field
        /// equals true. Link type ids are appended to the node type collection so one loop covers
        /// both. For each type the filter is rebuilt, and SelectElementIDs returns the matching
        /// ids.
        /// </summary>
        private HmIDCollection FindHasCalcMessages(IDomainProject project, out string errorMessage)
        {
            errorMessage = String.Empty;

            HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);
            HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);

            HmIDCollection idsWithCalcMessages = new HmIDCollection();
            
            FilterContextCollection filterContextCollection = new FilterContextCollection();

            nodeElementTypeIds.AddRange(linkElementTypeIds);
               
            foreach (int curElementTypeId in nodeElementTypeIds)
            {
                filterContextCollection.Clear();
                //  Currently, model only supports EpaNetEngine calc messages 
                filterContextCollection.Add(project.DomainDataSet.DomainElementManager(curElementTypeId).ResultField("IdahoDomainElementResults_HasCalculationMessages", "EpaNetEngine", "IdahoDomainElementResults"), ComparisonOperator.EqualTo, true);

                // A null delayed collection adds nothing for that type.
                IHmIDDelayedCollection delayedCollection = project.DomainDataSet.DomainElementManager(curElementTypeId).SelectElementIDs(new SortContextCollection(), filterContextCollection);

                if (delayedCollection != null)
                {
                    IEnumerator enumerator = delayedCollection.GetEnumerator();
                    while (enumerator.MoveNext())
                    {
                        idsWithCalcMessages.Add((int)enumerator.Current);
                    }
                }
            }

            return idsWithCalcMessages;
        }

        /// <summary>
        /// Reports one node for each group of active nodes that lie within proximityDistance of
        /// each other. It returns null unless there is exactly one query parameter. A negative
        /// distance is clamped to 0.
        /// </summary>
        private HmIDCollection GetNodeInCloseProximityIds(IDomainProject project, NumericPresentationManager numericPresentationManager, IQueryParameter[] queryParameters, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;
            if(queryParameters == null || queryParameters.Length != 1)
            {
                return null;
            }

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;

            double proximityDistance = (double) queryParameters[0].DefaultValue;
            if (queryParameters[0].Value != System.DBNull.Value)
            {
                proximityDistance = (double)queryParameters[0].Value;
            }
            proximityDistance = (proximityDistance >= 0) ? proximityDistance : 0;

            HmIDCollection nodeIdsInCloseProximity = new HmIDCollection();

            HmIDCollection linkElementTypes = GetLinkElementTypeIDs(project);
            HmIDCollection nodeElementTypes = GetNodeElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;
            GetDomainElementMapForAllElementTypes(project, nodeElementTypes, linkElementTypes, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            HmIDCollection nodeIds = GetIDsForTypes(nodeElementTypes, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypes);

            IHmIDToObjectDictionary nodeIdToGeometry = GetGeometryForAllNodes(project, nodeElementTypes);

            Int32Collection filteredNodeIds = new Int32Collection();
            DoubleCollection filteredNodesXCoord = new DoubleCollection();
            DoubleCollection filteredNodesYCoord = new DoubleCollection();
            for (int i = 0; i < nodeIds.Count; i++)
            {
                int nodeId = nodeIds[i];

                // The node is not active so ignore it.
                object nodeStatus = nodeIdIsActive[nodeId];
                if (nodeStatus == null || (bool)nodeStatus == false)
                {
                    continue;
                }

                filteredNodeIds.Add(nodeId);
                GeometryPoint point = (GeometryPoint)nodeIdToGeometry[nodeId];
                filteredNodesXCoord.Add(point.X);
                filteredNodesYCoord.Add(point.Y); 
            }

            // Only active nodes go into the locator. Removing a node from it records the id in
            // RemovedIDs, which the loop checks, and keeps it out of later NodesIn searches.
            SpatialNodeLocator locator = new SpatialNodeLocator(filteredNodeIds.ToArray(), filteredNodesXCoord.ToArray(), filteredNodesYCoord.ToArray());
            // Records nodes already covered by a reported node, so that their own neighbourhoods
            // do not produce another report.
            Hashtable checkedNodeIds = new Hashtable();
            
            // numNodes is read before the loop, so the index range covers the initial node list
            // even though removals shrink locator.NumNodes.
            int numNodes = locator.NumNodes;
            for (int i = 0; i < numNodes; ++i)
            {
                int currentNodeId = locator.XIDs[i];

                // Already processed case.
                if (locator.RemovedIDs.ContainsKey(currentNodeId) == true)
                {
                    continue;
                }
                
                // The current node is removed before the search, so it cannot find itself. Once
                // the locator is empty there is nothing left to compare against, and the loop
                // ends.
                locator.RemoveNode(currentNodeId);

                if (locator.NumNodes == 0)
                {
                    break;
                }

                object currentNodeGeometry = nodeIdToGeometry[currentNodeId];
                if (currentNodeGeometry == null)
                {
                    continue;
                }
                GeometryPoint candidatePoint = (GeometryPoint)currentNodeGeometry;

                // The search window is a square of half-width proximityDistance centred on the
                // node.
                HmIDCollection nodesInVicinity = locator.NodesIn(candidatePoint.X - proximityDistance, candidatePoint.Y - proximityDistance, candidatePoint.X + proximityDistance, candidatePoint.Y + proximityDistance);
                if (nodesInVicinity.Count > 0)
                {
                    // Trace with A and B within distance of each other and C far away. At A the
                    // window finds B; A is unchecked, so A is reported and A and B are marked. At
                    // B, A is already removed, so the window is empty and nothing is added. C
                    // finds nothing. Result: {A}.
                    if (checkedNodeIds.ContainsKey(currentNodeId) == false)
                    {
                        nodeIdsInCloseProximity.Add(currentNodeId);
                        checkedNodeIds[currentNodeId] = null;

                        for (int j = 0; j < nodesInVicinity.Count; j++)
                        {
                            checkedNodeIds[nodesInVicinity[j]] = null;
                        }
                    }
                    else
                    {
                        // The vicinity contains not yet processed nodes so process them!

                        bool nodeProcessed = false;

                        // The current node is already covered by an earlier report. The first
                        // unchecked neighbour becomes a new report, is removed from the locator
                        // and has its own neighbours marked. Any further unchecked neighbours are
                        // only marked.
                        for (int j = 0; j < nodesInVicinity.Count; j++)
                        {
                            if (checkedNodeIds.ContainsKey(nodesInVicinity[j]) == false)
                            {
                                if (nodeProcessed == false)
                                {
                                    nodeIdsInCloseProximity.Add(nodesInVicinity[j]);
                                    checkedNodeIds[nodesInVicinity[j]] = null;

                                    locator.RemoveNode(nodesInVicinity[j]);

                                    nodeProcessed = true;

                                    currentNodeGeometry = nodeIdToGeometry[nodesInVicinity[j]];
                                    if (currentNodeGeometry != null)
                                    {
                                        candidatePoint = (GeometryPoint)currentNodeGeometry;

                                        HmIDCollection newNodesInVicinity = locator.NodesIn(candidatePoint.X - proximityDistance, candidatePoint.Y - proximityDistance, candidatePoint.X + proximityDistance, candidatePoint.Y + proximityDistance);
                                        for (int k = 0; k < newNodesInVicinity.Count; k++)
                                        {
                                            checkedNodeIds[newNodesInVicinity[k]] = null;
                                        }
                                    }
                                }
                                else
                                {
                                    checkedNodeIds[nodesInVicinity[j]] = null;
                                }
                            }
                        }
                    }
                }
            }

            return nodeIdsInCloseProximity;
        }

        /// <summary>
        /// Flags active nodes that have no attached links, or whose attached links are all inactive
        /// or lack an active flag. Inactive nodes, and nodes without an active flag, are never
        /// flagged.
        /// </summary>
        private HmIDCollection GetOrphanedNodeIds(IDomainProject project, IMessageHandler messageHandler, out string errorMessage)
        {
            errorMessage = null;

            int activeScenarioId = project.ScenarioManager.ActiveScenarioID;

            HmIDCollection orphanedFlaggedElementIds = new HmIDCollection();
            
            HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);
            HmIDCollection nodeElementTypeIds = GetNodeElementTypeIDs(project);

            IHmIDToObjectDictionary elementTypeIdToElementIdsMap;
            IHmIDToObjectDictionary elementIdToElementTypeIdMap;

            GetDomainElementMapForAllElementTypes(project, nodeElementTypeIds, linkElementTypeIds, out elementTypeIdToElementIdsMap, out elementIdToElementTypeIdMap);
            HmIDCollection nodeIds = GetIDsForTypes(nodeElementTypeIds, elementTypeIdToElementIdsMap, false);

            IHmIDToObjectDictionary linkIdToStartNodeIdMap;
            IHmIDToObjectDictionary linkIdToStopNodeIdMap;
            IHmIDToObjectDictionary nodeIdToAttachedLinkIdsMap;

            GetTopologyForAllNodesAndLinks(project, linkElementTypeIds, out linkIdToStartNodeIdMap, out linkIdToStopNodeIdMap, out nodeIdToAttachedLinkIdsMap);

            IHmIDToObjectDictionary nodeIdIsActive = GetIsActiveForAllNodes(project, activeScenarioId, nodeElementTypeIds);
            IHmIDToObjectDictionary linkIdIsActive = GetIsActiveForAllLinks(project, activeScenarioId, linkElementTypeIds);

            for (int i = 0; i < nodeIds.Count; i++)
            {
                int nodeId = nodeIds[i];
                
                object nodeStatus = nodeIdIsActive[nodeId];
                if (nodeStatus != null && (bool)nodeStatus == true)
                {
                    HmIDCollection attachedLinkIds = nodeIdToAttachedLinkIdsMap[nodeId] as HmIDCollection;
                    if (attachedLinkIds == null || attachedLinkIds.Count == 0)
                    {
                        orphanedFlaggedElementIds.Add(nodeId);
                    }
                    else
                    {
                        int numberOfActiveAttachedLinks = 0;
                        for (int j = 0; j < attachedLinkIds.Count; j++)
                        {
                            int attachedLinkId = attachedLinkIds[j];
                            object linkStatus = linkIdIsActive[attachedLinkId];
                            if (linkStatus != null && (bool)linkStatus == true)
                            {
                                ++numberOfActiveAttachedLinks;
                            }
                        }
                        if (numberOfActiveAttachedLinks == 0)
                        {
                            orphanedFlaggedElementIds.Add(nodeId);
                        }
                    }
                }
            }

            return orphanedFlaggedElementIds;
        }

        /// <summary>
        /// errorMessage is always null here; the search runs in
        /// GetFindInitiallyIsolatedElementsIds.
        /// </summary>
        private HmIDCollection FindInitiallyIsolatedElementsIds(IDomainProject project, out string errorMessage)
        {
            errorMessage = null;

            return GetFindInitiallyIsolatedElementsIds(project);
        }

        /// <summary>
        /// Builds the DXF entities for contours and their labels: one layer named Contour, one
        /// polyline per contour and one text entity per label. Each polyline gets its color mapped
        /// to a DXF color index and its elevation set to that contour's z value.
        /// </summary>
        private void ExportContourLinesToDXFImpl(DXFWriter writer, ContourDefinitionDrawingData contourDefinitionDrawingData, double[] zValues, NumericFormatter xyFormatter, NumericFormatter zFormatter)
        {
            GeometryPoint[] contourGeometry = contourDefinitionDrawingData.LineGeometry;
            
            int[] contourLengths = contourDefinitionDrawingData.LineLengths;
            
            DrawingColor[] contourColors = contourDefinitionDrawingData.LineColors;
            
            double lineWeight = contourDefinitionDrawingData.LineWeight;

            // Create the specified layer.
            string dxfContourLayerName = "Contour";

            ColorIndexLookupMap drawingColorToColorIndexMap = new ColorIndexLookupMap();
            const int defaultLayerColorIndex = 7;

            // The layer is created with the default color index, while each polyline and label
            // carries its own index from the lookup map.
            writer.AddLayer(dxfContourLayerName, defaultLayerColorIndex);

            // Add the individual contours.
            int geometryIndex = 0;
            // geometryIndex walks the flat geometry array across contours, as in the shapefile
            // export. The first and last vertices of the current contour sit at geometryIndex and
            // geometryIndex + length - 1. Example: lengths {4, 3} place contour 1 at points 4 to
            // 6, with 6 as its last vertex.
            for (int lengthsIndex = 0; lengthsIndex < contourLengths.Length; ++lengthsIndex)
            {
                // Convert from Display to Feet.
                GeometryPoint firstVertexFeet = new GeometryPoint(xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex].X, Unit.Feet),
                                                                  xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex].Y, Unit.Feet));
                GeometryPoint lastVertexFeet  = new GeometryPoint(xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex + contourLengths[lengthsIndex] - 1].X, Unit.Feet),
                                                                  xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex + contourLengths[lengthsIndex] - 1].Y, Unit.Feet));

                int dxfPolyLineColor = drawingColorToColorIndexMap.ConvertDrawingColorToColorIndex(contourColors[lengthsIndex]);
                
                // The polyline is constructed with the converted first vertex and the layer name
                // "0", while the labels below go to the Contour layer. The loop below then adds
                // the contour's vertices through AddVertex.
                var currentPoly =  new DXFPolyLine(firstVertexFeet.X, firstVertexFeet.Y, "0", dxfPolyLineColor);
             
                // A contour whose converted first and last vertices compare equal is marked
                // closed.
                if (firstVertexFeet == lastVertexFeet)
                {
                    currentPoly.Closed = true;
                }

                //Set the line weight.
                currentPoly.LineWeight = lineWeight - 1;

                //Set the z of the current line to be the elevation of the contour.
                currentPoly.Elevation = zValues[lengthsIndex];
               
                // Each vertex carries the contour's z value as its third coordinate, as well as
                // the polyline's Elevation.
                for (int currentLength = 0; currentLength < contourLengths[lengthsIndex]; ++currentLength)
                {
                    //Convert from Display to Feet.
                    GeometryPoint currentPointFeet = new GeometryPoint(xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex].X, Unit.Feet),
                                                                       xyFormatter.DisplayUnit.ConvertFrom(contourGeometry[geometryIndex].Y, Unit.Feet));

                    currentPoly.AddVertex(currentPointFeet.X, currentPointFeet.Y, zValues[lengthsIndex]);
                    ++geometryIndex;
                }

                writer.AddEntity(currentPoly);
            }

            // Labels use parallel arrays: LabelGeometry, LabelColors and LabelLengths hold one
            // entry per label, and LabelCharacters holds all the label text back to back.
            GeometryPoint[] contourTextGeometry = contourDefinitionDrawingData.LabelGeometry;
            DrawingColor[] contourTextColor = contourDefinitionDrawingData.LabelColors;
            char[] contourTextCharacters = contourDefinitionDrawingData.LabelCharacters;
            int[] contourTextLengths = contourDefinitionDrawingData.LabelLengths;
            
            // The label height combines the data's own multiplier with
            // GetDrawingTextHeightMultiplier, which a subclass can override.
            double textHeightMultiplier = contourDefinitionDrawingData.LabelTextHeightMultiplier * this.GetDrawingTextHeightMultiplier();

            // characterIndex advances by each label's length. Example: lengths {3, 4} read
            // characters 0 to 2 for label 0 and characters 3 to 6 for label 1.
            int characterIndex = 0;
            for(int lengthsIndex = 0; lengthsIndex < contourTextLengths.Length; ++lengthsIndex)
            {
                int currentLength = contourTextLengths[lengthsIndex];
                string currentString = new string(contourTextCharacters, characterIndex, currentLength);
                int dxfColor = drawingColorToColorIndexMap.ConvertDrawingColorToColorIndex(contourTextColor[lengthsIndex]);
                GeometryPoint location = new GeometryPoint(xyFormatter.DisplayUnit.ConvertFrom(contourTextGeometry[lengthsIndex].X, Unit.Feet),
                                                           xyFormatter.DisplayUnit.ConvertFrom(contourTextGeometry[lengthsIndex].Y, Unit.Feet));

                // The height multiplier is divided by the display unit's conversion factor to
                // feet; a factor of 1 passes it through unchanged.
                ExportContourTextToDXF(writer, currentString, location, dxfContourLayerName, dxfColor, textHeightMultiplier * 1.0 / xyFormatter.DisplayUnit.ConversionFactor(Unit.Feet));
                
                characterIndex += currentLength;
            }
        }

        /// <summary>
        /// The text scale is the fixed base height of 3.5 times the multiplier; a multiplier of 2
        /// gives a scale of 7.
        /// </summary>
        private void ExportContourTextToDXF(DXFWriter writer, string text, GeometryPoint location, string layerName, int colorIndex, double multiplier)
        {
            const double contourTextHeight = 3.50;
            
            var currentText =  new DXFText(text, location.X, location.Y, 0, layerName, colorIndex);
            
            currentText.Scale = contourTextHeight * multiplier;

            writer.AddEntity(currentText);
        }

        /// <summary>
        /// Finds and returns a list of crossing pipes.
        /// </summary>
        /// <param name="project">Project for which this query is to be processed.</param>
        /// <param name="progressIndicator">A progress indicator object pointer, supports progress reporting.</param>
        /// <param name="errorMessage">Not currently used.</param>
        /// <returns>List of crossing pipe IDs.</returns>
        protected virtual HmIDCollection FindCrossingPipes(IDomainProject project, IProgressIndicator progressIndicator, out string errorMessage)
        {
            // Finds active links whose polylines cross another active link. Step one loads every
            // active link of each link type into a RangeTree2D keyed by link id. Step two
            // traverses the tree with a bulk crossing searcher. Each link that appears as a key in
            // the searcher's result is returned once.
            errorMessage = null;
            
            // Two progress tasks are registered up front, one per step, and IncrementTask moves to
            // the next before each step. Done runs in the outer finally, even when a step fails.
            progressIndicator.AddTask(TextManager.Current["hdd.info.CrossPipesPreparingGeometryData"]);
            progressIndicator.AddTask(TextManager.Current["hdd.info.CrossPipesComputing"]);

            progressIndicator.IncrementTask();
            progressIndicator.BeginTask(1);
            HmIDCollection result;

            try
            {
                using (RangeTree2D tr = new RangeTree2D())
                {
                    try
                    {
                        // Generates a range tree for all active pipes.
                        FilterContextCollection filterContextCollection = new FilterContextCollection();

                        HmIDCollection linkElementTypeIds = GetLinkElementTypeIDs(project);   //All link element type Ids.

                        foreach (int curTypeId in linkElementTypeIds)
                        {
                            filterContextCollection.Clear();
                            // The filter is cleared and rebuilt for each link type, so each
                            // SelectElementIDs call sees only that type's active-topology
                            // condition.
                            filterContextCollection.Add(project.DomainDataSet.FieldManager.DomainElementField("HMIActiveTopologyIsActive", 3, curTypeId), ComparisonOperator.EqualTo, true);

                            using (IHmIDDelayedCollection delayedIDs = project.DomainDataSet.DomainElementManager(curTypeId).SelectElementIDs(new SortContextCollection(), filterContextCollection))
                            {
                                IField curGeomField = project.DomainDataSet.FieldManager.DomainElementField("HMIGeometry", 1, curTypeId);
                                // Geometry for all selected ids of the type is read in one call
                                // and returned as a table keyed by id; each value is that link's
                                // vertex array.
                                IHmIDToObjectDictionary ptr = (IHmIDToObjectDictionary)curGeomField.GetValues((HmIDCollection)delayedIDs);
                                for (int i = 0; i < delayedIDs.Count; i++)
                                {
                                    int curId = delayedIDs[i];
                                    GeometryPoint[] strip = (GeometryPoint[])ptr[curId];
                                    tr.AddPolyline(strip, curId);
                                }
                            }
                        }
                        // result is created only after loading completes. If loading throws, the
                        // exception leaves the method after the progress cleanup.
                        result = new HmIDCollection();
                    }
                    finally
                    {
                        progressIndicator.IncrementStep();
                        progressIndicator.EndTask();
                    }
                    //Range-tree-based filtering
                    progressIndicator.IncrementTask();
                    using (BulkCrossingPolyline2DSearcher searcher = new BulkCrossingPolyline2DSearcher())
                    {
                        tr.Traverse(searcher, progressIndicator);
                        IDictionary<int, HmIDCollection> crossPolylines = searcher.GetCrossingPolylinesFound();
                        foreach (KeyValuePair<int, HmIDCollection> kvp in crossPolylines)
                        {
                            // Only the keys are kept, so the result lists link ids without saying
                            // which link each one crosses.
                            result.Add(kvp.Key);
                        }
                    }
                }
            }
            finally
            {
                progressIndicator.Done();
            }

            return result;
        }


        /// <summary>
        /// Builds a network from the data set through the application's network factory and runs
        /// HmiWaterIsolatedElementSearch on it. When any nodes are isolated, the result is those
        /// nodes, then the isolated pipes, then the customers associated with both. Otherwise an
        /// empty collection is returned, even if IsolatedPipes is non-empty. ReleaseNetworkObjects
        /// is called on both return paths.
        /// </summary>
        private HmIDCollection GetFindInitiallyIsolatedElementsIds(IDomainProject project)
        {
            INetworkFactory factory = ((IMappingApplicationModel)project.ProjectManager.ApplicationModel).FactoryModel.NetworkFactory;
            NetworkBuilderBase networkBuilder = factory.NewNetworkBuilder(project.DomainDataSet);
            HmiNetwork aNetwork = networkBuilder.CreateNetwork();
            
            HmiWaterIsolatedElementSearch networkSearch = new HmiWaterIsolatedElementSearch(aNetwork);
            networkSearch.Run();

            HmIDCollection resultIdCollection = networkSearch.IsolatedNodes;

            if (resultIdCollection.Count > 0)
            {            
                HmIDCollection pipes = networkSearch.IsolatedPipes;   
                HmIDCollection customers = CustomerSupportLibrary.GetAssociatedCustomers(project.DomainDataSet, resultIdCollection, pipes);

                // The capacity is the sum of the three counts; ids are appended in the order
                // nodes, pipes, customers.
                HmIDCollection resultIds = new HmIDCollection(resultIdCollection.Count + pipes.Count + customers.Count);
                HmIDCollection.IHmIDCollectionEnumerator elementEnumerator = resultIdCollection.GetEnumerator();
                while (elementEnumerator.MoveNext())
                {
                    resultIds.Add(elementEnumerator.Current);
                }

                HmIDCollection.IHmIDCollectionEnumerator pipeEnumerator = pipes.GetEnumerator();
                while (pipeEnumerator.MoveNext())
                {
                    resultIds.Add(pipeEnumerator.Current);
                }

                HmIDCollection.IHmIDCollectionEnumerator customerEnumerator = customers.GetEnumerator();
                while (customerEnumerator.MoveNext())
                {
                    resultIds.Add(customerEnumerator.Current);
                }
                aNetwork.ReleaseNetworkObjects();
                return resultIds;
            }

            aNetwork.ReleaseNetworkObjects();
            return new HmIDCollection();
        }

        /// <summary>
        /// Passes the selected nodes and links to CustomerSupportLibrary; errorMessage is always
        /// empty.
        /// </summary>
        private HmIDCollection FindAssociatedCustomers(IDomainProject project, HmIDCollection currentSelectionNodeIds, HmIDCollection currentSelectionLinkIds, out string errorMessage)
        {
            errorMessage = String.Empty;

            HmIDCollection resultIdCollection = CustomerSupportLibrary.GetAssociatedCustomers(project.DomainDataSet, currentSelectionNodeIds, currentSelectionLinkIds);

            return resultIdCollection;
        }

        private HmIDCollection FindAssociatedScadaElements(IDomainProject project, 
                                                           HmIDCollection currentSelectionNodeIds, 
                                                           HmIDCollection currentSelectionLinkIds, 
                                                           out string errorMessage)
        {
            errorMessage = String.Empty;

            HmIDCollection resultIdCollection = ScadaElementSupportLibrary.GetAssociatedScadaElements(project.DomainDataSet, currentSelectionNodeIds, currentSelectionLinkIds);

            return resultIdCollection;
        }

        private HmIDCollection FindElementsAssociatedWithSelectedCustomerMeters(
            IDomainProject project, HmIDCollection currentSelectionNodeIds, out string errorMessage)
        {
            errorMessage = String.Empty;

            HmIDCollection resultIdCollection = CustomerSupportLibrary.FindElementsAssociatedWithSelectedCustomerMeters(project.DomainDataSet, currentSelectionNodeIds);

            return resultIdCollection;
        }

        /// <summary>
        /// Concatenates the element ids of each requested type, in type order. With
        /// includeNonConnectiveNodeTypes false, the MeterZone, Meter and FireFlowResultField types
        /// are skipped, and every caller in this class passes false. A type with no entry in the
        /// map contributes nothing.
        /// </summary>
        private HmIDCollection GetIDsForTypes(
            HmIDCollection elementTypeIds, 
            IHmIDToObjectDictionary elementTypeIdToElementIdsMap, 
            bool includeNonConnectiveNodeTypes)
        {
            HmIDCollection ids = new HmIDCollection();

            for (int i = 0; i < elementTypeIds.Count; i++)
            {
                int nodeTypeId = elementTypeIds[i];
                // Model layer does not allow queries on non-connective node types.
                if (!includeNonConnectiveNodeTypes)
                {
                    if ( (nodeTypeId == (int)DomainElementType.MeterZone) ||
                         (nodeTypeId == (int)DomainElementType.Meter) ||
                         (nodeTypeId == (int)DomainElementType.FireFlowResultField) )
                    {
                        continue;
                    }
                }

                HmIDCollection idsForNodeType = elementTypeIdToElementIdsMap[nodeTypeId] as HmIDCollection;
                if (idsForNodeType != null)
                {
                    ids.AddRange(idsForNodeType);
                }
            }
            return ids;
        }

        /// <summary>
        /// Computes the extent of a polyline into the caller's rectangle. Null or empty input gives
        /// GeometryRectangle.Empty, and one point gives a zero-size rectangle at that point.
        /// Otherwise X is the minimum x, Width the x span, Y the maximum y and Height bottom minus
        /// top. Example: (0, 0) and (10, 5) give X 0, Width 10, Y 5, Height -5.
        /// </summary>
        private void GetBoundingBox(GeometryPoint[] points, ref GeometryRectangle boundingBox)
        {
            if (points == null || points.Length == 0)
            {
                boundingBox = GeometryRectangle.Empty;
                return;
            }

            if (points.Length == 1)
            {
                boundingBox.X = points[0].X;
                boundingBox.Y = points[0].Y;
                boundingBox.Width = 0;
                boundingBox.Height = 0;
                return;
            }

            double left = points[0].X;
            double right = points[0].X;
            double bottom = points[0].Y;
            double top = points[0].Y;

            for (int i = 1; i < points.Length; ++i)
            {
                left = Math.Min(left, points[i].X);
                right = Math.Max(right, points[i].X);
                bottom = Math.Min(bottom, points[i].Y);
                top = Math.Max(top, points[i].Y);
            } 

            boundingBox.X = left;
            boundingBox.Width = right - left;
            boundingBox.Y = top;
            boundingBox.Height = bottom - top;
        }


        /// <summary>
        /// Bit flags: AnyNode (3) contains both StartNode (1) and StopNode (2), so
        /// FindAdjacentNodeIds can test each bit on its own.
        /// </summary>
        [Flags]
        private enum FindAdjacentMode
        {
            StartNode = 1,
            StopNode = 2,
            AnyNode = StartNode | StopNode,
        }

        /// <summary>
        /// Removes the ProtectionAgentLocation type from the given collection in place and returns
        /// the same instance; if the type is absent, the collection is unchanged.
        /// </summary>
        private HmIDCollection GetFilteredSplitTypeNodeIDs(HmIDCollection hmIDCollection)
        {
            //Remove ProtectionAgentLocation from splittable node types
            if (hmIDCollection.Contains((int)DomainElementType.ProtectionAgentLocation) == true)
            {
                hmIDCollection.Remove((int)DomainElementType.ProtectionAgentLocation);
            }
            
            return hmIDCollection;
        }

        /// <summary>
        /// Same in-place pattern for the BaseValveElementManager type, returning the instance it
        /// was given.
        /// </summary>
        private HmIDCollection GetFilteredSplitTypeLinkIDS(HmIDCollection hmIDCollection)
        {
            //Remove Valve from splittable link types
            if (hmIDCollection.Contains((int)DomainElementType.BaseValveElementManager) == true)
            {
                hmIDCollection.Remove((int)DomainElementType.BaseValveElementManager);
            }

            return hmIDCollection;
        }

        /// <summary>
        /// Wraps one type's ids in a single SelectionSetItem and replaces the selection with it.
        /// </summary>
        public void CreateSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project)
        {
            SelectionSetItemCollection selectionSetItems = new SelectionSetItemCollection();
            SelectionSetItem selectionItem = new SelectionSetItem(domainElementTypeID, ids);
            selectionSetItems.Add(selectionItem);
            this.CreateSelection(selectionSetItems, project);
        }

        public void CreateSelection(SelectionSetItemCollection ssItems, IDomainProject project)
        {
            this.SelectElements(project, ssItems, true);
        }

        /// <summary>
        /// Adds without clearing. The ids are handed over as they are, with no check that they
        /// belong to domainElementTypeID.
        /// </summary>
        public void AddToSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project)
        {
            SelectionSetItemCollection selectionSetItems = new SelectionSetItemCollection();
            SelectionSetItem selectionItem = new SelectionSetItem(domainElementTypeID, ids);
            selectionSetItems.Add(selectionItem);
            this.AddToSelection(selectionSetItems, project);
        }

        public void AddToSelection(SelectionSetItemCollection ssItems, IDomainProject project)
        {
            this.SelectElements(project, ssItems, false);
        }

        /// <summary>
        /// Groups mixed ids by their element type, read from the data set, and adds each group
        /// through a separate AddToSelection call, so SelectElements runs once per type. Each
        /// group's initial capacity is half the total count. Example: ids {10, 11, 20} with types
        /// 5, 5, 7 give one call for type 5 with {10, 11} and one for type 7 with {20}, in the
        /// table's enumeration order.
        /// </summary>
        public void AddToSelection(HmIDCollection ids, IDomainProject project)
        {
            HmIDToObjectHashtable selectionSetItems = new HmIDToObjectHashtable();
            IDomainDataSet dataSet = project.DomainDataSet;

            //generate a sub-hashtable for all element types selected
            int typeId;
            for (int i = 0; i < ids.Count; i++)
            {
                typeId = dataSet.DomainElementTypeID(ids[i]);
                if (!selectionSetItems.Contains(typeId))
                {
                    selectionSetItems.Add(typeId, new HmIDCollection(ids.Count / 2));
                }
                ((HmIDCollection)selectionSetItems[typeId]).Add(ids[i]);  
            }
            IHmIDToObjectDictionaryEnumerator enumerator = selectionSetItems.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    // Each entry is read from Current as a DictionaryEntry, with the element type
                    // id as key and the id collection as value.
                    DictionaryEntry de = (DictionaryEntry)enumerator.Current;
                    this.AddToSelection((int)de.Key, (HmIDCollection)de.Value, project);
                }
            }
            finally
            {
                // The enumerator is disposed in finally only when it implements IDisposable.
                IDisposable disposable = enumerator as IDisposable;
                if (disposable != null)
                {
                    disposable.Dispose();
                }
            }
        }

        /// <summary>
        /// Rebuilds the current selection without the given ids and applies it with clearSelection
        /// true. Matching is by id alone, so domainElementTypeID is not consulted. A type whose ids
        /// are all removed still appears as an empty item. An empty current selection returns
        /// without any call.
        /// </summary>
        public void RemoveFromSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project)
        {
            ElementIdentifier[] elementIdentifiers;

            this.GetSelectedElementIdentifiers(project, out elementIdentifiers);

            if (elementIdentifiers == null || elementIdentifiers.Length == 0)
            {
                return;
            }

            IHmIDToObjectDictionary removedIds =  new HmIDToObjectHashtable();

            for (int index = 0; index < ids.Count; index++)
            {
                removedIds[ids[index]] = null;
            }

            IHmIDToObjectDictionary remainingSelections = new HmIDToObjectHashtable(elementIdentifiers.Length);

            for(int i=0; i < elementIdentifiers.Length; ++i)
            {
                ElementIdentifier identifier = elementIdentifiers[i];

                if(!remainingSelections.Contains(identifier.ElementTypeID))
                {
                    remainingSelections[identifier.ElementTypeID] = new SelectionSetItem(identifier.ElementTypeID,new HmIDCollection());
                }

                SelectionSetItem item = (SelectionSetItem)remainingSelections[identifier.ElementTypeID];
                if(!removedIds.Contains(identifier.ID))
                {
                    item.Ids.Add(identifier.ID);
                }
            }

            IHmIDToObjectDictionaryEnumerator enumerator = remainingSelections.GetEnumerator();
            SelectionSetItemCollection set = new SelectionSetItemCollection();

            while(enumerator.MoveNext())
            {
                set.Add((SelectionSetItem) enumerator.Value);
            }

            SelectElements(project, set,true);
        }

        /// <summary>
        /// Same rebuild, taking the ids to drop from every item of ssItems; the items' element
        /// types are not compared either.
        /// </summary>
        public void RemoveFromSelection(SelectionSetItemCollection ssItems, IDomainProject project)
        {
            ElementIdentifier[] elementIdentifiers;

            this.GetSelectedElementIdentifiers(project, out elementIdentifiers);

            if (elementIdentifiers == null || elementIdentifiers.Length == 0)
            {
                return;
            }


            IHmIDToObjectDictionary removedIds = new HmIDToObjectHashtable();

            for (int index = 0; index < ssItems.Count; index++)
            {
                SelectionSetItem item = ssItems[index];
                for (int j = 0; j < item.Ids.Count; j++)
                {
                    removedIds[item.Ids[j]] = null;
                }
            }

            IHmIDToObjectDictionary remainingSelections = new HmIDToObjectHashtable(elementIdentifiers.Length);

            for (int i = 0; i < elementIdentifiers.Length; ++i)
            {
                ElementIdentifier identifier = elementIdentifiers[i];

                if (!remainingSelections.Contains(identifier.ElementTypeID))
                {
                    remainingSelections[identifier.ElementTypeID] = new SelectionSetItem(identifier.ElementTypeID, new HmIDCollection());
                }

                SelectionSetItem item = (SelectionSetItem)remainingSelections[identifier.ElementTypeID];
                if (!removedIds.Contains(identifier.ID))
                {
                    item.Ids.Add(identifier.ID);
                }
            }

            IHmIDToObjectDictionaryEnumerator enumerator = remainingSelections.GetEnumerator();
            SelectionSetItemCollection set = new SelectionSetItemCollection();

            while (enumerator.MoveNext())
            {
                set.Add((SelectionSetItem)enumerator.Value);
            }

            SelectElements(project, set, true);
        }

        /// <summary>
        /// Keeps only the currently selected elements whose ids appear in any item of ssItems,
        /// grouped by each selected element's own type. It then applies that intersection and
        /// publishes it. Example: a selection of {(5, 10), (5, 11), (7, 20)} with ssItems {(5, {11,
        /// 20})} leaves {(5, {11}), (7, {20})}.
        /// </summary>
        public virtual void SelectInCurrentSelection(ref SelectionSetItemCollection ssItems, IDomainProject project)
        {
           ElementIdentifier[] elementIdentifiers;
            this.GetSelectedElementIdentifiers(project, out elementIdentifiers);
            
            // Dictionary contains ElementTypeIDs with each ElementType containing IDs. These are the elements that remain selected.
            Dictionary<int, HmIDCollection> elementsForEachTypeID = new Dictionary<int, HmIDCollection>(ssItems.Count);

            foreach (SelectionSetItem item in ssItems)
            {
                // Loop through each currently selected element
                foreach (ElementIdentifier idItem in elementIdentifiers)
                {
                    // If the selection set contains the ID then add it to the appropriate item set.
                    if (item.Ids.Contains(idItem.ID) == true)
                    {
                        if (elementsForEachTypeID.ContainsKey(idItem.ElementTypeID) == false)
                        {
                            elementsForEachTypeID.Add(idItem.ElementTypeID, new HmIDCollection(item.Ids.Count));
                        }
                        
                        elementsForEachTypeID[idItem.ElementTypeID].Add(idItem.ID);
                    }
                }
            }

            // ssItems is passed by ref and reassigned, so the caller's variable ends up holding
            // the intersection.
            ssItems = new SelectionSetItemCollection();

            foreach (KeyValuePair<int, HmIDCollection> pair in elementsForEachTypeID)
            {
                ssItems.Add(new SelectionSetItem(pair.Key, pair.Value));
            }

            SelectElements(project, ssItems, true);
            ((IDomainApplicationModel)project.ProjectManager.ApplicationModel).DomainSelectionEventChannel.NotifySelectionChanged(ssItems);
        }

        /// <summary>
        /// Wraps one type's ids and runs the intersection. The narrowed collection lands only in
        /// the local items, because it is passed by ref, and is not returned.
        /// </summary>
        public void SelectInCurrentSelection(int domainElementTypeID, HmIDCollection ids, IDomainProject project)
        {
            SelectionSetItemCollection items = new SelectionSetItemCollection();
            items.Add(new SelectionSetItem(domainElementTypeID, ids));
            this.SelectInCurrentSelection(ref items, project);
        }

        #endregion
    }

    #endregion
}
