/*
 * Builds the network configuration for a storm-sewer run and supplies the parser that walks the
 * network. ReadDataImpl converts the calculation options' output increment and simulation duration
 * from hours into whole seconds, and fixes the solver tolerances and loop count. It rounds the
 * minimum time of concentration to whole minutes, then checks the result unless a validation pass
 * is running. ValidateCriticalData adds a row-count limit on top of the base checks.
 */
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Calculations.HHSolver.Domain.Network;
using Syrofen.Calculations.HandH.Loading.Support.Network;
using Syrofen.Calculations.HydrologyAndHydraulics.Library;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading.Network;
using Syrofen.Calculations.StormSewer.Library;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Units;
using System;
using System.Collections.Generic;

namespace Syrofen.Calculations.HandH.Loading.Network
{
    public class StormSewerNetworkDataLoader : NetworkDataLoader
    {
        public StormSewerNetworkDataLoader(int id, IDataLoaderFactory dataReader, IDomainDataSet domainDataSet, INumericalEngineInput engineInput,
                                           IEngineFeedback engineFeedback, IDataLoaderCache dataLoaderCache)
            : base(id, dataReader, domainDataSet, engineInput, engineFeedback, dataLoaderCache)
        { }

        protected override IHHElement ReadDataImpl(params object[] args)
        {
            INetwork hhNetwork = new HHNetworkConfiguration(ID);
            ((HHNetworkConfiguration)hhNetwork).StoreNetworkSummary = false;
            hhNetwork.Label = DataLoaderCache.GetLabel(ID);

            ICalculationOptionsManager optionsManager = DomainDataSet.ScenarioManager.CalculationOptionsManager("IxsalioProductEngine");
            int id = EngineInput.GetActiveCalculationOptionsID("IxsalioProductEngine");
            // Hours become seconds, rounded half away from zero. For example, an output increment
            // of 0.1 hours gives 360 seconds, which also becomes the solver step below.
            hhNetwork.tHYGstep = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetOutputIncrement(optionsManager, id), Unit.Hours), 0, MidpointRounding.AwayFromZero);
            hhNetwork.ICPRtimeStart = 0;
            hhNetwork.ICPRtimeStep = hhNetwork.tHYGstep;
            // The end time uses the same conversion, so a 24-hour duration gives 86400 seconds,
            // with the start fixed at 0.
            hhNetwork.ICPRtimeEnd = Math.Round(Unit.Seconds.ConvertFrom(SimulationDurationLibrary.GetSimulationDuration(optionsManager, id), Unit.Hours), 0, MidpointRounding.AwayFromZero);
            hhNetwork.ICPRtolE = .01;
            hhNetwork.ICPRtolQ = 0;
            hhNetwork.ICPRtolQmax = .01;
            hhNetwork.ICPRloops = 35;
            ((HHNetworkConfiguration)hhNetwork).StoreHydrographs = false;
            hhNetwork.MinimumTc = Math.Round((double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "PondPackNumericalEngine_MiniumumTc", UnitConversionManager.UnitIndex.Minutes), 0, MidpointRounding.AwayFromZero);

            string activeNumericalEngineName = ActiveEngineLibrary.GetActiveNumericalEngineName(DomainDataSet, EngineInput.ActiveScenario);
            // When this second engine is the active one, its own minimum time of concentration
            // option replaces the first, again rounded to whole minutes.
            if (activeNumericalEngineName == "GVFEngine")
            {
                hhNetwork.MinimumTc = Math.Round((double)EngineInput.GetCalculationOptionsValue("IxsalioProductEngine", "GVFEngine_MinimumTimeOfConcentration", UnitConversionManager.UnitIndex.Minutes), 0, MidpointRounding.AwayFromZero);
            }

            hhNetwork.UseTruncation = false;

            if (!IsValidating)
            {
                ValidateCriticalData(hhNetwork);
            }

            return hhNetwork;
        }

        /// <summary>
        /// Throws InvalidOperationException when no engine feedback was given. The cache goes
        /// through an as cast, so a cache that is not a storm-sewer cache reaches the parser as
        /// null.
        /// </summary>
        protected override INetworkParser NewNetworkParser(IDictionary<string, IList<IDataHeader>> headers)
        {
            if (EngineFeedback == null)
            {
                throw new InvalidOperationException();
            }
            return new StormSewerNetworkParser(DataReader, DomainDataSet, EngineFeedback, EngineInput, DataLoaderCache as IStormSewerDataLoaderCache, headers);
        }

        #region Critical Error Checking Methods.

        protected override void ValidateCriticalData(Syrofen.Calculations.HHSolver.Domain.INetwork network)
        {
            base.ValidateCriticalData(network);

            // The ratio is the number of output rows. At a 360-second step over 86400 seconds it
            // is 240; a 1-second step over the same span gives 86400, which is above the limit and
            // raises an error-level notification.
            if (network.ICPRtimeEnd / network.tHYGstep > 32000) //If the number of rows is greater than 32000 then report a critical error.
            {
                // The exact row count from MathLibrary is reported in the notification with the
                // step, the end time and the limit, the first two formatted as seconds.
                int nRows = MathLibrary.GetRowCount(0, network.tHYGstep, network.ICPRtimeEnd, 0);
                AddUserNotification((int)Syrofen.Calculations.StormSewer.Support.NumericalEngineErrorId.ShowWarningInRENDATIACompute,
                                          Syrofen.Support.User.NotificationLevel.Error,
                                          "NumberOfOrdinatesExceedsSuperMaximum",
                                          "PreCalculationSource",
                                          EngineInput.ActiveScenario,
                                          EngineInput.ActiveScenario,
                                          new object[] { network.tHYGstep, network.ICPRtimeEnd, nRows, 32000 },
                                          new Unit[] { Unit.Seconds, Unit.Seconds, Unit.None, Unit.None },
                                          new string[] { "time_extended", "time_extended", null, null },
                                          -1);
            }
        }
        #endregion

    }

}
