/*
 * Read-write roughness entry: a bank type, a depth, Manning's n and an Interpolate value.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IElevationRoughness
	{
		IrregularChannelBankType BankType
		{
			get;
			set;
		}
		double Depth
		{
			get;
			set;
		}
		double ManningsN
		{
			get;
			set;
		}
		double Interpolate
		{
			get;
			set;
		}
	}
}
