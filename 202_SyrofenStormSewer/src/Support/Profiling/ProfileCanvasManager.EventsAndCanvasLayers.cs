/*
 * Keeps a profile drawing canvas in step with the model it shows. InitializeEvents subscribes
 * three handlers to element, scenario and numeric-format change events. Each handler swaps in a
 * fresh EngineeringProfileBuilder where the profile's geometry may have changed, then redraws the
 * matching canvas layers and raises CanvasUpdated. AddCanvasLayers creates and styles every layer
 * at a fixed index, then fills the data layers. ReleaseResources unsubscribes the handlers before
 * it clears the shared fields, so no handler runs against half-released state. The element and
 * scenario handlers return at once until the canvas is built and a builder exists.
 */
using System;
using System.Collections.Generic;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.CanvasLibrary.Framework;
using Syrofen.CanvasLibrary.Framework.Windows.Forms;
using System.Drawing;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.StormSewer.Application;
using Syrofen.Support.Units;
using Syrofen.Mapping.Support;

namespace Syrofen.StormSewer.Support.Profiling
{
	public partial class ProfileCanvasManager : IProfileCanvasManager, ICanvasPrimitiveManager, ICanvasLinePrimitiveManager, ICanvasBorderPrimitiveManager, ICanvasTextPrimitiveManager, ICanvasAnnotationManager, IQueryCanvasContextMenuInfo, ICanvasDXFExportInfo, IGridAttributes, IDisposable
    {
        #region Protected Properties

        /// <summary>
        /// The element and scenario handlers replace the backing field with a newly built instance,
        /// so callers should read this property again after such an event rather than hold on to an
        /// earlier builder.
        /// </summary>
        protected EngineeringProfileBuilder ProfileBuilder
        {
            get { return m_profileBuilder; }
        }

        protected ICanvasOptions CanvasOptions
        {
            get { return m_canvasOptions; }
        }

        /// <summary>
        /// Nothing is cached here: each read goes through CanvasOptions, so it needs
        /// m_canvasOptions to be set and reflects whichever options object is current.
        /// </summary>
        protected ICanvasAnnotationTableOptions AnnotationTableOptions
        {
            get { return CanvasOptions.AnnotationTableOptions; }
        }

        protected GroundProfileHelper GroundProfileHelper
        {
            get { return m_groundProfileHelper; }
        }

        protected IGroundProfileOptions GroundProfileOptions
        {
            get { return m_groundProfileOptions; }
        }

        protected ElementSymbologyAnnotationDefinitionManager AnnotationDefinitionManager
        {
            get { return m_annotationDefinitionManager; }
        }

        protected IFeatureManager FeatureManager
        {
            get { return m_featureManager; }
        }

        protected Font Font
        {
            get { return m_font; }
        }

        /// <summary>
        /// These extent properties are read-only views of fields that are assigned elsewhere in the
        /// class; nothing in this part writes them.
        /// </summary>
        protected double StructureHorizontalMinimum
        {
            get { return this.m_structureHorizontalMinimum; }
        }

        protected double StructureHorizontalMaximum
        {
            get { return this.m_structureHorizontalMaximum; }
        }

        protected double StructureVerticalMinimum
        {
            get { return this.m_structureVerticalMinimum; }
        }

        protected double StructureVerticalMaximum
        {
            get { return this.m_structureVerticalMaximum; }
        }

        protected double GroundLineVerticalMinimum
        {
            get { return this.m_groundLineVerticalMinimum; }
        }

        protected double GroundLineVerticalMaximum
        {
            get { return this.m_groundLineVerticalMaximum; }
        }

        protected double ResultLinesVerticalMinimum
        {
            get { return this.m_resultLinesVerticalMinimum; }
        }

        protected double ResultLinesVerticalMaximum
        {
            get { return this.m_resultLinesVerticalMaximum; }
        }

        /// <summary>
        /// The container is not kept in a field: it is the object stored in the canvas's UserData,
        /// cast on each read. Every layer method below calls UpdateCanvasLayer through it, so
        /// UserData must already hold a ProfileCanvasContainer, or the cast throws.
        /// </summary>
        protected ProfileCanvasContainer ProfileCanvasContainer
        {
            get { return (ProfileCanvasContainer)Canvas.UserData; }
        }

        /// <summary>
        /// Looked up on first use from the project's presentation manager, keyed by the lower-case
        /// name of the standard horizontal-distance formatter, then cached in the field. If the
        /// lookup yields null, the field stays null and the lookup runs again on the next read.
        /// </summary>
        protected NumericFormatter HorizontalAxisFormatter
        {
            get
            {
                if (m_horizontalAxisFormatter == null)
                {
                    m_horizontalAxisFormatter = DomainProject.NumericPresentationManager[Syrofen.Framework.Support.StandardNumericFormatters.HorizontalDistance.ToString().ToLowerInvariant()];
                }

                return m_horizontalAxisFormatter;
            }
        }

        /// <summary>
        /// Same lazy lookup and caching as the horizontal formatter, keyed by the lower-case
        /// vertical-distance name.
        /// </summary>
        protected NumericFormatter VerticalAxisFormatter
        {
            get
            {
                if (m_verticalAxisFormatter == null)
                {
                    m_verticalAxisFormatter = DomainProject.NumericPresentationManager[Syrofen.Framework.Support.StandardNumericFormatters.VerticalDistance.ToString().ToLowerInvariant()];
                }

                return m_verticalAxisFormatter;
            }
        }

        #endregion //Protected Properties

        #region Protected Methods

        /// <summary>
        /// Raised with the manager as sender and empty arguments; with no handler attached, nothing
        /// happens.
        /// </summary>
        protected void OnRefreshGridAttributes()
        {
            if (RefreshGridAttributes != null)
                {
                RefreshGridAttributes(this, EventArgs.Empty);
                }
            }

        protected void OnCanvasUpdated()
        {
            if (CanvasUpdated != null)
            {
                CanvasUpdated(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Unlike the other two raisers, this one hands listeners only the current visibility flag
        /// from the annotation table options, not a sender and EventArgs pair.
        /// </summary>
        protected void OnAnnotationTableToggleOptionUpdated()
        {
            if (AnnotationTableToggleOptionUpdated != null)
            {
                AnnotationTableToggleOptionUpdated(AnnotationTableOptions.IsAnnotationTableVisible);
            }
        }

        #endregion //Protected Methods

        #region Private Properties

        private HorizontalAxisDirectionType LastHorizontalAxisDirectionType
        {
            get { return m_lastHorizontalAxisDirectionType; }
            set { m_lastHorizontalAxisDirectionType = value; }
        }

        private IUndoableActionManager UndoManager
        {
            get { return m_undoManager; }
        }
        
        private ICanvasOptions LastCanvasOptionsUpdatedOn
        {
            get { return m_lastCanvasOptionsUpdatedOn; }
            set { m_lastCanvasOptionsUpdatedOn = value; }
        }

        private GroundProfileHelper LastGroundProfileHelperUpdatedOn
        {
            get { return m_lastGroundProfileHelperUpdatedOn; }
            set { m_lastGroundProfileHelperUpdatedOn = value; }
        }

        private bool LastAnnotationTableToggleUpdateOn
        {
            get { return m_lastAnnotationTableToggleUpdateOn; }
            set { m_lastAnnotationTableToggleUpdateOn = value; }
        }

        private ICanvasAnnotationTableFieldElementManager LastAnnotationTableFieldElementManagerUpdateOn
        {
            get { return m_lastAnnotationTableFieldElementManagerUpdateOn; }
            set { m_lastAnnotationTableFieldElementManagerUpdateOn = value; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return DomainProject.DomainDataSet; }
        }

        /// <summary>
        /// Resolved on every read by casting DomainProject to IStormSewerProject, which throws if
        /// the project is of another type.
        /// </summary>
        private ICanvasAnnotationTableFieldElementManager CanvasAnnotationTableFieldElementManager
        {
            get 
            {
                ICanvasProfileSettingsManager canvasProfileSettingsManager = ((IStormSewerProject)DomainProject).CanvasProfileSettingsManager;
                return canvasProfileSettingsManager.CanvasAnnotationTableFieldElementManager;
            }
        }

        #endregion //Private Properties

        #region Private Methods

        /// <summary>
        /// Unsubscribes first, so no change handler fires against the fields cleared below. The
        /// builder field goes by reference to the dispose helper. The options, helpers and managers
        /// are dropped, and the built flag is reset.
        /// </summary>
        private void ReleaseResources()
        {
            DisposeEvents();

            DisposeLibrary.SafeDispose(ref m_profileBuilder);
            m_canvasOptions = null;
            m_groundProfileHelper = null;
            m_groundProfileOptions = null;
            m_annotationDefinitionManager = null;
            m_featureManager = null;
            m_isCanvasBuilt = false;
        }

        #region Event Methods

        /// <summary>
        /// The events are reached without null checks, so DomainApplicationModel and DomainProject
        /// must be set before this runs. Each subscription needs the matching removal in
        /// DisposeEvents; otherwise the event sources keep a reference to this manager and keep
        /// calling it.
        /// </summary>
        private void InitializeEvents()
        {
            DomainApplicationModel.DomainElementEventChannel.ElementsChanged += new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
            DomainApplicationModel.ScenarioEventChannel.ScenarioChanged += new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
            DomainProject.NumericPresentationManager.FormatChanged += new FormatChangeHandler(NumericPresentationManager_FormatChanged);
        }

        /// <summary>
        /// Removing a newly constructed delegate still detaches the handler added in
        /// InitializeEvents, because delegate equality compares target and method. Each event
        /// source is null-checked, so this can run during teardown when the model or project is
        /// already gone.
        /// </summary>
        private void DisposeEvents()
        {
            if (DomainApplicationModel != null)
            {
                if (DomainApplicationModel.DomainElementEventChannel != null)
                {
                    DomainApplicationModel.DomainElementEventChannel.ElementsChanged -= new DomainElementsChangeHandler(DomainElementEventChannel_ElementsChanged);
                }

                if (DomainApplicationModel.ScenarioEventChannel != null)
                {
                    DomainApplicationModel.ScenarioEventChannel.ScenarioChanged -= new ScenarioManagerChangeHandler(ScenarioEventChannel_ScenarioChanged);
                }

            }

            if (DomainProject != null && DomainProject.NumericPresentationManager != null)
            {
                DomainProject.NumericPresentationManager.FormatChanged -= new FormatChangeHandler(NumericPresentationManager_FormatChanged);
            }
        }

        /// <summary>
        /// Ignores changes that arrive before the canvas is built, changes for another project, and
        /// any change while no builder exists.
        /// </summary>
        private void DomainElementEventChannel_ElementsChanged(object sender, DomainElementsChangedEventArgs e)
        {
            if ((IsCanvasBuilt == false) ||
                (e.Project != DomainProject) ||
                (ProfileBuilder == null))
            {
                return;
            }

            // Starts from the builder's valid element IDs. For each detention tap-lateral
            // structure in that list, the non-zero ID that ProfileTapHelper.AttachedLateralId
            // returns is collected. Those IDs are appended after the loop, so a change to that
            // element also counts as touching this profile.
            HmIDCollection profileElementIds = ProfileBuilder.ValidElementIDs;
            //Add tap-main IDs if we find tap-laterals in the list
            HmIDCollection tapMainsToAdd= new HmIDCollection();
            //foreach id in all element ids collection
            foreach (int id in profileElementIds)
            {
                DomainElementType elementType = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(id);
                if (elementType == DomainElementType.DetentionTapLateralStructure)
                {
                    int mainPipeId = ProfileTapHelper.AttachedLateralId(id, DomainProject);
                    if (mainPipeId != 0)
                    {
                        tapMainsToAdd.Add(mainPipeId);
                    }
                }
            }
            if (tapMainsToAdd.Count > 0)
            {
                profileElementIds.AddRange(tapMainsToAdd);
            }
            
            #region Filter for elements that affect this profile
            // Keeps the profile IDs that also appear in the event's IDs. Example: profile IDs {10,
            // 11, 12} and changed IDs {11, 40} give {11}, so only element 11 is passed on.
            HmIDCollection affectedElementIds = new HmIDCollection();
            for (int i = 0; i < profileElementIds.Count; i++)
            {
                if (e.ElementIds.Contains(profileElementIds[i]))
                {
                    affectedElementIds.Add(profileElementIds[i]);
                }
            }
            
            #endregion
            
            // The modified and removed handlers do nothing when the filtered set is empty, while
            // the restored handler rebuilds regardless. Any other change type matches no case and
            // is ignored.
            switch (e.ElementChangeType)
            {
                case ElementChangeType.ElementsModified:
                    HandleElementsModified(e.ElementTypeID, affectedElementIds);
                    break;
                case ElementChangeType.ElementsRemoved:
                    // When a detention tap-main structure is removed, the first removed ID is
                    // added whether or not the filter found it. That makes the removal handler see
                    // a non-empty set and rebuild.
                    if (e.ElementTypeID == (int)DomainElementType.DetentionTapMainStructure)
                    {
                        affectedElementIds.Add(e.ElementIds[0]);
                    }
                    HandleElementsRemoved(e.ElementTypeID, affectedElementIds);
                    break;
                case ElementChangeType.ElementsRestored:
                HandleElementsRestored(e.ElementTypeID, affectedElementIds);
                    break;

            }


        }

        /// <summary>
        /// Only four scenario change types lead to work; every other type hits the default and is
        /// ignored. Unlike the element handler, this one does not compare the event's project with
        /// DomainProject.
        /// </summary>
        private void ScenarioEventChannel_ScenarioChanged(object sender, ScenarioChangedEventArgs e)
        {
            if ((IsCanvasBuilt == false) ||(ProfileBuilder == null))
            {
                return;
            }
            
            switch (e.ScenarioChangeType)
            {
                case ScenarioChangeType.SetCurrent:
                    HandleScenarioChanged();
                    break;

                case ScenarioChangeType.AlternativesChanged:
                    HandleAlternativesChanged();
                    break;

                case ScenarioChangeType.Computed:
                    HandleComputed();
                    break;

                case ScenarioChangeType.TimeStepChanged:
                    // The event carries the new step, so its index is passed straight through
                    // instead of reading the active step.
                    HandleTimeStepChanged(e.TimeStepIdentifier.Index);
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// Checks the event's formatter list against three formatters this canvas uses: the grid's
        /// horizontal-axis formatter, its vertical-axis formatter and the drawing-scale formatter.
        /// A match on an axis formatter rewrites that axis's labels. A match on the scale formatter
        /// recomputes the scales and base text height. Active annotation and the annotation table
        /// are refreshed on every format change, but the drawing is redrawn only when one of the
        /// three matched.
        /// </summary>
        private void NumericPresentationManager_FormatChanged(object sender, FormatChangeEventArgs e)
        {
            bool refreshCanvas = false;

            if (e.NumericFormatters.Contains(this.ProfileCanvasContainer.GridObject.HorizontalAxisNumericFormatter))
            {
                UpdateHorizontalAxisLabelText();

                refreshCanvas = true;
            }

            if (e.NumericFormatters.Contains(this.ProfileCanvasContainer.GridObject.VerticalAxisNumericFormatter))
            {
                UpdateVerticalAxisLabelText();

                refreshCanvas = true;
            }

            if (e.NumericFormatters.Contains(this.DrawingScaleNumericFormatter))
            {
                double horizontalScale;
                double verticalScale;
                double drawingHeight;

                // GetDrawingScales fills all three out values from the current canvas options. The
                // two scales go to the canvas, and the height goes to the drawing driver as its
                // base text height.
                GetDrawingScales(CanvasOptions, out horizontalScale, out verticalScale, out drawingHeight);

                Canvas.SetScales(horizontalScale, verticalScale);

                // With no drawing control or no driver, only the canvas scales change, and text
                // height is left as it was.
                if (CanvasDrawingControl != null && CanvasDrawingControl.CanvasDriver != null)
                {
                    CanvasDrawingControl.CanvasDriver.SetBaseTextHeight(drawingHeight);
                }

                refreshCanvas = true;
            }

            RefreshAllActiveAnnotation();
            UpdateAnnotationTableLayer(CanvasOptions);

            if (refreshCanvas)
            {
                RefreshDrawing();
            }
        }

        #endregion

        #region Element Changed Methods

        /// <summary>
        /// Does nothing when no profile element was affected. Otherwise it builds the new builder
        /// first, because every update below reads ProfileBuilder; running the updates before the
        /// swap would draw from the previous builder. Result layers are not redrawn on this path,
        /// unlike removal and restore.
        /// </summary>
        private void HandleElementsModified(int elementTypeId, HmIDCollection elementIds)
        {
            if (elementIds.Count > 0)
            {
                m_profileBuilder = NewProfileBuilder();
                UpdateStructureDrawingLayers(ProfileBuilder, CanvasOptions);
                UpdateGroundElevationLayer(GroundProfileHelper, ProfileBuilder, CanvasOptions);
                UpdateGridLayer(CanvasOptions);
                RefreshAnnotationTable();
                RefreshAllActiveAnnotation();
                OnCanvasUpdated();
            }
        }

        /// <summary>
        /// Same guard and rebuild as for modified elements, plus redrawing the result layers at the
        /// active time step; active annotation is not refreshed on this path.
        /// </summary>
        private void HandleElementsRemoved(int elementTypeId, HmIDCollection elementIds)
        {
            if (elementIds.Count > 0)
            {
                m_profileBuilder = NewProfileBuilder();
                UpdateStructureDrawingLayers(ProfileBuilder, CanvasOptions);
                UpdateResultDrawingLayers(ProfileBuilder, CanvasOptions, GetActiveTimeStepIndex());
                UpdateGroundElevationLayer(GroundProfileHelper, ProfileBuilder, CanvasOptions);
                UpdateGridLayer(CanvasOptions);
                RefreshAnnotationTable();
                OnCanvasUpdated();
            }
        }

        /// <summary>
        /// Has no count check, so every restore event that passes the element handler's guards
        /// rebuilds the builder and redraws all data layers.
        /// </summary>
        private void HandleElementsRestored(int elementTypeId, HmIDCollection elementIds)
        {
            m_profileBuilder = NewProfileBuilder();
            UpdateStructureDrawingLayers(ProfileBuilder, CanvasOptions);
            UpdateResultDrawingLayers(ProfileBuilder, CanvasOptions, GetActiveTimeStepIndex());
            UpdateGroundElevationLayer(GroundProfileHelper, ProfileBuilder, CanvasOptions);
            UpdateGridLayer(CanvasOptions);
            RefreshAnnotationTable();
            RefreshAllActiveAnnotation();
            OnCanvasUpdated();
        }

        #endregion

        #region Scenario Changed Methods

        /// <summary>
        /// Full rebuild: new builder, then the structure, result, ground and grid layers, the
        /// annotation table and active annotation. CanvasUpdated is raised last, so listeners see
        /// the finished canvas.
        /// </summary>
        private void HandleScenarioChanged()
        {
            m_profileBuilder = NewProfileBuilder();
            UpdateStructureDrawingLayers(ProfileBuilder, CanvasOptions);
            UpdateResultDrawingLayers(ProfileBuilder, CanvasOptions, GetActiveTimeStepIndex());
            UpdateGroundElevationLayer(GroundProfileHelper, ProfileBuilder, CanvasOptions);
            UpdateGridLayer(CanvasOptions);
            RefreshAnnotationTable();
            RefreshAllActiveAnnotation();
            OnCanvasUpdated();
        }

        /// <summary>
        /// A change of alternatives takes the same full rebuild path as a change of current
        /// scenario.
        /// </summary>
        private void HandleAlternativesChanged()
        {
            HandleScenarioChanged();
        }

        /// <summary>
        /// After a compute, the existing builder is kept, and only results at the active time step,
        /// the grid, the table and annotation are redrawn.
        /// </summary>
        private void HandleComputed()
        {
            UpdateResultDrawingLayers(ProfileBuilder, CanvasOptions, GetActiveTimeStepIndex());
            UpdateGridLayer(CanvasOptions);
            RefreshAnnotationTable();
            RefreshAllActiveAnnotation();
            OnCanvasUpdated();
        }

        /// <summary>
        /// Redraws results for the given step only; here annotation is refreshed before the table,
        /// the reverse of the order in the other handlers.
        /// </summary>
        private void HandleTimeStepChanged(int timeStepIndex)
        {
            UpdateResultDrawingLayers(ProfileBuilder, CanvasOptions, timeStepIndex);
            RefreshAllActiveAnnotation();
            RefreshAnnotationTable();
            OnCanvasUpdated();
        }

        #endregion

        /// <summary>
        /// Redraws the annotation table from whatever CanvasOptions currently holds.
        /// </summary>
        private void RefreshAnnotationTable()
        {
            UpdateAnnotationTableLayer(CanvasOptions);
        }

        /// <summary>
        /// Reads the profile manager's SelectionSetElementIDs field for this ProfileID and casts
        /// the stored value to HmIDCollection; the cast throws if the value is of another type.
        /// </summary>
        private HmIDCollection GetProfileElementIDsFromDomain()
        {
            IField profileElementIDs = DomainProject.DomainDataSet.ProfileManager.SelectionSetField("SelectionSetElementIDs");
            return (HmIDCollection)profileElementIDs.GetValue(ProfileID);
        }

        #endregion //Private Methods

        #region Canvas Layer Methods

        /// <summary>
        /// Runs in two passes. The first creates or fetches and styles every layer. The second
        /// fills the structure, ground, result, grid and annotation table layers, so each layer
        /// already exists with its style when its update method runs. The passed builder and ground
        /// helper feed only the second pass.
        /// </summary>
        private void AddCanvasLayers(ICanvas canvas, ICanvasOptions canvasOptions, GroundProfileHelper groundProfileHelper, EngineeringProfileBuilder profileBuilder)
        {
            AddGridLayer(canvas, canvasOptions);
            AddGroundElevationLayer(canvas, canvasOptions);
            AddStructureDrawingLayers(canvas, canvasOptions);
            AddResultDrawingLayers(canvas, canvasOptions);
            AddAxisLabelLayers(canvas, canvasOptions);
            AddPrimitiveLayers(canvas);
            AddLeaderLineLayer(canvas);
            AddAnnotationTableLayer(canvas, canvasOptions);

            UpdateStructureDrawingLayers(profileBuilder, canvasOptions);
            UpdateGroundElevationLayer(groundProfileHelper, profileBuilder, canvasOptions);
            UpdateResultDrawingLayers(profileBuilder, canvasOptions, GetActiveTimeStepIndex());
            UpdateGridLayer(canvasOptions);
            UpdateAnnotationTableLayer(canvasOptions);
        }

        /// <summary>
        /// Layers are addressed by the index given to GetOrCreateLayer; the indices used in this
        /// part are all distinct: 1 to 11 and 13 to 17. Grid objects can be neither removed nor
        /// selected. Colour, visibility and label come from the layer manager's Grid entry, and the
        /// layer also takes the manager's font for its text.
        /// </summary>
        private void AddGridLayer(ICanvas canvas, ICanvasOptions options)
        {
            ICanvasLayer layer = GetOrCreateLayer(canvas, 1);
            layer.AreCanvasObjectsRemoveable = false;
            layer.AreCanvasObjectsSelectable = false;
            layer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Grid);
            layer.Font = Font;
            layer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Grid);
            layer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.Grid);
            // The container receives the layer only after every property has been set, here and in
            // each method below.
            ProfileCanvasContainer.UpdateCanvasLayer(layer);
        }

        /// <summary>
        /// Five structure layers share the structure line width, but each takes colour, visibility
        /// and label from its own layer-manager entry: Structure, Invert, TapSide, Crown and Tap.
        /// The CanvasLayerType passed to the layer manager decides a layer's style, not the
        /// variable name.
        /// </summary>
        private void AddStructureDrawingLayers(ICanvas canvas, ICanvasOptions options)
        {
            ICanvasLayer preStormStructureDrawingLayer = GetOrCreateLayer(canvas, 2);
            preStormStructureDrawingLayer.AreCanvasObjectsRemoveable = false;
            preStormStructureDrawingLayer.AreCanvasObjectsSelectable = false;
            preStormStructureDrawingLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Structure);
            preStormStructureDrawingLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Structure);
            preStormStructureDrawingLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.Structure);
            preStormStructureDrawingLayer.LineWidth = options.DrawingOptions.StructureLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(preStormStructureDrawingLayer);

            ICanvasLayer prePeakStormStructureDrawingLayer = GetOrCreateLayer(canvas, 3);
            prePeakStormStructureDrawingLayer.AreCanvasObjectsRemoveable = false;
            prePeakStormStructureDrawingLayer.AreCanvasObjectsSelectable = false;
            prePeakStormStructureDrawingLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Invert);
            prePeakStormStructureDrawingLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Invert);
            prePeakStormStructureDrawingLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.Invert);
            prePeakStormStructureDrawingLayer.LineWidth = options.DrawingOptions.StructureLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(prePeakStormStructureDrawingLayer);

            ICanvasLayer postStormStructureDrawingLayer = GetOrCreateLayer(canvas, 4);
            postStormStructureDrawingLayer.AreCanvasObjectsRemoveable = false;
            postStormStructureDrawingLayer.AreCanvasObjectsSelectable = false;
            postStormStructureDrawingLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.TapSide);
            postStormStructureDrawingLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.TapSide);
            postStormStructureDrawingLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.TapSide);
            postStormStructureDrawingLayer.LineWidth = options.DrawingOptions.StructureLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(postStormStructureDrawingLayer);

            ICanvasLayer postPeakStormStructureDrawingLayer = GetOrCreateLayer(canvas, 15);
            postPeakStormStructureDrawingLayer.AreCanvasObjectsRemoveable = false;
            postPeakStormStructureDrawingLayer.AreCanvasObjectsSelectable = false;
            postPeakStormStructureDrawingLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Crown);
            postPeakStormStructureDrawingLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Crown);
            postPeakStormStructureDrawingLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.Crown);
            postPeakStormStructureDrawingLayer.LineWidth = options.DrawingOptions.StructureLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(postPeakStormStructureDrawingLayer);

            ICanvasLayer lateralDrawingLayer = GetOrCreateLayer(canvas, 16);
            lateralDrawingLayer.AreCanvasObjectsRemoveable = false;
            lateralDrawingLayer.AreCanvasObjectsSelectable = false;
            lateralDrawingLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.Tap);
            lateralDrawingLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.Tap);
            lateralDrawingLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.Tap);
            lateralDrawingLayer.LineWidth = options.DrawingOptions.StructureLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(lateralDrawingLayer);
        }

        /// <summary>
        /// Styled from the GroundElevation entry, with its own line width from the drawing options
        /// rather than the structure width.
        /// </summary>
        private void AddGroundElevationLayer(ICanvas canvas, ICanvasOptions options)
        {
            ICanvasLayer layer = GetOrCreateLayer(canvas, 10);
            layer.AreCanvasObjectsRemoveable = false;
            layer.AreCanvasObjectsSelectable = false;
            layer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GroundElevation);
            layer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GroundElevation);
            layer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.GroundElevation);
            layer.LineWidth = options.DrawingOptions.GroundElevationLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(layer);
        }

        /// <summary>
        /// Two result layers: the one held in rendatiaLayer uses the HydraulicGrade entry, and the
        /// other uses the EnergyGrade entry. Each takes its own line width from the drawing
        /// options.
        /// </summary>
        private void AddResultDrawingLayers(ICanvas canvas, ICanvasOptions options)
        {
            ICanvasLayer rendatiaLayer = GetOrCreateLayer(canvas, 5);
            rendatiaLayer.AreCanvasObjectsRemoveable = false;
            rendatiaLayer.AreCanvasObjectsSelectable = false;
            rendatiaLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.HydraulicGrade);
            rendatiaLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.HydraulicGrade);
            rendatiaLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.HydraulicGrade);
            rendatiaLayer.LineWidth = options.DrawingOptions.HydraulicGradeLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(rendatiaLayer);

            ICanvasLayer eglLayer = GetOrCreateLayer(canvas, 6);
            eglLayer.AreCanvasObjectsRemoveable = false;
            eglLayer.AreCanvasObjectsSelectable = false;
            eglLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.EnergyGrade);
            eglLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.EnergyGrade);
            eglLayer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.EnergyGrade);
            eglLayer.LineWidth = options.DrawingOptions.EnergyGradeLineWidth;
            ProfileCanvasContainer.UpdateCanvasLayer(eglLayer);
        }

        /// <summary>
        /// Unlike the data layers, objects on these three layers can be selected and removed. They
        /// use the default foreground colour and fixed label constants, and they are always made
        /// visible rather than following the layer manager. Only the text layer gets the font.
        /// </summary>
        private void AddPrimitiveLayers(ICanvas canvas)
        {
            ICanvasLayer lineLayer = GetOrCreateLayer(canvas, 7);
            lineLayer.AreCanvasObjectsRemoveable = true;
            lineLayer.AreCanvasObjectsSelectable = true;
            lineLayer.Color = DEFAULT_FOREGROUND_COLOR;
            lineLayer.IsVisible = true;
            lineLayer.Label = LINE_PRIMITIVE_LAYER_LABEL;
            ProfileCanvasContainer.UpdateCanvasLayer(lineLayer);

            ICanvasLayer borderLayer = GetOrCreateLayer(canvas, 8);
            borderLayer.AreCanvasObjectsRemoveable = true;
            borderLayer.AreCanvasObjectsSelectable = true;
            borderLayer.Color = DEFAULT_FOREGROUND_COLOR;
            borderLayer.IsVisible = true;
            borderLayer.Label = BORDER_PRIMITIVE_LAYER_LABEL;
            ProfileCanvasContainer.UpdateCanvasLayer(borderLayer);

            ICanvasLayer textPrimitiveLayer = GetOrCreateLayer(canvas, 9);
            textPrimitiveLayer.AreCanvasObjectsRemoveable = true;
            textPrimitiveLayer.AreCanvasObjectsSelectable = true;
            textPrimitiveLayer.Color = DEFAULT_FOREGROUND_COLOR;
            textPrimitiveLayer.Font = Font;
            textPrimitiveLayer.IsVisible = true;
            textPrimitiveLayer.Label = TEXT_PRIMITIVE_LAYER_LABEL;
            ProfileCanvasContainer.UpdateCanvasLayer(textPrimitiveLayer);
        }

        /// <summary>
        /// Objects on the leader line layer can be selected but not removed; it uses the default
        /// colour and is always visible.
        /// </summary>
        private void AddLeaderLineLayer(ICanvas canvas)
        {
            ICanvasLayer layer = GetOrCreateLayer(canvas, 11);
            layer.AreCanvasObjectsRemoveable = false;
            layer.AreCanvasObjectsSelectable = true;
            layer.Color = DEFAULT_FOREGROUND_COLOR;
            layer.IsVisible = true;
            layer.Label = LEADER_LINE_LAYER_LABEL;
            ProfileCanvasContainer.UpdateCanvasLayer(layer);
        }

        /// <summary>
        /// Both axis-label layers take colour and visibility from the GridText entry, so they show
        /// and hide together with that setting. Their labels come from constants rather than the
        /// layer manager.
        /// </summary>
        private void AddAxisLabelLayers(ICanvas canvas, ICanvasOptions options)
        {
            ICanvasLayer horizontalAxisLabelLayer = GetOrCreateLayer(canvas, 13);
            horizontalAxisLabelLayer.AreCanvasObjectsRemoveable = false;
            horizontalAxisLabelLayer.AreCanvasObjectsSelectable = true;
            horizontalAxisLabelLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText);
            horizontalAxisLabelLayer.Font = Font;
            horizontalAxisLabelLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GridText);
            horizontalAxisLabelLayer.Label = HORIZONTAL_AXIS_LABEL_LAYER_LABEL;
            ProfileCanvasContainer.UpdateCanvasLayer(horizontalAxisLabelLayer);

            ICanvasLayer verticalAxisLabelLayer = GetOrCreateLayer(canvas, 14);
            verticalAxisLabelLayer.AreCanvasObjectsRemoveable = false;
            verticalAxisLabelLayer.AreCanvasObjectsSelectable = true;
            verticalAxisLabelLayer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.GridText);
            verticalAxisLabelLayer.Font = Font;
            verticalAxisLabelLayer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.GridText);
            verticalAxisLabelLayer.Label = VERTICAL_AXIS_LABEL_LAYER_LABEL;
            ProfileCanvasContainer.UpdateCanvasLayer(verticalAxisLabelLayer);
        }

        /// <summary>
        /// Styled from the AnnotationTable entry. Its content comes from
        /// UpdateAnnotationTableLayer, which AddCanvasLayers calls at its end and the change
        /// handlers call through RefreshAnnotationTable.
        /// </summary>
        private void AddAnnotationTableLayer(ICanvas canvas, ICanvasOptions options)
        {
            ICanvasLayer layer = GetOrCreateLayer(canvas, 17);
            layer.AreCanvasObjectsRemoveable = false;
            layer.AreCanvasObjectsSelectable = false;
            layer.Color = options.LayerOptions.LayerManager.DrawingColor(CanvasLayerType.AnnotationTable);
            layer.IsVisible = options.LayerOptions.LayerManager.IsVisible(CanvasLayerType.AnnotationTable);
            layer.Label = options.LayerOptions.LayerManager.Label(CanvasLayerType.AnnotationTable);
            ProfileCanvasContainer.UpdateCanvasLayer(layer);
        }

        #endregion //Canvas Layer Methods
    }
}
