/*
 * Turns one conduit element into SWMM input rows: a cross-section row, a losses row, and, for
 * irregular shapes, curve or transect rows. InitializeFieldsAndMaps must run first, because every
 * later read goes through the one data chunk it builds, keyed by field name and element ID.
 * MapSectionData picks a path by conduit type. User-defined conduits branch on their own shape,
 * and catalog conduits branch on the shape of their catalog class. Each branch sets the section
 * Type, its Geom fields, the barrel count and ConduitRise, and may also work out culvert codes
 * from the end nodes or from inlet coefficient records. The global minimum tractive stress and the
 * culvert code helper are each created once on first use and reused after that.
 */
using System;
using System.Linq;
using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SwmmInputBuilder;
using Syrofen.Support.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.StormSewer.Library.DataLoaders;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Calculations.SWMM5.InputBuilder.SwmmValidation;
using System.Globalization;
using Syrofen.Calculations.StormSewer;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support;
using Syrofen.Calculations.StormSewer.Support;
using static Syrofen.SwmmInputBuilder.SwmmDataHelper;

namespace Syrofen.Garvivik.Tools.SwmmInputBuilder
{
    public class ConduitSwmmInputAdapter2 : GravityLinkSwmmInputAdapter2, IConduitExportAdapter
    {
        #region Fields

        /// <summary>
        /// Support element type number passed to SupportElementManager in MapClosedIrregularField.
        /// That manager supplies the class-size curves for catalog conduits whose shape is built
        /// from a depth–width table.
        /// </summary>
        private const int ClosedIrregularShapeSupportElementType = 106;

        /// <summary>
        /// Stays null until the CulvertCodeGetter property first creates it, so conduits that are
        /// not culverts never build one.
        /// </summary>
        private CulvertCodeGetter _CulvertCodeGetter;
        /// <summary>
        /// Holds both groups of entries registered in InitializeFieldsAndMaps. The ConduitDataChunk
        /// property returns this same object, so code that reads the field and code that reads the
        /// property see identical data.
        /// </summary>
        private DataChunk _ConduitDataChunk;

        /// <summary>
        /// NaN marks "not read yet". GlobalTractiveStress replaces it with the calculation option
        /// on first access and returns the cached value after that.
        /// </summary>
        private Double _GlobalTractive = Double.NaN;


        #endregion

        #region Constructor


        /// <summary>
        /// Only forwards its arguments to the gravity-link base adapter. The data chunk is built
        /// later, in InitializeFieldsAndMaps, not here.
        /// </summary>
        public ConduitSwmmInputAdapter2(DynamicDomainDataSet domainDataSet, SwmmInputFile file, IHydrologyHydraulicsRunner hhRunner, GarvivikSwmmInputBuilder builder)
            : base(domainDataSet, file, hhRunner, builder)
        {

        }


        /// <summary>
        /// Registers every conduit field this adapter reads and loads them into _ConduitDataChunk.
        /// Any key read later with GetValue or GetValueAndValidate has to be registered here first.
        /// </summary>
        protected override void InitializeFieldsAndMaps()
        {
            // The base fields are set up before the conduit-specific chunk is built, so members
            // the base class provides can be used alongside it.
            base.InitializeFieldsAndMaps();

            // First group: roughness, headloss, seepage, culvert end, bend angle, tractive stress
            // and special channel geometry fields. Each entry gives the field name, the element
            // manager, the alternative it is read from, a flag, whether it is read per element
            // (Individual) or in bulk, and optionally a message key.
            SwmmDataHelper.DataManager dm = new SwmmDataHelper.DataManager();

            dm.AddEntry("BankChannelType_RightManningsN", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("BankChannelType_LeftManningsN", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("BankChannelType_ChannelManningsN", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            
            // Headloss coefficients come from the headloss alternative, not the physical one.
            // MapLossData writes them into the Inlet, Outlet and Average columns.
            dm.AddEntry("Headloss_AverageLossCoefficient", DomainElementType.ConduitElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Individual);
            dm.AddEntry("Headloss_EntranceLossCoefficient", DomainElementType.ConduitElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Individual);
            dm.AddEntry("Headloss_ExitLossCoefficient", DomainElementType.ConduitElementManager, AlternativeType.HeadlossAlternative, true, DataChunkletType.Individual);

            dm.AddEntry("InfiltrationAndInflow_ConduitSeepRate", DomainElementType.ConduitElementManager, AlternativeType.InfiltrationAndInflowAlternative, true, DataChunkletType.Individual, MessageKeys.UnexpectedNumericalValue);

            // The headwall and endwall IDs are used only when the matching definition type at
            // 67/68 is not zero. GetCulvertCode reads them with validation and returns no code if
            // validation fails.
            dm.AddEntry("CulvertHeadwallID", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnexpectedNullValue);
            dm.AddEntry("CulvertEndwallID", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnexpectedNullValue);

            dm.AddEntry("UpstreamHeadwallDefinitionType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("DownstreamEndwallDefinitionType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

            dm.AddEntry("RoughnessFlowCurve", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("RoughnessDepthCurve", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            
            // Mannings N is registered against the base link element manager, unlike the other
            // entries, which use the conduit element manager.
            dm.AddEntry("Physical_ManningsN", DomainElementType.BaseLinkElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk, MessageKeys.UnitizedFieldOutOfRange);

            dm.AddEntry("Physical_HasUserDefinedBendAngle", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dm.AddEntry("Physical_UserDefinedBendAngle", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

            dm.AddEntry("Physical_UseLocalMinimumTractiveStress", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.UninitializedString);
            dm.AddEntry("Physical_LocalMinimumTractiveStress", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnexpectedNumericalValue);

            dm.AddEntry("ElevationWidthCurve", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);

            dm.AddEntry("RectRoundChannelType_RectBottomRadius", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("RectTriangleChannelType_RectTriangleTriangleHeight", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);

            // The chunk is created from the first group only. The second group is added to this
            // same chunk at 111.
            _ConduitDataChunk = SwmmDataHelper.Instance.GetDataChunk(dm);

            // Second group: conduit type, shape, catalog selection, dimensions, barrels and flags.
            // These decide which branch MapSectionData and MapUserDefinedConduitData take.
            dm = new SwmmDataHelper.DataManager();
            dm.AddEntry("ConduitType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dm.AddEntry("ConduitShape", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dm.AddEntry("CatalogPipeType_CatalogPipeID", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.OutOfRangeIntegerInput);
            dm.AddEntry("CatalogPipeType_CatalogPipeSize", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dm.AddEntry("TrapezoidalChannelType_BaseWidth", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnexpectedNumericalValue);
            dm.AddEntry("TrapezoidalChannelType_LeftSideSlope", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("TrapezoidalChannelType_RightSideSlope", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("ConduitRise", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("ConduitSpan", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("ConduitDiameter", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("Physical_NumberOfBarrels", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual, MessageKeys.UnitizedFieldOutOfRange);
            dm.AddEntry("ArchDataType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Individual);
            dm.AddEntry("EllipseOrientation", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            dm.AddEntry("RecSidewallRemove", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            dm.AddEntry("StandardArchCodeType_ArchCode", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual);
            // The fill depth is registered with a default of 0.0. MapCircularPipe treats a value
            // of zero or less as an unfilled CIRCULAR section.
            dm.AddEntryWithDefault("CircularPipeType_CircularFillDepth", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Individual, MessageKeys.UnexpectedNumericalValue, 0.0);
            dm.AddEntry("Physical_HasFlapGate", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, true, DataChunkletType.Bulk);
            dm.AddEntry("isCulvert", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);
            dm.AddEntry("Physical_HasOvertoppingWeir", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk);

            dm.AddEntry("RoughnessType", DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, false, DataChunkletType.Bulk, MessageKeys.UnexpectedEnumerationInput);

            // Merges the second group into the existing chunk rather than creating a new one, so
            // every key from both groups resolves through _ConduitDataChunk.
            SwmmDataHelper.Instance.ApplyAlternativeReaderToDataChunk(dm, DomainElementType.ConduitElementManager, AlternativeType.PhysicalAlternative, _ConduitDataChunk);
        }

        /// <summary>
        /// The only link-specific output for a conduit is its LOSSES row.
        /// </summary>
        protected override void MapLinkSpecificData()
        {
            MapLossData();
        }


        /// <summary>
        /// Reads the bulk-loaded overtopping weir flag for the current element. The value is
        /// unboxed straight to Boolean.
        /// </summary>
        protected override bool HasOvertoppingWeir()
        {
            return (Boolean)ConduitDataChunk.GetValue("Physical_HasOvertoppingWeir", CurrentID);
        }

        /// <summary>
        /// Adds the bend angle and minimum tractive stress to the row passed in. Each value comes
        /// either from the conduit's own fields or from a computed or global fallback.
        /// </summary>
        protected override void ApplyElementSpecificDataToH2SLinkRow(SwmmInputRow h2sRow)
        {
            // With a user-defined bend angle the stored degrees are copied as is. Otherwise the
            // angle is computed from the network by BendAngleCalculator.
            if ((Boolean)ConduitDataChunk.GetValue("Physical_HasUserDefinedBendAngle", CurrentID))
            {
                MapUnitizedValueToSection(ConduitDataChunk, h2sRow, "Physical_UserDefinedBendAngle", "BendAngle", Unit.AngleDegrees);
            }
            else
            {
                BendAngleCalculator bac = new BendAngleCalculator(DynamicDomainDataSet);
                Double calcBendAngle = bac.GetBendAngle(CurrentID);
                MapUnitizedValueToSection(calcBendAngle, h2sRow, "BendAngle", Unit.AngleDegrees);
            }

            // The local flag is read first so the validator can check it before it decides which
            // stress value to use.
            bool local = (bool)ConduitDataChunk.GetValue("Physical_UseLocalMinimumTractiveStress", CurrentID);
            // The local stress is used only when the validator accepts the flag and the flag is
            // true. In every other case control falls through to the global value.
            if (SwmmValidatorLibrary.Instance[MessageKeys.UninitializedString].Validate(-1, -1, local, "") && local)
            {
                MapUnitizedValueToSection(ConduitDataChunk, h2sRow, "Physical_LocalMinimumTractiveStress", "MinTractiveStress", Unit.PoundsPerSquareFoot);
            }
            else
            {
                // GlobalTractiveStress reads the calculation option only once per adapter and
                // reuses the cached value for every later conduit.
                MapUnitizedValueToSection(GlobalTractiveStress, h2sRow, "MinTractiveStress", Unit.PoundsPerSquareFoot);
            }


        }


        /// <summary>
        /// Writes a culvert code on the cross-section row, but only for conduits flagged isCulvert.
        /// The rise, span and orientation defaults are used only by the ellipse check; other shapes
        /// pass just the shape.
        /// </summary>
        private void MapCulvertData(ConduitShapeEnum conduitShape, double ellipseRise = double.NaN, double ellipseSpan = double.NaN, SwmmEllipseOrientation ellipseOrientation = SwmmEllipseOrientation.Horizontal)
        {
            bool isCulvert = (Boolean)ConduitDataChunk.GetValue("isCulvert", CurrentID);

            if (isCulvert)
            {
                // Both ends are looked up even though only the start code is written. The stop
                // code is used only for the comparison at 175.
                int? startCode = this.GetCulvertCode(true);
                int? stopCode = this.GetCulvertCode(false);

                // With no start code, CulvertCode stays unset and no shape check runs, but the
                // start/stop comparison still happens.
                if (startCode.HasValue)
                {
                    CurrentCxRow.SetValue("CulvertCode", startCode.ToString());
                    // Ellipses are checked against their rise, span and orientation. Every other
                    // shape is checked only by shape against the code.
                    if (conduitShape == ConduitShapeEnum.EllipseConduitType)
                    {
                        this.CulvertCodeGetter.ValidateEllipticalCulvert(this.CurrentID, startCode.Value, ellipseRise, ellipseSpan, ellipseOrientation);
                    }
                    else
                    {
                        this.CulvertCodeGetter.ValidateConduitShapeForCulvertCode(this.CurrentID, conduitShape, startCode.Value);
                    }

                }

                // Nullable comparison: a start of 3 with a stop of 3 is silent, but a start of 3
                // with a null stop (or two different codes) raises the notification. The row still
                // keeps the start code.
                if (startCode != stopCode)
                {
                    SwmmValidatorLibrary.Instance[MessageKeys.CulvertStartAndStopAreDifferent].ApplyUserNotificationWithoutValidating(this.CurrentID, this.ElementType);
                }
            }
        }

        /// <summary>
        /// Chooses the source of a culvert code for one end. A definition type of 0 means the code
        /// comes from the end node; any other value means it comes from the inlet coefficient
        /// record named by the headwall or endwall ID.
        /// </summary>
        private int? GetCulvertCode(bool isStart)
        {
            String dataKey = (isStart ? "UpstreamHeadwallDefinitionType" : "DownstreamEndwallDefinitionType");
            String idKey = (isStart ? "CulvertHeadwallID" : "CulvertEndwallID");

            //read culvert code from table
            int enumVal = (int)ConduitDataChunk.GetValue(dataKey, this.CurrentID);
            // Only the exact value 0 selects the node path. Every nonzero value is treated as a
            // record reference.
            bool isNode = enumVal == 0;

            if (isNode)
            {
                return GetCulvertCodeFromNode(isStart);
            }
            else
            {
                bool valid;
                // The record ID is read with validation. When validation fails, the ID is never
                // dereferenced and the method falls through to return null.
                int? inletCoeffDataID = (int?)ConduitDataChunk.GetValueAndValidate(idKey, CurrentID, this.ElementType, out valid);

                if (valid)
                {
                   return GetCulvertCodeFromInletCoefficientData(inletCoeffDataID.Value);
                }
            }

            // Reached only when the record ID failed validation. The caller treats null as "no
            // code".
            return null;
        }

        /// <summary>
        /// Gets the code from the start or stop node's data. When the getter reports give30 as
        /// false, the user is told that the node's code was overridden.
        /// </summary>
        private int? GetCulvertCodeFromNode(bool isStart)
        {
            // The initial true is always replaced, because give30 is an out argument of
            // GetCulvertCodeFromNode.
            bool give30 = true;
            // Node IDs come from the topology fields read by GetStartNodeID and GetStopNodeID.
            int nodeID = isStart ? this.GetStartNodeID() : this.GetStopNodeID();
            int? retVal = this.CulvertCodeGetter.GetCulvertCodeFromNode(nodeID, out give30);

            // A false give30 means a default value was used, so the notification key matches the
            // end being looked up.
            if (!give30)
            {
                //Default value used
                MessageKeys mes = isStart ? MessageKeys.StartNodeCulvertCodeOverridden : MessageKeys.StopNodeCulvertCodeOverridden;
                SwmmValidatorLibrary.Instance[mes].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
            }

            return retVal;
        }

        /// <summary>
        /// Thin wrapper that passes the inlet coefficient record ID to the shared
        /// CulvertCodeGetter.
        /// </summary>
        private int? GetCulvertCodeFromInletCoefficientData(int inletCoeffDataID)
        {
            return this.CulvertCodeGetter.GetCulvertCodeFromCoeffInletData(inletCoeffDataID);
        }

        /// <summary>
        /// Stores one rise for both ends of the conduit. Circular shapes use their diameter as the
        /// rise; every other shape uses ConduitRise.
        /// </summary>
        protected override void SetShapeAndRiseToConduitData()
        {
            // Reads by IDomainElement.Id rather than CurrentID, while other members of this
            // adapter read by CurrentID.
            ConduitShapeEnum conduitShape = (ConduitShapeEnum)ConduitDataChunk.GetValue("ConduitShape", IDomainElement.Id);
            double rise = 0;

            if (conduitShape == ConduitShapeEnum.CircularConduitType)
            {
                rise = (double)ConduitDataChunk.GetValue("ConduitDiameter", IDomainElement.Id);
            }
            else
            {
                rise = (double)ConduitDataChunk.GetValue("ConduitRise", IDomainElement.Id);
            }

            // Start and stop rise are always equal here, because conduit rise is not varied along
            // the length.
            CurrentConduitData.StartRise = CurrentConduitData.StopRise = rise;
        }

        /// <summary>
        /// Works out the Mannings values from the roughness type and writes a single ManningN to
        /// the conduit row when one applies. All outputs start at zero, so any roughness type not
        /// listed comes back as zeros.
        /// </summary>
        protected override void MapRoughnessData(out Double manningsN, out Double leftMannings, out Double chanMannings, out Double rightMannings, out Boolean isHorizontalSegment)
        {
            leftMannings = 0;
            chanMannings = 0;
            rightMannings = 0;
            isHorizontalSegment = false;
            manningsN = 0.0;

            RoughnessTypeEnum roughnessType = (RoughnessTypeEnum)ConduitDataChunk.GetValue("RoughnessType", CurrentID);

            switch (roughnessType)
            {
                case  RoughnessTypeEnum.HorizontalSegment_RoughnessType:
                    // A horizontal-segment roughness only sets the flag. All Mannings values stay
                    // 0 and ManningN is not written.
                    isHorizontalSegment = true;
                    break;

                case  RoughnessTypeEnum.RoughnessDepth_RoughnessType:
                    // Depth-based roughness is reduced to one value, the average of the curve's
                    // Mannings column. For example, 0.012, 0.013 and 0.014 give 0.013, which is
                    // then used for all three zones.
                    ICollectionFieldListManager depths = (ICollectionFieldListManager) ConduitDataChunk.GetValue("RoughnessDepthCurve", CurrentID);
                    manningsN = SwmmInputCalculator.GetAverage(depths, "RoughnessDepthCurve_ManningsN");
                    // The invariant culture keeps a dot as the decimal separator, whatever the
                    // machine's locale.
                    CurrentConduitRow.SetValue("ManningN", manningsN.ToString(CultureInfo.InvariantCulture));
                    leftMannings    = manningsN;
                    chanMannings    = manningsN;
                    rightMannings   = manningsN;
                    break;

                case  RoughnessTypeEnum.RoughnessFlow_RoughnessType:
                    // Same reduction as the depth curve, applied to the flow-based roughness
                    // table.
                    ICollectionFieldListManager flows = (ICollectionFieldListManager) ConduitDataChunk.GetValue("RoughnessFlowCurve", CurrentID);
                    manningsN = SwmmInputCalculator.GetAverage(flows, "RoughnessFlowCurve_ManningsN");
                    CurrentConduitRow.SetValue("ManningN", manningsN.ToString(CultureInfo.InvariantCulture));
                    leftMannings    = manningsN;
                    chanMannings    = manningsN;
                    rightMannings   = manningsN;
                    break;

                case  RoughnessTypeEnum.Single_RoughnessType:
                    // The single value is read with validation and copied to the left, channel and
                    // right outputs.
                    manningsN = (Double) ConduitDataChunk.GetValueAndValidate("Physical_ManningsN", CurrentID, ElementType);
                    CurrentConduitRow.SetValue("ManningN", manningsN.ToString(CultureInfo.InvariantCulture));
                    leftMannings    = manningsN;
                    chanMannings    = manningsN;
                    rightMannings   = manningsN;
                    break;

                case  RoughnessTypeEnum.BankChannel_RoughnessType:
                    // Bank/channel roughness fills the three zone values separately. manningsN
                    // stays 0 and ManningN is not written in this case.
                    leftMannings    = (Double) _ConduitDataChunk.GetValue("BankChannelType_LeftManningsN", IDomainElement.Id);
                    chanMannings    = (Double) _ConduitDataChunk.GetValue("BankChannelType_ChannelManningsN", IDomainElement.Id);
                    rightMannings   = (Double) _ConduitDataChunk.GetValue("BankChannelType_RightManningsN", IDomainElement.Id);
                    break;
            }
        }

        /// <summary>
        /// Adds one LOSSES row for the current link. The coefficients and seep rate go through unit
        /// mapping; the flap gate flag becomes the text YES or NO.
        /// </summary>
        protected virtual void MapLossData()
        {
            SwmmLossesInputSection losses = (SwmmLossesInputSection)InputFile.GetSection(SwmmSectionNames.LOSSES);
            SwmmInputRow lossRow = losses.NewInputRow();

            // The link label ties this losses row to the conduit row of the same element.
            MapValueToSection(GetSwmmElementLabel(), lossRow, "Link");
            MapUnitizedValueToSection(_ConduitDataChunk, lossRow, "Headloss_EntranceLossCoefficient", "Inlet", Unit.UnitlessUnit);
            MapUnitizedValueToSection(_ConduitDataChunk, lossRow, "Headloss_ExitLossCoefficient", "Outlet", Unit.UnitlessUnit);
            // The seep rate is mapped in CFS, while the loss coefficients are unitless.
            MapUnitizedValueToSection(_ConduitDataChunk, lossRow, "InfiltrationAndInflow_ConduitSeepRate", "SeepRate", Unit.CFS);
            MapUnitizedValueToSection(_ConduitDataChunk, lossRow, "Headloss_AverageLossCoefficient", "Average", Unit.UnitlessUnit);

            // The bulk-loaded flap gate flag picks the literal text written to the FlapGate
            // column.
            if ((Boolean)ConduitDataChunk.GetValue("Physical_HasFlapGate", CurrentID))
            {
                lossRow.SetValue("FlapGate", "YES");
            }
            else
            {
                lossRow.SetValue("FlapGate", "NO");
            }
        }


        /// <summary>
        /// Fills the cross-section row. User-defined conduits branch on their shape; catalog
        /// conduits branch on the shape of their catalog class. Any other conduit type leaves the
        /// row untouched.
        /// </summary>
        protected override void MapSectionData(Double leftMannings, Double rightMannings, Double chanMannings, Boolean isHorizontalSegment)
        {
            ConduitTypeEnum conduitType = (ConduitTypeEnum)_ConduitDataChunk.GetValue("ConduitType", IDomainElement.Id);

            if (conduitType == ConduitTypeEnum.UserDefined)
            {
                MapUserDefinedConduitData(leftMannings, rightMannings, chanMannings, isHorizontalSegment);
            }
            else if (conduitType == ConduitTypeEnum.CatalogConduit)
            {
                // A catalog ID that fails validation comes back as null, and then nothing is
                // mapped for this conduit.
                int? classID = (int?)ConduitDataChunk.GetValueAndValidate("CatalogPipeType_CatalogPipeID", CurrentID, ElementType);
                if (classID != null)
                {
                    string classSize = (string)ConduitDataChunk.GetValue("CatalogPipeType_CatalogPipeSize", CurrentID);
                    ConduitCatalogClass classobj = SwmmDataHelper.Instance.DataLoaderFactory.GetConduitCatalogDataLoader().GetCatalogClass(classID.Value);

                    // Closed irregular catalog classes become a transect built from the class. The
                    // early return skips the size lookup, SetCatalogPipeData and the barrel
                    // mapping below.
                    if (classobj.ConduitShape == CatalogConduitShapeEnum.ClosedIrregular)
                    {
                        MapCatalogIrregularChannel(classID.Value);
                        return;
                    }

                    // The size entry is looked up in the class by the size string stored on the
                    // conduit.
                    ConduitCatalogSize size = classobj[classSize];
                    SetCatalogPipeData(classID.Value, classobj.ConduitShape, size, classSize);
                    // SetCatalogPipeData already writes the barrel count for most shapes. This
                    // call writes the same field again and is the only barrel write for shapes
                    // that SetCatalogPipeData does not map.
                    MapBarrelDomainField();
                }
            }
        }

        /// <summary>
        /// Maps a user-defined conduit by shape. Rise and span are read once up front and used by
        /// the branches that need them; the other branches read their own fields.
        /// </summary>
        private void MapUserDefinedConduitData(Double leftMannings, Double rightMannings, Double chanMannings, Boolean isHorizontalSegment)
        {
            double rise = (double)ConduitDataChunk.GetValue("ConduitRise", CurrentID);
            double span = (double)ConduitDataChunk.GetValue("ConduitSpan", CurrentID);
            ConduitShapeEnum shape = (ConduitShapeEnum)ConduitDataChunk.GetValue("ConduitShape", CurrentID);

            switch (shape)
            {
                case ConduitShapeEnum.BoxConduitType:
                case ConduitShapeEnum.SemiCircularConduitType:
                case ConduitShapeEnum.GothicConduitType:
                case ConduitShapeEnum.EggConduitType:
                case ConduitShapeEnum.ParabolicChannelType:
                case ConduitShapeEnum.SemiEllipseConduitType:
                case ConduitShapeEnum.InvertedSemiCircle:

                    // These shapes need only one height: Geom1 takes the rise converted from feet
                    // to the dimension unit, and SWMM derives the rest from the section type.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromConduitEnum(shape));

                    MapDoubleValueToGeometryField(this.IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "ConduitRise", "Geom1", CurrentCxRow, Unit.Feet, DimensionUnit);
                    MapBarrelDomainField();
                    // ConduitRise takes the unconverted rise read at 350.
                    this.ConduitRise = rise;
                    break;

                case ConduitShapeEnum.Pipe:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromConduitEnum(shape));

                    // Pipes write their barrels, rise and span, then get culvert codes with the
                    // Pipe shape for the culvert shape check.
                    this.MapRiseSpanPipe(rise, span);
                    this.MapCulvertData(ConduitShapeEnum.Pipe);
                    break;

                case ConduitShapeEnum.ModBasketHandleConduitType:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromConduitEnum(shape));

                    // The validator receives span before rise. The rise and span are mapped
                    // whatever the validator decides.
                    SwmmValidatorLibrary.Instance[MessageKeys.ModifiedBasketTypeChanged].Validate(new ModBasketValidatorArgs(CurrentID, span, rise));
                    
                    this.MapRiseSpanPipe(rise, span);
                    break;

                case ConduitShapeEnum.RectangularChannelType:
                case ConduitShapeEnum.TriangularChannelType:

                   
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromConduitEnum(shape));
                    
                    // Open channels write rise and span but not a barrel count, unlike
                    // MapRiseSpanPipe.
                    this.MapRiseSpanChannel(rise, span);
                    break;

                case ConduitShapeEnum.CircularConduitType:

                    // Diameter and fill depth are read with validation. The fill depth falls back
                    // to the 0.0 registered in InitializeFieldsAndMaps.
                    double diameter = (Double) _ConduitDataChunk.GetValueAndValidate("ConduitDiameter", IDomainElement.Id, (int)DomainElementType.ConduitElementManager);
                    double fillDepth = (Double) _ConduitDataChunk.GetValueAndValidate("CircularPipeType_CircularFillDepth", IDomainElement.Id, (int)DomainElementType.ConduitElementManager);

                    this.MapCircularPipe(diameter, fillDepth);

                    break;

                case ConduitShapeEnum.EllipseConduitType:

                    // The stored orientation matters only when the span is zero; otherwise
                    // MapEllipiticalPipe decides from rise and span.
                    SwmmEllipseOrientation ellipseOrientation = (SwmmEllipseOrientation)_ConduitDataChunk.GetValue("EllipseOrientation", IDomainElement.Id);

                    this.MapEllipiticalPipe(rise, span, ellipseOrientation);
                    break;

                case ConduitShapeEnum.IrregularClosedSectionType:
                    

                    // The curve name is the element ID plus a fixed suffix, so each element gets
                    // its own transect name.
                    string curveName = IDomainElement.Id + "_ChannelCurve";

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
                    // For IRREGULAR sections Geom1 holds the transect name, not a number.
                    CurrentCxRow.SetValue("Geom1", curveName);


                    // The transect builder returns the section height through rise, replacing the
                    // value read at 350 before ConduitRise is set.
                    SwmmTransectBuilder.Instance.BuildTransectFromDomainElement(curveName, IDomainElement.Id, DomainElementType.ConduitElementManager, out rise);
                    ConduitRise = rise;
                    break;

                case ConduitShapeEnum.Arch:
                case ConduitShapeEnum.PipeArchConduitType:

                    // The arch data type decides whether the arch is described by rise and span or
                    // by a standard arch code.
                    ArchDataTypeEnum archType = (ArchDataTypeEnum)_ConduitDataChunk.GetValue("ArchDataType", IDomainElement.Id);

                    this.MapArch(rise, span, archType);
                    break;

                case ConduitShapeEnum.TrapezoidalConduitType:

                    // The trapezoid is written field by field: rise and base width are converted
                    // from feet, while both side slopes are passed without a unit.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.TRAPEZOIDAL.ToString());

                    //**Rise**
                    MapDoubleValueToGeometryField(this.IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "ConduitRise", "Geom1", CurrentCxRow, Unit.Feet, DimensionUnit);
                    //**Base width**
                    MapDoubleValueToGeometryField(this.IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "TrapezoidalChannelType_BaseWidth", "Geom2", CurrentCxRow, Unit.Feet, DimensionUnit);
                    //**Left side slope**
                    MapDoubleValueToGeometryField(this.IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "TrapezoidalChannelType_LeftSideSlope", "Geom3", CurrentCxRow);
                    //**Right side slope**
                    MapDoubleValueToGeometryField(this.IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "TrapezoidalChannelType_RightSideSlope", "Geom4", CurrentCxRow);

                    // ConduitRise is the rise read at 350, the same field mapped to Geom1.
                    this.ConduitRise = rise;
                    break;

                case ConduitShapeEnum.RectangularOpen:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_OPEN.ToString());

                    MapRiseSpanChannel(rise, span);
                    // Geom3 takes the RecSidewallRemove value, after the rise and span are written
                    // to Geom1 and Geom2.
                    MapValueToSection(_ConduitDataChunk, CurrentCxRow, "RecSidewallRemove", "Geom3");
                    break;

                case ConduitShapeEnum.PowerChannelType:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.POWER.ToString());
                    
                    this.MapRiseSpanChannel(rise, span);
                    this.MapDoubleValueToGeometryField(IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "PowerChannelType_PowerExponenet", "Geom3", CurrentConduitRow);
                    break;

                case ConduitShapeEnum.RectTriangleChannelType:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_TRIANGULAR.ToString());

                    MapRiseSpanChannel(rise, span);
                    // The value written is returned, so the triangle height checked by the
                    // validator is the one that went into the row.
                    double bw = MapDoubleValueToGeometryField(CurrentID, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "RectTriangleChannelType_RectTriangleTriangleHeight", "Geom1", CurrentCxRow, Unit.Feet, DimensionUnit);

                    // The triangle height and rise are passed to the RectTriangularSwitch
                    // validator.
                    SwmmValidatorLibrary.Instance[MessageKeys.RectTriangularSwitch].Validate(new SwmmRectTriangleValidatorArgs(this.CurrentID, bw, rise));
                    break;

                case ConduitShapeEnum.RectRoundChannelType:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_ROUND.ToString());

                    MapRiseSpanPipe(rise, span);
                    // The bottom radius is returned after mapping so the same number can be
                    // checked against the rise and span.
                    double bottomRadius = MapDoubleValueToGeometryField(IDomainElement.Id, (int)DomainElementType.ConduitElementManager, _ConduitDataChunk, "RectRoundChannelType_RectBottomRadius", "Geom1", CurrentCxRow, Unit.Feet, DimensionUnit);
                    SwmmValidatorLibrary.Instance[MessageKeys.RecRoundSwitch].Validate(new RecRoundChannelArgs(CurrentID, bottomRadius, rise, span));
                    break;

                case ConduitShapeEnum.IrregularChannel:

                    // An irregular open channel becomes a CUSTOM section: Geom1 holds the full
                    // depth and Geom2 holds the name of a shape curve of normalized points.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.CUSTOM.ToString());

                    string curve = IDomainElement.Id + "_ChannelCurve";
                    double maxDepth = 1;
                    // Passes an empty class size because the user-defined path in
                    // MapClosedIrregularField reads the conduit's own curve and never uses it.
                    this.MapClosedIrregularField(curve, string.Empty, out maxDepth);

                    CurrentCxRow.SetValue("Geom1", maxDepth.ToString(CultureInfo.InvariantCulture));
                    CurrentCxRow.SetValue("Geom2", curve);

                    this.MapBarrelDomainField();
                    break;

                // An Undefined shape produces a DUMMY section with zero rise, the same case
                // IsADummy reports.
                case ConduitShapeEnum.Undefined:

                    this.ConduitRise = 0;
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.DUMMY.ToString());
                    break;
                default:
                    // Any other shape only raises a notification; Type and geometry are left unset
                    // on the row.
                    SwmmValidatorLibrary.Instance[MessageKeys.UndefinedConduitShape].ApplyUserNotificationWithoutValidating(this.CurrentID, (int)DomainElementType.ConduitElementManager);
                    break;
            }
        }

        /// <summary>
        /// Validates rise and span, then writes them to Geom1 and Geom2 in feet. The validation
        /// results are not checked, so out-of-range values are still written.
        /// </summary>
        private void MapRiseSpanChannel(double rise, double span)
        {
            SwmmValidatorLibrary.Instance[MessageKeys.UnitizedFieldOutOfRange].Validate(CurrentID, ElementType, rise, "ConduitRise");
            SwmmValidatorLibrary.Instance[MessageKeys.UnitizedFieldOutOfRange].Validate(CurrentID, ElementType, span, "ConduitSpan");

            this.MapUnitizedValueToSection(rise, CurrentCxRow, "Geom1", Unit.Feet);
            this.MapUnitizedValueToSection(span, CurrentCxRow, "Geom2", Unit.Feet);

            // ConduitRise is set here as well, so callers that pass through this method do not
            // need to set it again.
            this.ConduitRise = rise;
        }

        /// <summary>
        /// The pipe variant: writes the barrel count, then the channel rise and span.
        /// </summary>
        private void MapRiseSpanPipe(double rise, double span)
        {
            this.MapBarrelDomainField();
            this.MapRiseSpanChannel(rise, span);
        }
        /// <summary>
        /// For catalog pipes described by one dimension: sets the rise, writes Geom1 and writes the
        /// barrel count.
        /// </summary>
        private void MapRisePipe(double rise)
        {
            this.ConduitRise = rise;

            this.MapUnitizedValueToSection(rise, CurrentCxRow, "Geom1", Unit.Feet);
            this.MapBarrelDomainField();
        }

        /// <summary>
        /// Writes a circular pipe section, switching to FILLED_CIRCULAR when a fill depth is given.
        /// For example, diameter 3 with fill 0.5 gives FILLED_CIRCULAR with Geom2 0.5, while fill 0
        /// gives plain CIRCULAR.
        /// </summary>
        private void MapCircularPipe(double diameter, double fillDepth)
        {
            this.ConduitRise = diameter;

            // Geom1 is set with the unit system of the input file, not the dimension unit used by
            // MapDoubleValueToGeometryField.
            CurrentCxRow.SetValue("Geom1", diameter, Unit.Feet, InputFile.UnitSystem);

            this.MapBarrelDomainField();

            // call special since it has circular ellipse like properties
            this.MapCulvertData(ConduitShapeEnum.CircularConduitType);

            // do fill depth
            if (fillDepth > 0)
            {
                CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.FILLED_CIRCULAR.ToString());
                CurrentCxRow.SetValue("Geom2", fillDepth, Unit.Feet, InputFile.UnitSystem);
            }
            else
            {
                CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.CIRCULAR.ToString());
            }

            // validate fill depth
            if (fillDepth >= diameter)
            {
                SwmmValidatorLibrary.Instance[MessageKeys.CircularFillDepthMessage].ApplyUserNotificationWithoutValidating(CurrentID, ElementType);
            }

        }

        /// <summary>
        /// Writes an elliptical section. When a span is given it is compared with the rise to pick
        /// the type; the stored orientation is used only when the span is zero.
        /// </summary>
        private void MapEllipiticalPipe(double rise, double span, SwmmEllipseOrientation ellipseOrientation)
        {
            this.ConduitRise = rise;

            CurrentCxRow.SetValue("Geom1", rise, Unit.Feet, InputFile.UnitSystem);

            this.MapBarrelDomainField();

            // Culvert checks receive the rise, span and orientation because elliptical culvert
            // codes are validated against them.
            this.MapCulvertData(ConduitShapeEnum.EllipseConduitType, rise, span, ellipseOrientation);

            if (span != 0.0)
            {
                CurrentCxRow.SetValue("Geom2", span, Unit.Feet, InputFile.UnitSystem);

                // Rise 6 and span 4 give VERT_ELLIPSE, rise 4 and span 6 give HORIZ_ELLIPSE, and
                // equal values give CIRCULAR.
                if (rise > span)
                {
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.VERT_ELLIPSE.ToString());
                }
                else if (rise < span)
                {
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.HORIZ_ELLIPSE.ToString());
                }
                else
                {
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.CIRCULAR.ToString());
                }
            }
            else 
            {
                // With a zero span, Geom2 is never written and the section type comes only from
                // the orientation.
                if (ellipseOrientation == SwmmEllipseOrientation.Vertical)
                {
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.VERT_ELLIPSE.ToString());
                }
                else
                {
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.HORIZ_ELLIPSE.ToString());
                }
            }
        }


        /// <summary>
        /// Writes an ARCH section. Culvert codes are set first using the Arch shape; the geometry
        /// then depends on whether the arch is given by rise and span or by a standard code.
        /// </summary>
        private void MapArch(double rise, double span, ArchDataTypeEnum archType)
        {
            MapCulvertData(ConduitShapeEnum.Arch);
            this.ConduitRise = rise;

            CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.ARCH.ToString());

            switch (archType)
            {
                case ArchDataTypeEnum.RiseSpan:
                    // This path writes the barrel count inside MapRiseSpanPipe, and the call at
                    // 625 writes it again.
                    this.MapRiseSpanPipe(rise, span);
                    break;

                case ArchDataTypeEnum.StandardArchCode:

                    // The standard arch code goes into Geom1 and Geom2 is fixed at "0".
                    MapValueToSection(_ConduitDataChunk, CurrentCxRow, "StandardArchCodeType_ArchCode", "Geom1");
                    CurrentCxRow.SetValue("Geom2", "0");
                    break;
            }

            // Ensures the barrel count is written whichever arch data type applies, including
            // values with no case above.
            this.MapBarrelDomainField();
        }

        /// <summary>
        /// Writes a SWMM shape curve for a closed irregular section and returns its full depth
        /// through maxDepth. User-defined conduits read their own elevation–width table; catalog
        /// conduits read the class-size curve that matches classSize.
        /// </summary>
        private void MapClosedIrregularField(string curveLabel, string classSize, out double maxDepth)
        {
            SwmmCurvesInputSection curves = (SwmmCurvesInputSection)InputFile.GetSection(SwmmSectionNames.CURVES);

            ConduitTypeEnum type = (ConduitTypeEnum) ConduitDataChunk.GetValue("ConduitType", CurrentID);

            ICollectionFieldListManager curve   = null;
            IUnitizedField              depths  = null;
            IUnitizedField              widths  = null;

            SwmmTransectsInputSection transects = (SwmmTransectsInputSection)InputFile.GetSection(SwmmSectionNames.TRANSECTS);

            int flowCount = 0;

            // For user-defined conduits the working unit is set on both columns, so later reads
            // come back in the dimension unit.
            if (type == ConduitTypeEnum.UserDefined)
            {
                curve   = (ICollectionFieldListManager) ConduitDataChunk.GetValue("ElevationWidthCurve", CurrentID);
                depths  = (IUnitizedField) curve.Field("ElevationWidthCurve_IrregClosedElevation");
                depths.WorkingUnitIndex = DimensionWorkingUnit;

                widths  = (IUnitizedField) curve.Field("ElevationWidthCurve_IrregClosedWidth");
                widths.WorkingUnitIndex = DimensionWorkingUnit;
                flowCount = curve.Count;
            }
            else
            {
                // For catalog conduits the curve is found through the support element manager for
                // type 106.
                ISupportElementManager sem = DynamicDomainDataSet.SupportElementManager(ClosedIrregularShapeSupportElementType);

                // Container Field requires factory call to get list manager from Field
                IField                  culvertCatalogRecord = sem.SupportElementField("ClassSizeCollection");
                // The catalog pipe ID picks the class's size collection.
                ICollectionFieldListManager temp                 = (ICollectionFieldListManager) culvertCatalogRecord.GetValue((Int32) ConduitDataChunk.GetValue("CatalogPipeType_CatalogPipeID", CurrentID));
                IField                  s                        = temp.Field("ClassSizeCollection_Guid");

                FilterContextCollection filters = new FilterContextCollection();
                // The filter keeps only the size rows whose Guid field equals the classSize string
                // passed in.
                filters.Add(s, ComparisonOperator.EqualTo, classSize);

                HmIDCollection Ids                = temp.SelectElementIDs(new SortContextCollection(), filters);
                IField          syrofenAreaCurve    = temp.Field("IrregClosedDepthWidthCurve");

                // The first matching row supplies the depth–width curve.
                curve   = (ICollectionFieldListManager) syrofenAreaCurve.GetValue(Ids[0]);
                depths  = curve.Field("IrregClosedDepthWidthCurve_IrregClosedElevation") as IUnitizedField;
                widths  = curve.Field("IrregClosedDepthWidthCurve_IrregClosedWidth") as IUnitizedField;

                flowCount = curve.Count;
            }

            // The last row's depth is taken as the maximum depth, so the rows are expected in
            // ascending depth order.
            maxDepth = depths.GetDoubleValue(flowCount - 1);
            this.ConduitRise = maxDepth;

            if (flowCount > 0)
            {
                double depth = depths.GetDoubleValue(0);
                double width = widths.GetDoubleValue(0);

                // Only the first curve row carries the Type "Shape"; the loop below adds the
                // remaining rows with just the name and values.
                SwmmInputRow dummy =  curves.NewInputRow();

                dummy.SetValue("Name", curveLabel);
                dummy.SetValue("Type", "Shape");
                // Both depth and width are divided by maxDepth. Depths 0, 2, 4 with widths 0, 3, 2
                // give X values 0, 0.5, 1 and Y values 0, 0.75, 0.5.
                double normalized = depth / maxDepth;
                dummy.SetValue("X-Value", normalized.ToString(CultureInfo.InvariantCulture));
                normalized = width / maxDepth;
                dummy.SetValue("Y-Value", normalized.ToString(CultureInfo.InvariantCulture));

                // Starts at 1 because row 0 was written above with the curve type.
                for (int i = 1; i < flowCount; ++i)
                {
                    depth = depths.GetDoubleValue(i);
                    width = widths.GetDoubleValue(i);

                    dummy = curves.NewInputRow();

                    dummy.SetValue("Name", curveLabel);
                    normalized = depth / maxDepth;
                    dummy.SetValue("X-Value", normalized.ToString(CultureInfo.InvariantCulture));
                    normalized = width / maxDepth;
                    dummy.SetValue("Y-Value", normalized.ToString(CultureInfo.InvariantCulture));
                }
            }
        }

        /// <summary>
        /// Copies the barrel count from the conduit data into the cross-section row.
        /// </summary>
        private void MapBarrelDomainField()
        {
            MapValueToSection(_ConduitDataChunk, CurrentCxRow, "Physical_NumberOfBarrels", "NumberOfBarrels");
        }

        /// <summary>
        /// Maps one catalog size by class shape. ConduitRise is taken from the size entry before
        /// the switch, so every case, including shapes with no case, leaves that rise set.
        /// </summary>
        private void SetCatalogPipeData(int classID, CatalogConduitShapeEnum shape, ConduitCatalogSize el, string classSize)
        {
            this.ConduitRise = el.Rise;

            switch (shape)
            {
                case CatalogConduitShapeEnum.AlConduit:
                case CatalogConduitShapeEnum.AlPipe:
                case CatalogConduitShapeEnum.ConcrPipe:
                case CatalogConduitShapeEnum.CorrPE:
                case CatalogConduitShapeEnum.Steel30:
                case CatalogConduitShapeEnum.Steel60:
                case CatalogConduitShapeEnum.Plastic18:
                case CatalogConduitShapeEnum.Plastic36:
                    // These catalog shapes need only the rise: the type comes from the catalog
                    // shape, and Geom1 and the barrel count are written by MapRisePipe.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromCatalogConduitEnum(shape));
                    MapRisePipe(el.Rise);
                    break;

                case CatalogConduitShapeEnum.AlConduit2:
                case CatalogConduitShapeEnum.ConcrPipeNonCircular:
                case CatalogConduitShapeEnum.PVC:
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromCatalogConduitEnum(shape));

                    // Like the user-defined modified basket handle, these shapes pass span then
                    // rise to the validator before rise and span are written.
                    SwmmValidatorLibrary.Instance[MessageKeys.ModifiedBasketTypeChanged].Validate(new ModBasketValidatorArgs(CurrentID, el.Span, el.Rise));
                    this.MapRiseSpanPipe(el.Rise, el.Span);
                    break;

                case CatalogConduitShapeEnum.ConcrBox:
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromCatalogConduitEnum(shape));
                    MapRiseSpanPipe(el.Rise, el.Span);
                    // Box culverts are checked for culvert codes using the Arch shape.
                    MapCulvertData(ConduitShapeEnum.Arch);
                    break;

                case CatalogConduitShapeEnum.ConcrShape:
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.GetSectionTypeFromCatalogConduitEnum(shape));
                    MapRiseSpanPipe(el.Rise, el.Span);
                    // Concrete shaped catalog pipes are checked using the Pipe shape.
                    MapCulvertData(ConduitShapeEnum.Pipe);
                    break;

                case CatalogConduitShapeEnum.ConcrClosedSlot:
                    // Closed slots are written as RECT_OPEN with the sidewall removal value in
                    // Geom3, the same as user-defined open rectangles.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_OPEN.ToString());
                    MapRiseSpanPipe(el.Rise, el.Span);
                    MapValueToSection(_ConduitDataChunk, CurrentCxRow, "RecSidewallRemove", "Geom3");
                    break;

                case CatalogConduitShapeEnum.Ellip:
                    // The orientation is derived from the size: rise 3 with span 5 gives
                    // Horizontal. Because the span is nonzero, MapEllipiticalPipe picks the type
                    // from the same comparison.
                    this.MapEllipiticalPipe(el.Rise, el.Span, (el.Rise > el.Span ? SwmmEllipseOrientation.Vertical : SwmmEllipseOrientation.Horizontal));
                    break;

                case CatalogConduitShapeEnum.PowerCanalCirc:
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.POWER.ToString());
                    // The size entry is cast to its power-channel subtype to reach the exponent
                    // written to Geom3.
                    PowerChannelSize powerChannelSize = el as PowerChannelSize;
                    MapRiseSpanChannel(el.Rise, el.Span);
                    MapDoubleValueToGeometryField(powerChannelSize.Exponent, "Geom3", CurrentCxRow);
                    break;

                case CatalogConduitShapeEnum.RectRoundChannel:
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_ROUND.ToString());
                    // The rectangular-round subtype supplies the bottom radius, which goes to
                    // Geom3 in feet after rise and span.
                    RectangularRoundSize rectRoundSize = el as RectangularRoundSize;
                    MapRiseSpanChannel(el.Rise, el.Span);
                    MapDoubleValueToGeometryField(rectRoundSize.BottomRadius, "Geom3", CurrentCxRow, Unit.Feet, DimensionUnit);
                    SwmmValidatorLibrary.Instance[MessageKeys.RecRoundSwitch].Validate(new RecRoundChannelArgs(this.CurrentID, rectRoundSize.BottomRadius, rectRoundSize.Rise, rectRoundSize.Span));
                    break;

                case CatalogConduitShapeEnum.ModRectTriChannel:
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.RECT_TRIANGULAR.ToString());
                    // The rectangular-triangular subtype supplies the triangle height, which goes
                    // to Geom3 in feet.
                    RectangularTriangularSize rectTriSize = el as RectangularTriangularSize;
                    MapRiseSpanChannel(el.Rise, el.Span);
                    MapDoubleValueToGeometryField(rectTriSize.TriangleHeight, "Geom3", CurrentCxRow, Unit.Feet, DimensionUnit);
                    SwmmValidatorLibrary.Instance[MessageKeys.RectTriangularSwitch].Validate(new SwmmRectTriangleValidatorArgs(this.CurrentID, rectTriSize.TriangleHeight, rectTriSize.Rise));
                    break;

                case CatalogConduitShapeEnum.ModTrapezoidal:

                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.TRAPEZOIDAL.ToString());

                    // The trapezoid geometry comes from the catalog size: rise and base width are
                    // converted from feet, and the side slopes are written without a unit.
                    TrapezoidalCatalogSize trapChannelSize = el as TrapezoidalCatalogSize;
                    // Height
                    MapDoubleValueToGeometryField(trapChannelSize.Rise, "Geom1", CurrentCxRow, Unit.Feet, DimensionUnit);

                    //**Base width**
                    MapDoubleValueToGeometryField(trapChannelSize.Span, "Geom2", CurrentCxRow, Unit.Feet, DimensionUnit);
                	
                    //**Left side slope**
                	MapDoubleValueToGeometryField(trapChannelSize.LeftSideSlope, "Geom3", CurrentCxRow);
                    
                    //**Right side slope**
                    MapDoubleValueToGeometryField(trapChannelSize.RightSideSlope, "Geom4", CurrentCxRow);

                    break;
                case CatalogConduitShapeEnum.ClosedIrregular:
                    // MapSectionData returns early for closed irregular classes, so this case is
                    // reached only if SetCatalogPipeData is called for one by another path.
                    throw new ArgumentOutOfRangeException();

                case CatalogConduitShapeEnum.Steel18:
                    // This catalog shape is written as a CUSTOM section backed by a normalized
                    // shape curve, like the user-defined irregular channel.
                    CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.CUSTOM.ToString());

                    string curve = IDomainElement.Id + "_ChannelCurve";
                    double maxDepth = 1;
                    // The catalog size string is passed on so MapClosedIrregularField can pick the
                    // matching size row.
                    this.MapClosedIrregularField(curve, classSize, out maxDepth);

                    CurrentCxRow.SetValue("Geom1", maxDepth.ToString(CultureInfo.InvariantCulture));
                    CurrentCxRow.SetValue("Geom2", curve);
                    this.MapBarrelDomainField();

                    break;
            }

        }

        /// <summary>
        /// Builds an IRREGULAR section from a catalog class transect and stores the transect's
        /// maximum depth as the conduit rise.
        /// </summary>
        private void MapCatalogIrregularChannel(int classID)
        {
            // The name comes from the class ID, so all conduits of the same class refer to the
            // same transect name.
            string curveName = classID + "_ChannelCurve";

            CurrentCxRow.SetValue("Type", SwmmXSectionInputSection.SectionTypes.IRREGULAR.ToString());
            CurrentCxRow.SetValue("Geom1", curveName);

            double catalogMaxDepth;
            SwmmTransectBuilder.Instance.BuildTransectFromCatalogConduit(curveName, classID, out catalogMaxDepth);
            
            this.ConduitRise = catalogMaxDepth;
        }

        
        /// <summary>
        /// A conduit with an Undefined shape is reported as a dummy, matching the DUMMY section
        /// written by MapUserDefinedConduitData.
        /// </summary>
        protected override bool IsADummy()
        {
            return ((ConduitShapeEnum)ConduitDataChunk.GetValue("ConduitShape", CurrentID)) == ConduitShapeEnum.Undefined;
        }

        protected double GlobalTractiveStress
        {
            get
            {
                // NaN is the unread marker. A stored value of 0 is still cached; it only triggers
                // the validator on that first read.
                if (Double.IsNaN(_GlobalTractive))
                {
                    _GlobalTractive = (Double)SwmmDataHelper.Instance.GetCalcOptionsValue("GVFPressureEngine_GlobalMinimumTractiveStress");
                    // The check passes the condition "not zero". Its result is not used, so a zero
                    // stress is still returned.
                    SwmmValidatorLibrary.Instance[MessageKeys.UninitializedString].Validate(-1, -1, _GlobalTractive != 0.0, "");
                }

                return _GlobalTractive;
            }
        }

        /// <summary>
        /// Shares the chunk built in InitializeFieldsAndMaps with derived adapters.
        /// </summary>
        protected DataChunk ConduitDataChunk
        {
            get { return _ConduitDataChunk; }
        }
        /// <summary>
        /// Node IDs come from the topology fields of the base link data, not from the conduit
        /// chunk.
        /// </summary>
        protected override int GetStartNodeID()
        {
            return (int)BaseLinkData.GetValue("HMITopologyStartNodeID", CurrentID);
        }
        protected override int GetStopNodeID()
        {
            return (int)BaseLinkData.GetValue("HMITopologyStopNodeID", CurrentID);
        }
        /// <summary>
        /// Every validation and notification in this adapter reports against the conduit element
        /// manager.
        /// </summary>
        protected override int ElementType 
        { 
            get { return (int) DomainElementType.ConduitElementManager; } 
        }

        /// <summary>
        /// Creates the culvert code helper on first use and returns the same instance after that.
        /// </summary>
        private CulvertCodeGetter CulvertCodeGetter
        {
            get
            {
                if (this._CulvertCodeGetter == null)
                {
                    this._CulvertCodeGetter = new CulvertCodeGetter();
                }
                return this._CulvertCodeGetter;
            }
        }

        #endregion
    }
}
