/*
 * Rainfall curve from Start to End by a fixed Increment; it averages its Y values and exports
 * parallel time and value arrays.
 */
using System.Xml.Serialization;

using Syrofen.Support.NumericalMethods;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IFixedStepRainfallCurve : IRainfallCurve, IIntensityRainfallCurve
	{
		double Start { get; }
		double Increment { get; }
		double End { get; }
		double CalculateAverageY();
		void ToArray(out double[] times, out double[] values);
	}
}
