using System.Xml.Serialization;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IInfiltrationMethod
	{
		LossMethodTypeEnum LossMethod { get; }
		/// <summary>
		/// Returns the loss for a rainfall depth over one time increment, under the method named by
		/// LossMethod.
		/// </summary>
		double Compute( double depth, double increment );
	}
}
