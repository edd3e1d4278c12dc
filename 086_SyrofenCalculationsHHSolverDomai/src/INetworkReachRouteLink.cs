using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface INetworkReachRouteLink : INetworkLink
	{
		/// <summary>
		/// InfiltrationType selects which of these loss values apply.
		/// </summary>
		InfiltrationMethodEnum InfiltrationType { get; }
		double ConstantInfiltration { get; }
		double AverageInfiltration { get; }
		double InfiltrationRate { get; }
		double KExponent { get; }

		IDataHeader Reach { get; }

		/// <summary>
		/// Base flow carried through the reach.
		/// </summary>
		double BaseFlow { get; }
	}
}
