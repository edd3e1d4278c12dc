/*
 * Disposable calculation engine contract: Run takes a collection of scenarios, IsRunning reports
 * per scenario id, and events mark the start and finish of the whole calculation, of each scenario
 * and of each step.
 */
using System;

namespace Syrofen.Domain
{
   public interface INumericalEngine : IDisposable
   {
      string NumericalEngineTypeName { get; }
      string NumericalEnginePath { get; set; }
      void Run(ModelingElementCollection scenarios);
      bool IsRunning(int scenarioID);

      event EventHandler ScenarioCalculationStarted;
      event EventHandler ScenarioCalculationFinished;
      event EventHandler CalculationStepStarted;
      /// <summary>
      /// Step progress uses its own handler type, unlike the plain EventHandler events.
      /// </summary>
      event CalculationStepProgressEventHandler CalculationStepProgress;
      event EventHandler CalculationStepFinished;
      event EventHandler CalculationStarted;
      event EventHandler CalculationFinished;

      /// <summary>
      /// Connection through which the engine's output is read.
      /// </summary>
      IResultDataConnection ResultDataConnection { get; }
   }
}
