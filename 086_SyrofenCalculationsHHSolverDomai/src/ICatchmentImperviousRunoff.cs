/*
 * An infiltration method that nests a second IInfiltrationMethod for the impervious part, with
 * flags that switch impervious area and depression storage values on.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentImperviousRunoff : IInfiltrationMethod
	{
		bool UseImperviousArea
		{
			get;
			set;
		}
		bool UseDepressionStorage
		{
			get;
			set;
		}
		double DepressionStorage
		{
			get;
			set;
		}
		double ImperviousArea
		{
			get;
			set;
		}
		IInfiltrationMethod ImperviousInfiltrationMethod
		{
			get;
			set;
		}
	}
}
