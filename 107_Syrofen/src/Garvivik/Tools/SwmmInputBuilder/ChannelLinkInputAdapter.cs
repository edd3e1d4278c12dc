/*
 * Turns a channel link into the cross-section and roughness values of a SWMM input file. The
 * channel takes its geometry from one end node that is a cross-section node or a headwall.
 * MapSectionData picks that node, records its ID and type in _CurrentCxID and _CurrentCxType, and
 * raises notices when no usable node is found. SetCrossSectionData then works from those two
 * fields: it either reads user-defined trapezoidal or generic data from the node, or follows the
 * node's catalog conduit reference. The results are written to the current cross-section row
 * (Type, Geom1–Geom4), the conduit row (ManningN) and ConduitRise. Three data chunks are built in
 * the constructor and reused for every read: one for cross-section nodes, one for headwalls and
 * one for catalog conduits.
 */
using System;
using Syrofen.SwmmInputBuilder;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.StormSewer;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using System.Globalization;
using Syrofen.Domain.StormSewer;
using DataManager = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataManager;
using DataChunk = Syrofen.SwmmInputBuilder.SwmmDataHelper.DataChunk;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;


namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class ChannelLinkInputAdapter : GravityLinkSwmmInputAdapter2
    {
        /// <summary>
        /// ID of the end node whose cross section is mapped. MapSectionData sets it, and a value
        /// above zero means a node was chosen. SetCrossSectionData and its helpers read it, so
        /// MapSectionData must run first.
        /// </summary>
        int _CurrentCxID;

        /// <summary>
        /// Element type of the node in _CurrentCxID. It is cast to int as the element type for
        /// validation and notifications.
        /// </summary>
        DomainElementType _CurrentCxType;

        /// <summary>
        /// Field data for cross-section nodes, keyed by node ID.
        /// </summary>
        private DataChunk _CxDataChunk;

        /// <summary>
        /// Field data for headwalls, keyed by node ID. GetCxDataChunk picks between this chunk and
        /// _CxDataChunk.
        /// </summary>
        private DataChunk _HwDataChunk;

        public ChannelLinkInputAdapter(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {
            // The chunks are built once here, so every later read in this adapter uses the same
            // field registrations.
            InitializeDataChunks();
        }

        /// <summary>
        /// Field data for catalog conduits. It is keyed by catalog conduit ID, not node ID, and is
        /// the only chunk that registers ClassSizeCollection.
        /// </summary>
        private DataChunk _CatalogConduitDataChunk;

        private void InitializeDataChunks()
        {
            DataManager closedCxDataManager = new DataManager();
            // Every entry that this class later reads through GetValueAndValidate carries a
            // message key (20108, 20143, 20137, 20141). Entries read with plain GetValue, such as
            // CxDataType or Physical_ManningsN, are registered without one.
            closedCxDataManager.AddEntry("RoughnessType", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk, MessageKeys.Validation_20108);
            closedCxDataManager.AddEntry("Physical_InvertElevation", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            closedCxDataManager.AddEntry("CxDataType", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            closedCxDataManager.AddEntry("CrossSectionType", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            closedCxDataManager.AddEntry("Physical_CrossSectionHasCrossSection", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            closedCxDataManager.AddEntry("CatalogCrossSectionType_CatalogConduitID", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Calculations_20143);
            closedCxDataManager.AddEntry("CatalogCrossSectionType_CatalogConduitSIze", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            closedCxDataManager.AddEntry("RoughnessDepthCurve", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            closedCxDataManager.AddEntry("RoughnessFlowCurve", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            closedCxDataManager.AddEntry("TrapizoidalCxType_CxBottomWidth", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            closedCxDataManager.AddEntry("TrapizoidalCxType_CxChannelDepth", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20137);
            closedCxDataManager.AddEntry("TrapizoidalCxType_CxLeftSideSlope", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            closedCxDataManager.AddEntry("TrapizoidalCxType_CxRightSideSlope", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            closedCxDataManager.AddEntry("Physical_ManningsN", DomainElementType.CrossSectionNodeElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);

            this._CxDataChunk = SwmmDataHelper.Instance.GetDataChunk(closedCxDataManager);
            // The side slopes are marked unitless, which matches how they are later written as
            // bare numbers into Geom3 and Geom4 rather than as lengths in feet.
            _CxDataChunk.SetUnit("TrapizoidalCxType_CxLeftSideSlope", UnitConversionManager.UnitIndex.UnitlessUnit);
            _CxDataChunk.SetUnit("TrapizoidalCxType_CxRightSideSlope", UnitConversionManager.UnitIndex.UnitlessUnit);


            DataManager openCxDataManager = new DataManager();
            // Same field list as the cross-section node chunk, but for headwalls. The
            // has-cross-section flag is read from Physical_HeadwallHasCrossSection instead.
            openCxDataManager.AddEntry("RoughnessType", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk, MessageKeys.Validation_20108);
            openCxDataManager.AddEntry("Physical_InvertElevation", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            openCxDataManager.AddEntry("CxDataType", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            openCxDataManager.AddEntry("CrossSectionType", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            openCxDataManager.AddEntry("Physical_HeadwallHasCrossSection", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            openCxDataManager.AddEntry("CatalogCrossSectionType_CatalogConduitID", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Calculations_20143);
            openCxDataManager.AddEntry("CatalogCrossSectionType_CatalogConduitSIze", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            openCxDataManager.AddEntry("RoughnessDepthCurve", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            openCxDataManager.AddEntry("RoughnessFlowCurve", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            openCxDataManager.AddEntry("TrapizoidalCxType_CxBottomWidth", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            openCxDataManager.AddEntry("TrapizoidalCxType_CxChannelDepth", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20137);
            openCxDataManager.AddEntry("TrapizoidalCxType_CxLeftSideSlope", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            openCxDataManager.AddEntry("TrapizoidalCxType_CxRightSideSlope", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            openCxDataManager.AddEntry("Physical_ManningsN", DomainElementType.Headwall, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);

            this._HwDataChunk = SwmmDataHelper.Instance.GetDataChunk(openCxDataManager);
            _HwDataChunk.SetUnit("TrapizoidalCxType_CxLeftSideSlope", UnitConversionManager.UnitIndex.UnitlessUnit);
            _HwDataChunk.SetUnit("TrapizoidalCxType_CxRightSideSlope", UnitConversionManager.UnitIndex.UnitlessUnit);

            DataManager catalogConduitDataManager = new DataManager();
            // Catalog entries use a support element type and no alternative. The trapezoid fields
            // and CatalogConduitRise feed SetTrapezoidalChannelData when no class size is given,
            // and ClassSizeCollection feeds it when one is.
            catalogConduitDataManager.AddEntry("TrapezoidalChannelType_BottomWidth", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            catalogConduitDataManager.AddEntry("TrapezoidalChannelType_LeftSideSlope", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            catalogConduitDataManager.AddEntry("TrapezoidalChannelType_RightSideSlope", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual, MessageKeys.Validation_20141);
            catalogConduitDataManager.AddEntry("CatalogConduitRise", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual, MessageKeys.Validation_20137);
            catalogConduitDataManager.AddEntry("CatalogConduitRoughnessType", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual, MessageKeys.Validation_20108);
            catalogConduitDataManager.AddEntry("ConstantRoughnessType_ManningsN", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            catalogConduitDataManager.AddEntry("CatalogConduitShape", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);
            catalogConduitDataManager.AddEntry("ClassSizeCollection", SupportElementType.CatalogConduitElementManager, false, DataChunkletType.Individual);

            _CatalogConduitDataChunk = SwmmDataHelper.Instance.GetDataChunk(catalogConduitDataManager);
        }

        /// <summary>
        /// Chooses the end node that supplies the channel's cross section. The start node wins if
        /// it is a cross-section node or headwall whose has-cross-section flag is true, and then
        /// the stop node is never read. Example: start is a cross-section node with the flag true,
        /// so the block at 121 is skipped. Example: start is some other node type and stop is a
        /// headwall with the flag true, so the stop node is chosen and no notice is raised.
        /// </summary>
        protected override void MapSectionData(double leftMannings, double rightMannings, double channelMannings, bool isHorizontalSegment)
        {
            int startNodeID = GetStartNodeID();
            int stopNodeID = GetStopNodeID();
            int startNodeType = DynamicDomainDataSet.DomainElementTypeID(startNodeID);
            int stopNodeType = DynamicDomainDataSet.DomainElementTypeID(stopNodeID);

            bool startNodeHasCx = false;
            bool stopNodeHasCx = false;

            // Only these two element types can supply a cross section. Any other start node type
            // leaves _CurrentCxID as it was.
            if (startNodeType == (int)DomainElementType.CrossSectionNodeElementManager)
            {
                _CurrentCxID = startNodeID;
                _CurrentCxType = DomainElementType.CrossSectionNodeElementManager;
                startNodeHasCx = (bool)_CxDataChunk.GetValue("Physical_CrossSectionHasCrossSection", startNodeID);
            }
            else if (startNodeType == (int)DomainElementType.Headwall)
            {
                _CurrentCxID = startNodeID;
                _CurrentCxType = DomainElementType.Headwall;
                startNodeHasCx = (bool)_HwDataChunk.GetValue("Physical_HeadwallHasCrossSection", startNodeID);
            }

            // True when the start node was just chosen, meaning its ID is now in _CurrentCxID and
            // is positive.
            bool stopNodeIsCrossSection = startNodeID == _CurrentCxID && _CurrentCxID > 0;

            bool stopNodeIsHeadwall = false;

            // The stop node is examined when the start node was not chosen, or was chosen but has
            // no cross section. In the second case a suitable stop node replaces it whatever the
            // stop node's own flag says.
            if (!stopNodeIsCrossSection || !startNodeHasCx)
            {
                if (stopNodeType == (int)DomainElementType.CrossSectionNodeElementManager)
                {
                    _CurrentCxID = stopNodeID;
                    _CurrentCxType = DomainElementType.CrossSectionNodeElementManager;
                    stopNodeHasCx = (bool)_CxDataChunk.GetValue("Physical_CrossSectionHasCrossSection", stopNodeID);
                }
                else if (stopNodeType == (int)DomainElementType.Headwall)
                {
                    _CurrentCxID = stopNodeID;
                    _CurrentCxType = DomainElementType.Headwall;
                    stopNodeHasCx = (bool)_HwDataChunk.GetValue("Physical_HeadwallHasCrossSection", stopNodeID);
                }

                // True when the stop node was chosen, whether it is a headwall or a cross-section
                // node.
                stopNodeIsHeadwall = stopNodeID == _CurrentCxID && _CurrentCxID > 0;

                if (!stopNodeIsHeadwall && !stopNodeIsCrossSection)
                {
                    // Neither end can supply a cross section, so a 36103 notice is raised on the
                    // channel.
                    CreateStartAndStopNodesAreNotCxUserNotification();
                }
                else if (stopNodeIsHeadwall)
                {
                    if (!stopNodeHasCx)
                    {
                        // The stop node was chosen but its flag is false. Mapping still goes on
                        // with that node.
                        CreateStopNodeHasFalseCrossSection();
                    }
                }
                else if (stopNodeIsCrossSection)
                {
                    // The start node stays chosen, because the stop node did not qualify, even
                    // though its flag is false. A 36104 notice is raised and mapping goes on with
                    // the start node.
                    if (!startNodeHasCx)
                    {
                        CreateStopNodeHasFalseCrossSection();
                    }
                }
            }

            // Records through the validator whether the channel reached a cross-section or
            // headwall node, which is the case when _CurrentCxID is positive. In that case the
            // geometry below is skipped.
            SwmmValidatorLibrary.Instance[MessageKeys.CSDChannelNotConnectToCrossSectionNode].Validate(this.IDomainElement.Id, (int)DomainElementType.ChannelElementManager, _CurrentCxID > 0, string.Empty);
            if (_CurrentCxID <= 0)
            {
                return;
            }
            SetCrossSectionData();
        }

        protected override int ElementType
        {
            // The channel element type, used when notices are raised for this link.
            get { return (int)DomainElementType.ChannelElementManager; }
        }

        protected override bool HasOvertoppingWeir()
        {
            // Channels map no overtopping weir.
            return false;
        }
        
        protected override int GetStartNodeID()
        {
            // The end nodes come from the channel's HMI topology IDs.
            return ChannelElement.HMITopologyStartNodeID;
        }
        
        protected override int GetStopNodeID()
        {
            return ChannelElement.HMITopologyStopNodeID;
        }
        
        protected override void MapLinkSpecificData()
        {
            // DO NOTHING
        }

        protected override void SetShapeAndRiseToConduitData()
        {
            // DO NOTHING
        }

        protected override void MapRoughnessData(out double manningsN, out double leftMannings, out double chanMannings, out double rightMannings, out bool isHorizontalSegment)
        {
            // Every output is zeroed here. The ManningN written for a channel comes from
            // SetRoughnessData, called during MapSectionData.
            manningsN = 0.0000;
            leftMannings = 0.0000;
            chanMannings = 0.0000;
            rightMannings = 0.0000;
            isHorizontalSegment = false;
        }

        private void SetCrossSectionData()
        {
            // The CrossSectionType is read from the chunk that matches the chosen node's type.
            // Values other than UserDefined and CatalogConduit leave the cross-section row
            // untouched.
            ConduitTypeEnum _CurrentCxConduitType = (ConduitTypeEnum) GetCxDataChunk(_CurrentCxID).GetValue("CrossSectionType", _CurrentCxID);

            switch (_CurrentCxConduitType)
            {
                case ConduitTypeEnum.UserDefined:
                    SetUserDefinedCxData();
                    break;
                case ConduitTypeEnum.CatalogConduit:
                    SetCatalogConduitCxData();
                    break;
                default:
                    break;
            }
        }

        private void CreateStartAndStopNodesAreNotCxUserNotification()
        {
            // Raises the notice without running a validation rule. Like the other notices here, it
            // is attached to CurrentID and the channel element type.
            SwmmValidatorLibrary.Instance[MessageKeys.Validation_36103].ApplyUserNotificationWithoutValidating(CurrentID, ElementType, new string[0]);
        }

        private void CreateStopNodeHasFalseCrossSection()
        {
            // Raises the 36104 notice without running a validation rule.
            SwmmValidatorLibrary.Instance[MessageKeys.Validation_36104].ApplyUserNotificationWithoutValidating(CurrentID, ElementType, new string[0]);
        }

        private void CreateStartNodeHasFalseCrossSection()
        {
            // Raises the same 36104 message key as CreateStopNodeHasFalseCrossSection.
            SwmmValidatorLibrary.Instance[MessageKeys.Validation_36104].ApplyUserNotificationWithoutValidating(CurrentID, ElementType, new string[0]);
        }

        /// <summary>
        /// Maps cross-section data stored on the node itself. Roughness is mapped first with an
        /// empty class size, so a single roughness always comes from the node's Physical_ManningsN.
        /// Geometry follows for trapezoidal and generic data only.
        /// </summary>
        private void SetUserDefinedCxData()
        {
            // This local hides the _CurrentCxType field. It holds the node's type ID as an int,
            // taken from the dataset, and is passed as the element type for roughness validation
            // and to the transect builder.
            int _CurrentCxType = DynamicDomainDataSet.DomainElementTypeID(_CurrentCxID);
            CxDataTypeEnum cxDataType = (CxDataTypeEnum)GetCxDataChunk(_CurrentCxID).GetValue("CxDataType", _CurrentCxID);
            SetRoughnessData(_CurrentCxID, string.Empty, cxDataType == CxDataTypeEnum.GenericCxType, _CurrentCxType, "RoughnessType", "Physical_ManningsN", GetCxDataChunk(_CurrentCxID));

            switch (cxDataType)
            {
                case CxDataTypeEnum.TrapizoidalCxType:
                    SetTrapezoidalChannelData(GetCxDataChunk(_CurrentCxID), _CurrentCxID, string.Empty, "TrapizoidalCxType_CxChannelDepth", "TrapizoidalCxType_CxBottomWidth", "TrapizoidalCxType_CxLeftSideSlope", "TrapizoidalCxType_CxRightSideSlope");
                    break;
                case CxDataTypeEnum.GenericCxType:
                    // Generic data becomes an IRREGULAR section whose Geom1 names a transect. For
                    // an element Id of 42 the name is "42_ChannelCurve", and the transect builder
                    // creates that transect from the node.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
                    string obName = this.IDomainElement.Id + "_ChannelCurve";
                    CurrentCxRow.SetValue("Geom1", obName);
                    double conduitRise;
                    SwmmTransectBuilder.Instance.BuildTransectFromDomainElement(obName, _CurrentCxID, (DomainElementType)_CurrentCxType, out conduitRise);
                    // The rise reported by the transect builder becomes the conduit rise.
                    base.ConduitRise = conduitRise;
                    break;
            }
        }

        /// <summary>
        /// Maps data from the catalog conduit that the chosen node references. The ID is read with
        /// validation (message key 20143). When it is null, no roughness or geometry is written.
        /// </summary>
        private void SetCatalogConduitCxData()
        {
            int? catalogConduitID = (int?)GetCxDataChunk(_CurrentCxID).GetValueAndValidate("CatalogCrossSectionType_CatalogConduitID", _CurrentCxID, (int)_CurrentCxType);
            string catalogConduitSize = (string)GetCxDataChunk(_CurrentCxID).GetValue("CatalogCrossSectionType_CatalogConduitSIze", _CurrentCxID);

            if (catalogConduitID != null)
            {
                // The shape is read from the catalog chunk using the catalog conduit ID.
                // IrregularChannel also tells SetRoughnessData to skip the class-size Manning's
                // value.
                CatalogConduitShapeEnum shape = (CatalogConduitShapeEnum)_CatalogConduitDataChunk.GetValue("CatalogConduitShape", (int)catalogConduitID);
                SetRoughnessData((int)catalogConduitID, catalogConduitSize, shape == CatalogConduitShapeEnum.IrregularChannel, (int)SupportElementType.CatalogConduitElementManager, "CatalogConduitRoughnessType", "ConstantRoughnessType_ManningsN", _CatalogConduitDataChunk);
                switch (shape)
                {
                    case CatalogConduitShapeEnum.Trapezoidal:
                        // CatalogConduitRise and the TrapezoidalChannelType fields are used only
                        // when catalogConduitSize is empty. Otherwise the matching class-size row
                        // supplies the values.
                        SetTrapezoidalChannelData(_CatalogConduitDataChunk, (int)catalogConduitID, catalogConduitSize, "CatalogConduitRise", "TrapezoidalChannelType_BottomWidth", "TrapezoidalChannelType_LeftSideSlope", "TrapezoidalChannelType_RightSideSlope");
                        break;
                    case CatalogConduitShapeEnum.IrregularChannel:
                        // The transect name comes from the catalog ID, so ID 7 gives
                        // "7_ChannelCurve". Every channel using the same catalog conduit therefore
                        // refers to the same transect name.
                        string obName = catalogConduitID + "_ChannelCurve";
                        CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
                        CurrentCxRow.SetValue("Geom1", obName);
                        double conduitRise;
                        SwmmTransectBuilder.Instance.BuildTransectFromCatalogConduit(obName, (int)catalogConduitID, out conduitRise);
                        base.ConduitRise = conduitRise;
                        break;
                }
            }
        }

        /// <summary>
        /// Writes a TRAPEZOIDAL section: Geom1 is the rise, Geom2 the bottom width, Geom3 and Geom4
        /// the left and right slopes. It also sets ConduitRise and ends with a check that the
        /// trapezoid has enough area. Values come from the class-size row matching classSize when
        /// one is given, and from the named fields otherwise.
        /// </summary>
        private void SetTrapezoidalChannelData(DataChunk data, int elementID, string classSize, string riseFieldName, string bottomWidthFieldName, string leftSideSlopeFieldName, string rightSideSlopeFieldName)
        {
            this.CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.TRAPEZOIDAL.ToString());

            if (!string.IsNullOrEmpty(classSize))
            {
                // ClassSizeCollection is registered only in the catalog chunk. The user-defined
                // path always passes an empty size, so only catalog data reaches this branch.
                ICollectionFieldListManager manager = (ICollectionFieldListManager)data.GetValue("ClassSizeCollection", elementID);
                Syrofen.Support.Support.IField guidField = manager.Field("ClassSizeCollection_Guid");
                FilterContextCollection contexts = new FilterContextCollection();
                contexts.Add(guidField, ComparisonOperator.EqualTo, classSize);
                HmIDCollection selectedIDs = manager.SelectElementIDs(new SortContextCollection(), contexts);
                // Takes the first row whose Guid equals classSize. This relies on the size
                // matching at least one row.
                int id = selectedIDs[0];
                IUnitizedField riseField = manager.Field("ClassSizeCollection_Rise") as IUnitizedField;
                IUnitizedField bottomWidthField = manager.Field("ClassSizeCollection_BottomWidth") as IUnitizedField;
                IUnitizedField leftSideSlopeField = manager.Field("ClassSizeCollection_LeftSideSlope") as IUnitizedField;
                IUnitizedField rightSideSlopeField = manager.Field("ClassSizeCollection_RightSideSlope") as IUnitizedField;
                double rise = riseField.GetDoubleValue(id);
                // Lengths are passed with Unit.Feet together with the file's unit system, so the
                // row can express them in the file's units.
                this.CurrentCxRow.SetValue("Geom1", rise, Unit.Feet, this.InputFile.UnitSystem);
                // The class-size values are validated by hand here and attributed to the current
                // end node, not to the catalog conduit.
                SwmmValidatorLibrary.Instance[MessageKeys.Validation_20137].Validate(_CurrentCxID, (int)_CurrentCxType, rise, "TrapezoidalChannelType_BottomWidth");
                base.ConduitRise = rise;
                double bottomWidth = bottomWidthField.GetDoubleValue(id);
                this.CurrentCxRow.SetValue("Geom2", bottomWidth, Unit.Feet, this.InputFile.UnitSystem);
                SwmmValidatorLibrary.Instance[MessageKeys.Validation_20141].Validate(_CurrentCxID, (int)_CurrentCxType, bottomWidth, "TrapezoidalChannelType_BottomWidth");
                double leftSideSlope = leftSideSlopeField.GetDoubleValue(id);
                SwmmValidatorLibrary.Instance[MessageKeys.Validation_20141].Validate(_CurrentCxID, (int)_CurrentCxType, leftSideSlope, "TrapezoidalChannelType_LeftSideSlope");
                double rightSideSlope = rightSideSlopeField.GetDoubleValue(id);
                SwmmValidatorLibrary.Instance[MessageKeys.Validation_20141].Validate(_CurrentCxID, (int)_CurrentCxType, rightSideSlope, "TrapezoidalChannelType_RightSideSlope");
                // The invariant culture keeps the decimal point: 0.5 is written "0.5", not "0,5",
                // whatever the machine's locale.
                this.CurrentCxRow.SetValue("Geom3", leftSideSlope.ToString(CultureInfo.InvariantCulture));
                this.CurrentCxRow.SetValue("Geom4", rightSideSlope.ToString(CultureInfo.InvariantCulture));

                // The argument order is right slope, then left slope, then bottom width.
                TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs args = new TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs(_CurrentCxID, (int)_CurrentCxType, rightSideSlope, leftSideSlope, bottomWidth);
                SwmmValidatorLibrary.Instance[MessageKeys.CSDCrossSectionTrapezoidalAreaZero].Validate(args);
            }
            else
            {
                // GetValueAndValidate checks each value against the message key registered for its
                // field. The element type passed is always _CurrentCxType, even when the data
                // comes from the catalog chunk.
                double riseValue = (double)data.GetValueAndValidate(riseFieldName, elementID, (int)_CurrentCxType);
                this.CurrentCxRow.SetValue("Geom1", riseValue, Unit.Feet, this.InputFile.UnitSystem);
                base.ConduitRise = riseValue;
                double bottomWidth = (double)data.GetValueAndValidate(bottomWidthFieldName, elementID, (int)_CurrentCxType);
                this.CurrentCxRow.SetValue("Geom2", bottomWidth, Unit.Feet, this.InputFile.UnitSystem);
                double leftSideSlope = (double)data.GetValueAndValidate(leftSideSlopeFieldName, elementID, (int)_CurrentCxType);
                double rightSideSlope = (double)data.GetValueAndValidate(rightSideSlopeFieldName, elementID, (int)_CurrentCxType);

                this.CurrentCxRow.SetValue("Geom3", leftSideSlope.ToString(CultureInfo.InvariantCulture));
                this.CurrentCxRow.SetValue("Geom4", rightSideSlope.ToString(CultureInfo.InvariantCulture));

                // In this branch the area check is attributed to elementID, which is the catalog
                // conduit ID when catalog data is read.
                TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs args = new TrapezoidalChannelAreaTooSmall.TrapezoidalChannelAreaToSmallArgs(elementID, (int)_CurrentCxType, rightSideSlope, leftSideSlope, bottomWidth);
                SwmmValidatorLibrary.Instance[MessageKeys.CSDCrossSectionTrapezoidalAreaZero].Validate(args);
            }
        }

        /// <summary>
        /// Reads the roughness type with validation and, for a single roughness only, writes
        /// ManningN to the conduit row. The Manning's value comes from the class-size row when the
        /// section is not irregular and a size is given, and from manningsRoughnessField otherwise.
        /// </summary>
        private void SetRoughnessData(int elementID, string classSize, bool isIrregular, int elementType, string roughnessTypeField, string manningsRoughnessField, DataChunk chunk)
        {
            RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)chunk.GetValueAndValidate(roughnessTypeField, elementID, elementType);
            double roughness = 0;
            switch (roughnessType)
            {
                case RoughnessTypeEnum.Single_RoughnessType:
                    // Irregular catalog channels use the catalog's constant Manning's value even
                    // when a size is set.
                    if (!isIrregular && !string.IsNullOrEmpty(classSize))
                    {
                        ICollectionFieldListManager manager = (ICollectionFieldListManager)chunk.GetValue("ClassSizeCollection", elementID);
                        Syrofen.Support.Support.IField guidField = manager.Field("ClassSizeCollection_Guid");
                        FilterContextCollection contexts = new FilterContextCollection();
                        contexts.Add(guidField, ComparisonOperator.EqualTo, classSize);
                        HmIDCollection selectedIDs = manager.SelectElementIDs(new SortContextCollection(), contexts);
                        int id = selectedIDs[0];
                        IUnitizedField manningsNField = manager.Field("ClassSizeCollection_ManningsN") as IUnitizedField;
                        roughness = manningsNField.GetDoubleValue(id);
                    }
                    else
                    {
                        roughness = (double)chunk.GetValue(manningsRoughnessField, elementID);
                    }
                    // Written to the conduit row, not the cross-section row, as an
                    // invariant-culture string.
                    this.CurrentConduitRow.SetValue("ManningN", roughness.ToString(CultureInfo.InvariantCulture));
                    break;
                // Depth- and flow-based roughness types write nothing here.
                case RoughnessTypeEnum.RoughnessDepth_RoughnessType:
                case RoughnessTypeEnum.RoughnessFlow_RoughnessType:
                    break;
                default:
                    // Any other roughness type raises a 20108 notice on the channel.
                    SwmmValidatorLibrary.Instance[MessageKeys.Validation_20108].ApplyUserNotificationWithoutValidating(CurrentID, ElementType, new string[0]);
                    break;
            }
        }

        private ChannelElement ChannelElement
        {
            // The adapter's domain element is treated as a channel, and the start and stop node
            // IDs are read through this cast.
            get { return (ChannelElement)base.IDomainElement; }
        }

        /// <summary>
        /// Headwalls use _HwDataChunk. Every other element type, not only cross-section nodes,
        /// falls back to _CxDataChunk.
        /// </summary>
        private DataChunk GetCxDataChunk(int endNodeElementID)
        {
            if (DynamicDomainDataSet.DomainElementTypeID(endNodeElementID) == (int)DomainElementType.Headwall)
            {
                return _HwDataChunk;
            }
            else
            {
                return _CxDataChunk;
            }
        }
    }
}
