/*
 * Runoff catchment: settable pervious area, read-only total area, an infiltration method, and LID
 * and LID underdrain header lists with a full-coverage flag.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentRunoff : ICatchment
	{
		double PerviousArea
		{
		   get;
		   set;
		}

		double TotalArea
		{
			get;
		}

		bool LIDOccupiesFullCatchment
		{
			get;
		}

		IList<IDataHeader> LIDHeaders
		{
			get;
		}

		IList<IDataHeader> LIDUnderdrainHeaders
		{
			get;
		}

		IInfiltrationMethod InfiltrationMethod
		{
			get;
		}
	}
}
