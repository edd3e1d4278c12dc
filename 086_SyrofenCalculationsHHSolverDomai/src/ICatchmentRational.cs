/*
 * Read-only rational catchment data: the TCInputTypeEnum choice, the time-of-concentration and
 * CArea collections, and a CAdjustment value.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentRational : ICatchment
	{
		Syrofen.Domain.StormSewer.TCInputTypeEnum TcInputType
		{
			get;
		}

		ITimeOfConcentrationCollection TimeOfConcentration
		{
			get;
		}

		ICAreaDataCollection CArea
		{
			get;
		}

		double CAdjustment
		{
			get;
		}
	}
}
