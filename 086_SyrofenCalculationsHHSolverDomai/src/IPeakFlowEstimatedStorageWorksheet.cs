namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPeakFlowEstimatedStorageWorksheet : IWorksheet
	{
		/// <summary>
		/// The boolean switches pick which storage estimate methods are run; CurvilinearStretch
		/// shapes the curvilinear one.
		/// </summary>
		IPeakEstimatedStorageCollection PeakEstimatedStorageCollection { get; }
		bool UseLowerBoundary { get; }
		bool UseLinearOutflow { get; }
		bool UseCurvilinearOutflowEstimate { get; }
		bool UseUpperBoundary { get; }
		bool UseTotalInflowVolume { get; }
		double CurvilinearStretch { get; }
	
		/// <summary>
		/// Gets the geometry of the pond being analyzed.
		/// </summary>
		IPondDimensions PondDimensions { get; }
	}
}
