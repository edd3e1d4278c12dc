/*
 * Builds a profile of a run of domain elements, both as TeeChart series and as scaled drawing
 * data. Each build turns the element list into an ordered array of ProfileComponentAdapter
 * objects, chaining stations so each element starts where the previous non-tap element ended. It
 * then gathers structure, ground, tap, RENDATIA, EGL and annotation-table points from those
 * adapters, puts them in one direction and feeds them into the current ProfileSettingsElement's
 * series or into a ScaledProfileDrawingData. That settings element is shared state that nearly
 * every method reads, so GetProfileSettings or BuildProfile must run first. The Refresh methods
 * reuse the series already on the chart, swap in values for the active scenario's time step, and
 * do nothing when the subclass reports no results.
 */
using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Framework.Windows.Forms.Steema.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

using Steema.TeeChart;
using Steema.TeeChart.Drawing;
using Steema.TeeChart.Styles;

namespace Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling
{
    public abstract partial class ProfileBuilder
    {
        #region field

        /// <summary>
        /// Elements the adapters are built from, read through DomainElements. It starts empty and
        /// is changed only through that property; while it is empty, GetProfileComponentAdapters
        /// returns an empty array and every build adds no points.
        /// </summary>
        private ArrayList m_domainElements = new ArrayList();

        /// <summary>
        /// Decimal places passed to every adapter together with the matching unit. This class only
        /// forwards them and never formats with them itself.
        /// </summary>
        private int m_stationDecimalDigits;
        private int m_elevationDecimalDigits;
        private int m_dischargeDecimalDigits;
        private int m_slopeDecimalDigits;
        private int m_riseDecimalDigits;

        /// <summary>
        /// The element list given to the constructor. GetStructurePoints and BuildEglAtTime index
        /// it at the same position as the adapter array to recognise tap nodes, so its order is
        /// expected to match the adapters.
        /// </summary>
        private ArrayList m_AllDomainElements;
        private TChart m_teeChart;
        private IDomainDataSet m_domainDataSet;
        private IDomainProject m_domainProject;

        /// <summary>
        /// Units handed to each new adapter and to the settings element. RefreshAxisUnits can
        /// replace the station and elevation units, and the new ones apply from the next build.
        /// </summary>
        private Unit m_stationUnit;
        private Unit m_elevationUnit;
        private Unit m_dischargeUnit;
        private Unit m_slopeUnit;
        private Unit m_riseUnit;
        /// <summary>
        /// Gates UpdateTimeLabel. While it is false, time-step refreshes leave the chart title
        /// unchanged.
        /// </summary>
        private bool m_IsAnimationAvailable = true;

        /// <summary>
        /// Source of the settings element for a given profile element ID, used by
        /// GetProfileSettings and BuildProfile.
        /// </summary>
        private ProfileSettingsElementManager m_profileSettingsElementManager;
        /// <summary>
        /// Settings of the profile being built. It stays null until GetProfileSettings or
        /// BuildProfile runs, and the series it holds are the ones the build methods fill and put
        /// on the chart.
        /// </summary>
        private ProfileSettingsElement m_profileSettingsElement;

        //  Local Data
        private Hashtable m_elementIdToAdapter;
        #endregion

        /// <summary>
        /// Only stores its arguments and builds nothing. The data set comes from the project, so
        /// DomainDataSet and DomainProject refer to the same source.
        /// </summary>
        public ProfileBuilder(IDomainProject adomainProject,
                              ProfileSettingsElementManager profileSettingsElementManager,
                              TChart ateeChart,
                              ArrayList domainElements,
                              Unit astationUnit,
                              int astationDecimalDigits,
                              Unit aelevationUnit,
                              int aelevationDecimalDigits,
                              Unit adischargeUnit,
                              int adischargeDecimalDigits,
                              Unit aslopeUnit,
                              int aslopeDecimalDigits,
                              Unit ariseUnit,
                              int ariseDecimalDigits)
        {
            //  Initialize Data
            DomainDataSet = adomainProject.DomainDataSet;
            DomainProject = adomainProject;
            TeeChart = ateeChart;
            // The passed list becomes AllDomainElements, not DomainElements, which keeps the empty
            // list it was created with.
            m_AllDomainElements = domainElements;

            StationUnit = astationUnit;
            StationDecimalDigits = astationDecimalDigits;
            ElevationUnit = aelevationUnit;
            RiseUnit = ariseUnit;
            ElevationDecimalDigits = aelevationDecimalDigits;
            DischargeUnit = adischargeUnit;
            DischargeDecimalDigits = adischargeDecimalDigits;
            SlopeUnit = aslopeUnit;
            SlopeDecimalDigits = aslopeDecimalDigits;
            RiseDecimalDigits = ariseDecimalDigits;

            m_profileSettingsElementManager = profileSettingsElementManager;

            // Maps an element ID to the first adapter built for it. Its starting capacity comes
            // from DomainElements, which is still empty here, and BuildProfile replaces the table
            // with a fresh one before each build.
            m_elementIdToAdapter = new Hashtable(DomainElements.Count);
        }

        /// <summary>
        /// Subclasses create the adapter for one element. The left station is where the previous
        /// non-tap element ended. The previous and next IDs are the neighbours in traversal order,
        /// with 0 at either end. The map holds user-defined stationing keyed by element ID.
        /// </summary>
        protected abstract ProfileComponentAdapter GetAdapter(IDomainElement adomainElement,
                                                              IDomainProject adomainProject,
                                                              double aleftStation,
                                                              int apreviousElementId,
                                                              int anextElementId,
                                                              Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                                              Unit astationUnit,
                                                              int astationDecimalDigits,
                                                              Unit aelevationUnit,
                                                              int aelevationDecimalDigits,
                                                              Unit adischargeUnit,
                                                              int adischargeDecimalDigits,
                                                              Unit aslopeUnit,
                                                              int aslopeDecimalDigits,
                                                              Unit ariseUnit,
                                                              int ariseDecimalDigits);

        /// <summary>
        /// Runs at the start of BuildProfileImpl and BuildScaledProfileDrawingData, before any
        /// adapters are made from DomainElements.
        /// </summary>
        protected abstract void ValidateDomainElementList();

        protected abstract bool IsActive(IDomainElement el);

        /// <summary>
        /// When false, every Refresh method returns without work, and no RENDATIA, Max RENDATIA or
        /// EGL series or drawing data are produced.
        /// </summary>
        protected abstract bool HasResults
        {
            get;
        }

        /// <summary>
        /// Passes all five units and the caller's location to the settings element, which adds the
        /// labels to the annotation table axis.
        /// </summary>
        public void DrawAnnotationTableLabel(double aDummyLocation)
        {            
            ProfileSettingsElement.AddLabelsToAnnotationTableAxis(StationUnit, ElevationUnit, DischargeUnit, SlopeUnit, RiseUnit, aDummyLocation);
        }

        /// <summary>
        /// Loads the settings element for the profile without touching the chart. This lets the
        /// annotation-table and scaled-drawing methods run without a full BuildProfile.
        /// </summary>
        public ProfileSettingsElement GetProfileSettings(int profileElementID)
        {
            m_profileSettingsElement =
                ProfileSettingsElementManager.GetProfileSettings(profileElementID);

            return m_profileSettingsElement;
        }

        /// <summary>
        /// Full build: fetch the settings, let them set up the chart for the label and the station
        /// and elevation units, reset the adapter cache, then collect and apply every point. The
        /// return value is the same object ProfileSettingsElement now exposes.
        /// </summary>
        public ProfileSettingsElement BuildProfile(int profileElementID, string aprofileLabel)
        {
            m_profileSettingsElement =
                ProfileSettingsElementManager.GetProfileSettings(profileElementID);

            ProfileSettingsElement.InitializeSettings(TeeChart, aprofileLabel, StationUnit, ElevationUnit);
            m_elementIdToAdapter = new Hashtable(DomainElements.Count);

            return BuildProfileImpl(aprofileLabel);
        }

        /// <summary>
        /// Rebuilds against the settings already loaded, so GetProfileSettings or BuildProfile must
        /// have run. Unlike BuildProfile, it neither fetches settings nor resets the adapter cache,
        /// and it also passes RiseUnit to the settings.
        /// </summary>
        public ProfileSettingsElement UpdateProfile(string aprofileLabel)
        {            
            ProfileSettingsElement.RefreshSettings(TeeChart, aprofileLabel, StationUnit, ElevationUnit, RiseUnit);

            return BuildProfileImpl(aprofileLabel);
        }

        /// <summary>
        /// Convenience overload that stores the drawing in StationUnit.
        /// </summary>
        public ScaledProfileDrawingData BuildScaledProfileDrawingData(string aprofileLabel,
                                                                      bool includeLabels,
                                                                      bool includeRENDATIA,
                                                                      bool includeEGL,
                                                                      bool includeGroundLine,
                                                                      bool includeStructureTopLine,
                                                                      bool includeStructureBottomLine)
        {
            return BuildScaledProfileDrawingData(aprofileLabel, includeLabels, includeRENDATIA, includeEGL, includeGroundLine, includeStructureTopLine,
                                                 includeStructureBottomLine, StationUnit);
        }

        public ScaledProfileDrawingData BuildScaledProfileDrawingData(string aprofileLabel,
                                                                      bool includeLabels,
                                                                      bool includeRENDATIA,
                                                                      bool includeEGL,
                                                                      bool includeGroundLine,
                                                                      bool includeStructureTopLine,
                                                                      bool includeStructureBottomLine,
                                                                      Unit storageUnit)
        {
            // The settings element decides the unit system from the presentation manager; anything
            // not reported as US is treated as metric.
            bool isMetric = !this.ProfileSettingsElement.IsUnitSystemUS(DomainProject.NumericPresentationManager);
            ScaledProfileDrawingData drawingData = new ScaledProfileDrawingData(isMetric);

            drawingData.StorageUnit = storageUnit;
            drawingData.OriginalHorizontalAxisUnit = StationUnit;
            drawingData.OriginalVerticalAxisUnit = ElevationUnit;

            // Adapters are rebuilt from scratch for the drawing, independent of the chart's last
            // build.
            ValidateDomainElementList();
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();

            //  Get all the points needed to draw the ground line, etc.
            //  Use these to build the data needed for drawing.
            bool makeLeftToRight = AreAdaptersLeftToRight(adapters);
            // One direction is decided for the whole profile from the first and last adapter
            // centres, and each adapter's points are reordered to match it. This loop also fills
            // drawingData.BottomLinePoints, which the RENDATIA fill below reads.
            foreach (ProfileComponentAdapter adapter in adapters)
            {
                ApplyStructurePoints(adapter, drawingData, includeLabels, makeLeftToRight,
                                     includeGroundLine, includeStructureTopLine, includeStructureBottomLine);
            }

            // The RENDATIA and EGL are added after the structure loop because the RENDATIA fill uses the
            // BottomLinePoints gathered during that loop.
            if (HasResults)
            {
                //  Determine the bounds and draw the EGL line.
                if (SupportsEGL && includeEGL)
                {
                    AddEglDrawingData(drawingData);
                }

                if (includeRENDATIA)
                {
                    //  Determine the bounds and draw the RENDATIA line.
                    AddRendatiaDrawingData(drawingData);                    
                }
            }

            // Title and axis values are read from the chart, so they reflect the last BuildProfile
            // or UpdateProfile rather than this drawing's points.
            drawingData.Title = TeeChart.Text;
            drawingData.SetHorizontalAxisMinimum(TeeChart.Chart.Axes.Bottom.Minimum);
            drawingData.SetVerticalAxisMinimum(TeeChart.Chart.Axes.Left.Minimum);
            // The increments are crossed on purpose: horizontal grid lines are spaced along the
            // vertical (left) axis, and vertical grid lines along the bottom axis.
            drawingData.HorizontalGridLineIncrement = TeeChart.Chart.Axes.Left.CalcIncrement;
            drawingData.VerticalGridLineIncrement = TeeChart.Chart.Axes.Bottom.CalcIncrement;
            drawingData.HorizontalAxisTitle = TeeChart.Chart.Axes.Bottom.Title.Caption;
            drawingData.VerticalAxisTitle = TeeChart.Chart.Axes.Left.Title.Caption;
            return drawingData;
        }

        /// <summary>
        /// Lets the settings element create the table series if needed, then adds them to the chart
        /// and fills the table for time index 0.
        /// </summary>
        public void BuildAnnotationTable()
        {
            ProfileSettingsElement.LazyInitializeAnnotationTable(StationUnit, ElevationUnit, DischargeUnit, SlopeUnit, RiseUnit);
            AddDataToTablesSeries();
        }

        /// <summary>
        /// Same flow as BuildAnnotationTable, but the settings element sets up its VELROTO variant
        /// of the table first.
        /// </summary>
        public void BuildVELROTOAnnotationTable()
        {
            ProfileSettingsElement.LazyInitializeVELROTOAnnotationTable(StationUnit, ElevationUnit, DischargeUnit, SlopeUnit, RiseUnit);

            AddDataToTablesSeries();
        }

        public ScaledProfileDrawingData BuildScaledAnnotationTableDrawingData()
        {
            return BuildScaledAnnotationTableDrawingData(StationUnit);
        }

        /// <summary>
        /// The outline comes from the settings element first. After that, each adapter adds its
        /// table points for time index 0, in adapter order.
        /// </summary>
        public ScaledProfileDrawingData BuildScaledAnnotationTableDrawingData(Unit storageUnit)
        {
            bool isMetric = !this.ProfileSettingsElement.IsUnitSystemUS(DomainProject.NumericPresentationManager);
            ScaledProfileDrawingData drawingData = new ScaledProfileDrawingData(isMetric);

            drawingData.StorageUnit = storageUnit;
            drawingData.OriginalHorizontalAxisUnit = StationUnit;
            drawingData.OriginalVerticalAxisUnit = ElevationUnit;

            this.ProfileSettingsElement.AddAnnotationTableOutlineDrawingData(StationUnit, ElevationUnit, DischargeUnit, SlopeUnit, RiseUnit,
                drawingData);

            AddDataToAnnotationTableDrawingData(drawingData);
            return drawingData;
        }

        /// <summary>
        /// Each single-item refresh returns without work when there are no results. Each one also
        /// relies on the series already being on the chart.
        /// </summary>
        public void RefreshRendatia()
        {
            if (HasResults)
            {
                UpdateRendatiaSeries();
            }
        }

        public void RefreshEgl()
        {
            if (HasResults && SupportsEGL)
            {
                UpdateEglSeries();
            }
        }

        public void RefreshAnnotationTable()
        {
            if (HasResults)
            {
                UpdateAnnotationTableSeries(true);
            }
        }

        public void RefreshTimeLabel(string profileElementLabel)
        {
            if (HasResults)
            {
                UpdateTimeLabel(profileElementLabel);
            }
        }

        /// <summary>
        /// Refreshes everything tied to the active time step at once. The series must already be on
        /// the chart from a build, because each update assigns new values to the existing series.
        /// The annotation table is refreshed only when the caller asks for it.
        /// </summary>
        public void RefreshAllTimeVarientData(string profileElementLabel, bool isAnnotationTableRefreshing)
        {
            if (HasResults)
            {
                // The time label is not updated for the VELROTO profile.
                if (!IsVELROTO())
                {
                    UpdateTimeLabel(profileElementLabel);
                }
                UpdateRendatiaSeries();
                if (SupportsEGL)
                {
                    UpdateEglSeries();
                }
                if (isAnnotationTableRefreshing)
                {
                    UpdateAnnotationTableSeries(true);
                }
            }
        }

        /// <summary>
        /// Only stores the units. The chart and existing adapters keep the old units until the next
        /// build, which passes these to every new adapter.
        /// </summary>
        public void RefreshAxisUnits(Unit elevationUnit, Unit stationUnit)
        {
            ElevationUnit = elevationUnit;
            StationUnit = stationUnit;
        }



        /// <summary>
        /// Clears the chart and adds the series in drawing order: ground, structure top, structure
        /// bottom, tap and tap drop first, then the result series, and finally the dashed ground
        /// line and the annotation so they are drawn over the rest.
        /// </summary>
        protected virtual void InitializeSeries()
        {
            TeeChart.Series.Clear();

            TeeChart.Series.Add(ProfileSettingsElement.GroundLine);
            TeeChart.Series.Add(ProfileSettingsElement.StructureTopLine);
            TeeChart.Series.Add(ProfileSettingsElement.StructureBottomLine);
            TeeChart.Series.Add(ProfileSettingsElement.TapLine);
            TeeChart.Series.Add(ProfileSettingsElement.TapDropLine);

            // AddRendatiaSeries moves the RENDATIA area to index 2 and its line to the end of the
            // list as it stands then. The series added after it here end up after that line.
            if (HasResults)
            {
                //  Determine the bounds and draw the EGL line.
                if (SupportsEGL)
                {
                    AddEglSeries();
                }

                //  Determine the bounds and draw the RENDATIA line.
                AddRendatiaSeries();
                AddMaxRendatiaSeries();
            }

            TeeChart.Series.Add(ProfileSettingsElement.GroundDashedLine);
            TeeChart.Series.Add(ProfileSettingsElement.Annotation);
        }

        public virtual void UpdateTimeVariantSeries()
        {
            // UpdateProfile already calls InitializeSeries, which clears the chart and re-adds the
            // result series. AddRendatiaSeries and AddEglSeries remove any series with the same
            // title before adding, so RENDATIA and EGL are each on the chart once afterwards.
            UpdateProfile(ProfileSettingsElement.Annotation.Title);

            if (HasResults)
            {
                //  Determine the bounds and draw the EGL line.
                if (SupportsEGL)
                {
                    AddEglSeries();
                }

                //  Determine the bounds and draw the RENDATIA line.
                AddRendatiaSeries();
                AddMaxRendatiaSeries();
            }

            // The series added after InitializeSeries placed the annotation last, so it is moved
            // back to the end.
            UpdateAnnotationSeriesZOrder();
        }

        /// <summary>
        /// Orders the annotation series list such that annotation is displayed on top of the other series in the chart. 
        /// </summary>
        protected void UpdateAnnotationSeriesZOrder()
        {
            // The annotation series is found by its title. The move happens only when its index is
            // above 0, so a series already first, or one not found, leaves the list as it is.
            Series annotationSeries = TeeChart.Series.WithTitle(ProfileSettingsElement.Annotation.Title);

            if (TeeChart.Series.IndexOf(annotationSeries) > 0)
            {
                TeeChart.Series.MoveTo(annotationSeries, TeeChart.Series.Count);
            }
        }

        private void AddGeneralSeries() 
        {
            TeeChart.Series.RemoveAllSeries();

            
            TeeChart.Series.Add(ProfileSettingsElement.GroundLine);
            TeeChart.Series.Add(ProfileSettingsElement.StructureTopLine);
            TeeChart.Series.Add(ProfileSettingsElement.Annotation);
            TeeChart.Series.Add(ProfileSettingsElement.StructureBottomLine);
            TeeChart.Series.Add(ProfileSettingsElement.TapLine);
            TeeChart.Series.Add(ProfileSettingsElement.GroundDashedLine);
        }

        /// <summary>
        /// Builds fresh RENDATIA area and line series for the active scenario's time step and swaps
        /// them in by title. Calling it again replaces the old series instead of duplicating them.
        /// </summary>
        public void AddRendatiaSeries()
        {
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            Area rendatiaArea;
            Line rendatiaLine;

            // Both series are created new on each call, with their style taken from the settings
            // element.
            RendatiaAtTime(activeScenario.ActiveTimeStep, out rendatiaArea, out rendatiaLine);

            TeeChart.Series.Remove(TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]));
            TeeChart.Series.Add(rendatiaArea);
            // The RENDATIA area is placed at index 2, just after the ground and structure top lines in
            // the order built by InitializeSeries. The RENDATIA line is moved last so it draws on top.
            TeeChart.Series.MoveTo(TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]), 2);
            TeeChart.Series.Remove(TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]));
            TeeChart.Series.Add(rendatiaLine);
            TeeChart.Series.MoveTo(TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]), (TeeChart.Series.Count - 1));

            // With UseOrigin set, the area is filled between the RENDATIA values and this Y value,
            // which is the smallest Y on the left axis, so the shading reaches down to the lowest
            // plotted value.
            rendatiaArea.Origin = TeeChart.Axes.Left.MinYValue;
            rendatiaArea.UseOrigin = true;
        }

        /// <summary>
        /// Drawing-data counterpart for the active time step. It depends on BottomLinePoints
        /// already gathered by the structure loop in BuildScaledProfileDrawingData.
        /// </summary>
        public void AddRendatiaDrawingData(ScaledProfileDrawingData drawingData)
        {
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            AddRendatiaAtTimeDrawingData(activeScenario.ActiveTimeStep, drawingData);
        }

        /// <summary>
        /// Just adds the EGL series so you dont have to rebuild the profile
        /// </summary>
        public void AddEglSeries()
        {
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            Line eglLine;
            
            // A new EGL line is built for the active time step, then it replaces any series with
            // the EGL title and is moved to the end so it is drawn on top.
            EglAtTime(activeScenario.ActiveTimeStep, out eglLine);
            
            TeeChart.Series.Remove(TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]));
            TeeChart.Series.Add(eglLine);
            TeeChart.Series.MoveTo(TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]), (TeeChart.Series.Count - 1));
        }

        public void AddEglDrawingData(ScaledProfileDrawingData drawingData)
        {
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            AddEglAtTimeDrawingData(activeScenario.ActiveTimeStep, drawingData);
        }

        /// <summary>
        /// Adds the label and table series to the chart, then rebuilds the table line in place for
        /// time index 0.
        /// </summary>
        protected void AddDataToTablesSeries()
        {
            TeeChart.Series.Add(ProfileSettingsElement.AnnotationTableLabels);
            TeeChart.Series.Add(ProfileSettingsElement.AnnotationTable);

            // This also refills ProfileSettingsElement.CentersOfNodes from the adapter centres as
            // a side effect.
            BuildAnnotationTableLineAtTime(0, ProfileSettingsElement.AnnotationTable, false);
        }

        protected void AddDataToAnnotationTableDrawingData(ScaledProfileDrawingData drawingData)
        {
            AddAnnotationTableLineAtTimeDrawingData(0, drawingData, false);
        }

        public void AddMaxRendatiaSeries()
        {
            // BuildMaxRendatia may hand back a series that is already on the chart, cleared and
            // refilled, rather than a new one.
            Line maxRendatiaLine1 = MaxRendatia();

            // The Max RENDATIA is added to the chart only when an adapter supplied points.
            if (maxRendatiaLine1.Count > 0)
            {
                TeeChart.Series.Add(maxRendatiaLine1);
            }
        }


        /// <summary>
        /// Gathers all structure points from a fresh adapter array, appends them to the settings
        /// element's series, then rebuilds the chart's series list from those series. Adding points
        /// here clears nothing, so each series holds only the new points only if it was emptied
        /// beforehand.
        /// </summary>
        private ProfileSettingsElement BuildProfileImpl(string aprofileLabel)
        {
            ValidateDomainElementList();
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();

            //  Get all the points needed to draw the ground line, etc.
            //  Use these to build the data needed for drawing.
            Syrofen.Support.Support.GeometryPoint[] topLinePoints;
            Syrofen.Support.Support.GeometryPoint[] groundLinePoints;
            Syrofen.Support.Support.GeometryPoint[] bottomLinePoints;
            Syrofen.Support.Support.GeometryPoint[] annotationPoints;
            string[] annotationLabels;
            Syrofen.Support.Support.GeometryPoint[] tapPoints;
            Syrofen.Support.Support.GeometryPoint[] tapDropPoints;
            // The points come back already in left-to-right order with X made non-decreasing, so
            // the series receive them in display order.
            GetStructurePoints(adapters, out topLinePoints, out groundLinePoints, out bottomLinePoints, out annotationPoints,
                               out annotationLabels, out tapPoints, out tapDropPoints);
            ApplyStructurePoints(ProfileSettingsElement, topLinePoints, groundLinePoints, bottomLinePoints, annotationPoints,
                                 annotationLabels, tapPoints, tapDropPoints);

            // InitializeSeries runs last, so the series it puts on the chart already hold their
            // points.
            InitializeSeries();

            return ProfileSettingsElement;
        }

        /// <summary>
        /// Builds one adapter and moves the station chain forward. currentStation and
        /// previousElementID are passed by reference and advance to this element's right station
        /// and ID. Tap nodes are the exception: they take the current station but leave both values
        /// unchanged. For example, an element ending at station 120, then a tap, then another
        /// element gives both the tap and the second element a left station of 120.
        /// </summary>
        protected ProfileComponentAdapter BuildProfileComponentAdapterImpl(Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap,
                                                                       IDomainElement domainElement, int nextElementID, ref int previousElementID, ref double currentStation)
        {
            ProfileComponentAdapter adapter = GetAdapter(domainElement, DomainProject, currentStation, previousElementID, nextElementID,
                                                         elementIdToStationDataMap, StationUnit, StationDecimalDigits,
                                                         ElevationUnit, ElevationDecimalDigits, DischargeUnit, DischargeDecimalDigits,
                                                         SlopeUnit, SlopeDecimalDigits, RiseUnit, RiseDecimalDigits);
            // Only the first adapter for an element ID is cached. Later adapters for the same ID
            // are still returned but not stored.
            if (!m_elementIdToAdapter.Contains(domainElement.Id))
            {
                m_elementIdToAdapter.Add(domainElement.Id, adapter);
            }

            // The element type is looked up in the data set by ID, not taken from the adapter.
            DomainElementType domainElementTypeId = (DomainElementType)DomainProject.DomainDataSet.DomainElementTypeID(domainElement.Id);
            if (domainElementTypeId != DomainElementType.TapNodeElementManager)
            {
                currentStation = adapter.ProfileComponent.RightStation;
                previousElementID = domainElement.Id;
            }
            return adapter;
        }

        /// <summary>
        /// Recomputes the RENDATIA for the active time step and pushes its values into the series
        /// already on the chart.
        /// </summary>
        private void UpdateRendatiaSeries()
        {
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            // Nothing is updated until the RENDATIA area series is on the chart. The existing series
            // take the new values, which keeps their position and style.
            if (IsRendatiaAdded)
            {
                Area rendatiaArea;
                Line rendatiaLine;
                RendatiaAtTime(activeScenario.ActiveTimeStep, out rendatiaArea, out rendatiaLine);

                if (TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null)
                {
                    TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]).AssignValues(rendatiaArea);
                }

                if (TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]) != null)
                {
                    TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"]).AssignValues(rendatiaLine);
                }
            }
        }

        /// <summary>
        /// The guard checks for the RENDATIA area series, not for EGL. The EGL values are assigned
        /// only when a series with the EGL title is also on the chart.
        /// </summary>
        private void UpdateEglSeries()
        {
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            if (IsRendatiaAdded)
            {
                Line eglLine;
                EglAtTime(activeScenario.ActiveTimeStep, out eglLine);

                if (TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]) != null)
                {
                    TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesEGL"]).AssignValues(eglLine);
                }
            }
        }

        /// <summary>
        /// Sets the chart title to show the element, the scenario and the current simulation time.
        /// </summary>
        private void UpdateTimeLabel(string profileElementLabel)
        {
            // Turning animation off leaves the title as the build set it.
            if (!IsAnimationAvailable)
            {
                return;
            }

            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);

            // Gets the result manager for the scenario's active engine type and opens it on demand
            // before its time steps are read.
            IResultManager activeResultManager = activeScenario.ResultManager(activeScenario.GetActiveNumericalEngineTypeName("HMIStandardResultRecord"));
            if (activeResultManager.HasResults)
            {
                if (!activeResultManager.IsActive)
                {
                    activeResultManager.Open();
                }
                
                // Update the time label
                double[] timeSteps = activeResultManager.TimeSteps(TimeUnit.Seconds);
                // Time steps come back in seconds and are indexed by the active time step. The
                // cast drops any fraction, so 3600.7 seconds is formatted as 3600.
                string timeLabel = GetTimeLabel((int)timeSteps[activeScenario.ActiveTimeStep]);

                // The title is built from a localized format with four arguments: the element
                // label, a hyphen, the scenario label and the formatted time.
                TeeChart.Text = TextManager.Current["hfwfstp.ProfileBuilderUpdateTimeLabelsElementLabelHyphenScenarioLabelTime",
                    profileElementLabel, "-", activeScenario.Label, timeLabel];
            }

        }

        /// <summary>
        /// Formats a number of seconds with the project's time formatter. Without a presentation
        /// manager, the label is an empty string.
        /// </summary>
        private string GetTimeLabel(int timeInSeconds)
        {
            // Return a formatted time value
            if (DomainProject.NumericPresentationManager != null)
            {
                Syrofen.Support.Units.NumericFormatter formatter = DomainProject.NumericPresentationManager[NumericFormatterLibrary.GetNumericFormatterName(StandardNumericFormatters.Time)];
                return formatter.StringFromDoubleUnit(timeInSeconds, Syrofen.Support.Units.Unit.Seconds);
            }

            return String.Empty;
        }

        private void UpdateAnnotationTableSeries(bool ahasResults)
        {            
            IScenarioManager scenarioManager = DomainDataSet.ScenarioManager;
            IScenario activeScenario = (IScenario)scenarioManager.Element(scenarioManager.ActiveScenarioID);
            if (IsRendatiaAdded && TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]) != null)
            {
                // Keeps the first eight points and the last point of the table series and removes
                // the rest. With 20 points, 11 are removed starting at index 8, which leaves the
                // old indices 0 to 7 and 19.
                ProfileSettingsElement.AnnotationTable.Delete(8, (ProfileSettingsElement.AnnotationTable.Count - 9), false);
                // The rebuilt table line for the active time step is assigned to the chart series
                // that carries the table title.
                TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesAnnotationTable"]).AssignValues(
                    BuildAnnotationTableLineAtTime(activeScenario.ActiveTimeStep, ProfileSettingsElement.AnnotationTable,ahasResults));
            }
        }

        /// <summary>
        /// Builds both series, then applies the line colour and width from the settings and makes
        /// the line fully opaque.
        /// </summary>
        private void RendatiaAtTime(int atime, out Area rendatiaArea, out Line rendatiaLine)
        {
            BuildRendatiaAtTime(atime, out rendatiaArea, out rendatiaLine);
            rendatiaLine.Color = this.ProfileSettingsElement.RendatiaColor;
            rendatiaLine.LinePen.Width = this.ProfileSettingsElement.HglineWidth;
            rendatiaLine.Color = this.ProfileSettingsElement.RendatiaColor;
            rendatiaLine.Transparency = 0;
        }

        /// <summary>
        /// Adds the RENDATIA as a polyline. When structure bottom points exist, it also adds a fill
        /// between the RENDATIA and the bottom line.
        /// </summary>
        private void AddRendatiaAtTimeDrawingData(int time, ScaledProfileDrawingData drawingData)
        {
            Syrofen.Support.Support.GeometryPoint[] areaPoints;
            Syrofen.Support.Support.GeometryPoint[] linePoints;
            BuildRendatiaAtTimeGeometry(time, out areaPoints, out linePoints);

            Syrofen.Support.Support.DrawingColor lineColor =
                Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.RendatiaColor);
            int lineWidth = this.ProfileSettingsElement.HglineWidth;

            // The polyline uses the RENDATIA colour and the same line width as the chart's
            // RENDATIA line.
            drawingData.AddPolyline(linePoints, lineColor, linePoints.Length, lineWidth);
            // The fill polygon needs the collected bottom line. This is why the structure points
            // must be applied before this call; if there are none, only the RENDATIA polyline is drawn.
            if (drawingData.BottomLinePoints.Count > 0)
            {
                Syrofen.Support.Support.GeometryPoint[] bottomLinePoints = drawingData.BottomLinePoints.ToArray();
                // If the first RENDATIA point is closer to the start of the bottom line than to its
                // end, the bottom line is reversed. The polygon then runs along the RENDATIA and
                // returns along the pipe bottom without crossing itself. For example, with the RENDATIA
                // starting at X 0 and the bottom line running 0 to 100, the bottom line is
                // reversed so it runs 100 to 0.
                if (areaPoints.Length > 0 && bottomLinePoints.Length > 0
                    && Math.Abs(areaPoints[0].X - bottomLinePoints[0].X)
                    < Math.Abs(areaPoints[0].X - bottomLinePoints[bottomLinePoints.Length - 1].X))
                {
                    Array.Reverse(bottomLinePoints);
                }

                Syrofen.Support.Support.GeometryPoint[] polyPoints;
                // The polygon holds the RENDATIA points, then the bottom line points, then the
                // first point again to close it. With 5 RENDATIA points and 4 bottom points, the
                // array holds 10.
                polyPoints = new Syrofen.Support.Support.GeometryPoint[areaPoints.Length + bottomLinePoints.Length + 1];
                Array.Copy(areaPoints, 0, polyPoints, 0, areaPoints.Length);
                Array.Copy(bottomLinePoints, 0, polyPoints, areaPoints.Length, bottomLinePoints.Length);
                polyPoints[polyPoints.Length - 1] = polyPoints[0];

                // The fill uses the same colour as the line but with alpha set to 128, and the
                // structure line width for its outline.
                lineColor.Alpha = 128;
                drawingData.AddPolygon(polyPoints, lineColor, polyPoints.Length, this.ProfileSettingsElement.StructureLineWidth);
            }
        }

        /// <summary>
        /// Based on the time, will return a line to be added to the TeeChart series.
        /// </summary>
        private void EglAtTime(int atime, out Line eglLine)
        {
            BuildEglAtTime(atime, out eglLine);
            eglLine.Color = this.ProfileSettingsElement.EglColor;
            eglLine.LinePen.Width = this.ProfileSettingsElement.HglineWidth;
            eglLine.Color = this.ProfileSettingsElement.EglColor;
            eglLine.Transparency = 0;
        }

        /// <summary>
        /// The EGL is drawn only as a polyline, with no fill, using the RENDATIA line width.
        /// </summary>
        private void AddEglAtTimeDrawingData(int time, ScaledProfileDrawingData drawingData)
        {
            Syrofen.Support.Support.GeometryPoint[] points;
            BuildEglAtTimeGeometry(time, out points);

            Syrofen.Support.Support.DrawingColor lineColor =
                Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.EglColor);
            int lineWidth = this.ProfileSettingsElement.HglineWidth;

            drawingData.AddPolyline(points, lineColor, points.Length, lineWidth);
        }

        /// <summary>
        /// Styles the Max RENDATIA series so only its pointers show: small red markers with no
        /// outline, no 3D effect and no brush.
        /// </summary>
        private Line MaxRendatia()
        {
            Line maxRendatiaLine = BuildMaxRendatia();
            maxRendatiaLine.Color = this.ProfileSettingsElement.MaxRendatiaColor;
            // The line itself is fully transparent, so the Max RENDATIA shows only as pointers.
            maxRendatiaLine.Transparency = 100;
            maxRendatiaLine.LinePen.Width = this.ProfileSettingsElement.MaxRendatiaLineWidth;
            maxRendatiaLine.Brush.Visible = false;
            maxRendatiaLine.Pointer.Color = System.Drawing.Color.Transparent;
            maxRendatiaLine.Pointer.Brush.Color = System.Drawing.Color.Red;
            maxRendatiaLine.Pointer.VertSize = 1;
            maxRendatiaLine.Pointer.Dark3D = false;
            maxRendatiaLine.Pointer.Draw3D = false;
            maxRendatiaLine.Pointer.Pen.Visible = false;
            maxRendatiaLine.Pointer.Visible = true;
            return maxRendatiaLine;
        }

        /// <summary>
        /// Reads the profile's stationing table into a map from element ID to two values: whether
        /// the station is user defined, and the station value in stationUnit. When the profile type
        /// has no stationing field, the map is empty and adapters get no user-defined stations.
        /// </summary>
        protected virtual Dictionary<int, ProfileUserDefinedStationData> GetElementIDToUserDefinedStationDataMap(Unit stationUnit)
        {
            Dictionary<int, ProfileUserDefinedStationData> elementIDToUDStationMap = new Dictionary<int, ProfileUserDefinedStationData>();
            // Index 0 is passed as the second argument to the existence check on the stationing
            // field.
            if (DomainDataSet.DomainDataSetType().ModelingElementType(ModelingElementType.Profile)
                .ModelingElementFieldTypeExists("StationingData", 0))
            {                
                IField stationingData = DomainDataSet.ProfileManager.ModelingElementField("StationingData");
                ICollectionFieldListManager stationingDataRow = (ICollectionFieldListManager)stationingData.GetValue(
                                            ProfileSettingsElement.ProfileElementID);
                IField elementIDCollectionField = stationingDataRow.Field("StationingData_ElementID");
                IField userDefinedStationCollectionField = stationingDataRow.Field("StationingData_UserDefinedStation");
                IUnitizedField stationCollectionField = (IUnitizedField)stationingDataRow.Field("StationingData_Station");
                // Setting the working unit makes the station values read below come back in
                // stationUnit.
                stationCollectionField.WorkingUnitIndex = UnitConversionManager.Current.UnitIndexFor(stationUnit);

                IDictionary indexToElementIDMapper = elementIDCollectionField.GetValues();
                IDictionary indexToUDStationMapper = userDefinedStationCollectionField.GetValues();
                IDictionary indexToStationMapper = stationCollectionField.GetValues();
                // Each entry pairs a row key with an element ID. The other two columns are looked
                // up by the row index computed below.
                IDictionaryEnumerator enumerator = indexToElementIDMapper.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    object elementID = enumerator.Value;

                    int index;
                    // Need to reverse index if the data was user entered from right to left
                    if (ProfileSettingsElement.ProfileDirection == (int)ProfileDirectionType.LeftToRightDirection)
                    {
                        index = (int)enumerator.Key;
                    }
                    else
                    {
                        // For right-to-left profiles the row index is mirrored. With 5 rows, key 0
                        // reads row 4 and key 4 reads row 0, so each element ID is paired with the
                        // station data stored at the opposite end of the table.
                        index = indexToElementIDMapper.Count - ((int)enumerator.Key+1);
                    }

                    object data1 = indexToUDStationMapper[index];
                    object data2 = indexToStationMapper[index];
                    // Rows with any missing value are skipped. If an element ID repeats, the last
                    // row read wins.
                    if (elementID != null && data1 != null && data2 != null)
                    {
                        elementIDToUDStationMap[(int)elementID] = new ProfileUserDefinedStationData((int)elementID, (bool)data1, (double)data2);
                    }
                    
                }
            }
            return elementIDToUDStationMap;
        }

        /// <summary>
        /// For each element in the domainElements array, create its correct cs or dts object respectively in the order
        /// that the profile should start with.  That is left to right, or right to left.  Also this method is what sets
        /// the value for the currentStation for the next element to draw.  For us, the next element's left station
        /// will be the previous element's right station.
        /// </summary>
        protected virtual ProfileComponentAdapter[] GetProfileComponentAdapters()
        {   
            // Traversal starts at station 0 with no previous element, so the first adapter gets a
            // previous ID of 0.
            double currentStation = 0;
            int nextElementID = 0;
            int previousElementID = 0;
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap = GetElementIDToUserDefinedStationDataMap(StationUnit);
            ProfileComponentAdapter[] adapters = new ProfileComponentAdapter[DomainElements.Count];
            // Left to right walks the list from index 0, and the next ID is the element that
            // follows. Right to left walks from the end, and the next ID is the element that
            // precedes.
            if (ProfileSettingsElement.ProfileDirection == (int)ProfileDirectionType.LeftToRightDirection)
            {
                for (int i = 0; i < DomainElements.Count; i++)
                {
                    // The last element in traversal order gets a next ID of 0.
                    if (i <= DomainElements.Count - 2)
                    {
                        nextElementID = ((IDomainElement)DomainElements[i + 1]).Id;
                    }
                    else
                    {
                        nextElementID = 0;
                    }
                    IDomainElement domainElement= (IDomainElement)DomainElements[i];
                    ProfileComponentAdapter adapter = BuildProfileComponentAdapterImpl(elementIdToStationDataMap, domainElement, 
                                                                                       nextElementID, ref previousElementID, ref currentStation);
                    adapters[i] = adapter;
                }
            }
            else
            {
                // Adapters are still stored from index 0, so the array is in traversal order
                // either way. With [A, B, C] right to left, C is stored first with next ID B, and
                // A is stored last with next ID 0.
                for (int i = DomainElements.Count - 1; i >= 0; i--)
                {
                    if (i >= 1)
                    {
                        nextElementID = ((IDomainElement)DomainElements[i - 1]).Id;
                    }
                    else
                    {
                        nextElementID = 0;
                    }
                    IDomainElement domainElement = (IDomainElement)DomainElements[i];
                    ProfileComponentAdapter adapter = BuildProfileComponentAdapterImpl(elementIdToStationDataMap, domainElement, 
                                                                                       nextElementID, ref previousElementID, ref currentStation);
                    adapters[DomainElements.Count - 1 - i] = adapter;
                }
            }

            return adapters;
        }

        /// <summary>
        /// Compares the centres of the first and last adapters. The profile counts as left to right
        /// unless the last centre is smaller: centres 100 and 20 give false, while equal centres or
        /// fewer than two adapters give true.
        /// </summary>
        private bool AreAdaptersLeftToRight(ProfileComponentAdapter[] adapters)
        {
            if (adapters.Length >= 2 && adapters[adapters.Length - 1].GetCenterOfStructure() < adapters[0].GetCenterOfStructure())
                return false;

            return true;
        }


        /// <summary>
        /// Builds the chart's RENDATIA area and line for one time step. Each adapter's points are
        /// put in the chosen direction and concatenated, and the count per adapter is remembered.
        /// The joined arrays are then cut back into per-adapter slices so each adapter can add its
        /// own part to the two series.
        /// </summary>
        private void BuildRendatiaAtTime(int atime,
                                    out Area rendatiaArea,
                                    out Line rendatiaLine)
        {
            // All colours come from the settings. The fill is 50 percent transparent, the outline
            // and area lines are hidden, and the area is kept out of the legend.
            rendatiaArea = new Area();
            rendatiaArea.AreaBrush.Color = this.ProfileSettingsElement.RendatiaColor;
            rendatiaArea.AreaBrush.Gradient.Transparency = 50;
            rendatiaArea.AreaLines.Color = this.ProfileSettingsElement.RendatiaColor;
            rendatiaArea.AreaLines.Visible = false;
            rendatiaArea.Brush.Color = this.ProfileSettingsElement.RendatiaColor;
            rendatiaArea.Brush.Gradient.Transparency = 50;
            rendatiaArea.Gradient.Transparency = 50;
            rendatiaArea.LinePen.Color = this.ProfileSettingsElement.RendatiaColor;
            rendatiaArea.LinePen.Visible = false;
            rendatiaArea.LinePen.Width = 1;
            rendatiaArea.Marks.Symbol.Shadow.Height = 1;
            rendatiaArea.Marks.Symbol.Shadow.Visible = false;
            rendatiaArea.Marks.Symbol.Shadow.Width = 1;
            rendatiaArea.Pointer.Style = PointerStyles.None;
            rendatiaArea.ShowInLegend = false;
            rendatiaArea.TopGradient.Transparency = 50;
            rendatiaArea.Transparency = 50;
            rendatiaArea.XValues.DataMember = "X";
            rendatiaArea.XValues.Order = ValueListOrder.Descending;
            rendatiaArea.YValues.DataMember = "Y";
            rendatiaArea.Title = TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"];

            rendatiaLine = new Line();
            rendatiaLine.Pointer.Visible = false;
            rendatiaLine.Title = TextManager.Current["hfwfstp.TeeChartSeriesRENDATIALine"];

            // Adapters are rebuilt here, so every RENDATIA refresh runs GetAdapter again for each
            // element.
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();

            bool makeLeftToRight = AreAdaptersLeftToRight(adapters);

            Syrofen.Support.Support.GeometryPointCollection allRendatiaAreaPoints = new Syrofen.Support.Support.GeometryPointCollection();
            Syrofen.Support.Support.GeometryPointCollection allRendatiaLinePoints = new Syrofen.Support.Support.GeometryPointCollection();
            int[] eachNumRendatiaAreaPointsForAdapter = new int[adapters.Length];
            int[] eachNumRendatiaLinePointsForAdapter = new int[adapters.Length];
            // Each adapter starts with empty collections, so the recorded counts are exactly that
            // adapter's points.
            for (int i = 0; i < adapters.Length; i++)
            {
                ProfileComponentAdapter thisAdapter = adapters[i];
                Syrofen.Support.Support.GeometryPointCollection rendatiaAreaPoints = new Syrofen.Support.Support.GeometryPointCollection();
                Syrofen.Support.Support.GeometryPointCollection rendatiaLinePoints = new Syrofen.Support.Support.GeometryPointCollection();
                thisAdapter.ApplyRendatiaPointsAtTime(atime, makeLeftToRight, rendatiaAreaPoints, rendatiaLinePoints);
                Syrofen.Support.Support.GeometryPoint[] thisAdapterAreaPoints = rendatiaAreaPoints.ToArray();
                Syrofen.Support.Support.GeometryPoint[] thisAdapterLinePoints = rendatiaLinePoints.ToArray();
                ReorderPointsIfNecessary(ref thisAdapterAreaPoints, makeLeftToRight);
                ReorderPointsIfNecessary(ref thisAdapterLinePoints, makeLeftToRight);

                allRendatiaAreaPoints.AddRange(thisAdapterAreaPoints);
                allRendatiaLinePoints.AddRange(thisAdapterLinePoints);
                eachNumRendatiaAreaPointsForAdapter[i] = thisAdapterAreaPoints.Length;
                eachNumRendatiaLinePointsForAdapter[i] = thisAdapterLinePoints.Length;
            }

            Syrofen.Support.Support.GeometryPoint[] allAreaPoints = allRendatiaAreaPoints.ToArray();
            Syrofen.Support.Support.GeometryPoint[] allLinePoints = allRendatiaLinePoints.ToArray();
            // For right to left, the joined arrays, the counts and the adapters are all reversed
            // together so the slices still match their adapters. For example, points [a1 a2 a3 b1
            // b2] with counts [3, 2] become [b2 b1 a3 a2 a1] with counts [2, 3], so B gets b2, b1
            // and A gets a3, a2, a1.
            if (!makeLeftToRight)
            {
                Array.Reverse(allAreaPoints);
                Array.Reverse(allLinePoints);
                Array.Reverse(eachNumRendatiaAreaPointsForAdapter);
                Array.Reverse(eachNumRendatiaLinePointsForAdapter);
                Array.Reverse(adapters);   
            }

            // Only the line points are made non-decreasing in X; the area points keep their order.
            MakeSurePointsAreAscendingX(allLinePoints);

            int arraystartIndex = 0;
            int linestartIndex = 0;
            // The slices follow the counts. With counts [3, 2], the first adapter gets indices 0
            // to 2 and the second gets 3 and 4.
            for (int i = 0; i < adapters.Length; i++)
            {
                Syrofen.Support.Support.GeometryPoint[] adapterAreaPoints =
                    new Syrofen.Support.Support.GeometryPoint[eachNumRendatiaAreaPointsForAdapter[i]];
                Syrofen.Support.Support.GeometryPoint[] adapterLinePoints =
                    new Syrofen.Support.Support.GeometryPoint[eachNumRendatiaLinePointsForAdapter[i]];
                Array.Copy(allAreaPoints, arraystartIndex, adapterAreaPoints, 0, adapterAreaPoints.Length);
                Array.Copy(allLinePoints, linestartIndex, adapterLinePoints, 0, adapterLinePoints.Length);

                adapters[i].ApplyRendatiaPoints(adapterAreaPoints, adapterLinePoints, ref rendatiaArea, ref rendatiaLine);

                arraystartIndex += eachNumRendatiaAreaPointsForAdapter[i];
                linestartIndex += eachNumRendatiaLinePointsForAdapter[i];
            }
        }

        /// <summary>
        /// For drawing data, every adapter adds straight into one shared collection, and the result
        /// is sorted by increasing X. This replaces the per-adapter reorder and slicing used for
        /// the chart series.
        /// </summary>
        private void BuildRendatiaAtTimeGeometry(int atime, out Syrofen.Support.Support.GeometryPoint[] areaPoints, out Syrofen.Support.Support.GeometryPoint[] linePoints)
        {
            Syrofen.Support.Support.GeometryPointCollection allAreaPoints = new Syrofen.Support.Support.GeometryPointCollection();
            Syrofen.Support.Support.GeometryPointCollection allLinePoints = new Syrofen.Support.Support.GeometryPointCollection();

            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();
            bool makeLeftToRight = AreAdaptersLeftToRight(adapters);
            foreach (ProfileComponentAdapter thisAdapter in adapters)
            {
                thisAdapter.ApplyRendatiaPointsAtTime(atime, makeLeftToRight, allAreaPoints, allLinePoints);
            }

            areaPoints = allAreaPoints.ToArray();
            Array.Sort(areaPoints, new Syrofen.Support.Support.GeometryPointComparer(Syrofen.Support.Support.GeometryPointComparer.CompareType.IncreasingX));

            linePoints = allLinePoints.ToArray();
            Array.Sort(linePoints, new Syrofen.Support.Support.GeometryPointComparer(Syrofen.Support.Support.GeometryPointComparer.CompareType.IncreasingX));
        }

        /// <summary>
        /// This method will initialize and return the eglLine Line object.
        /// </summary>
        /// <param name="atime">The time that this line should represent.</param>
        /// <param name="eglLine">The Line to be built and returned.</param>
        private void BuildEglAtTime(int atime,
                                    out Line eglLine)
        {
            eglLine = new Line();
            eglLine.Pointer.Visible = false;
            eglLine.Title = TextManager.Current["hfwfstp.TeeChartSeriesEGL"];

            // EGL works like the RENDATIA build: points are collected per adapter, joined,
            // reversed for right to left, made non-decreasing in X and cut back into per-adapter
            // slices.
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();
            bool makeLeftToRight = AreAdaptersLeftToRight(adapters);

            Syrofen.Support.Support.GeometryPointCollection allEglAreaPoints = new Syrofen.Support.Support.GeometryPointCollection();
            int[] eachNumEglPointsForAdapter = new int[adapters.Length];
            for (int i = 0; i < adapters.Length; i++)
            {
                // Tap nodes are recognised through AllDomainElements at the same index. Their
                // count stays 0, so they get an empty slice below, but ApplyEglPoints is still
                // called for them.
                if (((IDomainElement)AllDomainElements[i]).DomainElementTypeID != (int)DomainElementType.TapNodeElementManager)
                {
                    ProfileComponentAdapter thisAdapter = adapters[i];
                    Syrofen.Support.Support.GeometryPointCollection eglAreaPoints = new Syrofen.Support.Support.GeometryPointCollection();
                    thisAdapter.ApplyEglPointsAtTime(atime, makeLeftToRight, ref eglAreaPoints);
                    Syrofen.Support.Support.GeometryPoint[] thisAdapterPoints = eglAreaPoints.ToArray();
                    ReorderPointsIfNecessary(ref thisAdapterPoints, makeLeftToRight);

                    allEglAreaPoints.AddRange(thisAdapterPoints);
                    eachNumEglPointsForAdapter[i] = thisAdapterPoints.Length;
                }
            }

            Syrofen.Support.Support.GeometryPoint[] allAreaPoints = allEglAreaPoints.ToArray();
            if (!makeLeftToRight)
            {
                Array.Reverse(allAreaPoints);
                Array.Reverse(eachNumEglPointsForAdapter);
                Array.Reverse(adapters);
            }

            MakeSurePointsAreAscendingX(allAreaPoints);

            int startIndex = 0;
            for (int i = 0; i < adapters.Length; i++)
            {
                Syrofen.Support.Support.GeometryPoint[] adapterPoints =
                    new Syrofen.Support.Support.GeometryPoint[eachNumEglPointsForAdapter[i]];
                Array.Copy(allAreaPoints, startIndex, adapterPoints, 0, adapterPoints.Length);

                adapters[i].ApplyEglPoints(adapterPoints, ref eglLine);

                startIndex += eachNumEglPointsForAdapter[i];
            }
        }

        /// <summary>
        /// Same flat collect-and-sort as the RENDATIA geometry. Here tap nodes are recognised by
        /// the adapter's own type ID.
        /// </summary>
        private void BuildEglAtTimeGeometry(int atime, out Syrofen.Support.Support.GeometryPoint[] points)
        {
            Syrofen.Support.Support.GeometryPointCollection allAreaPoints = new Syrofen.Support.Support.GeometryPointCollection();

            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();
            bool makeLeftToRight = AreAdaptersLeftToRight(adapters);
            foreach (ProfileComponentAdapter thisAdapter in adapters)
            {
                if (thisAdapter.DomainElementTypeId != (int)DomainElementType.TapNodeElementManager)
                {
                    thisAdapter.ApplyEglPointsAtTime(atime, makeLeftToRight, ref allAreaPoints);
                }
            }

            points = allAreaPoints.ToArray();
            Array.Sort(points, new Syrofen.Support.Support.GeometryPointComparer(Syrofen.Support.Support.GeometryPointComparer.CompareType.IncreasingX));
        }

        /// <summary>
        /// This method will initialize and return a line that builds the portions of the annotation table that are mapped to a specific time
        /// </summary>
        /// <param name="atime">The time that this line should represent.</param>
        /// <param name="aline">The Line to be built and returned.</param>
        private Line BuildAnnotationTableLineAtTime(int atime, Line aline, bool hasResults)
        {
            // Clearing both the line and CentersOfNodes first makes each call a full rebuild
            // rather than an append.
            aline.Clear();
            ProfileSettingsElement.CentersOfNodes.Clear();
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();                
            // Reversing when the profile runs right to left makes the first adapter the one with
            // the smaller centre, so the table points and centres are added left to right.
            if (!AreAdaptersLeftToRight(adapters))
                Array.Reverse(adapters);

            foreach (ProfileComponentAdapter adapter in adapters)
            {
                adapter.ApplyAnnotationTablePointsAtTime(atime, aline, HasResults);
                
                // Ensure the alignment of capacity x values with RENDATIA/EGL drawn lines, this is used for the annotation table.
                double centerOfStructure = adapter.GetCenterOfStructure();
                // A negative centre is not added to CentersOfNodes.
                if (centerOfStructure >= 0)
                {
                    ProfileSettingsElement.CentersOfNodes.Add(centerOfStructure);                                        
                }
            }

            return aline;
        }

        /// <summary>
        /// Unlike the chart version, the adapters are used in traversal order without reversing,
        /// and no centres are recorded.
        /// </summary>
        private void AddAnnotationTableLineAtTimeDrawingData(int time, ScaledProfileDrawingData drawingData, bool hasResults)
        {
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();
            foreach (ProfileComponentAdapter adapter in adapters)
            {
                adapter.ApplyAnnotationTablePointsAtTime(time, drawingData, HasResults);
            }
        }

        /// <summary>
        /// This method will initialize and return a line based on the time passed.  The line will represent the flows across the
        /// profile at that time.
        /// </summary>
        private Line BuildDischargeAtTime(int atime)
        {
            Line dischargeLine = new Line();
            dischargeLine.Pointer.Visible = false;
            return dischargeLine;
        }

        /// <summary>
        /// The Max RENDATIA points come only from the adapters; each one adds its own points to the
        /// shared line using the data set.
        /// </summary>
        private Line BuildMaxRendatia()
        {
            // An existing Max RENDATIA series is reused and cleared, so each rebuild refills it instead
            // of adding a second one.
            Line maxRendatiaLine = (Line)this.TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesMaxRENDATIA"]);
            if (null == maxRendatiaLine)
            {
                maxRendatiaLine = new Line();
                maxRendatiaLine.Pointer.Visible = false;
                maxRendatiaLine.Title = TextManager.Current["hfwfstp.TeeChartSeriesMaxRENDATIA"];
            }
            else
            {
                maxRendatiaLine.Clear();
            }

            // If no adapter adds a point, the line stays empty, and AddMaxRendatiaSeries then
            // leaves it off the chart.
            ProfileComponentAdapter[] adapters = GetProfileComponentAdapters();
            foreach (ProfileComponentAdapter adapter in adapters)
            {
                adapter.ApplyMaxRendatiaPoints(maxRendatiaLine, DomainDataSet);
            }

            return maxRendatiaLine;
        }

        private void ReorderPointsIfNecessary(ref Syrofen.Support.Support.GeometryPoint[] currentPoints, bool makeLeftToRight)
        {
            // Arrays with fewer than two points are left alone.
            if (currentPoints.Length >= 2)
            {
                double deltaX = currentPoints[currentPoints.Length - 1].X - currentPoints[0].X;

                // Only the first and last X are compared. For left to right, X running from 50 to
                // 20 gives a delta of -30, so the points are reversed. For right to left, any
                // delta of 0 or more reverses them, including equal end points.
                bool reverseThem = makeLeftToRight
                                   ? deltaX < 0
                                   : deltaX >= 0;
                if (reverseThem)
                {
                    Array.Reverse(currentPoints);
                }
            }
        }

        private void MakeSurePointsAreAscendingX(Syrofen.Support.Support.GeometryPoint[] points)
        {
            if (points != null && points.Length >= 2)
            {
                // Each X that falls below its predecessor is raised to the predecessor's value, so
                // X values 0, 10, 8, 12 become 0, 10, 10, 12. The array is changed in place.
                for (int i = 1; i < points.Length; i ++)
                {
                    if (points[i].X < points[i-1].X)
                    {
                        points[i].X = points[i-1].X;
                    }
                }
            }
        }


        /// <summary>
        /// We pass this an array of GeometryPoints containing the vertices of a tap or manhole.
        /// The vertices are given in the order [topRight, topLeft, bottomLeft, bottomRight].
        /// This returns a list of points that model an ellipse inscribed in a rectangle whose 
        /// vertices are the points in the given array.  It can be used to model manholes or taps.
        /// </summary>
        private Syrofen.Support.Support.GeometryPoint[] GetEllipse(Syrofen.Support.Support.GeometryPoint[] tapBounds)
        {
            // The ellipse uses 40 points at equal angle steps of 2π/40, which is 9 degrees,
            // starting at angle 0.
            int numPoints = 40;

            // We get the corner points (they're already in TLBR order for us)
            Syrofen.Support.Support.GeometryPoint[] pt = new Syrofen.Support.Support.GeometryPoint[numPoints];

            // Check for null or potentially invisble values
            if ((tapBounds[0].X - tapBounds[1].X == 0) || (tapBounds[0].Y - tapBounds[2].Y == 0))
            {
                // A zero width between index 0 and 1, or a zero height between index 0 and 2,
                // returns the 40-element array unfilled.
                return pt;
            }
            // The rectangle spans the points at index 0 and 2. Abs keeps both semi-axes positive
            // whichever way round those corners are: X 10 and 0 with Y 6 and 2 give a = 5, b = 2,
            // around a centre of (5, 4).
            Syrofen.Support.Support.GeometryRectangle bounds = Syrofen.Support.Support.GeometryRectangle.FromLTRB(tapBounds[0].X, tapBounds[0].Y, tapBounds[2].X, tapBounds[2].Y);

            double a = Math.Abs(bounds.Width) / 2.0;
            double b = Math.Abs(bounds.Height) / 2.0;
            double fullCircle = 2 * Math.PI;
            double start = 0;
            double increment = fullCircle / numPoints;

            double degree = start;

            for (int i = 0; i < numPoints; ++i)
            {
                pt[i].X = a * Math.Cos(degree) + bounds.Center.X;
                pt[i].Y = b * Math.Sin(degree) + bounds.Center.Y;
                degree += increment;
            }
            return pt;
        }


        /// <summary>
        /// Collects every adapter's points into profile-wide arrays in left-to-right order. Tap
        /// nodes add no top, ground or bottom points, but they add their four-point box and, for
        /// drop taps with a lateral, a drop line. Every adapter adds one annotation point and one
        /// label, so those two arrays stay index-aligned.
        /// </summary>
        protected void GetStructurePoints(ProfileComponentAdapter[] adapters,
                                        out Syrofen.Support.Support.GeometryPoint[] topLinePoints,
                                        out Syrofen.Support.Support.GeometryPoint[] groundLinePoints,
                                        out Syrofen.Support.Support.GeometryPoint[] bottomLinePoints,
                                        out Syrofen.Support.Support.GeometryPoint[] annotationPoints,
                                        out string[] annotationLabels,
                                        out Syrofen.Support.Support.GeometryPoint[] tapPoints,
                                        out Syrofen.Support.Support.GeometryPoint[] tapDropPoints)
        {
            // One direction is used for all adapters, and each piece is put in that order before
            // it is appended.
            bool makeLeftToRight = AreAdaptersLeftToRight(adapters);

            //  Use these to build the data needed for drawing.
            List<Syrofen.Support.Support.GeometryPoint> allTopPoints = new List<Syrofen.Support.Support.GeometryPoint>();
            List<Syrofen.Support.Support.GeometryPoint> allGroundPoints = new List<Syrofen.Support.Support.GeometryPoint>();
            List<Syrofen.Support.Support.GeometryPoint> allBottomPoints = new List<Syrofen.Support.Support.GeometryPoint>();
            List<Syrofen.Support.Support.GeometryPoint> allAnnotationPoints = new List<Syrofen.Support.Support.GeometryPoint>();
            List<Syrofen.Support.Support.GeometryPoint> allTapPoints = new List<Syrofen.Support.Support.GeometryPoint>();
            List<Syrofen.Support.Support.GeometryPoint> allTapDropPoints = new List<Syrofen.Support.Support.GeometryPoint>();
            List<string> allAnnotationLabels = new List<string>();
            for (int i = 0; i < adapters.Length; ++i)
            {
                Syrofen.Support.Support.GeometryPoint[] topPoints;
                Syrofen.Support.Support.GeometryPoint[] groundPoints;
                Syrofen.Support.Support.GeometryPoint[] bottomPoints;
                Syrofen.Support.Support.GeometryPoint centralBottom;
                string centralBottomAnnotationLabel;
                Syrofen.Support.Support.GeometryPoint[] tapDropPts;

                adapters[i].GetStructurePoints(out topPoints, out groundPoints, out bottomPoints, out centralBottom,
                                               out centralBottomAnnotationLabel, out tapDropPts);

                if (((IDomainElement)AllDomainElements[i]).DomainElementTypeID != (int)DomainElementType.TapNodeElementManager)
                {
                    ReorderPointsIfNecessary(ref topPoints, makeLeftToRight);
                    allTopPoints.AddRange(topPoints);

                    ReorderPointsIfNecessary(ref bottomPoints, makeLeftToRight);
                    allBottomPoints.AddRange(bottomPoints);

                    ReorderPointsIfNecessary(ref groundPoints, makeLeftToRight);
                    allGroundPoints.AddRange(groundPoints);
                }

                // The annotation point and label are added for every adapter, taps included.
                allAnnotationPoints.Add(centralBottom);
                allAnnotationLabels.Add(centralBottomAnnotationLabel);

                if (((IDomainElement)AllDomainElements[i]).DomainElementTypeID == (int)DomainElementType.TapNodeElementManager)
                {
                    if (adapters[i].IsDropTap())
                    {
                        double dropHeight = 0;
                        int attachedLateralId = adapters[i].GetAttachedLateralId();
                        IUnitizedField lateralDiameter = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField("Physical_LateralDiameter", 4, 24);
                        // With no attached lateral, neither the box nor the drop line changes, and
                        // no drop line is added.
                        if (attachedLateralId != 0)
                        {
                            dropHeight = (double)adapters[i].GetUnitizedFieldValue(lateralDiameter, attachedLateralId, ProfileComponentAdapter.ProfileUnitType.Elevation);

                            Syrofen.Support.Support.GeometryPoint[] dropLineBottomPts = (Syrofen.Support.Support.GeometryPoint[])tapDropPts.Clone();
                            // With Y at 100 for indices 0 and 1, Y at 98 for indices 2 and 3, and
                            // a lateral of 1.5, the drop-line copy gets 100.75, 100.75, 98, 98.
                            // The tap box becomes 101.5, 101.5, 100, 100, which is a box one
                            // lateral high sitting on the old top.
                            dropLineBottomPts[0].Y += dropHeight / 2;
                            dropLineBottomPts[1].Y += dropHeight / 2;
                            tapDropPts[2].Y = tapDropPts[1].Y;
                            tapDropPts[3].Y = tapDropPts[0].Y;
                            tapDropPts[0].Y += dropHeight;
                            tapDropPts[1].Y += dropHeight;

                            // reorder the points if right to left...
                            ReorderPointsIfNecessary(ref dropLineBottomPts, makeLeftToRight);
                            allTapDropPoints.AddRange(dropLineBottomPts);

                        }
                    }

                    // reorder points if right to left
                    ReorderPointsIfNecessary(ref tapDropPts, makeLeftToRight);
                    allTapPoints.AddRange(tapDropPts);
                }
            }

            // Reversing the joined lists, after each piece was put in right-to-left order, gives
            // left-to-right order overall. Labels are reversed with their points so they stay
            // aligned.
            if (!makeLeftToRight)
            {
                allTopPoints.Reverse();
                allGroundPoints.Reverse();
                allBottomPoints.Reverse();
                allAnnotationPoints.Reverse();
                allAnnotationLabels.Reverse();
                allTapPoints.Reverse();
            }

            topLinePoints = allTopPoints.ToArray();
            groundLinePoints = allGroundPoints.ToArray();
            bottomLinePoints = allBottomPoints.ToArray();
            annotationPoints = allAnnotationPoints.ToArray();
            annotationLabels = allAnnotationLabels.ToArray();
            tapPoints = allTapPoints.ToArray();
            tapDropPoints = allTapDropPoints.ToArray();

            // The three line arrays are made non-decreasing in X after the reversal, so the chart
            // lines never step backwards.
            MakeSurePointsAreAscendingX(topLinePoints);
            MakeSurePointsAreAscendingX(groundLinePoints);
            MakeSurePointsAreAscendingX(bottomLinePoints);
        }


        protected virtual void ApplyStructurePoints(ProfileComponentAdapter adapter, ProfileSettingsElement profileSettingsElement)
        {
            adapter.ApplyStructurePoints(profileSettingsElement);
        }

        /// <summary>
        /// Appends the collected points to the settings element's series. The tap arrays are read
        /// in groups of four points, one box per tap.
        /// </summary>
        protected void ApplyStructurePoints(ProfileSettingsElement profileSettingsElement,
                                    Syrofen.Support.Support.GeometryPoint[] topLinePoints,
                                    Syrofen.Support.Support.GeometryPoint[] groundLinePoints,
                                    Syrofen.Support.Support.GeometryPoint[] bottomLinePoints,
                                    Syrofen.Support.Support.GeometryPoint[] annotationPoints,
                                    string[] annotationLabels,
                                    Syrofen.Support.Support.GeometryPoint[] tapLinePoints,
                                    Syrofen.Support.Support.GeometryPoint[] tapDropLinePoints)
        {
            for (int i = 0; i < topLinePoints.Length; i++)
            {
                profileSettingsElement.StructureTopLine.Add(topLinePoints[i].X, topLinePoints[i].Y);
            }
            for (int i = 0; i < groundLinePoints.Length; i++)
            {
                profileSettingsElement.GroundLine.Add(groundLinePoints[i].X, groundLinePoints[i].Y);
                // The ground points also feed the dashed ground series.
                profileSettingsElement.GroundDashedLine.Add(groundLinePoints[i].X, groundLinePoints[i].Y);
            }
            for (int i = 0; i < bottomLinePoints.Length; i++)
            {
                profileSettingsElement.StructureBottomLine.Add(bottomLinePoints[i].X, bottomLinePoints[i].Y);
            }
            // Each group of four tap points is turned into a 40-point ellipse inscribed in that
            // box.
            for (int i = 0; i < tapLinePoints.Length; i += 4)
            {
                Syrofen.Support.Support.GeometryPoint[] points = new Syrofen.Support.Support.GeometryPoint[4];
                points[0] = tapLinePoints[i];
                points[1] = tapLinePoints[i + 1];
                points[2] = tapLinePoints[i + 2];
                points[3] = tapLinePoints[i + 3];

                Syrofen.Support.Support.GeometryPoint[] ellipsePts = new Syrofen.Support.Support.GeometryPoint[40];
                ellipsePts = GetEllipse(points);

                for (int pts = 0; pts < ellipsePts.Length; pts++)
                {
                    profileSettingsElement.TapLine.Add(ellipsePts[pts].X, ellipsePts[pts].Y);
                }

                // Last point in series must be closed.  Z is the null invisible...
                profileSettingsElement.TapLine.Add(ellipsePts[0].X, ellipsePts[0].Y);
                // The extra point, offset by one from the first tap corner, is added with a
                // transparent colour so it is not drawn, which keeps the next ellipse from being
                // joined to this one.
                profileSettingsElement.TapLine.Add(tapLinePoints[0].X + 1, tapLinePoints[0].Y + 1, System.Drawing.Color.Transparent);
            }

            // The four drop points are added in the order 0, 3, 2, 1, then a transparent point
            // ends the group before the next drop line.
            for (int i = 0; i < tapDropLinePoints.Length; i += 4)
            {
                profileSettingsElement.TapDropLine.Add(tapDropLinePoints[i].X, tapDropLinePoints[i].Y);
                profileSettingsElement.TapDropLine.Add(tapDropLinePoints[i + 3].X, tapDropLinePoints[i + 3].Y);
                profileSettingsElement.TapDropLine.Add(tapDropLinePoints[i + 2].X, tapDropLinePoints[i + 2].Y);
                profileSettingsElement.TapDropLine.Add(tapDropLinePoints[i + 1].X, tapDropLinePoints[i + 1].Y);

                profileSettingsElement.TapDropLine.Add(tapLinePoints[i].X + 1, tapLinePoints[i].Y + 1, System.Drawing.Color.Transparent);
            }


            // Each label is set at the same index as the point just added.
            for (int i = 0; i < annotationPoints.Length; i++)
            {
                profileSettingsElement.Annotation.Add(annotationPoints[i].X, annotationPoints[i].Y);
                profileSettingsElement.Annotation.Labels[i] = annotationLabels[i];
            }
        }

        /// <summary>
        /// Adds one adapter's structure to the drawing data. The ground line is joined across
        /// adapters through LastGroundLinePoint. The node centre is recorded for the annotation
        /// table, and the bottom points are kept for the RENDATIA fill.
        /// </summary>
        protected virtual void ApplyStructurePoints(ProfileComponentAdapter adapter, ScaledProfileDrawingData drawingData,
                                                    bool includeLabels, bool makeLeftToRight,
                                                    bool includeGroundLine, bool includeStructureTopLine,
                                                    bool includeStructureBottomLine)
        {
            Syrofen.Support.Support.GeometryPoint[] topPoints;
            Syrofen.Support.Support.GeometryPoint[] groundPoints;
            Syrofen.Support.Support.GeometryPoint[] bottomPoints;
            Syrofen.Support.Support.GeometryPoint[] tapDropPts;
            Syrofen.Support.Support.GeometryPoint centralBottom;
            string centralBottomLabel;
            bool isTap = false;
            bool isDropTap = false;
            adapter.GetStructurePoints(out topPoints, out groundPoints, out bottomPoints, out centralBottom,
                                       out centralBottomLabel, out tapDropPts);
            // Fewer than two top points fall back to the ground points. So whenever the ground has
            // at least two points, the code below can rely on at least two top points.
            if (topPoints.Length < 2)
            {
                topPoints = groundPoints;
            }
            ReorderPointsIfNecessary(ref topPoints, makeLeftToRight);
            ReorderPointsIfNecessary(ref groundPoints, makeLeftToRight);
            ReorderPointsIfNecessary(ref bottomPoints, makeLeftToRight);

            // For taps, the ground line and both structure lines are turned off, so only the tap
            // box, the drop line and the label can be drawn.
            if (adapter.DomainElementTypeId == (int)DomainElementType.TapNodeElementManager)
            {
                isTap = true;
                isDropTap = adapter.IsDropTap();
                includeStructureTopLine = false;
                includeStructureBottomLine = false;
                includeGroundLine = false;
            }

            // The tap is handled first so right to left tap vertices are correctly reordered.
            if (isTap && tapDropPts != null && tapDropPts.Length >= 4)
            {
                Syrofen.Support.Support.DrawingColor structureLineColor =
                     Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.StructureColor);
                int structureLineWidth = this.ProfileSettingsElement.StructureLineWidth;


                // The drop line is added even when no lateral is attached; in that case the height
                // is 0 and the points keep their original Y.
                if (isDropTap)
                {
                    // Will add in height of attached lateral
                    double dropHeight = 0;
                    int attachedLateralId = adapter.GetAttachedLateralId();
                    IUnitizedField lateralDiameter = (IUnitizedField)DomainDataSet.FieldManager.DomainElementField("Physical_LateralDiameter", 4, 24);
                    if (attachedLateralId != 0)
                    {
                        dropHeight = (double)adapter.GetUnitizedFieldValue(lateralDiameter, attachedLateralId, ProfileComponentAdapter.ProfileUnitType.Elevation);
                    }

                    // The same height adjustment as in GetStructurePoints: the copy's first two
                    // points rise by half the lateral, and the box becomes one lateral high on top
                    // of its old top.
                    Syrofen.Support.Support.GeometryPoint[] dropLineBottomPts = (Syrofen.Support.Support.GeometryPoint[])tapDropPts.Clone();
                    dropLineBottomPts[0].Y += dropHeight / 2;
                    dropLineBottomPts[1].Y += dropHeight / 2;
                    tapDropPts[2].Y = tapDropPts[1].Y;
                    tapDropPts[3].Y = tapDropPts[0].Y;
                    tapDropPts[0].Y += dropHeight;
                    tapDropPts[1].Y += dropHeight;

                    // After the swap, the copy runs 0, 3, 2, 1, the same order TapDropLine uses on
                    // the chart. It goes from a raised point down, across the low pair, and back
                    // up to the other raised point.
                    Syrofen.Support.Support.GeometryPoint holdPoint = dropLineBottomPts[3];
                    dropLineBottomPts[3] = dropLineBottomPts[1];
                    dropLineBottomPts[1] = holdPoint;

                    // Swap points 3 and 1 to create a line
                    drawingData.AddPolyline(dropLineBottomPts, structureLineColor, 4, structureLineWidth);
               }


                // Each four-point box becomes a closed ellipse: its 40 points plus the first one
                // again, 41 in all.
                for (int i = 0; i < tapDropPts.Length; i += 4)
                {
                    Syrofen.Support.Support.GeometryPoint[] points = new Syrofen.Support.Support.GeometryPoint[4];
                    points[0] = tapDropPts[i];
                    points[1] = tapDropPts[i + 1];
                    points[2] = tapDropPts[i + 2];
                    points[3] = tapDropPts[i + 3];

                    Syrofen.Support.Support.GeometryPointCollection ellipsePts = new Syrofen.Support.Support.GeometryPointCollection();
                    ellipsePts.AddRange(GetEllipse(points));
                    ellipsePts.Add(ellipsePts[0]);
                    Syrofen.Support.Support.GeometryPoint[] tmpArray = new Syrofen.Support.Support.GeometryPoint[ellipsePts.Count];
                    tmpArray = ellipsePts.ToArray();

                    drawingData.AddPolyline(tmpArray, structureLineColor, ellipsePts.Count, structureLineWidth);
                }
            }

            Syrofen.Support.Support.DrawingColor groundLineColor =
                Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.GroundColor);
            int groundLineWidth = this.ProfileSettingsElement.GroundLineWidth;
            // Ground, the top outline and the node centre are handled only when the ground has at
            // least two points.
            if (groundPoints != null && groundPoints.Length >= 2)
            {
                if (includeGroundLine)
                {
                    // When an earlier adapter drew ground, a two-point segment joins its last
                    // ground point to this adapter's first, so gaps between adapters are closed.
                    if (drawingData.HasLastGroundLinePoint)
                    {
                        drawingData.AddPolyline(new Syrofen.Support.Support.GeometryPoint[] { drawingData.LastGroundLinePoint, groundPoints[0] },
                                                groundLineColor, 2, groundLineWidth);
                    }
                    drawingData.AddPolyline(groundPoints, groundLineColor, groundPoints.Length, groundLineWidth);
                    drawingData.LastGroundLinePoint = groundPoints[groundPoints.Length - 1];
                }

                if (includeStructureTopLine)
                {
                    Syrofen.Support.Support.GeometryPoint[] polygon;
                    // With two points on both top and bottom, the first two of each form a closed
                    // five-point outline. Otherwise only the first two top points are drawn.
                    if ((topPoints != null && topPoints.Length > 1) &&
                        (bottomPoints != null && bottomPoints.Length > 1))
                    {
                        polygon = new Syrofen.Support.Support.GeometryPoint[] { topPoints[0], topPoints[1], bottomPoints[1], bottomPoints[0], topPoints[0] };
                    }
                    else
                    {
                        polygon = new Syrofen.Support.Support.GeometryPoint[] { topPoints[0], topPoints[1] };
                    }

                    Syrofen.Support.Support.DrawingColor structureLineColor =
                         Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.StructureColor);
                    int structureLineWidth = this.ProfileSettingsElement.StructureLineWidth;
                    drawingData.AddPolyline(polygon, structureLineColor, polygon.Length, structureLineWidth);
                }

                // The centre is the midpoint of the smallest and largest X over the top and bottom
                // points. Top X 10 to 14 and bottom X 11 to 13 give 12.
                double minTopX = double.MaxValue, maxTopX = Double.MinValue;
                for (int i = 0; i < topPoints.Length; i++)
                {
                    if (minTopX > topPoints[i].X) minTopX = topPoints[i].X;
                    if (maxTopX < topPoints[i].X) maxTopX = topPoints[i].X;
                }
                for (int i = 0; i < bottomPoints.Length; i++)
                {
                    if (minTopX > bottomPoints[i].X) minTopX = bottomPoints[i].X;
                    if (maxTopX < bottomPoints[i].X) maxTopX = bottomPoints[i].X;
                }
                // Add the mid-point of the node for annotation center line purposes...
                drawingData.AddNodeStructureCenterX(minTopX + (0.5 * (maxTopX - minTopX)));
            }

            // The full top line is drawn after the outline above, using all of its points.
            if (includeStructureTopLine)
            {
                Syrofen.Support.Support.DrawingColor structureLineColor =
                     Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.StructureColor);
                int structureLineWidth = this.ProfileSettingsElement.StructureLineWidth;
                drawingData.AddPolyline(topPoints, structureLineColor, topPoints.Length, structureLineWidth);
            }
            // The bottom line is drawn, and its points are also added to BottomLinePoints.
            if (includeStructureBottomLine)
            {
                Syrofen.Support.Support.DrawingColor structureLineColor =
                     Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.StructureColor);
                int structureLineWidth = this.ProfileSettingsElement.StructureLineWidth;
                drawingData.AddPolyline(bottomPoints, structureLineColor, bottomPoints.Length, structureLineWidth);
                // These bottom points are collected for the RENDATIA fill polygon built later in
                // AddRendatiaAtTimeDrawingData.
                drawingData.BottomLinePoints.AddRange(bottomPoints);
            }

            // The label is drawn at the adapter's central bottom point in the structure colour.
            if (includeLabels)
            {
                Syrofen.Support.Support.DrawingColor color =
                    Syrofen.Framework.Windows.Forms.Library.ColorLibrary.ToDrawingColor(this.ProfileSettingsElement.StructureColor);
                drawingData.AddText(centralBottom, color, centralBottomLabel.ToCharArray(), centralBottomLabel.Length);
            }
        }

        protected bool IsAnimationAvailable
        {
            get { return m_IsAnimationAvailable; }
            set { m_IsAnimationAvailable = value; }
        }

        /// <summary>
        /// False by default, which skips every EGL series and all EGL drawing data. Subclasses
        /// override it to enable EGL.
        /// </summary>
        protected virtual bool SupportsEGL
        {
            get { return false; }
        }

        /// <summary>
        /// True when a series with the RENDATIA area title is on the chart. The time-step updates
        /// use it as their guard.
        /// </summary>
        private bool IsRendatiaAdded
        {
            get { return TeeChart.Series.WithTitle(TextManager.Current["hfwfstp.TeeChartSeriesRENDATIAArea"]) != null; }
        }

        /// <summary>
        /// Settable so a subclass can supply the elements the adapters are built from.
        /// </summary>
        protected ArrayList DomainElements
        {
            get { return m_domainElements; }
            set { m_domainElements = value; }
        }
        /// <summary>
        /// Indexed in step with the adapter array by the tap-node checks.
        /// </summary>
        protected ArrayList AllDomainElements
        {
            get { return m_AllDomainElements; }
            set { m_AllDomainElements = value; }
        }
        protected TChart TeeChart
        {
            get { return m_teeChart; }
            set { m_teeChart = value; }
        }
        /// <summary>
        /// Read-only here. It is set only by GetProfileSettings and BuildProfile.
        /// </summary>
        protected ProfileSettingsElement ProfileSettingsElement
        {
            get { return m_profileSettingsElement; }
        }
        protected IDomainDataSet DomainDataSet
        {
            get { return m_domainDataSet; }
            set { m_domainDataSet = value; }
        }
        protected IDomainProject DomainProject
        {
            get { return m_domainProject; }
            set { m_domainProject = value; }
        }
        protected Unit StationUnit
        {
            get { return m_stationUnit; }
            set { m_stationUnit = value; }
        }
        protected Unit ElevationUnit
        {
            get { return m_elevationUnit; }
            set { m_elevationUnit = value; }
        }
        protected Unit DischargeUnit
        {
            get { return m_dischargeUnit; }
            set { m_dischargeUnit = value; }
        }
        protected Unit SlopeUnit
        {
            get { return m_slopeUnit; }
            set { m_slopeUnit = value; }
        }
        protected Unit RiseUnit
        {
            get { return m_riseUnit; }
            set { m_riseUnit = value; }
        }
        protected int StationDecimalDigits
        {
            get { return m_stationDecimalDigits; }
            set { m_stationDecimalDigits = value; }
        }

        protected int ElevationDecimalDigits
        {
            get { return m_elevationDecimalDigits; }
            set { m_elevationDecimalDigits = value; }
        }

        protected int DischargeDecimalDigits
        {
            get { return m_dischargeDecimalDigits; }
            set { m_dischargeDecimalDigits = value; }
        }

        protected int SlopeDecimalDigits
        {
            get { return m_slopeDecimalDigits; }
            set { m_slopeDecimalDigits = value; }
        }

        protected int RiseDecimalDigits
        {
            get { return m_riseDecimalDigits; }
            set { m_riseDecimalDigits = value; }
        }
        /// <summary>
        /// Used only to fetch the settings element for a profile ID.
        /// </summary>
        private ProfileSettingsElementManager ProfileSettingsElementManager
        {
            get { return m_profileSettingsElementManager; }
        }
    }
}
