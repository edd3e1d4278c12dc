using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IOutletTailwaterTolerances 
	{
		/// <summary>
		/// Sets all the tolerances in one call; the properties have no setters.
		/// </summary>
		void SetTolerances(int maxIterations, double minTw, double maxTw, double minHw, double maxHw, double minQ, double maxQ);
		int MaxIterations { get; }
		double MinTWTolerance { get;  }
		double MaxTWTolerance { get; }
		double MinHWTolerance { get; }
		double MaxHWTolerance { get;  }
		double MinQTol { get; }
		double MaxQTol { get; }
	}
}
