/*
 * Read-only area, initial loss and loss rate for one constant-rate entry.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IConstRateData
	{
		double Area
		{
			get;
		}

		double InitialLoss
		{
			get;
		}

		double LossRateValue
		{
			get;
		}
	}
}
