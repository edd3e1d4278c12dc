/*
 * Runs the criticality analysis. RunImpl builds a separate engine input for each scenario, sets
 * that scenario active and passes it to RunScenario. RunCriticality opens the criticality engine
 * and solves one iteration per loop pass, raising start, progress and finish events around each
 * pass. It closes the engine in a finally block, so a cancellation still closes it.
 */
using System;
using Syrofen.Calculations.Pressure.NumericalEngine.Criticality;
using Syrofen.Calculations.Support;
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.Pressure.Domain
{
  // The criticality run: each scenario is loaded into the criticality engine, which solves one
  // segment outage per iteration and writes the study's criticality results file.
  public sealed partial class CriticalityNumericalEngine
  {
    protected override void RunImpl(ModelingElementCollection scenarios)
    {
      foreach (IScenario scenario in scenarios)
      {
        GenericNumericalEngineInput engineInput = new GenericNumericalEngineInput(DomainDataSet);
        engineInput.SetActiveScenario(scenario.Id, new int[0]);
        RunScenario(engineInput);
      }
    }

    private unsafe void RunCriticality(CriticalityEngineAdapter criticalityEngine)
    {
      OnEngineSimulationStarted();
      criticalityEngine.OpenCriticalityEngine();
      try
      {
        bool isSegmentBalanced = false;
        // The first iteration runs before GetNextIteration is asked, so at least one always runs;
        // the loop continues while GetNextIteration returns a positive value.
        do
        {
          OnCalculationStepStarted(EventArgs.Empty);
          CalculationStepProgressEventArgs args = new CalculationStepProgressEventArgs(criticalityEngine.RunSingleIteration(false, 0, &isSegmentBalanced), TextManager.Current["hcp.info.CalculatingCriticality"], false);
          OnCalculationStepProgress(args);
          // Cancelling skips the segment count and OnEngineSimulationFinished; only the engine
          // close in the finally block still happens.
          if (args.Cancel)
            throw new EngineCancelException(TextManager.Current["hcp.info.CalculationCanceledByUser"]);
          m_criticalitySegmentNumber++;
          OnCalculationStepFinished(EventArgs.Empty);
        } while (criticalityEngine.GetNextIteration() > 0);
      }
      finally
      {
        criticalityEngine.CloseCriticalityEngine();
      }
      OnEngineSimulationFinished();
    }
  }
}
