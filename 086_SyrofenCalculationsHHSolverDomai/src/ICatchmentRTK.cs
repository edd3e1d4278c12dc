/*
 * Runoff catchment whose RTK parameter set and unit-hydrograph advanced options are read-only.
 */
using System.Xml.Serialization;

namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface ICatchmentRTK : ICatchment, ICatchmentRunoff
	{
		IRealTimeKinematicData RTKSet
		{
			get;
		}

		IUnitHydrographCatchmentAdvancedOptions AdvancedOptions
		{
			get;
		}
	}
}
