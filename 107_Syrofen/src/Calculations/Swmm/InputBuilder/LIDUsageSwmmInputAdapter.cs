/*
 * Builds one LID_USAGE row of a SWMM input file for each LID element handed to it by a catchment
 * builder, then checks the values it captured. The constructor prepares two bulk data chunks and
 * records the ID of every LID that is active at that moment. Each call to
 * BuildSwmmInputSections(area, label) removes the current element from that set, fills the row
 * from chunk values and stores area, impervious percent, width, count, control and underdrain
 * target in instance fields. Validate reads those fields, so it must run after the build call for
 * the same element. MapDrainTo turns the underdrain target into a node label and may add
 * placeholder JUNCTIONS and COORDINATES rows. ValidateUnusedLIDElements reports leftover LIDs
 * whose parent catchment is not active.
 */
namespace Syrofen.Calculations.SWMM.InputBuilder
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Data;
    using System.IO;
    using System.Linq;

    using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
    using Syrofen.Calculations.StormSewer;
    using Syrofen.Calculations.StormSewer.Domain;
    using Syrofen.Calculations.StormSewer.Library;
    using Syrofen.Domain;
    using Syrofen.Domain.LibraryObjects;
    using Syrofen.Domain.ModelingObjects;
    using Syrofen.Domain.ModelingObjects.Dynamic;
    using Syrofen.Domain.StormSewer;
    using Syrofen.Framework;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    using Syrofen.Support.Units;
    using Syrofen.Support.User;
    using Syrofen.Garvivik.Tools.SwmmInputBuilder;
    using Syrofen.SwmmInputBuilder;
    using Syrofen.Calculations.HHSolver;
    using Syrofen.Calculations.SWMM5;
    using Syrofen.Domain.LibraryObjects;

    /// <summary>
    /// The element being processed is the one the base class exposes through IDomainElement and
    /// CurrentID. The per-element fields below are overwritten by each build call, while the
    /// unused-LID set persists across calls.
    /// </summary>
    public class LIDUsageSwmmInputAdapter : GarvivikElementSwmmInputAdapter
    {
        /// <summary>
        /// Filled once in the constructor with active LID IDs. TestLIDDomainElement shrinks it on
        /// each build, and ValidateUnusedLIDElements reads whatever is left.
        /// </summary>
        private HashSet<int> _UnusedLIDs = new HashSet<int>();

        /// <summary>
        /// Total LID footprint in square feet. It holds the catchment area when the LID occupies
        /// the full catchment, and otherwise the per-unit area times the replicate count.
        /// CurrentLIDAreaInAcres converts it and Validate checks it.
        /// </summary>
        private double _CurrentLIDAreaInSquareFeet;
        private double _CurrentLIDImperviousPercent;
        private double _PercentInitiallySaturated;
        private double _TopWidthOverlandFlow;
        /// <summary>
        /// Replicate count taken from the Number column. Validate warns when it is zero or negative
        /// and the LID does not occupy the full catchment.
        /// </summary>
        private int _NumberOfReplicateUnits;
        private int _LIDControlID;
        /// <summary>
        /// Underdrain target element ID, with zero meaning no target. MapDrainTo resets it, and
        /// Validate checks the target only when the value is positive.
        /// </summary>
        private int _UnderDrainTargetID;
        /// <summary>
        /// Parent catchment ID read from the LID_ParentCatchment field. Zero means the field held
        /// no int value.
        /// </summary>
        private int _ParentCatchmentID;
        private RunoffMethodTypeEnum _ParentRunoffMethod;
        private RunoffMethodTypeEnum _RunoffMethod;
        private bool _OccupiesFullCatchment;
        private bool _MapOutflowToPervious;
        private LIDControlType _LIDControlType;

        private SwmmDataHelper.DataChunk _LIDDataChunk;
        private SwmmDataHelper.DataChunk _LIDControlDataChunk;
        private SwmmLIDUsageInputSection _LIDUsageInputSection;
        private ILIDOutputManager _LIDOutputManager;
        private ISwmmRunoffFileBuilder _swmmRunoffFileBuilder;

        private const int PONDINLET = 1;
        private const int PONDOUTLET = 2;

        public LIDUsageSwmmInputAdapter(
            DynamicDomainDataSet domainDataSet, 
            SwmmInputFile file, 
            IHydrologyHydraulicsRunner hhRunner, 
            GarvivikSwmmInputBuilder builder,
            ILIDOutputManager lidOutputManager,
            ISwmmRunoffFileBuilder runoffFileBuilder) : 
            base(domainDataSet, file, hhRunner, builder)
        {
            // The cast expects the section registered as LID_USAGE to be a
            // SwmmLIDUsageInputSection; any other type throws InvalidCastException here.
            _LIDUsageInputSection = (SwmmLIDUsageInputSection)InputFile.GetSection("LID_USAGE");
            _LIDOutputManager = lidOutputManager;
            _swmmRunoffFileBuilder = runoffFileBuilder;
            // The data chunks must exist before any build call reads values from them. The
            // active-LID set is a snapshot taken at construction time.
            InitializeFields();
            InitializeLidIDs();
        }

        private void InitializeFields()
        {
            var dataManager = new SwmmDataHelper.DataManager();
            // RunoffMethodType is registered against the catchment manager. Later lookups through
            // _LIDDataChunk therefore pass catchment IDs (the parent or an underdrain target) for
            // this one entry, while every other entry is looked up by LID ID.
            dataManager.AddEntry("RunoffMethodType", DomainElementType.CatchmentElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Individual);
            dataManager.AddEntry("Hydrologic_LIDControlID", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.LIDControlID);
            dataManager.AddEntry("Hydrologic_LIDControlArea", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.LIDControlArea);
            dataManager.AddEntry("Hydrologic_TopWidthOverlandFlow", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.InvalidInputValueUsedForCalculationDescription);
            dataManager.AddEntry("Hydrologic_PercentInitiallySaturated", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.OutOfRangeValueDescription);
            dataManager.AddEntry("Hydrologic_PercentImpArea", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.OutOfRangeValueDescription);
            dataManager.AddEntry("Hydrologic_SendOutflowToPervious", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Hydrologic_LIDControlNumber", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.InvalidInputValueUsedForCalculationDescription);
            dataManager.AddEntry("Hydrologic_OccupiesFullSubcatchment", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk);
            // This entry comes from the output alternative, unlike the hydrologic entries around
            // it. It decides whether MapOutputData writes a report file.
            dataManager.AddEntry("OutputOptionsType", DomainElementType.LIDElementManager, AlternativeType.OutputAlternative, false, DataChunkletType.Bulk);
            dataManager.AddEntry("Hydrologic_LIDUnderdrainOutflowElementID", DomainElementType.LIDElementManager, AlternativeType.HydrologicAlternative, false, DataChunkletType.Bulk, MessageKeys.UnderdrainInvalidObjectType);

            // The chunk is built once here, and later GetValue calls look values up by field name
            // and element ID.
            _LIDDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);

            dataManager = new SwmmDataHelper.DataManager();
            // The control type is read per LID control (support element) in MapDrainTo when the
            // LID has no underdrain target.
            dataManager.AddEntry("LIDControlType", SupportElementType.LIDControl, true, DataChunkletType.Bulk);

            _LIDControlDataChunk = SwmmDataHelper.Instance.GetDataChunk(dataManager);
        }

        private void InitializeLidIDs()
        {
            HmIDCollection activeLids = new HmIDCollection();

            var domainManager = DynamicDomainDataSet.DomainElementManager((int) DomainElementType.LIDElementManager);

            // Only LIDs whose active-topology flag equals true are selected, so inactive LIDs
            // never enter the unused set.
            var activeField = domainManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            FilterContextCollection filterContexts = new FilterContextCollection();
            filterContexts.Add(activeField, ComparisonOperator.EqualTo, true);

            try
            {
                // The IDs are copied into the HashSet inside the try block, so they outlive the
                // collection that the finally block disposes.
                activeLids = new HmIDCollection((HmIDCollection)domainManager.SelectElementIDs(new SortContextCollection(),
                    filterContexts));
                for (var i = 0; i < activeLids.Count; i++)
                {
                    _UnusedLIDs.Add(activeLids[i]);
                }
            }
            finally
            {
                DisposeLibrary.SafeDispose(ref activeLids);
            }
        }

        /// <summary>
        /// When a runoff file builder is present, its label map is used so that node and element
        /// labels match the ones that builder writes. Otherwise the base map applies.
        /// </summary>
        protected override Hashtable IdToLabelMap
        {
            get {
                if (_swmmRunoffFileBuilder != null) {
                    return _swmmRunoffFileBuilder.IdToLabelMap;
                }
                return base.IdToLabelMap; }

        }

        /// <summary>
        /// Fills one LID_USAGE row for the current element. The catchment area is used only when
        /// the LID occupies the full catchment. Side effects include registering the control as
        /// used, adding an output-file entry and, through MapDrainTo, possibly adding junction
        /// rows. MapLIDArea runs before the Number column is mapped, which is why it reads the
        /// replicate count from the chunk itself.
        /// </summary>
        public void BuildSwmmInputSections(double catchmentAreaInAcres, string catchmentLabel)
        {
            TestLIDDomainElement();

            SwmmInputRow newRow = _LIDUsageInputSection.NewInputRow();
            MapValueToSection(catchmentLabel, newRow, "Subcatchment");

            // MapReferenceValue writes the control reference into the LIDControl column and
            // returns its ID, or null when there is none. Non-null IDs are recorded in the
            // UsedSupportElementManager singleton.
            int? lidID = MapReferenceValue(_LIDDataChunk, newRow, "Hydrologic_LIDControlID", "LIDControl");
            if (lidID.HasValue)
            {
                UsedSupportElementManager.Instance.AddSupportElementID(lidID.Value);
                _LIDControlID = lidID.Value;
            }

            MapTopWidth(lidID, newRow);
            MapLIDArea(newRow, catchmentAreaInAcres);
            _PercentInitiallySaturated = MapUnitizedValueToSection(_LIDDataChunk, newRow, "Hydrologic_PercentInitiallySaturated", "InitSatur", Unit.PercentPercent);

            // The mapped value comes back as an object and is cast to int. It is kept for the
            // count check in Validate.
            _NumberOfReplicateUnits = (int)MapValueToSection(_LIDDataChunk, newRow, "Hydrologic_LIDControlNumber", "Number");

            // Kept for the 0–100 range check in Validate and exposed through
            // CurrentLIDPercentImpervious.
            _CurrentLIDImperviousPercent = MapUnitizedValueToSection(_LIDDataChunk, newRow, "Hydrologic_PercentImpArea", "FromImp", Unit.PercentPercent);
            MapOutflowToPervious(newRow);
            MapOutputData(newRow);
            MapDrainTo(newRow);
        }

        /// <summary>
        /// Marks the current LID as used so it does not appear in the unused-LID report. IDs not in
        /// the set, such as LIDs inactive at construction, are ignored.
        /// </summary>
        private void TestLIDDomainElement()
        {
            if (_UnusedLIDs.Contains(IDomainElement.Id))
            {
                _UnusedLIDs.Remove(IDomainElement.Id);
            }
        }
        private void MapTopWidth(int? lidID, SwmmInputRow row)
        {
            // The raw value is stored for Validate's width check. The row receives the value
            // converted from feet to the input file's unit system.
            _TopWidthOverlandFlow = (double)_LIDDataChunk.GetValue("Hydrologic_TopWidthOverlandFlow", IDomainElement.Id);
            row.SetValue("Width", _TopWidthOverlandFlow, Unit.Feet, InputFile.UnitSystem);
        }

        /// <summary>
        /// Writes the per-unit area into the Area column and stores the total footprint. When the
        /// LID occupies the full catchment, the catchment is split evenly across the replicate
        /// units.
        /// </summary>
        private void MapLIDArea(SwmmInputRow row, double catchmentAreaInAcres)
        {
            double areaInSquareFeet = 0;

            _OccupiesFullCatchment = (bool)_LIDDataChunk.GetValue("Hydrologic_OccupiesFullSubcatchment", IDomainElement.Id);
            // The count is read from the chunk because _NumberOfReplicateUnits is not assigned
            // until after this method returns.
            int numLIDs = (int)_LIDDataChunk.GetValue("Hydrologic_LIDControlNumber", IDomainElement.Id);
            if (_OccupiesFullCatchment)
            {
                // A 2-acre catchment with 4 units gives 87,120 sq ft / 4 = 21,780 sq ft per unit
                // in the Area column.
                areaInSquareFeet = Unit.SquareFeet.ConvertFrom(catchmentAreaInAcres, Unit.Acres) / numLIDs;
                // In this branch the stored value is the whole catchment area, not the per-unit share.
                _CurrentLIDAreaInSquareFeet = Unit.SquareFeet.ConvertFrom(catchmentAreaInAcres, Unit.Acres);
            }
            else
            {
                areaInSquareFeet = (double)_LIDDataChunk.GetValue("Hydrologic_LIDControlArea", IDomainElement.Id);
                // A per-unit area of 500 sq ft with 3 units stores 1,500 sq ft. The Area column
                // still gets 500.
                _CurrentLIDAreaInSquareFeet = areaInSquareFeet * numLIDs;
            }
            // The Area column always receives the per-unit value, never the stored total.
            MapUnitizedValueToSection(areaInSquareFeet, row, "Area", Unit.SquareFeet);
        }

        private void MapOutflowToPervious(SwmmInputRow row)
        {
            _MapOutflowToPervious = (bool)_LIDDataChunk.GetValue("Hydrologic_SendOutflowToPervious", IDomainElement.Id);
            // SWMM expects an integer flag here, so the boolean becomes 1 or 0.
            MapValueToSection(_MapOutflowToPervious ? 1 : 0, row, "ToPerv");
        }

        private void MapOutputData(SwmmInputRow row)
        {
            // Only the ResultsType option produces a per-LID report file. Otherwise the ReportFile
            // column is not set by this method.
            OutputOptionsTypeEnum outputType = (OutputOptionsTypeEnum)_LIDDataChunk.GetValue("OutputOptionsType", IDomainElement.Id);
            if (outputType == OutputOptionsTypeEnum.ResultsType)
            {
                // The report file is placed in the project file's directory, under a name built
                // from the scenario and the element ID.
                string filename = OutputFileLibrary.GetProjectFileName(IDomainElement.Manager.DomainDataSet);
                string directory = Path.GetDirectoryName(filename);
                string lidFilename = Path.Combine(directory, GetLIDFileLabel());
                // Registering the element ID with its file path lets the output manager find each
                // LID's report file later.
                _LIDOutputManager.LIDsWithOutputFiles.Add(new LIDResult(IDomainElement.Id, lidFilename));

                // The path is wrapped in double quotes so that a path containing spaces is read as
                // a single field of the input line.
                string specifiedLidFileSection = string.Format("\"{0}\"", lidFilename);
                row.SetValue("ReportFile", specifiedLidFileSection);
            }
        }

        /// <summary>
        /// Returns false for an ID that does not exist in the dataset. Otherwise it returns the
        /// element's active-topology flag.
        /// </summary>
        private bool IsLIDActive(int lidDomainElementID)
        {
            bool retValue = DynamicDomainDataSet.Exists(lidDomainElementID);
            if (!retValue)
            {
                return false;
            }

            var lidDomainManager = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.LIDElementManager);
            var activeField = lidDomainManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            return (bool)activeField.GetValue(lidDomainElementID);
        }

        /// <summary>
        /// Only ClosedConduit_2D and OverlandFlow targets are rejected; every other element type,
        /// catchments included, passes.
        /// </summary>
        private bool IsUnderdrainTargetValidType(int underdrainTargetElementID)
        {
            int targetObjectTypeID = DynamicDomainDataSet.DomainElementTypeID(underdrainTargetElementID);
            if ((targetObjectTypeID == (int)DomainElementType.ClosedConduit_2D) ||
                (targetObjectTypeID == (int)DomainElementType.OverlandFlow))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// The manager is chosen from the target's own element type, so the active-topology check
        /// works for any kind of target element.
        /// </summary>
        private bool IsUnderdrainTargetIDActive(int underdrainTargetElementID)
        {
            bool retValue = DynamicDomainDataSet.Exists(underdrainTargetElementID);
            if (!retValue)
            {
                return false;
            }
            
            var targetObjectTypeID = DynamicDomainDataSet.DomainElementTypeID(underdrainTargetElementID);
            var lidDomainManager = DynamicDomainDataSet.DomainElementManager(targetObjectTypeID);
            var activeField = lidDomainManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            return (bool)activeField.GetValue(underdrainTargetElementID);
        }

        /// <summary>
        /// Cases: for an inactive LID, nothing is written. With no underdrain target, only the
        /// control ID and type are refreshed. With an inactive target, nothing is written. For an
        /// active target, DrainTo gets a node label, after any redirection from headwalls or
        /// outfalls, and a placeholder junction may be added so the label names a node in the file.
        /// </summary>
        private void MapDrainTo(SwmmInputRow row)
        {
            if (!IsLIDActive(CurrentID))
            {
                return;
            }

            //reset each time through
            _UnderDrainTargetID = 0;
            _ParentCatchmentID = 0;

            // A null value means the LID has no underdrain target.
            int? lidUnderdrainTargetID = (int?)_LIDDataChunk.GetValue("Hydrologic_LIDUnderdrainOutflowElementID", CurrentID);
            if (!lidUnderdrainTargetID.HasValue)
            {
                // This rewrites the same LIDControl column that BuildSwmmInputSections already
                // filled. The control type is read only when the control element exists.
                int? lidID = MapReferenceValue(_LIDDataChunk, row, "Hydrologic_LIDControlID", "LIDControl");
                if (lidID.HasValue && DynamicDomainDataSet.Exists(lidID.Value))
                {
                    _LIDControlID = lidID.Value;
                    _LIDControlType = (LIDControlType)_LIDControlDataChunk.GetValue("LIDControlType", lidID.Value);
                    return;
                }
            }
            else
            {
                // The target is stored even when it is inactive. Validate repeats the active check
                // before it uses the stored ID.
                _UnderDrainTargetID = lidUnderdrainTargetID.Value;
                if (IsUnderdrainTargetIDActive(lidUnderdrainTargetID.Value))
                {
                    // The default drain label is the target's own label. The branches below may
                    // replace it.
                    string drainTo = GetElementLabel(lidUnderdrainTargetID.Value, null);

                    // The ID was reset just above, so the parent catchment field is read on every
                    // call that reaches this point.
                    if (_ParentCatchmentID == 0)
                    {
                        IField hydCatchmentField = DynamicDomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", (int)DomainElementType.LIDElementManager);
                        object hydCatchmentObj = hydCatchmentField.GetValue(CurrentID);
                        // A null or non-int value leaves the parent at zero. That skips both
                        // branches below, and DrainTo keeps the target's own label.
                        if (hydCatchmentObj != null && hydCatchmentObj is int)
                        {
                            _ParentCatchmentID = (int)hydCatchmentObj;
                        }
                    }

                    DomainElementType lidObjectElementType = SwmmDataHelper.Instance.GetDomainElementTypeForID(lidUnderdrainTargetID.Value);

                    if (lidObjectElementType == DomainElementType.CatchmentElementManager && _ParentCatchmentID > 0)
                    {
                        // This is the runoff method of the target catchment, not of the parent.
                        // Validate later compares the two.
                        _RunoffMethod = (RunoffMethodTypeEnum)_LIDDataChunk.GetValue("RunoffMethodType", _UnderDrainTargetID);
                        // Only SWMM_EPA target catchments receive a placeholder junction. Other
                        // catchment targets just get the DrainTo label.
                        if (_RunoffMethod == RunoffMethodTypeEnum.SWMM_EPA)
                        {
                            drainTo = GetElementLabel(lidUnderdrainTargetID.Value, null);

                            SwmmJunctionInputSection junctionSection = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");
                            // Looking up an existing JUNCTIONS row by name keeps a second LID that
                            // drains to the same catchment from adding a duplicate node.
                            DataRow[] theRows = junctionSection.GetRowsWhere("Name", drainTo);
                            if (theRows == null || theRows.Length == 0)
                            {
                                //we don't have a junction yet for this element
                                SwmmInputRow newRow = junctionSection.NewInputRow();
                                // The placeholder node has zero invert and depths and no ponded
                                // area. Its values are written as strings.
                                newRow.SetValue("Name", drainTo);
                                newRow.SetValue("Invert", "0");
                                newRow.SetValue("MaxDepth", "0");
                                newRow.SetValue("InitialDepth", "0");
                                newRow.SetValue("SurchargeDepth", "0");
                                newRow.SetValue("PondedArea", "0");

                                SwmmCoordinateInputSection coordSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
                                SwmmInputRow newCoordSectionRow = coordSection.NewInputRow();
                                newCoordSectionRow.SetValue("Node", drainTo);
                                // Each placeholder node is placed at the fixed coordinate (15,
                                // 10).
                                newCoordSectionRow.SetValue("X-Coord", "15");
                                newCoordSectionRow.SetValue("Y-Coord", "10");

                                // The main builder takes precedence over the runoff file builder.
                                // In this branch, the target is registered only when the junction
                                // is created here.
                                if (Builder != null) {
                                    Builder.Manholes.Add(lidUnderdrainTargetID.Value);
                                }
                                else if (_swmmRunoffFileBuilder != null) {
                                    _swmmRunoffFileBuilder.AddNode(lidUnderdrainTargetID.Value);
                                }
                            }
                        }
                    }
                    else if (lidObjectElementType != DomainElementType.CatchmentElementManager && _ParentCatchmentID > 0)
                    {
                        // Only a hydrology file adds nodes. Other file types resolve just the
                        // drain label in the else branch.
                        if (InputFile.SwmmFileType == SwmmInputFile.SwmmFileTypeEnum.HydrologyFile)
                        {
                            // Here the parent catchment's runoff method decides the case. For
                            // methods other than Unit_Hydrograph and SWMM_EPA, DrainTo keeps the
                            // target's own label.
                            RunoffMethodTypeEnum parentCatchmentRunoffMethod = (RunoffMethodTypeEnum)_LIDDataChunk.GetValue("RunoffMethodType", _ParentCatchmentID);
                            if (parentCatchmentRunoffMethod == RunoffMethodTypeEnum.Unit_Hydrograph || parentCatchmentRunoffMethod == RunoffMethodTypeEnum.SWMM_EPA)
                            {
                                int targetObjectID = lidUnderdrainTargetID.Value;
                                if (lidObjectElementType == DomainElementType.Headwall)
                                {
                                    IResultNonTimeVariantField hwbtField = DynamicDomainDataSet.FieldManager.ResultField(
                                           "HeadwallBoundaryType", 
                                           "GravityDerivedEngine",
                                           "HeadwallNodeDerivedResults") as IResultNonTimeVariantField;

                                    // For a headwall, the derived boundary type selects the
                                    // redirection. With any value other than ExitPoint or
                                    // PondOutlet, the headwall itself stays the target.
                                    int headwallBoundaryType = (int)hwbtField.GetValue(targetObjectID);
                                    // For a headwall, an exit point boundary that leads to an outfall
                                    // is followed to its boundary element, and a pond outlet boundary is
                                    // followed to its upstream pond.
                                    if (headwallBoundaryType == (int)Syrofen.Garvivik.Tools.SwmmInputBuilder.HeadwallNetworkBoundaryType.ExitPoint)
                                    {
                                        IField boundaryConditionTypeField = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Headwall");
                                        BoundaryConditionTypeEnum headwallDownstreamBoundaryType = (BoundaryConditionTypeEnum)boundaryConditionTypeField.GetValue(targetObjectID);
                                        if (headwallDownstreamBoundaryType == BoundaryConditionTypeEnum.Outfall)
                                        {
                                            DomainReferenceField boundaryIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Headwall") as IEditField);
                                            // With an exit-point headwall whose boundary condition
                                            // is Outfall, the node becomes the referenced boundary
                                            // element instead of the headwall.
                                            targetObjectID = (int)boundaryIDField.GetValue(targetObjectID);
                                        }
                                    }
                                    else if (headwallBoundaryType == (int)Syrofen.Garvivik.Tools.SwmmInputBuilder.HeadwallNetworkBoundaryType.PondOutlet)
                                    {
                                        DomainReferenceField boundaryIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "Headwall") as IEditField);
                                        // With a pond-outlet headwall, the upstream pond becomes
                                        // the node.
                                        targetObjectID = (int)boundaryIDField.GetValue(targetObjectID);
                                    }
                                }
                                else if (lidObjectElementType == DomainElementType.OutfallElementManager)
                                {
                                    IField bndConditionField = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
                                    DomainReferenceField boundaryIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as IEditField);
                                   
                                    // An outfall whose own boundary condition is Outfall is
                                    // likewise replaced by its boundary element.
                                    BoundaryConditionTypeEnum outfallDownstreamBoundaryType = (BoundaryConditionTypeEnum)bndConditionField.GetValue(targetObjectID);
                                    if (outfallDownstreamBoundaryType == BoundaryConditionTypeEnum.Outfall)
                                    {
                                        targetObjectID = (int)boundaryIDField.GetValue(targetObjectID);
                                        drainTo = GetElementLabel(targetObjectID, null);
                                    }
                                }

                                SwmmJunctionInputSection junctionSection = (SwmmJunctionInputSection)InputFile.GetSection("JUNCTIONS");
                                // The label is taken from the final target, after any headwall or
                                // outfall redirection.
                                drainTo = GetElementLabel(targetObjectID, null);

                                bool nodeExists = false;
                                // If the runoff file builder already maps this target to an
                                // outflow node, that node's label is used and no junction is
                                // added.
                                if (_swmmRunoffFileBuilder != null && _swmmRunoffFileBuilder.OutflowNodeLabelMap.ContainsKey(targetObjectID))
                                {
                                    drainTo = (string)_swmmRunoffFileBuilder.OutflowNodeLabelMap[targetObjectID];
                                    nodeExists = true;
                                }
                                if (!nodeExists)
                                {
                                    DataRow[] theRows = junctionSection.GetRowsWhere("Name", drainTo);
                                    // Only a single matching JUNCTIONS row counts as an existing
                                    // node.
                                    if (theRows != null && theRows.Length == 1)
                                    {
                                        nodeExists = true;
                                    }
                                }
                                if (!nodeExists)
                                {
                                    //we don't have a junction yet for this element
                                    SwmmInputRow newRow = junctionSection.NewInputRow();
                                    newRow.SetValue("Name", drainTo);
                                    newRow.SetValue("Invert", "0");
                                    newRow.SetValue("MaxDepth", "0");
                                    newRow.SetValue("InitialDepth", "0");
                                    newRow.SetValue("SurchargeDepth", "0");
                                    newRow.SetValue("PondedArea", "0");

                                    SwmmCoordinateInputSection coordSection = (SwmmCoordinateInputSection)InputFile.GetSection("COORDINATES");
                                    SwmmInputRow newCoordSectionRow = coordSection.NewInputRow();
                                    newCoordSectionRow.SetValue("Node", drainTo);
                                    newCoordSectionRow.SetValue("X-Coord", "15");
                                    newCoordSectionRow.SetValue("Y-Coord", "10");
                                }
                                // Unlike the catchment branch, the target is registered with a
                                // builder on every pass, whether or not a junction was added here.
                                if (Builder != null) {
                                    Builder.Manholes.Add(targetObjectID);
                                }
                                else if (_swmmRunoffFileBuilder != null) {
                                    _swmmRunoffFileBuilder.AddNode(targetObjectID);
                                }
                            }
                        }
                        else
                        {
                            //if an object's outflow is mapped to an LID and the LID's outflow drains to
                            //a boundary condition object with which the LID cannot connect because
                            //it supports RENDATIA, we need to identify a physical element that can connect
                            //to it instead.

                            int dcElementID = lidUnderdrainTargetID.Value;
                            // In this branch the target may be redirected the same way, but only
                            // the drain label changes; no JUNCTIONS or COORDINATES rows are added.
                            int targetObjectID = lidUnderdrainTargetID.Value;
                            if (lidObjectElementType == DomainElementType.Headwall)
                            {
                                IField bndConditionField = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Headwall");
                                DomainReferenceField boundaryIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Headwall") as IEditField);

                                IResultNonTimeVariantField hwbtField = DynamicDomainDataSet.FieldManager.ResultField(
                                       "HeadwallBoundaryType",
                                       "GravityDerivedEngine",
                                       "HeadwallNodeDerivedResults") as IResultNonTimeVariantField;

                                // dcElementID and targetObjectID hold the same ID at this point,
                                // so the derived type is read for the original headwall.
                                int headwallBoundaryType = (int)hwbtField.GetValue(dcElementID);
                                if (headwallBoundaryType == (int)Syrofen.Garvivik.Tools.SwmmInputBuilder.HeadwallNetworkBoundaryType.ExitPoint)
                                {
                                    BoundaryConditionTypeEnum headwallDownstreamBoundaryType = (BoundaryConditionTypeEnum)bndConditionField.GetValue(targetObjectID);
                                    if (headwallDownstreamBoundaryType == BoundaryConditionTypeEnum.Outfall)
                                    {
                                        targetObjectID = (int)boundaryIDField.GetValue(targetObjectID);
                                    }
                                }
                                else if (headwallBoundaryType == (int)Syrofen.Garvivik.Tools.SwmmInputBuilder.HeadwallNetworkBoundaryType.PondOutlet)
                                {
                                    DomainReferenceField physicalBoundaryIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("Physical_UpstreamPondID", "Physical", "Headwall") as IEditField);
                                    targetObjectID = (int)physicalBoundaryIDField.GetValue(targetObjectID);
                                }
                                // For headwalls, the label is always recomputed from the possibly
                                // redirected target. For outfalls, it changes only when a
                                // redirection happened.
                                drainTo = GetElementLabel(targetObjectID, null);
                            }
                            else if (lidObjectElementType == DomainElementType.OutfallElementManager)
                            {
                                IField bndConditionField = DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryConditionType", "BoundaryCondition", "Outfall");
                                DomainReferenceField boundaryIDField = new DomainReferenceField(DynamicDomainDataSet.FieldManager.DomainElementField("BoundaryElementType_ElementID", "BoundaryCondition", "Outfall") as IEditField);

                                BoundaryConditionTypeEnum outfallDownstreamBoundaryType = (BoundaryConditionTypeEnum)bndConditionField.GetValue(targetObjectID);
                                if (outfallDownstreamBoundaryType == BoundaryConditionTypeEnum.Outfall)
                                {
                                    targetObjectID = (int)boundaryIDField.GetValue(targetObjectID);
                                    drainTo = GetElementLabel(targetObjectID, null);
                                }
                            }
                        }
                    }

                    // DrainTo is written only for an active target, and it carries whatever label
                    // the branches above settled on.
                    row.SetValue("DrainTo", drainTo);
                }
            }
        }

        /// <summary>
        /// The same pair of methods that the hydrology branch of MapDrainTo accepts for the parent
        /// catchment.
        /// </summary>
        private bool IsSupportedRunoffMethod(RunoffMethodTypeEnum runoffMethod)
        {
            return runoffMethod == RunoffMethodTypeEnum.Unit_Hydrograph || runoffMethod == RunoffMethodTypeEnum.SWMM_EPA;
        }

        /// <summary>
        /// Tells the base class which element manager this adapter handles. It is also the element
        /// type attached to the unused-LID notifications.
        /// </summary>
        protected override int ElementType
        {
            get { return (int)DomainElementType.LIDElementManager; }
        }

        /// <summary>
        /// Converts the stored total footprint. For example, 1,500 sq ft / 43,560 gives about
        /// 0.0344 acres.
        /// </summary>
        public double CurrentLIDAreaInAcres
        {
            get { return Unit.Acres.ConvertFrom(_CurrentLIDAreaInSquareFeet, Unit.SquareFeet); }
        }

        public double CurrentLIDPercentImpervious
        {
            get { return _CurrentLIDImperviousPercent; }
        }

        /// <summary>
        /// Reads fields set by BuildSwmmInputSections for the same element, so it must follow that
        /// call. Findings are added as warnings or through validator notices; no exception is
        /// raised here on bad values.
        /// </summary>
        public void Validate()
        {
            CalculationUserNotification notification = null;

            // When MapDrainTo did not resolve a parent catchment, the field is read here so that
            // the runoff-method comparison below has an ID to use.
            if (_ParentCatchmentID == 0)
            {
                IField hydCatchmentField = DynamicDomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", (int)DomainElementType.LIDElementManager);
                object hydCatchmentObj = hydCatchmentField.GetValue(CurrentID);
                if (hydCatchmentObj != null && hydCatchmentObj is int)
                {
                    _ParentCatchmentID = (int)hydCatchmentObj;
                }
            }


            _ParentRunoffMethod = (RunoffMethodTypeEnum)_LIDDataChunk.GetValue("RunoffMethodType", _ParentCatchmentID);

            // The control type is read straight from the LIDControl support field, not taken from
            // _LIDControlType, which is set only when the LID has no underdrain target.
            if (_TopWidthOverlandFlow <= 0)
            {
                LIDControlType lidControlType = LIDControlType.Undefined;
                if (_LIDControlID > 0)
                {
                    ISupportElementManager supportManager = DynamicDomainDataSet.SupportElementManager((int)SupportElementType.LIDControl);
                    IField supportField = supportManager.SupportElementField("LIDControlType");
                    lidControlType = (LIDControlType)supportField.GetValue(_LIDControlID);
                }

                switch (lidControlType)
                {
                    // For these control types, only a negative width warns and a zero width is
                    // accepted. Every other type warns on zero or negative width, using the
                    // zero-value message.
                    case LIDControlType.Undefined:
                    case LIDControlType.RainGarden:
                    case LIDControlType.GreenRoof:
                        if (_TopWidthOverlandFlow < 0)
                        {
                            notification = new CalculationUserNotification(
                                (int)DomainElementType.LIDElementManager,
                                NotificationLevel.Warning,
                                MessageKeys.SuspiciousResultsRangeValueDescription.ToString(),
                                "HydrologyValidationSource",
                                IDomainElement.Id,
                                string.Empty,
                                DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                                TextManager.Current["Hydrologic_TopWidthOverlandFlow"]);
                        }

                        break;
                    default:
                        notification = new CalculationUserNotification(
                            (int)DomainElementType.LIDElementManager,
                            NotificationLevel.Warning,
                            MessageKeys.SuspiciousResultsZeroValueDescription.ToString(),
                            "HydrologyValidationSource",
                            IDomainElement.Id,
                            string.Empty,
                            DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                            TextManager.Current["Hydrologic_TopWidthOverlandFlow"]);
                        break;
                }

                // The notification stays null when these control types have a zero width.
                if (notification != null)
                {
                    Notifications.Add(notification);
                }
            }
            // When the LID fills the whole catchment, the area comes from the catchment, so the
            // count and area checks are skipped.
            if (!_OccupiesFullCatchment)
            {
                if (_NumberOfReplicateUnits <= 0)
                {
                    notification = new CalculationUserNotification(
                        (int)DomainElementType.LIDElementManager,
                        NotificationLevel.Warning,
                        MessageKeys.InvalidInputValueUsedForCalculationDescription.ToString(), 
                        "HydrologyValidationSource", 
                        IDomainElement.Id,
                        string.Empty,
                        DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                        TextManager.Current["Hydrologic_LIDControlNumber"]);
                    Notifications.Add(notification);
                }
                // This checks the total footprint (per-unit area × count). With 500 sq ft and a
                // count of 0 the total is 0, so both this warning and the count warning fire.
                if (_CurrentLIDAreaInSquareFeet <= 0)
                {
                    notification = new CalculationUserNotification(
                        (int)DomainElementType.LIDElementManager,
                        NotificationLevel.Warning,
                        MessageKeys.InvalidInputValueUsedForCalculationDescription.ToString(), 
                        "HydrologyValidationSource", 
                        IDomainElement.Id,
                        string.Empty,
                        DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                        TextManager.Current["Hydrologic_LIDControlArea"]);
                    Notifications.Add(notification);
                }
            }
            // The valid range is 0 to 100 inclusive. Values such as -5 or 120 produce a warning.
            if (_CurrentLIDImperviousPercent < 0 || _CurrentLIDImperviousPercent > 100)
            {
                notification = new CalculationUserNotification(
                    (int)DomainElementType.LIDElementManager,
                    NotificationLevel.Warning,
                    MessageKeys.OutOfRangeValueDescription.ToString(), 
                    "HydrologyValidationSource", 
                    IDomainElement.Id,
                    string.Empty,
                    DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                    TextManager.Current["Hydrologic_PercentImpArea"]);
                Notifications.Add(notification);
            }
            // Target checks run only for a stored, still-active underdrain target.
            if (_UnderDrainTargetID > 0 && IsUnderdrainTargetIDActive(_UnderDrainTargetID))
            {
                DomainElementType lidObjectElementType = SwmmDataHelper.Instance.GetDomainElementTypeForID(_UnderDrainTargetID);

                // A catchment target must use Unit_Hydrograph or SWMM_EPA and must match the
                // parent's method. For example, a Unit_Hydrograph parent draining to a SWMM_EPA
                // catchment gets the invalid-runoff-type notice.
                if (lidObjectElementType == DomainElementType.CatchmentElementManager && _ParentCatchmentID > 0)
                {
                    _RunoffMethod = (RunoffMethodTypeEnum)_LIDDataChunk.GetValue("RunoffMethodType", _UnderDrainTargetID);
                    if (!IsSupportedRunoffMethod(_RunoffMethod))
                    {
                        SwmmValidatorLibrary.Instance[MessageKeys.UnderdrainInvalidUsage].ApplyUserNotificationWithoutValidating(CurrentID, (int)DomainElementType.LIDElementManager);
                    }
                    else if (_RunoffMethod != _ParentRunoffMethod)
                    {
                        SwmmValidatorLibrary.Instance[MessageKeys.UnderdrainInvalidRunoffType].ApplyUserNotificationWithoutValidating(CurrentID, (int)DomainElementType.LIDElementManager);
                    }

                }
                else if (!IsUnderdrainTargetValidType(_UnderDrainTargetID))
                {
                    SwmmValidatorLibrary.Instance[MessageKeys.UnderdrainInvalidObjectType].ApplyUserNotificationWithoutValidating(CurrentID, (int)DomainElementType.LIDElementManager);
                }
            }
        }

        /// <summary>
        /// The parameterless override throws NotSupportedException, so callers must use the
        /// overload that takes the catchment area and label.
        /// </summary>
        public override void BuildSwmmInputSections()
        {
            throw new NotSupportedException();
        }

        private string GetLIDFileLabel()
        {
            return OutputFileLibrary.GetSWMMLIDFilename(
                DynamicDomainDataSet,
                DynamicDomainDataSet.ScenarioManager.ActiveScenarioID,
                IDomainElement.Id);
        }

        /// <summary>
        /// Meant to run after all build calls. It reports each LID that was active at construction,
        /// never built, and whose parent is missing, not an int, or not an active catchment.
        /// Unbuilt LIDs whose parent is an active catchment are not reported.
        /// </summary>
        public void ValidateUnusedLIDElements()
        {
            // The using block disposes the active-catchment collection once the loop ends.
            using (IHmIDDelayedCollection catchmentCollection = GetActiveCatchments())
            {
                var parentCatchmentField = DynamicDomainDataSet.FieldManager.DomainElementField("LID_ParentCatchment", (int)DomainElementType.LIDElementManager);
                foreach (int lidID in _UnusedLIDs)
                {
                    object lidParentID = parentCatchmentField.GetValue(lidID);
                    if (lidParentID == null || !(lidParentID is int) || !catchmentCollection.Contains((int)lidParentID))
                    {
                        SwmmValidatorLibrary.Instance[MessageKeys.InactiveLID].ApplyUserNotificationWithoutValidating(lidID, ElementType);
                    }
                }
            }
        }

        /// <summary>
        /// Selects the IDs of catchments whose active-topology flag is true.
        /// </summary>
        private IHmIDDelayedCollection GetActiveCatchments()
        {
            var catchmentManager = DynamicDomainDataSet.DomainElementManager((int)DomainElementType.CatchmentElementManager);
            var activeField = catchmentManager.DomainElementField("HMIActiveTopologyIsActive", "HMIActiveTopology");
            var filters = new FilterContextCollection();
            filters.Add(activeField, ComparisonOperator.EqualTo, true);

            IHmIDDelayedCollection collection;
            try
            {
                collection = catchmentManager.SelectElementIDs(new SortContextCollection(), filters);
            }
            catch
            {
                // Any exception from the selection is swallowed, and null is returned instead.
                collection = null;
            }

            return collection;
        }
    }
}
