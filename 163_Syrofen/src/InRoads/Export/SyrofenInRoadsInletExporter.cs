/*
 * Writes catch basins to the InRoads Inlets table, turning each one's rim, vault, gutter
 * cross-section, inlet type and inflows into an InRoadsInlet. CreateElement registers each inlet
 * in InletMap by label. SetData fills in geometry and type data, uses the gutter links to pick a
 * bypass target for on-grade inlets, and sums fixed inflows into the injected storm flow.
 * PopulateDataLayer runs the base population and then walks the active gutters, pointing each
 * start inlet at its end inlet. InitializeResultsFields picks result fields by numerical engine,
 * and ExportElementSpecificDesignData writes them, with sizes and frequency, only when the project
 * has results.
 */
using System;
using Syrofen.StormSewer.Support.InRoads.Export;
using Syrofen.Domain;
using Syrofen.StormSewer.Support.InRoads.Data;
using Syrofen.Domain.DaoInterop;
using Syrofen.Support.Support;
using Syrofen.StormSewer.Support.InRoads;
using Syrofen.Support.User;
using Syrofen.StormSewer;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.DataObjects;

namespace Syrofen.InRoads.Export
{
    /// <summary>
    /// Exports Inlet data to InRoads
    /// </summary>
    public class SyrofenInRoadsInletExporter : InRoadsNodeExporter
    {
        /// <summary>
        /// The link processor resolves gutter end nodes and labels in GetBypassTarget, and the
        /// gutter processor supplies gutter topology and roughness in PopulateDataLayer; the parent
        /// exporter is only stored and exposed.
        /// </summary>
        public SyrofenInRoadsInletExporter(InRoadsExporterProject proj, InRoadsElementProcessor processor, IDomainDataSet dataSet, InRoadsElementProcessor linkProcessor, SyrofenGutterProcessor gutterProcessor, bool syncMode, object parentExporter)
            : base(proj, processor, dataSet, syncMode)
        {
            _linkProcessor = linkProcessor;
            _gutterProcessor = gutterProcessor;
            _parentExporter = parentExporter;
        }

        private InRoadsElementProcessor _linkProcessor;
        private object _parentExporter;
        private SyrofenGutterProcessor _gutterProcessor;

        #region Class Implmentation

        protected override Syrofen.StormSewer.Support.InRoads.Data.InRoadsElement CreateElement(string label)
        {
            StormSewer.Support.InRoads.Data.InRoadsInlet newInlet = new StormSewer.Support.InRoads.Data.InRoadsInlet();
            newInlet.Name = label;
            // update the inlet map for inRoads
            ProjectData.InletMap.Add(newInlet.Name, newInlet);
            return newInlet;
        }

        /// <summary>
        /// Adds up the fixed loads of the node's inflow rows whose InflowType is 0. For example,
        /// rows of type 0, 1, 0 with loads 2, 5, 3 give 5; with a count of 0 the result is 0.0.
        /// </summary>
        private double SumFixedInflows()
        {
            int count;
            double runOnSum = 0.0;

            IDomainElementManager nodeMgr = DataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.BaseNodeElementManager);
            IEditField inflowListField = nodeMgr.DomainElementField("InflowList", "InfiltrationAndInflow") as IEditField;
            IEditField typeField, valueField;
            double data;

            // The loop bound is read from the InflowListCount field, and the collection rows are
            // then indexed from 0 to count - 1.
            count = (int) nodeMgr.DomainElementField("InflowListCount", "InfiltrationAndInflow").GetValue(CurrentId);

            if (count > 0)
            {
                ICollectionFieldListManager inflowList = inflowListField.GetValue(CurrentId) as ICollectionFieldListManager;

                typeField = inflowList.Field("InflowType") as IEditField;
                // The load field's working unit is set to the project's discharge unit right after
                // this, so every value read in the loop comes back in that unit.
                valueField = inflowList.Field("FixedLoadType_FixedLoad") as IEditField;
                (valueField as Syrofen.Domain.IUnitizedField).WorkingUnitIndex = ProjectData.Units.DischargeUnit;

                for (int i = 0; i < count; i++)
                {
                    if ((int)typeField.GetValue(i) == 0)
                    {
                        data = (double)valueField.GetValue(i);
                        runOnSum += data;
                    }
                }
            }

            return runOnSum;
        }

        /// <summary>
        /// A node is a free entrance only when it has exactly one outgoing link and no incoming
        /// links; one outgoing and one incoming link returns false.
        /// </summary>
        private bool IsFreeEntrance()
        {
            IDomainDataSetSearch ds = ProjectData.DomainDataSet as IDomainDataSetSearch;
            if (ds.GetOutcomingLinkIDsFromNode(CurrentId).Count != 1)
            {
                return false;
            }
            return ds.GetIncomingLinkIDsToNode(CurrentId).Count == 0;
        }

        #endregion Class Implementation

        #region InRoadsNodeExporter Implementation

        protected override DomainElementType GetDomainElementType()
        {
            // The inlets are the catch basins (the inlet processor's fields are the catch basin's); the base node
            // type took every node, so the manholes were written as inlets too.
            return DomainElementType.CatchBasinElementManager;
        }

        protected override void SetData()
        {
            base.SetData();

            StormSewer.Support.InRoads.Data.InRoadsInlet inlet = this.CurrentInRoadsElement as StormSewer.Support.InRoads.Data.InRoadsInlet;
            // When the rim follows the ground, the inlet elevation is the ground elevation;
            // otherwise it is the stored rim elevation.
            bool useGroundElevation = (bool)Processor.GetValue("Physical_SetRimToGroundElevation", CurrentId);
            if (useGroundElevation)
            {
                inlet.Elevation = (double)Processor.GetValue("Physical_GroundElevation", CurrentId);
            }
            else
            {
                inlet.Elevation = (double)Processor.GetValue("Physical_RimElevation", CurrentId);
            }

            // Headloss is exported as a user-specified absolute value. This flag is what later
            // makes ExportElementSpecificDesignData write UserSpecifiedLoss = 1.
            inlet.UserSpecifiedHeadloss = true;
            inlet.HeadlossValue = (double)Processor.GetValue("AbsoluteType_AbsoluteHeadloss", CurrentId);

            int shapeType = (int)Processor.GetValue("GravityStructureType",CurrentId);

            // Box vaults take width and length from the box fields, and every other shape is
            // written as a circle with both set to the diameter. Width and Length are assigned
            // again further down.
            if ((int)Syrofen.Domain.StormSewer.GravityStructureType.Box == shapeType)
            {
                inlet.VaultShape = InRoadsInlet.VAULT_SHAPE_BOX;
                inlet.Width = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                inlet.Length = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
            }
            else
            {
                inlet.VaultShape = InRoadsInlet.VAULT_SHAPE_CIRCLE;
                inlet.Width = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                inlet.Length = inlet.Width;
            }

            // Only on-grade and in-sag inlets get a location; any other value leaves InletLocation
            // and SecondID untouched. An on-grade inlet's SecondID is the label of the node its
            // first outgoing gutter drains to, and PopulateDataLayer may overwrite it later.
            int location = (int)(InletLocation)Processor.GetValue("InletLocation", CurrentId);
            switch (location)
            {
                case (int)InletLocation.OnGrade:
                    inlet.InletLocation = "On-Grade";
                    inlet.SecondID = GetBypassTarget();
                    break;

                case (int)InletLocation.InSag:
                    inlet.InletLocation = "Sump";
                    break;
            }

            #region Cross-Section Values
            bool isDepressedGutter = (bool)Processor.GetValue("Physical_DepressedGutter", CurrentId);
            double transverseSlope = (double)Processor.GetValue("Physical_RoadCrossSlope", CurrentId );

            inlet.TransverseSlope = transverseSlope;
            // A uniform gutter uses the road cross slope as its side slope, while a depressed
            // gutter is composite and brings its own cross slope and width. The Uniform value is
            // checked again for catalog combination inlets below.
            if (!isDepressedGutter)
            {
                inlet.GutterType = "Uniform";
                inlet.SideSlope = transverseSlope;
            }
            else
            {
                inlet.GutterType = "Composite";
                inlet.SideSlope = (double)Processor.GetValue("Physical_GutterCrossSlope", CurrentId);
                inlet.GutterWidth = (double)Processor.GetValue("Physical_GutterWidth", CurrentId);
            }
            #endregion

            // Longitudinal slope and Manning's n come from the on-grade fields whatever the
            // location; for gutter start inlets, PopulateDataLayer replaces this roughness with
            // the gutter's.
            inlet.LongitudinalSlope = (double)Processor.GetValue("OnGradeType_LongitudinalSlope", CurrentId);
            inlet.GutterRoughness = (double)Processor.GetValue("OnGradeType_ManningsN", CurrentId);

            // InletType is read from the base node manager's Physical field rather than through
            // Processor.
            IDomainElementManager nodeMgr = ProjectData.DomainDataSet.DomainElementManager((int)DomainElementType.BaseNodeElementManager);
            IField inletTypeFld = nodeMgr.DomainElementField("InletType", "Physical");

            double vaultLength = 0.0;
            double vaultWidth = 0.0;

            // The vault dimensions are read again by shape and then replace the Length and Width
            // set above; a shape that is neither box nor circular leaves all four at 0.0.
            switch (shapeType)
            {
                case (int)Syrofen.Domain.StormSewer.GravityStructureType.Box:
                    vaultLength = (double)Processor.GetValue("BoxStructureType_Length", CurrentId);
                    vaultWidth = (double)Processor.GetValue("BoxStructureType_Width", CurrentId);
                    break;
                case (int)Syrofen.Domain.StormSewer.GravityStructureType.Circular:
                    vaultLength = (double)Processor.GetValue("CircularStructureType_Diameter", CurrentId);
                    vaultWidth = vaultLength;
                    break;
            }

            inlet.VaultLength = vaultLength;
            inlet.Length = (double)vaultLength;
            inlet.Width = vaultWidth;
            inlet.VaultWidth = vaultWidth;

            // The inlet type decides InletType and InterceptedFlow, where InterceptedFlow is a
            // percentage. SetInletDesignFieldValues may replace InterceptedFlow later when local
            // constraints are set.
            switch ((int)inletTypeFld.GetValue(CurrentId))
            {
                // Manhole usage is warned about and exported as a grate that intercepts nothing.
                case (int)InletTypeEnum.UsageManhole:
                    ProjectData.AddNotification((int)DomainElementType.BaseNodeElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Warning, "InRoadsUnsupportedInletType", "InRoads");
                    inlet.InletType = "Grate";
                    inlet.InterceptedFlow = 0;

                    break;

                case (int)InletTypeEnum.HydrologicRatingCurveType:
                    inlet.InletType = "Combination";
                    ICollectionFieldListManager hydroObject = nodeMgr.DomainElementField("HydologicRatingCurveListItem", "Physical").GetValue(CurrentId) as ICollectionFieldListManager;

                    // With an empty rating curve, InterceptedFlow keeps whatever value the inlet
                    // already holds.
                    if (hydroObject.Count > 0)
                    {
                        Syrofen.Domain.IUnitizedField flowField = hydroObject.Field("HydologicRatingCurveListItem_TotalInletInflow") as Syrofen.Domain.IUnitizedField;
                        Syrofen.Domain.IUnitizedField captureField = hydroObject.Field("HydologicRatingCurveListItem_InletCapture") as Syrofen.Domain.IUnitizedField;
                        double value = flowField.GetDoubleValue(0);
                        // Intercepted flow is the capture as a percentage of total inflow from the
                        // first rating-curve row, e.g. 3/4 × 100 = 75. A zero inflow leaves it
                        // unset.
                        if (value != 0)
                        {
                            inlet.InterceptedFlow = captureField.GetDoubleValue(0) / value * 100;
                        }
                    }
                    break;

                case (int)InletTypeEnum.FullCaptureType:
                    // A full-capture node with one outgoing and no incoming link is marked as a
                    // free entrance and renamed FREE_ENT, but it stays in InletMap under its
                    // original label, and CurrentElementIsValid then reports it as invalid. Any
                    // other full-capture inlet becomes a warned grate capturing 100 percent.
                    if (IsFreeEntrance())
                    {
                        inlet.IsFreeEnt = true;
                        inlet.Name = "FREE_ENT";
                    }
                    else
                    {
                        ProjectData.AddNotification((int)DomainElementType.BaseNodeElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Warning, "InRoadsUnsupportedInletType", "InRoads");
                        inlet.InletType = "Grate";
                        inlet.InterceptedFlow = 100;
                    }
                    break;

                case (int)InletTypeEnum.HEC22CatalogInletType:
                    // A catalog inlet gets a box vault sized from the catalog structure's length
                    // and width, which replace the shape-based sizes set above.
                    if (null != Processor.GetValue("CatalogInletType_InletID", CurrentId))
                    {
                        int catalogInletId = (int)Processor.GetValue("CatalogInletType_InletID", CurrentId);
                        int inletType = (int)Processor.GetSupportValue("InletType", catalogInletId);

                        inlet.VaultShape = InRoadsInlet.VAULT_SHAPE_BOX;
                        inlet.VaultLength = (double)Processor.GetSupportValue("Inlet_StructureLength", catalogInletId);
                        inlet.VaultWidth = (double)Processor.GetSupportValue("Inlet_StructureWidth", catalogInletId);
                        inlet.Width = inlet.VaultWidth;
                        inlet.Length = inlet.VaultLength;

                        // In the cases below, Length and Width become the grate or curb-opening
                        // size rather than the vault size, and ExportElementSpecificDesignData
                        // writes them as SizedGrateLength and SizedGrateWidth.
                        switch (inletType)
                        {
                            case (int)Syrofen.Domain.LibraryObjects.InletType.Combination:
                                inlet.InletType = "Combination";
                                inlet.Length = (double)Processor.GetValue("Physical_GrateLength", CurrentId);
                                inlet.Width = (double)Processor.GetSupportValue("InletType_GrateWidth", catalogInletId);
                                inlet.ComboCurbLength = (double)Processor.GetValue("Physical_CurbOpeningLength", CurrentId);
                                inlet.Depression = (double)Processor.GetSupportValue("InletType_LocalDepression", catalogInletId);
                                // A composite gutter already has its width from
                                // Physical_GutterWidth, so only a uniform gutter takes the catalog
                                // depression width.
                                if (inlet.GutterType != null && inlet.GutterType.Equals("Uniform"))
                                {
                                    inlet.GutterWidth = (double)Processor.GetSupportValue("InletType_DepressionWidth", catalogInletId);
                                }
                                break;

                            // Curb inlets keep the catalog structure width as Width and take only
                            // the curb opening length.
                            case (int)Syrofen.Domain.LibraryObjects.InletType.Curb:
                                inlet.InletType = "Curb Opening";
                                inlet.Length = (double)Processor.GetValue("Physical_CurbOpeningLength", CurrentId);
                                inlet.Depression = (double)Processor.GetSupportValue("InletType_LocalDepression", catalogInletId);
                                break;

                            case (int)Syrofen.Domain.LibraryObjects.InletType.MedianDrop:
                                inlet.InletType = "Median Drop";
                                inlet.Length = (double)Processor.GetValue("Physical_GrateLength", CurrentId);
                                inlet.Width = (double)Processor.GetSupportValue("InletType_GrateWidth", catalogInletId);
                                break;

                            case (int)Syrofen.Domain.LibraryObjects.InletType.Grate:
                                inlet.InletType = "Grate";
                                inlet.Length = (double)Processor.GetValue("Physical_GrateLength", CurrentId);
                                inlet.Width = (double)Processor.GetSupportValue("InletType_GrateWidth", catalogInletId);
                                break;

                            // Catalog types not matched above are warned about and exported as
                            // grates, keeping the structure-sized Length and Width.
                            default:
                                inlet.InletType = "Grate";
                                ProjectData.AddNotification((int)DomainElementType.BaseNodeElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Warning, "InRoadsUnsupportedInletType", "InRoads");
                                break;
                        }
                    }
                    else
                    {
                        // Without a catalog reference the method returns here, so clogging,
                        // injected flow, local design values and UDX data are not set for this
                        // inlet.
                        ProjectData.AddNotification((int)DomainElementType.BaseNodeElementManager, CurrentId, Syrofen.Support.User.NotificationLevel.Error, "InRoadsBadCatalogReference", "InRoads");
                        return;
                    }
                    break;
            }

            #region Global Clogging
            inlet.CloggingPercentage = (double)Processor.GetValue("Physical_GrateCloggingFactor", CurrentId);
            #endregion

            #region InjectedFlow
            var localInflows = (double)Processor.GetValue("SystemFlows_AdditionalFlow", CurrentId);
            // Injected storm flow is the type-0 fixed inflows plus the additional system flow; for
            // example, 2 + 0.5 = 2.5.
            inlet.InjStormFlow = SumFixedInflows() + localInflows;
            inlet.UserSpecifiedHeadloss = true;
            #endregion

            #region Hydro Inlet Design Values
            // This runs after the type switch, so local design constraints take precedence over
            // any InterceptedFlow set there.
            SetInletDesignFieldValues(inlet);
            #endregion
            SetUDXData(inlet.DomainElementType());
        }

        /// <summary>
        /// returns "Inlets"
        /// </summary>
        /// <returns></returns>
        protected override string GetElementTable()
        {
            return "Inlets";
        }

        #endregion InRoadsExporter Implementation

        /// <summary>
        /// Where engines report a quantity differently, the key stays the same and only the source
        /// field changes, so the writers read one key per quantity.
        /// </summary>
        protected override void InitializeResultsFields()
        {
            IDomainElementManager manager = ProjectData.DomainDataSet.DomainElementManager((int)Syrofen.Domain.DomainElementType.BaseNodeElementManager);
            bool isGvf = string.Equals(NumericalEngineName, "GVFEngine");

            // CivilStorm's TotalFlow is its maximum outflow statistic, and other engines use total
            // flow out; ExportElementSpecificDesignData writes TotalFlow only for engines other
            // than CivilStorm.
            if ( string.Equals(NumericalEngineName, "CivilStormDynamicEngine" ) )
            { 
                AddResultField(manager, "TotalFlow", "StandardNodeStatistics_MaximumOutflow", "StandardNodeStatistics", ProjectData.Units.DischargeUnit);
            }
            else
            { 
                AddResultField(manager, "TotalFlow", "FlowOutResults_TotalFlowOut", "FlowOutResults", ProjectData.Units.DischargeUnit);
            }
            ResultsFields.Add("GutterDepth", manager.ResultField("CatchBasinGutterResults_Depth", "CatchBasinGutterResults"));
            SetResultFieldUnit("GutterDepth", ProjectData.Units.LengthUnit);
            ResultsFields.Add("Spread", manager.ResultField("CatchBasinGutterResults_Spread", "CatchBasinGutterResults"));
            SetResultFieldUnit("Spread", ProjectData.Units.LengthUnit);
            // GVF's capacity is the captured flow result, and other engines use the maximum
            // captured flow statistic; both are set to the discharge unit.
            if (isGvf)
            {
                ResultsFields.Add("Capacity", manager.ResultField("CatchbasinNodeResults_CapturedFlow", "CatchbasinNodeResults"));
                SetResultFieldUnit("Capacity", ProjectData.Units.DischargeUnit);
            }
            else
            {
                ResultsFields.Add("Capacity", manager.ResultField("StandardCatchbasinStatistics_MaximumCapturedFlow", "StandardCatchbasinStatistics"));
                SetResultFieldUnit("Capacity", ProjectData.Units.DischargeUnit);
            }
            ResultsFields.Add("ActIntercepted", manager.ResultField("CatchbasinNodeResults_CaptureEfficiency", "CatchbasinNodeResults"));
            ResultsFields.Add("EGL", manager.ResultField("BoundingEnergyGradeLineResults_EnergyGradeLineIn", "BoundingEnergyGradeLineResults"));
            SetResultFieldUnit("EGL", ProjectData.Units.LengthUnit);

            this.AddResultField(manager, "BypassTo", "GVFBypassedFlowResults_BypassedTotalFlow", "GVFBypassedFlowResults", ProjectData.Units.DischargeUnit);
            ResultsFields.Add("DrainageArea", manager.ResultField("GravityDerivedInletResults_InletDrainageArea", "GravityDerivedInletResults"));
            SetResultFieldUnit("DrainageArea", ProjectData.Units.AreaUnit);
            ResultsFields.Add("RunoffCoef", manager.ResultField("GravityDerivedInletResults_InletC", "GravityDerivedInletResults"));
            ResultsFields.Add("SumCA", manager.ResultField("GVFSystemFlowResults_SystemCA", "GVFSystemFlowResults"));
            SetResultFieldUnit("SumCA", ProjectData.Units.AreaUnit);
            ResultsFields.Add("TimeToStructure", manager.ResultField("GVFSystemFlowResults_SystemFlowTime", "GVFSystemFlowResults"));
            ResultsFields.Add("Intensity", manager.ResultField("GVFSystemFlowResults_SystemIntensity", "GVFSystemFlowResults"));
            SetResultFieldUnit("Intensity", ProjectData.Units.InfiltrationUnit);
            ResultsFields.Add("Headloss", manager.ResultField("BasicHeadlossResults_Headloss", "BasicHeadlossResults"));
            SetResultFieldUnit("Headloss", ProjectData.Units.LengthUnit);
            ResultsFields.Add("AreaRunoff", manager.ResultField("GVFSystemFlowResults_SystemRationalFlow", "GVFSystemFlowResults"));
            SetResultFieldUnit("AreaRunoff", ProjectData.Units.DischargeUnit);
            // GVF exports an RENDATIAIn/RENDATIAOut pair, and ExportElementSpecificDesignData writes the
            // larger of the two. Other engines provide a single maximum RENDATIA.
            if (isGvf)
            {
                ResultsFields.Add("RENDATIAIn", manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineIn", "BoundingHydraulicGradeResults"));
                SetResultFieldUnit("RENDATIAIn", ProjectData.Units.LengthUnit);
                ResultsFields.Add("RENDATIAOut", manager.ResultField("BoundingHydraulicGradeResults_HydraulicGradeLineOut", "BoundingHydraulicGradeResults"));
                SetResultFieldUnit("RENDATIAOut", ProjectData.Units.LengthUnit);
                ResultsFields.Add("SumInjStormFlow", manager.ResultField("GVFSystemFlowResults_SystemAdditionalFlow", "GVFSystemFlowResults"));
                SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);
            }
            else
            {
                ResultsFields.Add("RENDATIA", manager.ResultField("StandardStatistics_MaximumRENDATIA", "StandardStatistics"));
                SetResultFieldUnit("RENDATIA", ProjectData.Units.LengthUnit);
                ResultsFields.Add("SumInjStormFlow", manager.ResultField("NodeInflowResults_LocallyInjectedFlow", "NodeInflowResults"));
                SetResultFieldUnit("SumInjStormFlow", ProjectData.Units.DischargeUnit);
            }
        }

        protected override void ExportDesignData(DaoDatabase db)
        {
            base.ExportDesignData(db);
        }

        protected override void ExportElementSpecificDesignData(DaoRecordset recordset)
        {
            bool popUserSpecifiedLoss = true;
            // Nothing is written unless the project has results; the engine flags then decide
            // which fields apply.
            if (ProjectData.HasResults)
            {
                bool isGvf = string.Equals(NumericalEngineName, "GVFEngine");
                bool isCivilStorm = string.Equals(NumericalEngineName, "CivilStormDynamicEngine");

                InRoadsInlet currInlet = this.CurrentInRoadsElement as InRoadsInlet;

                if (!isCivilStorm)
                {
                    this.SetFieldValueOverTime(recordset, "TotalFlow");
                }
                this.SetFieldValueOverTime(recordset, "GutterDepth");
                this.SetFieldValueOverTime(recordset, "Spread");
                this.SetFieldValueOverTime(recordset, "ActIntercepted");
                this.SetFieldValueOverTime(recordset, "Headloss");
                this.SetFieldValueOverTime(recordset, "EGL");

                // For GVF the RENDATIA column gets the larger of the in and out values, and a tie
                // takes the in value; for example, in 101.2 and out 101.5 give 101.5.
                if (isGvf)
                {
                    IField rendatiaIn = ResultsFields["RENDATIAIn"];
                    IField rendatiaOut = ResultsFields["RENDATIAOut"];

                    double rendatiaInVal = (double)rendatiaIn.GetValue(this.CurrentInRoadsElement.HMId);
                    double rendatiaOutVal = (double)rendatiaOut.GetValue(this.CurrentInRoadsElement.HMId);
                    if ( rendatiaOutVal > rendatiaInVal )
                    {
                        recordset.SetFieldValue("RENDATIA", rendatiaOutVal);
                    }
                    else
                    {
                        recordset.SetFieldValue("RENDATIA", rendatiaInVal);
                    }
                }

                // The sized grate dimensions are the Length and Width that SetData left on the
                // inlet: the grate or opening size for catalog inlets, otherwise the vault size.
                // The same current frequency fills both Frequency and SizedFrequency.
                recordset.SetFieldValue("SizedGrateLength", currInlet.Length);
                recordset.SetFieldValue("SizedGrateWidth", currInlet.Width);
                recordset.SetFieldValue("Frequency", this.GetCurrentFrequency());
                recordset.SetFieldValue("SizedFrequency", this.GetCurrentFrequency());

                // popUserSpecifiedLoss is true, so UserSpecifiedLoss is set to 1 whenever SetData
                // flagged the headloss as user-specified.
                if (currInlet.UserSpecifiedHeadloss == popUserSpecifiedLoss)
                {
                    SetFieldValue(recordset, "UserSpecifiedLoss", 1);
                }

                FindAssociatedArea(recordset);

            }

        }

        /// <summary>
        /// Sets the locally specified inlet design constraints on the inlet.
        /// </summary>
        /// <param name="inlet"></param>
        protected virtual void SetInletDesignFieldValues(InRoadsInlet inlet)
        {
            // Only when local inlet constraints are enabled do the local spread, depth and minimum
            // efficiency replace the inlet's values; otherwise MaxSpread, MaxDepth and
            // InterceptedFlow keep what SetData gave them.
            bool specLocalInletConstraints = (bool)Processor.GetValue("Design_SpecifyLocalInletConstraints", CurrentId);
            if (specLocalInletConstraints)
            {
                inlet.MaxSpread = (double)Processor.GetValue("Design_LocalMaximumSpreadInSag", CurrentId);
                inlet.MaxDepth = (double)Processor.GetValue("Design_LocalMaximumDepthInSag", CurrentId);
                inlet.InterceptedFlow = (double)Processor.GetValue("Design_LocalMinimumEfficiencyGrade", CurrentId);
            }
        }

        protected override bool CurrentElementIsValid()
        {
            InRoadsInlet currInlet = this.CurrentInRoadsElement as InRoadsInlet;
            // Free-entrance inlets created in SetData are reported invalid, and every other inlet
            // is valid.
            return !currInlet.IsFreeEnt;
        }

        protected override string StatusFieldName
        {
            get
            {
                return "Design_DesignStructureElevation";
            }
        }

        public override bool PopulateDataLayer()
        {
            // Gutter linking runs only after the base population succeeds; a base failure returns
            // false without touching the gutters.
            if (!base.PopulateDataLayer())
            {
                return false;
            }
            #region Gutters
            int gutterCount = DataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).ElementIDs().Count; 
            int gutterId;
            for (int i = 0; i < gutterCount; i++)
            {
                gutterId = DataSet.DomainElementManager((int)DomainElementType.GutterLinkElementManager).ElementIDs()[i];
                // Inactive gutters are skipped. For an active one, both end nodes are looked up in
                // the catch basin manager and matched by label against InletMap.
                if ((bool)this._gutterProcessor.GetValue("HMIActiveTopologyIsActive", gutterId))
                {
                    IModelingElement startElement, endElement;
                    int startId, endId;

                    startId = (int)_gutterProcessor.GetValue("HMITopologyStartNodeID", gutterId);
                    endId = (int)_gutterProcessor.GetValue("HMITopologyStopNodeID", gutterId);

                    startElement = DataSet.DomainElementManager((int)this.GetDomainElementType()).Element(startId);
                    endElement = DataSet.DomainElementManager((int)this.GetDomainElementType()).Element(endId);
                    // When both ends are exported inlets, the start inlet points at the end
                    // inlet's label and takes the gutter's Manning's n, overwriting any bypass
                    // target or roughness SetData gave it. Otherwise the gutter gets an end-point
                    // warning.
                    if (this.ProjectData.InletMap.ContainsKey((startElement as ILabeled).Label) && this.ProjectData.InletMap.ContainsKey((endElement as ILabeled).Label))
                    {
                        InRoadsInlet inletOne = this.ProjectData.InletMap[(startElement as ILabeled).Label] as InRoadsInlet;
                        inletOne.SecondID = (endElement as ILabeled).Label;
                        inletOne.GutterRoughness = (double)_gutterProcessor.GetValue("Physical_GutterManningsN", gutterId);
                    }
                    else
                    {
                        this.ProjectData.AddNotification((int)DomainElementType.GutterLinkElementManager, gutterId, Syrofen.Support.User.NotificationLevel.Warning, "InRoadsGutterExportEndPoint", "InRoads");
                    }
                }
            }
            #endregion
            return true;
        }

        public virtual string GetBypassTarget()
        {
            IDomainDataSetSearch search = this.DataSet as IDomainDataSetSearch;
            // Outgoing links are searched under the Spread alternative and restricted to gutter
            // links, and the first gutter found wins.
            int alternativeId = this.Processor.GetAlternativeId(Syrofen.Domain.AlternativeType.Spread);

            HmIDCollection searchCollection = new HmIDCollection();
            searchCollection.Add((int)DomainElementType.GutterLinkElementManager);

            HmIDCollection linkList = search.GetOutcomingLinkIDsFromNode(CurrentId, alternativeId, searchCollection);

            // -1 marks that no gutter was found, in which case null is returned.
            int elementId = -1;
            for (int i = 0; i < linkList.Count; i++)
            {
                if (this.DataSet.DomainElementTypeID(linkList[i]) == (int)DomainElementType.GutterLinkElementManager)
                {
                    elementId = linkList[i];
                    break;
                }
            }
            if (elementId != -1)
            {
                //grab the downstream node from the gutter; this is the structure to 
                //which the gutter is flowing.
                int nodeId = (int)_linkProcessor.GetValue("HMITopologyStopNodeID", elementId);

                //make sure it's not a trough
                string returnLabel = null;
                // A gutter draining to a trough yields null rather than the trough's label.
                if (this.DataSet.DomainElementTypeID(nodeId) != (int)DomainElementType.Trough)
                {
                    //get the hmi label and return it.
                    returnLabel = _linkProcessor.GetLabel(nodeId);
                }
                return returnLabel;
            }

            return null;
        }

        #region Properties

        /// <summary>
        /// GetBypassTarget uses this processor to resolve gutter end nodes and labels.
        /// </summary>
        public InRoadsElementProcessor LinkProcessor
        {
            get { return _linkProcessor; }
            set { _linkProcessor = value; }
        }
        public object ParentExporter
        {
            get { return _parentExporter; }
            set { _parentExporter = value; }
        }
        public SyrofenGutterProcessor GutterProcessor
        {
            get { return _gutterProcessor; }
            set { _gutterProcessor = value; }
        }
        #endregion Properties
    }
}
