/*
 * Reads one catchment's generic unit hydrograph curve from the domain data set into a
 * GenericUnitHydrograph. Each curve row becomes a time and flow point, read in seconds and cubic
 * feet per second, and the convolution time step is read in seconds. A single bool argument
 * switches validating mode. Out-of-order times raise a warning but the rows are still loaded as
 * stored. The critical-data check runs only when the loader is not validating.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Hydrology.UnitHydrograph.SCS;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.NumericalMethods;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HandH.Loading.Hydrology.UnitHydrograph.SCS
{
    /// <summary>
    /// Storm-sewer generic unit hydrograph loader; it overrides only the read step of the base
    /// loader.
    /// </summary>
    public class StormSewerGenericUnitHydrographDataLoader :
        HydrologyAndHydraulics.Loading.Hydrology.UnitHydrograph.SCS.GenericUnitHydrographDataLoader
    {
        public StormSewerGenericUnitHydrographDataLoader(int ownerId,
                                                         int id,
                                                         IDomainDataSet domainDataSet,
                                                         INumericalEngineInput engineInput,
                                                         IDataLoaderCache dataLoaderCache)
            : base(ownerId,
                   id,
                   domainDataSet,
                   engineInput,
                   dataLoaderCache)
        {
        }

        
        protected override IHHElement ReadDataImpl(params object[] args)
        {
            // The flag changes only for exactly one bool argument, as in ReadData(true); any other
            // argument list leaves IsValidating as it was.
            if (args != null && args.Length == 1 && args[0] is bool)
            {
                IsValidating = (bool)args[0];
            }

            GenericUnitHydrograph genericUnitHydrograph = new GenericUnitHydrograph(OwnerID, ID);
             
            ICollectionFieldListManager guhCurveCfLm =
                GetDomainElementValue("Catchment",
                                      "Hydrologic",
                                      "GenericUnitHydrographCurve",
                                      ID)
                as ICollectionFieldListManager;
   
            // Setting working units before any read makes GetDoubleValue return seconds and cubic
            // feet per second, whatever units the fields are stored in.
            IUnitizedField timeField =
                guhCurveCfLm.Field("GenericUnitHydrographCurve_UnitHydrographTime") as IUnitizedField;
            timeField.WorkingUnitIndex = UnitConversionManager.UnitIndex.Seconds;
            IUnitizedField flowField =
                guhCurveCfLm.Field("GenericUnitHydrographCurve_UnitHydrographFlow") as IUnitizedField;
            flowField.WorkingUnitIndex = UnitConversionManager.UnitIndex.CubicFeetPerSecond;
            // Check sorting order.
            if (!CollectionValidationLibrary.ValidateSortedFieldCounterFieldCollectionOrder(guhCurveCfLm, timeField, null))
            {
                // This is only a warning: the loop below still copies the rows in their stored
                // order, unsorted.
                AddUserNotification(6,
                                    NotificationLevel.Warning,
                                    "CatchmentGUHOrderInvalid",
                                    "PreCalculationSource",
                                    ID,
                                    EngineInput.ActiveScenario,
                                    new object[]
                                    {
                                        TextManager.Current["GenericUnitHydrographCurve"].ToLower(),
                                        timeField.Label.ToLower()
                                    },
                                    new Unit[] { Unit.None, Unit.None },
                                    new string[2],
                                    -1);
            }

            // Get data.
            for (int i = 0; i < guhCurveCfLm.Count; i++)
            {
                // Row i gives one point, with time as X and flow as Y, so the table keeps the
                // collection's row order.
                double time = timeField.GetDoubleValue(i);
                double flow = flowField.GetDoubleValue(i);
                genericUnitHydrograph.GenericUnitHydrographTable.Add(new Point(time, flow));
            }

            genericUnitHydrograph.ConvolutionTimeStep = GetDomainElementDoubleValue("Catchment",
                                                                                    "Hydrologic",
                                                                                    "GenericUnitHydrographType_ConvolutionTimeStep",
                                                                                    ID,
                                                                                    UnitConversionManager.UnitIndex.Seconds);
            // When validating, the critical-data check is skipped and the hydrograph is returned
            // as read.
            if (!IsValidating)
            {
                ValidateCriticalData(genericUnitHydrograph);
            }

            return genericUnitHydrograph;             
        }
    }
}
