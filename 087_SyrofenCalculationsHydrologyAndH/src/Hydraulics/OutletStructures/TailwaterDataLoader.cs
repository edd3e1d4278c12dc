/*
 * Builds and validates the tailwater settings of the composite outlet structure whose fields are
 * read by this.ID. ReadDataImpl creates a Tailwater and fills its solver tolerances and tailwater
 * range. Then, by tailwater type, it attaches a data header for a table or channel, reads
 * interconnected-pond settings, or reads a constant elevation. ReadICPMSettings may add and link a
 * new EQTW table in the domain data set, and it may replace the range bounds with ones taken from
 * a linked pond or outfall. ValidateTailwater only records notifications. ReadDataImpl calls it
 * unless the validating flag is set, and ValidateImpl calls it after reading.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library.Hydraulics.OutletStructures;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using UnitIndex = Syrofen.Support.Units.UnitConversionManager.UnitIndex;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    public class TailwaterDataLoader : HHDomainElementLoaderBase
    {
        /// <summary>
        /// Inclusive upper bound for the minimum flow and minimum headwater tolerances, applied
        /// after rounding to six decimals.
        /// </summary>
        private const double MINTOLERANCE_MAXIMUM = 0.1;
        /// <summary>
        /// Inclusive upper bound for the iteration count; zero is allowed.
        /// </summary>
        protected const int MAXIMUMITERATIONS = 10000;

        public TailwaterDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, 
            INumericalEngineInput engineInput,
            IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, domainDataSet, engineInput, dataLoaderCache) { }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // Only a single Boolean argument changes the validating flag.
            if(args != null && args.Length == 1 && args[0] is Boolean)
                this.IsValidating = (Boolean)args[0];

            Tailwater result = new Tailwater(this.ID, this.Label);

            // Tolerances are read for every tailwater type because ValidateTailwater checks them
            // whatever the type.
            this.ReadTolerances(result.Tolerances);
            TailwaterTypeEnum tailwaterType = (TailwaterTypeEnum)this.GetSupportElementValue("CompositeOutletStructure", "TailwaterType", this.ID);
            
            result.TailwaterType = tailwaterType;

            // The range and spot elevations are read for every type before the switch; the
            // interconnected-pond branch may read them again or overwrite the bounds.
            this.ReadTailwaterRange(result);

            switch (tailwaterType)
            {
                case TailwaterTypeEnum.KnownWS:
                    {
                        // Only a header is stored here. It points at the elevation-flow table by
                        // owner and this ID, and the table data itself is not read in this method.
                        result.ElevationFlowChannel = new DataHeader(DataType.FRMTBLFLOW, (int)ModelingElementType.SupportElement, (int)SupportElementType.CatalogConduitElementManager, this.OwnerID, this.ID, this.Label, string.Empty);
                        break;
                    }
                case TailwaterTypeEnum.WSvAreaKnown:
                    {
                        result.ElevationFlowAreaChannel = new DataHeader(DataType.FRMCHNTBL, (int)ModelingElementType.SupportElement, (int)SupportElementType.CatalogConduitElementManager, this.OwnerID, this.ID, this.Label, string.Empty);
                        break;
                    }
                case TailwaterTypeEnum.Channel:
                    {
                        // Channel tailwater needs a referenced catalog conduit. An invalid
                        // reference is reported as an error and leaves DownstreamChannel unset.
                        Int32 channelCatalogType_CatalogConduitID = this.GetSupportElementReferencedID("CompositeOutletStructure", "ChannelCatalogType_CatalogConduitID", this.ID);

                        if (this.EngineInput.IsValidElementID(ModelingElementType.SupportElement, channelCatalogType_CatalogConduitID))
                        {
                            CatalogConduitShapeEnum channelShape = (CatalogConduitShapeEnum)this.GetSupportElementValue("CatalogConduit", "CatalogConduitShape", channelCatalogType_CatalogConduitID);

                            DataType dataType = DataType.FRMNONE;
                            // Catalog shapes map to solver data types; for example, a Box conduit
                            // maps to FRMCHNRECT. Any other shape maps to FRMNONE.
                            switch (channelShape)
                            {
                                case CatalogConduitShapeEnum.CircularPipe:
                                    dataType = DataType.FRMCHNCIR;
                                    break;
                                case CatalogConduitShapeEnum.Ellipse:
                                    dataType = DataType.FRMCULVERTELLIPSE;
                                    break;
                                case CatalogConduitShapeEnum.PipeArch:
                                    dataType = DataType.FRMCULVERTARCH;
                                    break;
                                case CatalogConduitShapeEnum.Box:
                                    dataType = DataType.FRMCHNRECT;
                                    break;
                                case CatalogConduitShapeEnum.TrapezoidalChannel:
                                    dataType = DataType.FRMCHNTRAPZ;
                                    break;
                                default:
                                    dataType = DataType.FRMNONE;
                                    break;
                            }
                            // Unmapped shapes leave DownstreamChannel unset without any
                            // notification.
                            if (dataType != DataType.FRMNONE)
                            {
                                // Unlike the table headers above, this one is keyed by this ID and
                                // the conduit ID and carries the conduit's own label.
                                result.DownstreamChannel = new DataHeader(dataType, (int)ModelingElementType.SupportElement,
                                    (int)SupportElementType.CatalogConduitElementManager, this.ID, channelCatalogType_CatalogConduitID, (String)this.LabelField.GetValue(channelCatalogType_CatalogConduitID), string.Empty);
                            }
                        }
                        else
                        {
                            this.AddUserNotification(
                                SectionID.PreCalculation,
                                NotificationLevel.Error,
                                "OutletStructureTailwaterChannelNotSpecified",
                                "PreCalculationSource",
                                this.ID,
                                this.DomainDataSet.ScenarioManager.ActiveScenarioID);
                        }
                        break;
                    }
                case TailwaterTypeEnum.InterconnectedPonds:
                    {
                        this.ReadICPMSettings(result);
                        break;
                    }
                case TailwaterTypeEnum.ConstantTailwater:
                    {
                        // The constant tailwater is read in feet, and ValidateTailwater applies no
                        // range check to it.
                        result.ConstantTailwater = this.GetSupportElementDoubleValue("CompositeOutletStructure", "ConstantTailwaterType_ConstantTailwater", this.ID, UnitIndex.Feet);
                        break;
                    }
                case TailwaterTypeEnum.Unknown:
                default:
                    break;
            }

            // When the flag is set, the checks are left to ValidateImpl, which runs
            // ValidateTailwater on the result of ReadData.
            if (!this.IsValidating)
                this.ValidateTailwater(result);

            return result;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            // Passes the current validating flag to ReadData and casts the result to Tailwater
            // before checking.
            Tailwater result = base.ReadData(this.IsValidating) as Tailwater;
            this.ValidateTailwater(result);
        }

        protected virtual void ReadICPMSettings(Tailwater tw)
        {
            // EQTW storage is on only when the StormEQTW field equals 1; every other value turns
            // it off.
            tw.StoreEQTW = (int)this.GetSupportElementValue("CompositeOutletStructure", "StormEQTW", this.ID) == 1;

            Int32 eqtwTableID = this.GetSupportElementReferencedID("CompositeOutletStructure", "StoreEQTWTableType_EQTWTableID", this.ID);

            // With storage on and a valid existing table, the header points at that table and uses
            // the table's own label.
            if (tw.StoreEQTW && this.EngineInput.IsValidElementID(ModelingElementType.SupportElement, eqtwTableID))
            {
                tw.EQTW = new DataHeader(DataType.FRMOTLEQS, (int)ModelingElementType.SupportElement, (int)SupportElementType.EQTWTableElementManager,
                    this.ID, eqtwTableID, (String)this.LabelField.GetValue(eqtwTableID), string.Empty);
            }
            else if (tw.StoreEQTW)
            {
                // A positive but invalid table reference gives a warning and switches storage off,
                // so ValidateTailwater then applies the increment checks.
                if (eqtwTableID > 0 && !this.EngineInput.IsValidElementID(ModelingElementType.SupportElement, eqtwTableID))
                {
                    this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Warning,
                        "OutletStructureEQTWTableNotSpecified",
                        "PreCalculationSource",
                        this.ID,
                        this.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    tw.StoreEQTW = false;
                }
                else
                {
                    // With no table referenced (ID zero or less), a new EQTW table is added to the
                    // domain data set. It is linked to this structure through the
                    // StoreEQTWTableType_EQTWTableID field and given the structure's label, so
                    // reading changes the stored model.
                    eqtwTableID = this.DomainDataSet.SupportElementManager((int)SupportElementType.EQTWTableElementManager).Add();
                    ((this.DomainDataSet.FieldManager.SupportElementField("StoreEQTWTableType_EQTWTableID", 2) as IEditField)).SetValue(this.ID, eqtwTableID);
                    ((IEditField)this.LabelField).SetValue(eqtwTableID, this.Label);
                    tw.EQTW = new DataHeader(DataType.FRMOTLEQS, (int)ModelingElementType.SupportElement, (int)SupportElementType.EQTWTableElementManager,
                        this.ID, eqtwTableID, this.Label, string.Empty);
                }
            }

            InterconnectedPondTypeEnum icpmType = (InterconnectedPondTypeEnum)this.GetSupportElementValue("CompositeOutletStructure", "InterconnectedPondType", this.ID);

            if (icpmType != InterconnectedPondTypeEnum.None)
            {
                if (icpmType == InterconnectedPondTypeEnum.Link)
                {
                    Int32 pondOutfallID = this.GetSupportElementReferencedID("CompositeOutletStructure", "UsePondOutfallType_PondOutfallID", this.ID);

                    // An invalid pond or outfall reference is an error, and the range already read
                    // in ReadDataImpl stays in place.
                    if (!this.EngineInput.IsValidElementID(ModelingElementType.DomainElement, pondOutfallID))
                    {
                        this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                            "OutletStructureTWPondNotSpecified",
                            "PreCalculationSource",
                            this.ID,
                            this.DomainDataSet.ScenarioManager.ActiveScenarioID);
                    }
                    else
                    {
                        // Linked elements that are neither ponds nor outfalls are accepted without
                        // further checks.
                        Boolean isValid = true;
                        if (this.EngineInput.GetDomainElementTypeID(pondOutfallID) == (int)DomainElementType.PondElementManager)
                        {
                            isValid = this.IsVolumeValid(pondOutfallID);
                        }
                        else if (this.EngineInput.GetDomainElementTypeID(pondOutfallID) == (int)DomainElementType.OutfallElementManager)
                        {
                            isValid = this.IsValidOutfall(pondOutfallID);
                        }
                        if (!isValid)
                        {
                            this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                                "OutletStructureTWPondHasNoVolume",
                                "PreCalculationSource",
                                this.ID,
                                this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                                new object[] { this.LabelField.GetValue(pondOutfallID) },
                                new Unit[] { Unit.None },
                                new string[1],
                                -1);
                            // Returns before the range is reread, leaving the values from
                            // ReadDataImpl and any EQTW header already set.
                            return;
                        }

                        // This reread makes Minimum, Maximum, Increment and the spot elevations
                        // come from this structure's fields before the linked element may override
                        // the bounds.
                        this.ReadTailwaterRange(tw);
                        double pondMin, pondMax;
                        this.GetTailwaterRange(this.DomainDataSet, pondOutfallID, out pondMin, out pondMax);

                        // The linked element's bounds replace the structure's own only when both
                        // are numbers, and Increment and the spot elevations keep their field
                        // values. If either bound is NaN, the field bounds stay.
                        if(!double.IsNaN(pondMin) && !double.IsNaN(pondMax))
                        {
                            tw.Minimum = pondMin;
                            tw.Maximum = pondMax;
                            return;
                        }
                    }
                }
                else
                {
                    // Non-None pond types other than Link use the structure's own range fields.
                    this.ReadTailwaterRange(tw);
                }
            }
            else
            {
                this.ReadTailwaterRange(tw);
            }
        }

        protected virtual void GetTailwaterRange(IDomainDataSet domainDataSet, Int32 pondOutfallID, out double min, out double max)
        {
            // Being virtual, this method can be overridden so that a subclass supplies the range
            // without the static library call.
            HeadwaterTailwaterRangeLibrary.GetTailwaterRange(domainDataSet, pondOutfallID, out min, out max);
        }

        protected virtual bool IsVolumeValid(int pondOutfallID)
        {
            // A pond counts as valid only when its volume type has a nonzero underlying value;
            // otherwise the caller reports the no-volume error.
            return (uint)(int)((VolumeType)GetDomainElementValue("Pond", "Physical", "VolumeType", pondOutfallID)) != 0;
        }

        protected virtual bool IsValidOutfall(int pondOutfallID)
        {
            var outfallType = (BoundaryConditionTypeEnum)GetDomainElementValue("Outfall", "BoundaryCondition", "BoundaryConditionType", pondOutfallID);
            // Only UserDefinedTwType and BoundaryTidalType outfalls are valid; any other boundary
            // type leads to the no-volume error.
            return outfallType == BoundaryConditionTypeEnum.UserDefinedTwType || outfallType == BoundaryConditionTypeEnum.BoundaryTidalType;
        }
        protected virtual void ReadTailwaterSpotElevations(Tailwater tw)
        {
            ICollectionFieldListManager spotElevations = this.GetSupportElementValue("CompositeOutletStructure", "SpotElevationsTW", this.ID) as ICollectionFieldListManager;

            // For an empty list, slots 0 to 9 are zeroed, so slot 0, the count, reads 0; slot 10
            // keeps its previous value.
            if (spotElevations.Count == 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    tw.SpotElevations[i] = 0;
                }
                return;
            }

            IUnitizedField spotElevation = spotElevations.Field("SpotElevationsTW_SpotElevation") as IUnitizedField;
            // Sets the working unit to feet before any values are read from the field.
            spotElevation.WorkingUnitIndex = UnitIndex.Feet;

            int count = spotElevations.Count;
            // At most 10 values are kept. Slot 0 holds the count and slots 1 to count hold the
            // values, so 12 rows give count 10, with rows 0 to 9 in slots 1 to 10. Slots past the
            // count are not cleared.
            if (count > 10) count = 10;
            tw.SpotElevations[0] = count;
            for (int i = 1; i <= count; i++)
            {
                tw.SpotElevations[i] = spotElevation.GetDoubleValue(i - 1);
            }
        }

        protected virtual void ReadTailwaterRange(Tailwater tw)
        {
            // Minimum, step and maximum are read in feet from the interconnected-pond fields,
            // whatever the tailwater type.
            tw.Minimum = this.GetSupportElementDoubleValue("CompositeOutletStructure",
                "InterconnectedPondsType_Minimum", this.ID, UnitIndex.Feet);

            tw.Increment = this.GetSupportElementDoubleValue("CompositeOutletStructure",
                "InterconnectedPondsType_Step", this.ID, UnitIndex.Feet);

            tw.Maximum = this.GetSupportElementDoubleValue("CompositeOutletStructure",
                "InterconnectedPondsType_Maximum", this.ID, UnitIndex.Feet);

            // Spot elevations are refreshed each time the range is read.
            this.ReadTailwaterSpotElevations(tw);
        }

        protected virtual void ValidateTailwater(Tailwater tw)
        {
            // Each check adds its own notification and the method carries on, so one tailwater can
            // collect several errors. Rounding lets values just above the bound pass: 0.1000004
            // rounds to 0.1 and is accepted, while 0.1000006 rounds to 0.100001 and is rejected.
            // Negative values fail too.
            if (Math.Round(tw.Tolerances.MinQTol, 6) > MINTOLERANCE_MAXIMUM || Math.Round(tw.Tolerances.MinQTol, 6) < 0)
            {
                this.AddUserNotification(
                    SectionID.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureTWMinQTolInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MinQTol, MINTOLERANCE_MAXIMUM, 0.0 },
                    new Unit[] { Unit.CFS, Unit.CFS, Unit.CFS },
                    new string[] { "flow", "flow", "flow" },
                    -1);
            }
            // The same rounded range of 0 to 0.1 applies to the minimum headwater tolerance; the
            // maximum headwater tolerance is not checked anywhere here.
            if (Math.Round(tw.Tolerances.MinHWTolerance, 6) > MINTOLERANCE_MAXIMUM || Math.Round(tw.Tolerances.MinHWTolerance, 6) < 0)
            {
                this.AddUserNotification(
                    SectionID.PreCalculation,
                    NotificationLevel.Error,
                    "OutletStructureTWMinHWTolInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MinHWTolerance, MINTOLERANCE_MAXIMUM, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet },
                    new string[] { "elevation", "elevation", "elevation" },
                    -1);
            }
            if (tw.TailwaterType == TailwaterTypeEnum.InterconnectedPonds)
            {
                // The range is checked only when no EQTW table will be used, that is, when storage
                // is off or no header was made.
                if (!tw.StoreEQTW || tw.EQTW == null)
                {
                    // A zero or negative step is an error, and the row-count check is then
                    // skipped.
                    if (tw.Increment <= 0)
                    {
                        this.AddUserNotification(
                            SectionID.PreCalculation,
                            NotificationLevel.Error,
                            "OutletStructureTWIncrementInvalid",
                            "PreCalculationSource",
                            this.ID,
                            this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[] { tw.Increment, 0.0 },
                            new Unit[] { Unit.Feet, Unit.Feet },
                            new string[] { "elevation", "elevation" },
                            -1);
                    }
                    else if (tw.Increment > 0 && MathLibrary.GetRowCount(tw.Minimum, tw.Increment, tw.Maximum, 6) > 3000)
                    {
                        // More than 3000 rows between minimum and maximum at this step, as counted
                        // by MathLibrary.GetRowCount at six decimals, is an error. The message
                        // shows the step and the 3000 limit.
                        this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                           "OutletStructureTWCountExceeded",
                            "PreCalculationSource",
                            this.ID,
                            this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                            new object[] { tw.Increment, 3000 },
                            new Unit[] { Unit.Feet, Unit.None },
                            new string[] { "elevation", null },
                            -1);
                    }
                }
            }
            // The iteration count must lie between 0 and MAXIMUMITERATIONS inclusive.
            if (tw.Tolerances.MaxIterations < 0 || tw.Tolerances.MaxIterations > MAXIMUMITERATIONS)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                    "OutletStructureTWIterationsInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MaxIterations, 0, MAXIMUMITERATIONS },
                    new Unit[] { Unit.None, Unit.None, Unit.None },
                    new string[3],
                    -1);
            }
            // A minimum above the maximum is reported on its own. Because of the else-if, the
            // negative-value check runs only when the minimum is not above the maximum.
            if (tw.Tolerances.MinTWTolerance > tw.Tolerances.MaxTWTolerance)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                    "OutletStructureTWEpsMinInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MinTWTolerance, tw.Tolerances.MaxTWTolerance },
                    new Unit[] { Unit.Feet, Unit.Feet },
                    new string[] { "elevation", "elevation" },
                    -1);
            }
            else if (tw.Tolerances.MinTWTolerance < 0 || tw.Tolerances.MaxTWTolerance < 0)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                    "OutletStructureTWEpsMinMaxInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MinTWTolerance, tw.Tolerances.MaxTWTolerance, 0.0 },
                    new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet },
                    new string[] { "elevation", "elevation", "elevation" },
                    -1);
            }
            // These two flow checks are independent, so MinQTol 0.5 with MaxQTol -1 raises both,
            // and MinQTol 0.5 also fails the 0.1 bound above.
            if (tw.Tolerances.MinQTol > tw.Tolerances.MaxQTol)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                    "OutletStructureQEpsMinInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MinQTol, tw.Tolerances.MaxQTol },
                    new Unit[] { Unit.CFS, Unit.CFS },
                    new string[] { "flow", "flow" },
                    -1);
            }
            if (tw.Tolerances.MinQTol < 0 || tw.Tolerances.MaxQTol < 0)
            {
                this.AddUserNotification(SectionID.PreCalculation, NotificationLevel.Error,
                    "OutletStructureQEpsMinMaxInvalid",
                    "PreCalculationSource",
                    this.ID,
                    this.DomainDataSet.ScenarioManager.ActiveScenarioID,
                    new object[] { tw.Tolerances.MinQTol, tw.Tolerances.MaxQTol, 0.0 },
                    new Unit[] { Unit.CFS, Unit.CFS, Unit.CFS },
                    new string[] { "flow", "flow", "flow" },
                    -1);
            }
        }

        protected virtual void ReadTolerances(IOutletTailwaterTolerances tolerances)
        {
            // Iterations are read as a raw integer. Elevation tolerances are read in feet and flow
            // tolerances in cubic feet per second.
            Int32 maxIterations = (Int32)GetSupportElementValue("CompositeOutletStructure",
                "CompositeOutletStructure_MaxIterations", this.ID);

            double minTw = GetSupportElementDoubleValue("CompositeOutletStructure",
                "CompositeOutletStructure_MinTwTol", this.ID, UnitIndex.Feet);

            double maxTw = GetSupportElementDoubleValue("CompositeOutletStructure",
                "CompositeOutletStructure_MaxTwTol", this.ID, UnitIndex.Feet);

            double minHw = GetSupportElementDoubleValue("CompositeOutletStructure",
                "CompositeOutletStructure_MinHwTol", this.ID, UnitIndex.Feet);

            double maxHw = GetSupportElementDoubleValue("CompositeOutletStructure",
                "CompositeOutletStructure_MaxHwTol", this.ID, UnitIndex.Feet);

            double minQ = GetSupportElementDoubleValue("CompositeOutletStructure",
                "CompositeOutletStructure_MinQTol", this.ID, UnitIndex.CubicFeetPerSecond);

            double maxQ = GetSupportElementDoubleValue("CompositeOutletStructure",
                "CompositeOutletStructure_MaxQTol", this.ID, UnitIndex.CubicFeetPerSecond);

            // The arguments must stay in this order: iterations, tailwater min and max, headwater
            // min and max, then flow min and max.
            tolerances.SetTolerances(maxIterations, minTw, maxTw, minHw, maxHw, minQ, maxQ);
        }
    }
}
