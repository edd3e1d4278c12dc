/*
 * Progress callbacks grouped into load, simulation and persist phases, plus cancellation state and
 * an in-progress handle.
 */
using Syrofen.Domain;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEngineFeedback
	{
		bool IsCanceled { get; }
		IProcessInProgress ProcessInProgress {get;}

		void OnEngineLoadStarted();
		/// <summary>
		/// This is the only callback here that returns a bool.
		/// </summary>
		bool OnEngineLoadStepStarted(string description);
		void OnEngineLoadProgress(int progress);
		void OnEngineLoadFinished();

		void OnEngineSimulationStarted();
		void OnCalculationStarted();
		void OnCalculationStepStarted();
		/// <summary>
		/// Calculation progress arrives as CalculationStepProgressEventArgs, while load progress is
		/// a plain int.
		/// </summary>
		void OnCalculationProgress(CalculationStepProgressEventArgs args);
		void OnCalculationStepFinished();
		void OnCalculationFinished();
		void OnEngineSimulationFinished();

		void OnEngineResultsPersistStarted();
		void OnEngineResultsPersistFinished();
	}
}
