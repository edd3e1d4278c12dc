/*
 * Bundles what an engine run uses: a feedback sink, a data reader, calculation settings, and flags
 * for working files, status detail and result storage.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEngineConfiguration
	{
		IEngineFeedback EngineFeedback { get; }
		IDataReader DataReader { get; }
		ICalculationConfiguration CalculationSettings { get; }
		bool UsePhysicalWorkingFiles { get; set; }
		bool ShowFullStatus { get;}
		bool StoreReportBuilder { get; set; }
		bool StoreMinimalResults { get; set; }
	}
}
