/*
 * Static helpers used while loading catchments. One returns the longest full-flow travel time, in
 * minutes, over a set of links. The others load each LID header's data through the loader factory
 * and sum either the LID area or the percent impervious treated. AdjustCatchmentAreaForLID
 * combines those sums: it shrinks the catchment's pervious area and collects error notifications.
 * Each helper reloads the LID data on every call, so AdjustCatchmentAreaForLID loads every header
 * twice, once for the area sum and once for the percent sum.
 */
#region Using Directives

using System;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Support.Support;

using Syrofen.Calculations.Support;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HandH.Support;
using Syrofen.Calculations.HandH.Domain;
using Syrofen.Calculations.HHSolver.Domain;
using System.Linq;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph;
using Syrofen.Calculations.HandH.Loading.Support;
using Syrofen.Domain.StormSewer;
using Syrofen.Calculations.HandH.Loading.Support.Common.TimeOfConcentration;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Calculations.SWMM5;
using Syrofen.Calculations.HandH.Calculations.Hydrology;
using Syrofen.Domain.ModelingObjects.Dynamic;

#endregion

namespace Syrofen.Calculations.HydrologyHydraulics.Loading.Library.Hydrology
{
    public static class CatchmentDataLoadingLibrary
    {
        /// <summary>
        /// Method to calculate the Rainfall To Draintime
        /// </summary>
        /// <param name="engineInput"></param>
        /// <returns> 0.0 if there is no ReceivingPipe Link or time calculated is negative. Otherwise valid value. </returns>
        public static double GetReceivingPipeTravelTimeInMinutes(INumericalEngineInput engineInput, HmIDCollection linkIDs)
        {
            // An empty link set gives zero before any result field is looked up.
            if (linkIDs.Count == 0)
            {
                return 0.0;
            }

            // Each field is fetched once and its working unit is fixed, so every value read in the
            // loop comes in cubic feet per second, square feet, foot per foot or feet.
            IResultNonTimeVariantField pipeCapacityField = engineInput.DomainDataSet.FieldManager.ResultField(
                "GravityDerivedCapacityResults_FullFlowCapacity",
                "GravityDerivedEngine",
                "GravityDerivedCapacityResults")
                as IResultNonTimeVariantField;
            ((IUnitizedField)pipeCapacityField).WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;

            IResultNonTimeVariantField pipeAreaField = engineInput.DomainDataSet.FieldManager.ResultField(
                "DerivedPhysicalLinkResults_FullFlowArea",
                "GravityDerivedEngine",
                "DerivedPhysicalLinkResults")
                as IResultNonTimeVariantField;
            ((IUnitizedField)pipeAreaField).WorkingUnitIndex = UnitConversionManager.UnitIndex.SquareFeet;

            IResultNonTimeVariantField pipeSlopeField = engineInput.DomainDataSet.FieldManager.ResultField(
                "DerivedLinkResults_Slope",
                "GravityDerivedEngine",
                "DerivedLinkResults")
                as IResultNonTimeVariantField;
            ((IUnitizedField)pipeSlopeField).WorkingUnitIndex = UnitConversionManager.UnitIndex.FootPerFoot;

            IResultNonTimeVariantField unifiedLengthField = engineInput.DomainDataSet.FieldManager.ResultField(
                "DerivedLinkResults_UnifiedLength",
                "GravityDerivedEngine",
                "DerivedLinkResults")
                as IResultNonTimeVariantField;
            ((IUnitizedField)unifiedLengthField).WorkingUnitIndex = UnitConversionManager.UnitIndex.Feet;

            // Starts at zero, so the result is never negative, and it stays zero when no link
            // qualifies.
            double maxTime = 0.0;
            for (int i = 0; i < linkIDs.Count; i++)
            {
                int linkID = linkIDs[i];
                int typeID = engineInput.DomainDataSet.DomainElementTypeID(linkID);

                // Inactive links are skipped. Of the active ones, links of type 10 or 24 never
                // contribute, whatever their slope.
                if (engineInput.SlowIsActiveElement(linkID, Syrofen.Domain.StandardDomainElementTypeName.GetStandardDomainElementTypeName(typeID)))
                {
                    if ((typeID != 10 &&
                        typeID != 24))
                    {
                        // Remove link with zero slope from calculations to avoid exceptions down the road
                        double slope = (double)pipeSlopeField.GetValue(linkID, engineInput.ActiveScenario);
                        // Only a strictly positive slope passes, so negative slopes are skipped as
                        // well as zero ones.
                        if (slope > 0)
                        {
                            double capPh = (double)pipeCapacityField.GetValue(linkID, engineInput.ActiveScenario);
                            double a = (double)pipeAreaField.GetValue(linkID, engineInput.ActiveScenario);
                            double unifiedLength = (double)unifiedLengthField.GetValue(linkID, engineInput.ActiveScenario);

                            // Full-flow velocity in feet per second, taken as capacity divided by
                            // full-flow area.
                            double velocity = capPh / a;
                            // Seconds are rounded to a whole second, with midpoints going to even,
                            // before dividing by 60. For example, 301 ft at 2.5 ft/s is 120.4 s,
                            // which rounds to 120 s and gives 2.0 minutes.
                            double travelTime = Math.Round(unifiedLength / velocity, 0) / 60;
                            // Only the largest time is kept, so the result is the slowest single
                            // link, not a sum along a path.
                            if (travelTime > maxTime)
                            {
                                maxTime = travelTime;
                            }
                        }
                    }
                }
            }

            return maxTime;
        }

        /// <summary>
        /// Gets the LIDArea in acres from the available
        /// </summary>
        /// <param name="dataReader"></param>
        /// <param name="catchment"></param>
        /// <param name="lidHeaders"></param>
        /// <param name="scenarioID"></param>
        /// <param name="id"></param>
        /// <returns>Positive number of LID Area or 0</returns>
        public static double GetLIDAreaInAcres(IDataLoaderFactory dataReader, UnitHydrographCatchmentBase catchment, IList<IDataHeader> lidHeaders, int scenarioID, int id)
        {
            // Result is the sum over all LIDs. A null or empty header list gives zero, and the
            // catchment is left untouched.
            double lidArea = 0.0;
            if (lidHeaders != null && lidHeaders.Count > 0)
            {
                // Every LID is loaded before any summing, so each header's loader runs once per
                // call.
                IList<ILowImpactDevelopment> lids = new List<ILowImpactDevelopment>(lidHeaders.Count);

                for (int i = 0; i < lidHeaders.Count; ++i)
                {
                    IHHDataLoader dataLoader = dataReader.GetDataLoader(lidHeaders[i]);
                    ILowImpactDevelopment lid = dataLoader.ReadData() as ILowImpactDevelopment;
                    lids.Add(lid);
                }

                // An LID that does not cover the full catchment adds its replicate count times its
                // unit area, rounded to 6 decimals with halves away from zero. For example, 3
                // units of 0.1234567 give 0.3703701, which rounds to 0.370370.
                for (int i = 0; i < lids.Count; ++i)
                {
                    ILowImpactDevelopment lid = lids[i];

                    // Each full-catchment LID adds the whole current pervious area. Two of them on
                    // 3 acres of pervious area add 6 acres, which AdjustCatchmentAreaForLID then
                    // reports as exceeding the area.
                    if (lid.OccupiesFullCatchment)
                    {
                        // we'll assume that the rainfall will go over everything on the catchment.
                        lidArea += catchment.PerviousArea;
                        // Set inside the loop, so the flag stays true once any LID covers the full
                        // catchment; it is never set back to false here.
                        catchment.LIDOccupiesFullCatchment = true;
                    }
                    else
                    {
                        //Recalculated with rounding to be identical to SWMM UI behavior
                        lidArea += Math.Round(lid.NumberOfReplicateUnits * lid.LIDControlArea, 6, MidpointRounding.AwayFromZero);
                    }
                }
            }

            return lidArea;
        }

        /// <summary>
        /// Gets the LIDArea in acres from the available
        /// </summary>
        /// <param name="dataReader"></param>
        /// <param name="perviousArea"></param>
        /// <param name="lidHeaders"></param>
        /// <param name="scenarioID"></param>
        /// <param name="id"></param>
        /// <returns>Positive number of LID Area or 0</returns>
        public static double GetLIDAreaInAcres(IDataLoaderFactory dataReader, double perviousArea, IList<IDataHeader> lidHeaders, int scenarioID, int id)
        {
            // Same sum as the catchment overload, but it takes the pervious area as a value and
            // sets no flag on any catchment.
            double lidArea = 0.0;
            if (lidHeaders != null && lidHeaders.Count > 0)
            {
                IList<ILowImpactDevelopment> lids = new List<ILowImpactDevelopment>(lidHeaders.Count);

                for (int i = 0; i < lidHeaders.Count; ++i)
                {
                    IHHDataLoader dataLoader = dataReader.GetDataLoader(lidHeaders[i]);
                    ILowImpactDevelopment lid = dataLoader.ReadData() as ILowImpactDevelopment;
                    lids.Add(lid);
                }

                for (int i = 0; i < lids.Count; ++i)
                {
                    ILowImpactDevelopment lid = lids[i];

                    if (lid.OccupiesFullCatchment)
                    {
                        // we'll assume that the rainfall will go over everything on the catchment.
                        lidArea += perviousArea;
                    }
                    else
                    {
                        //Recalculated with rounding to be identical to SWMM UI behavior
                        lidArea += Math.Round(lid.NumberOfReplicateUnits * lid.LIDControlArea, 6, MidpointRounding.AwayFromZero);
                    }
                }
            }

            return lidArea;
        }

        /// <summary>
        /// Returns the LID total percent Impervous treat assuming the User have correct information configured in Component LID Usage Editor.
        /// </summary>
        /// <param name="dataReader"></param>
        /// <param name="lidHeaders"></param>
        /// <param name="scenarioID"></param>
        /// <param name="id"></param>
        /// <returns>Positive percent Impervous treated or 0.0</returns>
        public static double GetLIDPercentImpArea(IDataLoaderFactory dataReader, IList<IDataHeader> lidHeaders, int scenarioID, int id)
        {
            // A plain sum of each LID's percent with no cap. For example, 60 and 50 give 110,
            // which AdjustCatchmentAreaForLID reports as an error.
            double percentImpArea = 0.0;
            if (lidHeaders != null && lidHeaders.Count > 0)
            {
                IList<ILowImpactDevelopment> lids = new List<ILowImpactDevelopment>(lidHeaders.Count);

                for (int i = 0; i < lidHeaders.Count; ++i)
                {
                    IHHDataLoader dataLoader = dataReader.GetDataLoader(lidHeaders[i]);
                    ILowImpactDevelopment lid = dataLoader.ReadData() as ILowImpactDevelopment;
                    lids.Add(lid);
                }

                for (int i = 0; i < lids.Count; ++i)
                {
                    ILowImpactDevelopment lid = lids[i];
                    percentImpArea += lid.PercentImperviousTreated;
                }
            }

            return percentImpArea;
        }

        /// <summary>
        /// Method will account for LID in catchment
        /// </summary>
        /// <returns>A list of notification if any</returns>
        public static IList<IUserNotification> AdjustCatchmentAreaForLID(IDataLoaderFactory dataReader, UnitHydrographCatchmentBase catchment, IList<IDataHeader> lidHeaders, int scenarioID, int id, string label)
        {
            // Returns an empty list, never null, when there are no LIDs or when no limit is
            // exceeded.
            IList<IUserNotification> notes = new List<IUserNotification>();
            if (lidHeaders != null && lidHeaders.Count > 0)
            {
                //Get LID Area in acres
                double lidArea = GetLIDAreaInAcres(dataReader, catchment, lidHeaders, scenarioID, id);

                // Three cases, all compared with the pervious area before any change. A larger LID
                // area raises an error and leaves the pervious area as it is. An equal area sets a
                // tiny positive value. A smaller one is subtracted, so 2.0 acres with 0.5 acres of
                // LID leaves 1.5. A single full-catchment LID on its own always lands in the equal
                // case.
                if (lidArea > catchment.PerviousArea)
                {
                    // The error carries both areas, labelled as acres, for its message. Processing
                    // then goes on, so the percent check below still runs.
                    IUserNotification note = new CalculationUserNotification(
                        NotificationEnvironment.Calculation, NotificationLevel.Error, "LIDAreaExceedsSubcatchmentArea",
                        "HydrologyValidationSource", id, string.Empty,
                        scenarioID, new object[] { lidArea, catchment.PerviousArea },
                        new Unit[] { Unit.Acres, Unit.Acres },
                        new string[] { "area_medium", "area_medium" }, -1);

                    notes.Add(note);
                }
                else if (lidArea == catchment.PerviousArea)
                {
                    // Set to some low value to avoid divide by zero errors.
                    // Engine will not zero pervious area if occupiesFullCatchment
                    catchment.PerviousArea = 0.00000001;
                }
                else
                {
                    // Reached only when the LID area is strictly smaller, so the remaining
                    // pervious area stays positive.
                    catchment.PerviousArea -= lidArea;
                }

                // The percent total is checked no matter how the area case turned out, so one call
                // can return two errors.
                double lidPercentImpArea = GetLIDPercentImpArea(dataReader, lidHeaders, scenarioID, id);

                // A total of exactly 100 passes; only totals above 100 raise an error, and this
                // check never changes the catchment.
                if (lidPercentImpArea > 100.0)
                {
                    IUserNotification note = new CalculationUserNotification(
                        NotificationEnvironment.Calculation, NotificationLevel.Error, "SwmmLIDImperviousExceeds100Percent",
                        "HydrologyValidationSource", id, string.Empty, scenarioID,
                        new object[0], new Unit[0], new string[0], -1);

                    notes.Add(note);
                }
            }
            return notes;
        }
    }
}
