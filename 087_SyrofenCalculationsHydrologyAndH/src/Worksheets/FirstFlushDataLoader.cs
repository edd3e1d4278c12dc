/*
 * Loads a first flush calculator support element into a FirstFlushWorksheet, reading its area in
 * acres and runoff depth in inches through the engine input, along with the cached label, and then
 * checks both values. Area must lie strictly between 0 and 32767 acres, and depth must be above 0.
 * Each failed check adds its own error notification, so both can be raised together. The element
 * counts as an Other calculation.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Library;
using Syrofen.Calculations.HHSolver.Domain.Worksheets;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Worksheets
{
    public class FirstFlushDataLoader : HHDomainElementLoaderBase 
    {
        private const double MAXIMUM = 32767;

        public FirstFlushDataLoader(int id, IDomainDataSet domainDataSet, INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
            : base(id, id, domainDataSet, engineInput, dataLoaderCache) 
        { }

        public override CalculationType GetCalculationType()
        {
            return CalculationType.Other;
        }

        public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
        {
            configuration.IncrementCountFor(CalculationType.Other);
        }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            var firstFlush = (FirstFlushWorksheet)HHElementFactory.NewFirstFlushElement(ID);

            // The values are requested in acres and inches, so the bounds in ValidateCriticalInput
            // are compared in those units.
            firstFlush.Area = GetSupportElementDoubleValue("FirstFlushCalculator", "FirstFlushCalculator_Area", ID, UnitConversionManager.UnitIndex.Acres);
            firstFlush.RunoffDepth = GetSupportElementDoubleValue("FirstFlushCalculator", "FirstFlushCalculator_RunoffDepth", ID, UnitConversionManager.UnitIndex.Inches);

            firstFlush.Label = Label;

            //Validate critical input
            if (!IsValidating)
            {
                // While reading as part of validation, the check is left to ValidateImpl, which
                // runs it on what ReadData returns.
                ValidateCriticalInput(firstFlush);
            }

            return firstFlush;
        }

        protected override void ValidateImpl(bool isComputing)
        {
            var firstFlush = ReadData() as FirstFlushWorksheet;
            ValidateCriticalInput(firstFlush);
        }

        /// <summary>
        /// Example: area 0.5 acres with depth 0 inches passes the area check but adds
        /// FirstFlushDepthInvalid. Area 32767 fails, because the upper bound is excluded.
        /// </summary>
        private void ValidateCriticalInput(FirstFlushWorksheet firstFlush)
        {
            if (firstFlush.Area <= MINIMUM || firstFlush.Area >= MAXIMUM)
            {
                AddUserNotification(109, NotificationLevel.Error,"FirstFlushAreaInvalid", "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { MINIMUM, MAXIMUM }, new Unit[] { Unit.Acres, Unit.Acres }, new string[] { "area_medium", "area_medium" }, -1);
            }

            if (firstFlush.RunoffDepth <= MINIMUM)
            {
                AddUserNotification(109, NotificationLevel.Error,"FirstFlushDepthInvalid", "PreCalculationSource", ID, DomainDataSet.ScenarioManager.ActiveScenarioID, new object[] { MINIMUM }, new Unit[] { Unit.Inches }, new string[] { "depth" }, -1);
            }
        }
    }
}
