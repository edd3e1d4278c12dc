using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkNodePond : INetworkNode
	{
		/// <summary>
		/// Pond routing options; VolumeHeader holds the storage data described by VolumeType.
		/// </summary>
		IPondInfiltration Infiltration { get; }
		DetentionTimeEnum DetentionTimeType { get; }
		bool UseOutflowAveraging { get; }
		StartingWSElevationType StartingWSElevationType { get; }
		/// <summary>
		/// Used according to StartingWSElevationType.
		/// </summary>
		double StartingWSElevation { get; }
		VolumeType VolumeType { get; }
		IDataHeader VolumeHeader {get;}
	}
}
