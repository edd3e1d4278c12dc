/*
 * A TR-55 tabular hydrograph worksheet: its SCS rainfall type, subareas and storms. It also has a
 * StoreHydrograph flag and an InterpolateIaP flag.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
	public interface IWorksheetTr55TabularHydrograph : IWorksheet {
		bool StoreHydrograph { get; }
		bool InterpolateIaP { get; }
		SCSRainfallType SCSRainfallType { get; }
		ITr55SubareaCollection TR55SubareaCollection { get; }
		ITr55StormCollection TR55Storms { get; }
	}
}
