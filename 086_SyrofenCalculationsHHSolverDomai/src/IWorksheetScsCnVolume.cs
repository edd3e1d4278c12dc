/*
 * An SCS CN volume worksheet that pairs frequency-depth data with its CN entries.
 */
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWorksheetScsCNVolume : IWorksheet {
		IFrequencyDepthCollection FrequencyDepthCollection { get; }
		IScsCnCollection ScsCnCollection { get; }
	}
}
