/*
 * Loads a rating-table outlet structure, whose discharge is given directly as a table of elevation
 * against flow. ReadDataImpl clears earlier messages and reads invert, direction, E1, E2 and the
 * outlet IDs from the owner's OutletStructureList row. It then copies each elevation/discharge
 * pair into RatingTable and checks the row count, the ordering, and that the table, offset by the
 * invert, spans exactly from the minimum to the maximum headwater. The structure and ID checks
 * then run inline unless IsValidating is set.
 */
using System;
using System.Linq;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using Syrofen.Calculations.HHSolver.Domain.Hydraulics.OutletStructures;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using HDM = Syrofen.Calculations.HHSolver.Domain;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydraulics.OutletStructures
{
    public class RatingTableStructureDataLoader : OutletStructureDataLoaderBase
    {
        //Elevation-Discharge curve should have at least three points to make sense
        private const int COLUMNCOUNT = 3;

        #region Constructor

        /// <summary>
        /// Constructs a RatingTableStructureDataLoader based on the parameters provided.
        /// </summary>
        /// <param name="ownerId">the owner of the outlet structure which uses this data loader</param>
        /// <param name="id">the Id of the outlet structure element</param>
        /// <param name="tag">the tag or index of the outlet structure element</param>
        /// <param name="domainDataSet">the dataset containing this information</param>
        /// <param name="engineInput">the engine input syupport element container for this support element</param>
        /// <param name="cos">the complex of which this outlet structure is a member</param>
        public RatingTableStructureDataLoader(int ownerId, int id, int tag, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, HDM.ICompositeOutletStructure cos, HDM.IDataLoaderCache dataLoaderCache)
            : base(ownerId, id, tag, dataReader, domainDataSet, engineInput, cos, dataLoaderCache)
        {
        }

        #endregion

        #region DataLoaderBase members
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                IsValidating = (bool)args[0];
            }

            // Both message lists are emptied first, so a repeated read reports only problems in
            // the current data.
            FatalErrorMessages.Clear();
            WarningMessages.Clear();
            var ratingTableStructure = OutletStructure as RatingTableStructure;

            //local variable for collection field list
            var cfl = EngineInput.GetSupportElementValue("CompositeOutletStructure", "OutletStructureList", this.OwnerID) as ICollectionFieldListManager;

            ratingTableStructure.InvertElevation = GetFieldValue(cfl, "OutletStructureList_Elevation", this.ID, UnitConversionManager.UnitIndex.Feet);
            ratingTableStructure.Direction = (OutletDirectionType)GetFieldValue(cfl, "LandaVioion", this.ID);
            ratingTableStructure.E1 = GetFieldValue(cfl, "OutletStructureList_E1", this.ID, UnitConversionManager.UnitIndex.Feet);
            ratingTableStructure.E2 = GetFieldValue(cfl, "OutletStructureList_E2", this.ID, UnitConversionManager.UnitIndex.Feet);
            // SetStructureIDs fills OutletID and DownstreamOutletID, which the row-count message
            // and ValidateOutletStructureIDs below both read.
            this.SetStructureIDs(cfl, ratingTableStructure);

            //the field list collection field
            var rtField = GetFieldValue(cfl, "ElevationFlowCurve", this.ID) as ICollectionFieldListManager;

            IUnitizedField elevField = rtField.Field("ElevationFlowCurve_OutletElevation") as IUnitizedField;
            IUnitizedField disField = rtField.Field("ElevationFlowCurve_OutletDischarge") as IUnitizedField;
            // The working units are set to feet and cubic feet per second before reading, so
            // RatingTable receives values in those units.
            elevField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;
            disField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            // Despite its name, maxElev starts at double.MaxValue and keeps the smallest elevation
            // seen. minElev starts at double.MinValue and keeps the largest. For elevations 0, 2
            // and 5 they end as 0 and 5.
            double maxElev = double.MaxValue;
            double minElev = double.MinValue;
            for (int i = 0; i < rtField.Count; i++)
            {
                double elevVal = elevField.GetDoubleValue(i);
                double disVal = disField.GetDoubleValue(i);
                // Rows are added before any check, so a table that fails the checks is still
                // copied while the errors are recorded.
                ratingTableStructure.RatingTable.Add(elevVal, disVal);

                if (elevVal < maxElev)
                {
                    maxElev = elevVal;
                }
                if (elevVal > minElev)
                {
                    minElev = elevVal;
                }
            }

            // The message receives COLUMNCOUNT as the required count. A null outlet ID is replaced
            // by an empty string for the message.
            if (rtField.Count < 3)
            {
                string id = ratingTableStructure.OutletID;
                if (string.IsNullOrEmpty(id))
                {
                    id = string.Empty;
                }
                this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureRatingTableNoItems", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { id, COLUMNCOUNT }, new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(rtField, elevField, null))
            {
                this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureRatingTableSectionOrderInvalid", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { elevField.Label.ToLower(), ratingTableStructure.OutletID }, new Unit[] { Unit.None, Unit.None }, new string[2], -1);
            }

            // Both bounds include the spot elevations. GetMinimumHW and GetMaximumHW start from
            // Headwater.Minimum or Headwater.Maximum and scan entries 1 to count, where entry 0
            // holds the count.
            var headWaterMinimum = GetMinimumHW();
            var headWaterMaximum = GetMaximumHW();
            // The lowest table elevation plus the invert must equal the headwater minimum within
            // an absolute 0.00001. For example, invert 100 with lowest elevation 0 passes against
            // a minimum of 100, while a minimum of 99.5 raises this error. With an empty table the
            // smallest value stays double.MaxValue, so this check fails as well.
            if (!MathLibrary.EqualsWithinAbsoluteTolerance(maxElev + ratingTableStructure.InvertElevation, headWaterMinimum, 0.00001))
            {
                this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureRatingTableMinBelowHWMin", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { (maxElev - ratingTableStructure.InvertElevation), ratingTableStructure.InvertElevation, headWaterMinimum },
                                         new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet }, new[] { "elevation", "elevation", "elevation" }, -1);
            }
            // The highest table elevation plus the invert must likewise equal the headwater
            // maximum. With invert 100 and a highest elevation of 5, the maximum has to be 105.
            if (!MathLibrary.EqualsWithinAbsoluteTolerance((minElev + ratingTableStructure.InvertElevation), headWaterMaximum, 0.00001))
            {
                this.AddUserNotification(2, NotificationLevel.Error, "OutletStructureRatingTableMaxAboveHWMax", "PreCalculationSource", this.OwnerID, DomainDataSet.ScenarioManager.ActiveScenarioID,
                                         new object[] { (minElev - ratingTableStructure.InvertElevation), ratingTableStructure.InvertElevation, headWaterMaximum },
                                         new Unit[] { Unit.Feet, Unit.Feet, Unit.Feet }, new[] { "elevation", "elevation", "elevation" }, -1);
            }

            // When IsValidating is set, these checks are left to the caller; the base ValidateImpl
            // runs the same two checks after ReadData.
            if (!this.IsValidating)
            {
                this.ValidateStructure(ratingTableStructure);
                this.ValidateOutletStructureIDs(ratingTableStructure, cfl);
            }
            return ratingTableStructure;
        }
        #endregion

        #region OutletStructureDataLoaderBase members

        /// <summary>
        /// The OutletStructure getter calls this while Element is null, so the first access in
        /// ReadDataImpl creates the structure with this owner, ID and tag.
        /// </summary>
        protected override IOutletStructure NewOutletStructure()
        {
            return new RatingTableStructure(this.OwnerID,this.ID,this.Tag);
        }

        /// <summary>
        /// The note goes through AddUserNotification at Information level because
        /// AddOutletStructureUserNotification records only Error and Warning levels and would drop
        /// it. Any tailwater type other than NoTailwater triggers the note, and no error is raised.
        /// </summary>
        protected override void ValidateStructure(IOutletStructure outletStructure)
        {
            //check to see if the tailwater type is something other than free outfall.
            if((TailwaterTypeEnum)GetSupportElementValue("CompositeOutletStructure", "TailwaterType", this.OwnerID) != TailwaterTypeEnum.NoTailwater)
            {
                this.AddUserNotification(new CalculationUserNotification(2, NotificationLevel.Information, "OutletStructureRatingTableWithNoFreeOutfall", "PreCalculationSource",
                                                                 this.OwnerID, string.Empty, this.EngineInput.ActiveScenario,
                                                                 new object[] { }, new Unit[] { }, new string[] { }, -1));
            }
        }

        #endregion
    }
}
