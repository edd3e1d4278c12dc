using System;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Calculations.StormSewer;
using Syrofen.Calculations.SWMM5;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic;
using Syrofen.Domain.StormSewer.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.CivilStorm.Calculations.SWMM5.Domain
{
    // RunImpl calls RunSWMM. It
    // joins the engine's own private steps in the order their comments give: hydrology first
    // (RunHydrology), then the input file and its map (CreateInpFile, with the solver compatibility
    // option as Validate reads it), then the engine (RunNetworkInp, which reports an engine error or a
    // cancel itself), and the gutters on a successful run (ComputeGutters), after which the runner's results of the scenario are
    // closed as Validate closes them.
    public partial class SWMMNumericalEngine
    {
        private void RunSWMM(IDomainDataSet dataSet, ModelingElementCollection scenarios, IHydrologyHydraulicsRunner hhRunner, IList userNotifications)
        {
            OnCalculationStarted(EventArgs.Empty);
            try
            {
                for (int i = 0; i < scenarios.Count; i++)
                {
                    IScenario scenario = (IScenario)scenarios[i];
                    int scenarioId = scenario.Id;
                    DomainNetworkElementInput inputDomain = NewDomainNetworkElementInput(dataSet);
                    SupportElementElementInput inputSupport = NewSupportElementElementInput(dataSet);

                    OnScenarioCalculationStarted(EventArgs.Empty);
                    try
                    {
                        if (!RunHydrology(hhRunner, scenario, inputDomain, inputSupport))
                        {
                            if (hhRunner.CatchmentCalculator.ProcessCancelled)
                            {
                                CSDNumericalEngine_CalculationCancelled(this, EventArgs.Empty);
                                return;
                            }
                            continue;
                        }
                        if (ComputeHydrologyOnly)
                            continue;

                        SwmmCompatibilityEnum compatMode = (SwmmCompatibilityEnum)StormSewerHelperLibrary.GetCalcOptionsValue(dataSet, StormSewerHelperLibrary.GetCalcOptionIDForScenario(dataSet, scenarioId), "SwmmCalcOptionsType_SolverCompatibility", UnitConversionManager.UnitIndex.None);
                        string inpFileName = SWMMResultDataConnection.InputFileName(dataSet, scenarioId);
                        string mapFileName = SWMMResultDataConnection.MapIndexFileName(dataSet, scenarioId);

                        IList buildNotifications;
                        IList<LIDResult> lidResultFiles;
                        bool built = CreateInpFile(compatMode, dataSet, inpFileName, hhRunner, mapFileName, UserNotifications, NumericFormatterMap, OwnerWindow, out buildNotifications, out lidResultFiles);
                        foreach (object notification in buildNotifications)
                            userNotifications.Add(notification);
                        if (!built)
                            return;

                        double durationInDays = DetermineSimulationDurationInDays(dataSet, scenarioId);
                        SWMMFacade.SWMMEngineResult result = RunNetworkInp(new SwmmPuterBentley(), inpFileName,
                            SWMMResultDataConnection.ReportFileName(dataSet, scenarioId),
                            SWMMResultDataConnection.ResultFileName(dataSet, scenarioId), durationInDays, !IsBatchMode);
                        if (result == SWMMFacade.SWMMEngineResult.Cancelled)
                        {
                            CSDNumericalEngine_CalculationCancelled(this, EventArgs.Empty);
                            return;
                        }
                        if (result == SWMMFacade.SWMMEngineResult.Error)
                            return;

                        ComputeGutters(scenarioId);
                        // As Validate does once its file is built: the runner's results of this
                        // scenario are closed.
                        hhRunner.Close(scenarioId);
                    }
                    finally
                    {
                        OnScenarioCalculationFinished(EventArgs.Empty);
                    }
                }
            }
            finally
            {
                AddUserNotifications(userNotifications);
                OnCalculationFinished(EventArgs.Empty);
            }
        }
    }
}
