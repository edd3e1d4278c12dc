using System.Xml.Serialization;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HHSolver.Domain
{
	/// <summary>
	/// For internal use only.  This interface is subject to change without warning.
	/// </summary>
	public interface IPondInfiltration
	{
		/// <summary>
		/// InfiltrationMethod selects which rate fields apply.
		/// </summary>
		InfiltrationMethodEnum InfiltrationMethod { get; set; }
		double ConstantInfiltration { get; set; }
		double AverageInfiltration { get; set; }
		double InfiltrationRate { get; set; }
		double KExponent { get; set; }
	}
}
