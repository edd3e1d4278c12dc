namespace Syrofen.StormSewer.Support.Profiling
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;

    using Syrofen.Domain;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Domain.StormSewer.Library;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Grid;
    using Syrofen.Framework.Windows.Forms.Steema.Tools.Profiling;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;

    using Steema.TeeChart.Drawing;
    using Steema.TeeChart.Styles;
    /// <summary>
    ///This class is used to get profile information for a profile component.
    /// </summary>
    public abstract class ConduitProfileComponentAdapter : LinkProfileComponentAdapterBase
    #region Standard Constructors
    {
        /// <summary>
        /// Ctor of ConduitProfileComponentAdapter class.
        /// </summary>
        /// <param name="aprofileSettingsElement">Element node of the xml string elementd that holds all the settings in one profile view.</param>
        /// <param name="domainElementId">Element id of the domain element.</param>
        /// <param name="aproject">Project object.</param>
        /// <param name="resultProfileAdapter">Object which holds all the result data to make profile drawing.</param> <param name="aleftStation">Start offset station of the profile component in the profile.</param>
        /// <param name="apreviousElementId">Element id of the commponent previous to the profile component in the profile.</param>
        /// <param name="anextElementId">Element id of the commponent next to profile component in the profile.</param>
        /// <param name="elementIdToStationDataMap">Element id to its matching user defined station data map, this is used for decision to use which kind of station algorithm the profile component use.</param>
        /// <param name="astationUnit">The unit of station.</param>
        /// <param name="astationDecimalDigits">The decimal digits of station.</param>
        /// <param name="aelevationUnit">The unit of elevation.</param>
        /// <param name="aelevationDecimalDigits">The decimal digits of elevation.</param>
        /// <param name="adischargeUnit">The unit of discharge.</param>
        /// <param name="adischargeDecimalDigits">The decimal digits of discharge.</param>
        /// <param name="aslopeUnit">The unit of slope.</param>
        /// <param name="aslopeDecimalDigits">The decimal digits of slope.</param>
        /// <param name="ariseUnit">The unit of rise.</param>
        /// <param name="ariseDecimalDigits">The decimal digits of rise.</param>
        public ConduitProfileComponentAdapter(
            ProfileSettingsElement aprofileSettingsElement,
            int domainElementId,
            IDomainProject aproject,
            ILinkResultProfileAdapter resultProfileAdapter,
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
            int ariseDecimalDigits)
        : base(
            aprofileSettingsElement,
            domainElementId,
            aproject,
            resultProfileAdapter,
            aleftStation,
            apreviousElementId,
            anextElementId,
            elementIdToStationDataMap,
            astationUnit,
            astationDecimalDigits,
            aelevationUnit,
            aelevationDecimalDigits,
            adischargeUnit,
            adischargeDecimalDigits,
            aslopeUnit,
            aslopeDecimalDigits,
            ariseUnit,
            ariseDecimalDigits)
        { }

        /// <summary>
        /// Ctor of ConduitProfileComponentAdapter class without internal profile settings.
        /// </summary>
        /// <param name="domainElementId">Element id of the domain element.</param>
        /// <param name="aproject">Project object.</param>
        /// <param name="resultProfileAdapter">Object which holds all the result data to make profile drawing.</param> <param name="aleftStation">Start offset station of the profile component in the profile.</param>
        /// <param name="apreviousElementId">Element id of the commponent previous to the profile component in the profile.</param>
        /// <param name="anextElementId">Element id of the commponent next to profile component in the profile.</param>
        /// <param name="elementIdToStationDataMap">Element id to its matching user defined station data map, this is used for decision to use which kind of station algorithm the profile component use.</param>
        public ConduitProfileComponentAdapter(
            int domainElementId,
            IDomainProject aproject,
            ILinkResultProfileAdapter resultProfileAdapter,
            double aleftStation,
            int apreviousElementId,
            int anextElementId,
            Dictionary<int, ProfileUserDefinedStationData> elementIdToStationDataMap)
        : base(
            null,
            domainElementId,
            aproject,
            resultProfileAdapter,
            aleftStation,
            apreviousElementId,
            anextElementId,
            elementIdToStationDataMap,
            Unit.Feet,
            0,
            Unit.Feet,
            0,
            Unit.CFS,
            0,
            Unit.FootPerFoot,
            0,
            Unit.Feet,
            0)
        { }
        #endregion
        #region Public Properties
        /// <summary>
        /// Gets the link's upstream top elevation coordinate.
        /// </summary>
        public override double UpstreamTopElevation
        {
            get
            {
                // Top elevation is invert plus conduit height, so a changed invert for a pond
                // outlet conduit also moves its top.
                return UpstreamInvertElevation + Height;
            }
        }

        /// <summary>
        /// Gets the link's downstream top elevation coordinate.
        /// </summary>
        public override double DownstreamTopElevation
        {
            get
            {
                return DownstreamInvertElevation + Height;
            }
        }

        /// <summary>
        /// Gets the link's upstream invert elevation.
        /// </summary>
        public override double UpstreamInvertElevation
        {
            get
            {
                // The pond composite outlet support element is "modeled" as a special plain "virtual" conduit
                // connecting the Storage node and the pond node.  The invert and inlet head loss is always 0, but
                // the RENDATIA and EGL values are from the composite outlet.
                if (this.IsSectionTypeVirtual() && this.IsPondOutletStructureType(this.StartNodeID)
                    && this.hasControlStructure(this.StartNodeID))
                {
                    IField partOfCompositeOutletStructureField =
                        this.DomainElementManager
                                .DomainDataSet
                                .DomainElementManager(PondCompositeOutletElementTypeId)
                                .DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical");

                    // The composite outlet structure id is read from the pond outlet node, not
                    // from this conduit.
                    int compositeOutletStructureID = (int)partOfCompositeOutletStructureField.GetValue(this.StartNodeID);

                    if (
                        this.DomainElementManager.DomainDataSet.
                            SupportElementManager(ControlStructureElementTypeId)
                                .Exists(compositeOutletStructureID))
                    {
                        return OutletStructureLibrary
                            .GetControlStructureMinimumElevation(
                                this.DomainElementManager.DomainDataSet,
                                compositeOutletStructureID);
                    }
                }

                return base.UpstreamInvertElevation;
            }
        }

        /// <summary>
        /// Gets the link's downstream invert elevation.
        /// </summary>
        public override double DownstreamInvertElevation
        {
            get
            {
                // The pond composite outlet support element is "modeled" as a special plain "virtual" conduit
                // connecting the Storage node and the pond node.  The invert and inlet head loss is always 0, but
                // the RENDATIA and EGL values are from the composite outlet.
                if (this.IsSectionTypeVirtual() && this.IsPondOutletStructureType(this.StopNodeID)
                    && this.hasControlStructure(this.StopNodeID))
                {
                    IField partOfCompositeOutletStructureField =
                        this.DomainElementManager
                                .DomainDataSet
                                .DomainElementManager(PondCompositeOutletElementTypeId)
                                .DomainElementField("PondCompositeOutletType_CompositeOutletStrucuteID", "Physical");

                    int compositeOutletStructureID = (int)partOfCompositeOutletStructureField.GetValue(this.StopNodeID);

                    if (
                        this.DomainElementManager.DomainDataSet.
                            SupportElementManager(ControlStructureElementTypeId)
                                .Exists(compositeOutletStructureID))
                    {
                        return OutletStructureLibrary
                            .GetControlStructureMinimumElevation(
                                this.DomainElementManager.DomainDataSet,
                                compositeOutletStructureID);
                    }
                }

                return base.DownstreamInvertElevation;
            }
        }
        #endregion
        #region Public Methods

        /// <summary>
        /// Adds the rendatia points at the specified time.
        /// </summary>
        /// <param name="atime">Time which the points are got in.</param>
        /// <param name="areaPointCollection">area point collection object which is used to hold closed point collection of each element of the profile component.</param>
        /// <param name="linePointCollection">line point collection object which is used to hold all the points of the profile component.</param>
        public override void ApplyRendatiaPointsAtTime(int atime, GeometryPointCollection areaPointCollection, GeometryPointCollection linePointCollection)
        {
            // The single-argument overloads assume adapters are ordered left to right.
            ApplyRendatiaPointsAtTime(atime, true, areaPointCollection, linePointCollection);
        }


        /// <summary>
        /// Adds the egl points at the specified time.
        /// </summary>
        /// <param name="atime">Time which the points are got in.</param>
        /// <param name="pointCollection">Point collection object which is used to hold all the points of the profile component.</param>
        public override void ApplyEglPointsAtTime(int atime, ref GeometryPointCollection pointCollection)
        {
            ApplyEglPointsAtTime(atime, true, ref pointCollection);
        }


        /// <summary>
        /// Adds the egl points at the specified time.
        /// </summary>
        /// <param name="atime">Time which the points are got in.</param>
        /// <param name="adaptersAreLeftToRight">Whether the adapters are ordered from left to right.</param>
        /// <param name="pointCollection">Point collection object which is used to hold all the points of the profile component.</param>
        public override void ApplyEglPointsAtTime(int atime, bool adaptersAreLeftToRight, ref GeometryPointCollection pointCollection)
        {
            int time;
            double[] sectionRatio;
            double[] outDistancesFromStart;

            GetLinkEGLData(atime, out sectionRatio, out outDistancesFromStart, out time); // distancesFromUpstream / Length
            // Missing section data leaves the collection untouched and the station values
            // unchanged.
            if (sectionRatio == null ||
                outDistancesFromStart == null)
            {
                return;
            }
            double stationData = 0.0;
            double vData = 0.0;
            // Ratio of signed to physical length scales each section ratio onto the drawing, so a
            // link drawn right to left gets negative offsets. Example: SignedLength -200 over
            // Length_Physical 200 gives -1, so ratio 0.25 lands 50 to the left of LeftStation.
            double outDistancesFromStartOffsetRatio = SignedLength / Length_Physical;

            bool bIsPreviousProfileElementMatchingResultStorageOrder = IsPreviousProfileElementMatchingResultStorageOrder(time);

            IUnitizedField requencyField = (IUnitizedField)GetResultField("BasicFlowResults_Flow", "BasicFlowResults");
            double flow = requencyField.GetDoubleValue(DomainElement.Id);
            
            IUnitizedField egInField = (IUnitizedField)GetResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults");
            IUnitizedField egOutField = (IUnitizedField)GetResultField("BoundingEnergyGradeLineResults_EnergyGradeLineOut", "BoundingEnergyGradeLineResults");
            
            double egleftStationElevation = GetUnitizedFieldValue(egInField,
                                                         DomainElement.Id,
                                                         ProfileComponentAdapter.ProfileUnitType.Elevation);
            double egRightStationElevation = GetUnitizedFieldValue(egOutField,
                                                                   DomainElement.Id,
                                                                   ProfileComponentAdapter.ProfileUnitType.Elevation);
            // Invert the array if necessary
            if (!bIsPreviousProfileElementMatchingResultStorageOrder)
            {
                ReverseSectionData(sectionRatio, outDistancesFromStart);
                double temp = egRightStationElevation;
                egRightStationElevation = egleftStationElevation;
                egleftStationElevation = temp;
                bIsPreviousProfileElementMatchingResultStorageOrder = true;
            }

            // Without flow the energy grade line coincides with the hydraulic grade line.
            if (flow == 0)
            {
                GeometryPointCollection rendatiaLinePointCollection = new GeometryPointCollection();
                ApplyRendatiaPointsAtTime(atime, adaptersAreLeftToRight, new GeometryPointCollection(), rendatiaLinePointCollection);
                pointCollection = rendatiaLinePointCollection;
                return;
            }

            #region Small flow: decide whether the section data is stored in drawing order
            if (Math.Abs(flow) <= SMALL_FLOW)
            {
                // Under small flow this compares the stored values against the bounding EGL in and
                // out values; only when both ends match exactly can the stored order be kept,
                // otherwise the data is flipped again below.
                if ((outDistancesFromStart[0] == egleftStationElevation)
                    && (outDistancesFromStart[outDistancesFromStart.Length - 1] == egRightStationElevation))
                {
                    // When both ends lie at or above their inverts less ELEV_TOLERANCE the order
                    // is kept; when only one does it is flipped; when neither does the flag keeps
                    // the value set by the first reversal above.
                    if ((outDistancesFromStart[0] >= UpstreamInvertElevation - ELEV_TOLERANCE) &&
                        (outDistancesFromStart[outDistancesFromStart.Length - 1] >= DownstreamInvertElevation - ELEV_TOLERANCE))

                        bIsPreviousProfileElementMatchingResultStorageOrder = true;
                    else if ((outDistancesFromStart[0] > UpstreamInvertElevation - ELEV_TOLERANCE) ||
                            (outDistancesFromStart[outDistancesFromStart.Length - 1] > DownstreamInvertElevation - ELEV_TOLERANCE))

                        bIsPreviousProfileElementMatchingResultStorageOrder = false;
                }
                else
                    bIsPreviousProfileElementMatchingResultStorageOrder = false;
            }
            #endregion

            // Invert the array again if necessary
            if (!bIsPreviousProfileElementMatchingResultStorageOrder)
            {
                ReverseSectionData(sectionRatio, outDistancesFromStart);
            }

            for (int i = 0; i < sectionRatio.Length; ++i)
            {
                double curStationData = sectionRatio[i] * outDistancesFromStartOffsetRatio;
                stationData = ProfileComponent.LeftStation + curStationData;
                //Avoid drawling the EGL point and conduit left/right ends at exact same position which will cause infinite while loop while doing the adaptive drawing.
                stationData = Math.Max(Math.Min(ProfileComponent.LeftStation, ProfileComponent.RightStation) + STATION_TOLERANCE, stationData);
                stationData = Math.Min(Math.Max(ProfileComponent.LeftStation, ProfileComponent.RightStation) - STATION_TOLERANCE, stationData);
                vData = outDistancesFromStart[i];

                // A NaN in station or value stops the whole line here, so any points already added
                // stay and the rest of the section is dropped.
                if (Double.IsNaN(stationData) || Double.IsNaN(vData))
                {
                    return;
                }

                // Rounding the station to 5 decimals keeps neighbouring adapters' points aligned
                // on the same station values.
                pointCollection.Add(new GeometryPoint(Math.Round(stationData, 5), vData));
            }
            // RightStation is reset from LeftStation and SignedLength after drawing, so it is
            // always consistent with the signed length once points are applied.
            ProfileComponent.RightStation = ProfileComponent.LeftStation + ProfileComponent.SignedLength;
        }

        /// <summary>
        /// Applies the annotation table points at the specified time.
        /// </summary>
        /// <param name="atime">Time which the points are got in.</param>
        public override void ApplyAnnotationTablePointsAtTime(int atime, Line aline, bool hasResults)
        {
            base.ApplyAnnotationTablePointsAtTime(atime, aline, hasResults);

            GeometryPoint[] points;
            string[] labels;
            this.GetConduitAnnotationTablePointsAtTimeData(atime, hasResults, out points, out labels);

            // Points and labels are parallel arrays of two items each: the rise and material line,
            // then the flow line.
            for (int i = 0; i < points.Length; i++)
            {
                aline.Add(points[i].X, points[i].Y);
                aline.Labels.Add(labels[i]);
            }
        }

        /// <summary>
        /// Applies the annotation table points at the specified time.
        /// </summary>
        /// <param name="time">Time which the points are got in.</param>
        /// <param name="drawingData">Points accessor which is used for setting annotation data into.</param>
        public override void ApplyAnnotationTablePointsAtTime(int time, ScaledProfileDrawingData drawingData, bool hasResults)
        {
            base.ApplyAnnotationTablePointsAtTime(time, drawingData, hasResults);

            GeometryPoint[] points;
            string[] labels;
            this.GetConduitAnnotationTablePointsAtTimeData(time, hasResults, out points, out labels);

            // Annotation text is always drawn in opaque black.
            DrawingColor colorToDraw = new DrawingColor(0, 0, 0, 255);

            for (int i = 0; i < points.Length; i++)
            {
                drawingData.AddText(points[i], colorToDraw, labels[i], labels[i].Length);
            }
        }
        #endregion
        #region Protected Properties
        /// <summary>
        /// Gets the result data connection.
        /// </summary>
        /// <param name="scenarioID">Scenario id.</param>
        /// <returns>Result data connection which is calculated.</returns>
        protected IResultDataConnection GetResultDataConnection(int scenarioID)
        {
            // Results come from the engine registered under this name; the active connection is
            // chosen per scenario.
            INumericalEngine ixsalio = DomainElementManager.DomainDataSet.NumericalEngine("IxsalioProductEngine");
            ICompositeResultDataConnection calculatedResults = (ICompositeResultDataConnection)ixsalio.ResultDataConnection;
            return calculatedResults.GetActiveResultDataConnection(scenarioID);
        }

        /// <summary>
        /// Gets whether the current conduit is plain or diversion.
        /// </summary>
        /// <returns>Whether the current conduit is plain or diversion.</returns>
        protected virtual bool IsDiversionLink()
        {
            // Only conduit elements can be diversion links; other link types return false without
            // reading the field.
            if (ConduitSectionElementTypeId !=
                DomainElementManager.DomainDataSet.DomainElementTypeID(DomainElement.Id))
            {
                return false;
            }
            // Fields are looked up once and cached in members for later calls.
            if (m_IsDiversionLinkField == null)
            {
                m_IsDiversionLinkField = DomainElementManager.DomainElementField("Physical_IsDivertedLink", "Physical");
            }
            return (bool)m_IsDiversionLinkField.GetValue(DomainElement.Id);
        }

        /// <summary>
        /// Gets the hglout value of the start node of current conduit.
        /// </summary>
        /// <returns></returns>
        protected double GetStartNodeRENDATIAOut()
        {
            if (m_StartNodeRENDATIAOutField == null)
            {
                m_StartNodeRENDATIAOutField = (IUnitizedField)DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");
            }
            return GetUnitizedFieldValue(m_StartNodeRENDATIAOutField,
                                         StartNodeID,
                                         ProfileComponentAdapter.ProfileUnitType.Elevation);
        }

        /// <summary>
        /// Gets the hglin value of the stop node of current conduit.
        /// </summary>
        /// <returns></returns>
        protected double GetStopNodeRENDATIAIn()
        {
            if (m_StopNodeRENDATIAInField == null)
            {
                m_StopNodeRENDATIAInField = (IUnitizedField)DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
            }
            return GetUnitizedFieldValue(m_StopNodeRENDATIAInField,
                                         StopNodeID,
                                         ProfileComponentAdapter.ProfileUnitType.Elevation);
        }

        /// <summary>
        /// Gets the hglin value of current conduit.
        /// </summary>
        /// <returns></returns>
        protected double GetRENDATIAIn()
        {
            if (m_RENDATIAInField == null)
            {
                m_RENDATIAInField = (IUnitizedField)DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults");
            }
            return GetUnitizedFieldValue(m_RENDATIAInField,
                                         DomainElement.Id,
                                         ProfileComponentAdapter.ProfileUnitType.Elevation);
        }

        /// <summary>
        /// Gets the hglout value of current conduit.
        /// </summary>
        /// <returns></returns>
        protected double GetRENDATIAOut()
        {
            if (m_RENDATIAOutField == null)
            {
                m_RENDATIAOutField = (IUnitizedField)DomainElementManager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults");
            }
            return GetUnitizedFieldValue(m_RENDATIAOutField,
                                         DomainElement.Id,
                                         ProfileComponentAdapter.ProfileUnitType.Elevation);
        }

        /// <summary>
        /// Gets the rise value of current link.
        /// </summary>
        public override double Rise
        {
            get
            {
                return Height;
                
            }
            
        }
        #endregion

        #region private Methods
        /// <summary>
        /// judege whather the conduit is virtual 
        /// </summary>
        /// <returns>return ture when the conduit is virtual.</returns>
        private bool IsSectionTypeVirtual()
        {
            // Non-conduit links are never virtual; a conduit counts only when its type is UserDefined
            // and its shape is Virtual.
            if (ConduitSectionElementTypeId !=
                DomainElementManager.DomainDataSet.DomainElementTypeID(DomainElement.Id))
            {
                return false;
            }
            IField typeField = DomainElementManager.DomainElementField("ConduitType", "Physical");
            IField shapeField = DomainElementManager.DomainElementField("ConduitShape", "Physical");

            ConduitTypeEnum type = (ConduitTypeEnum)typeField.GetValue(DomainElement.Id);
            if (ConduitTypeEnum.UserDefined == type)
            {
                ConduitShapeEnum shape = (ConduitShapeEnum)shapeField.GetValue(DomainElement.Id);
                if (ConduitShapeEnum.Virtual == shape)
                {
                    return true;
                }
            }
            return false;
        } /* judege whather the conduit is virtual */


        /// <summary>
        /// judge whether or not it is a pond out let structure elment.
        /// </summary>
        /// <param name="elementId">elementId.</param>
        /// <returns>return ture is that element is a pond outlet structure, else false.</returns>
        private bool IsPondOutletStructureType(int elementId)
        {
            return (DomainElementManager.DomainDataSet.DomainElementTypeID(elementId) == PondCompositeOutletElementTypeId);
        } /* judge if it is a pond outlet structure */


        /// <summary>
        /// judge the ponster whether it has a control structure in it.
        /// </summary>
        /// <param name="elementId">Element id.</param>
        /// <returns>return true if it has a control structure, else false.</returns>
        private bool hasControlStructure(int elementId)
        {

            IDomainElementManager compositOutletMgr = DomainElementManager.DomainDataSet.DomainElementManager(PondCompositeOutletElementTypeId);            
            IField outletStruDataTypeField = compositOutletMgr.DomainElementField("PondOutletDataType", "Physical");
            // True only when the pond outlet data type is the composite outlet type; the caller
            // relies on this before reading the composite outlet structure id.
            return (PondOutletDataTypeEnum)outletStruDataTypeField.GetValue(elementId) == PondOutletDataTypeEnum.Composite;
        } /* has a control structure */
               
        /// <summary>
        /// Gets the conduit annotation table points at the specified time.
        /// </summary>
        /// <param name="time">Time which the points are got in.</param>
        /// <param name="hasResults">Whether the profile component has results.</param>
        /// <param name="points">Int points to hold the points which can not be changed once it is assigned.</param>
        /// <param name="labels">Int labels to hold the labels which can not be changed once it is assigned.</param>
        private void GetConduitAnnotationTablePointsAtTimeData(int time, bool hasResults, out GeometryPoint[] points, out string[] labels)
        {
            points = new GeometryPoint[2];
            labels = new string[2];
            // Labels sit at the mid station of the conduit, which works in either drawing
            // direction.
            double station = (ProfileComponent.LeftStation + ProfileComponent.RightStation) / 2;
            if (m_MaterialField == null)
            {
                m_MaterialField = DomainElementManager.DomainElementField("Physical_Material", "Physical");
            }
            string material = (string)m_MaterialField.GetValue(DomainElement.Id);
            points[0] = new GeometryPoint(station, AnnotationSecondLineYOffset);
            // Rise is held in the elevation unit and is converted to the rise unit before
            // rounding.
            double rise = ProfileComponent.RiseUnit.ConvertFrom(Rise, ProfileComponent.ElevationUnit);
            // The rise and material are joined by a backslash set off with spaces, for example
            // "1.50 \ Concrete".
            labels[0] = RoundValueToString(rise, ProfileComponent.RiseDecimalDigits) + " \\ " + material;
            points[1] = new GeometryPoint(station, AnnotationThirdLineYOffset);
            IUnitizedField flowField = ResultProfileAdapter.GetFlowField(DomainElementManager);
            double discharge = GetUnitizedFieldValue(flowField,
                                                     DomainElement.Id,
                                                     ProfileComponentAdapter.ProfileUnitType.Discharge);
            // Discharge can be NaN when there are no results, so the NaN-aware rounding is used
            // here and not for rise.
            labels[1] = RoundValueToStringHandlingNan(discharge, ProfileComponent.DischargeDecimalDigits);
        }
        #endregion 
        #region Private Properties
        /// <summary>
        /// Gets the height which is obtained from physical result category.
        /// </summary>
        private double Height
        {
            get
            {
                return GetConduitHeight(DomainElement.Id);
            }
        }
        #endregion
        #region Private Members
        /// <summary>
        /// Domain element type id of a conduit.
        /// </summary>
        private const int ConduitSectionElementTypeId = 3;
        /// <summary>
        /// Domain element type id of a pond composite outlet structure.
        /// </summary>
        private const int PondCompositeOutletElementTypeId = 8;
        /// <summary>
        /// Support element type id of a control structure.
        /// </summary>
        private const int ControlStructureElementTypeId = 2;
        /// <summary>
        /// Y offset of the second conduit annotation line.
        /// </summary>
        private const double AnnotationSecondLineYOffset = 72.5;
        /// <summary>
        /// Y offset of the third conduit annotation line.
        /// </summary>
        private const double AnnotationThirdLineYOffset = 62.5;
        /// <summary>
        /// Field which is used to judge whether or not current conduit is diversion link.
        /// </summary>
        private IField m_IsDiversionLinkField;
        /// <summary>
        /// Field which is used to hold rendatia in value for current conduit.
        /// </summary>
        private IUnitizedField m_RENDATIAInField;
        /// <summary>
        /// Field which is used to hold rendatia out value for current conduit.
        /// </summary>
        private IUnitizedField m_RENDATIAOutField;
        /// <summary>
        /// Field which is used to hold rendatia out value for the start node of current conduit.
        /// </summary>
        private IUnitizedField m_StartNodeRENDATIAOutField;
        /// <summary>
        /// Field which is used to hold rendatia in value for the sotop node of current conduit.
        /// </summary>
        private IUnitizedField m_StopNodeRENDATIAInField;
        /// <summary>
        /// Field which is used to hold material value for D annotation item.
        /// </summary>
        private IField m_MaterialField;
        #endregion

        
        
    }
}
