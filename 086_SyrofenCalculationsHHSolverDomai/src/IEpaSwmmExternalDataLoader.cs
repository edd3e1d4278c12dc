/*
 * External loader returning a DataSet, with a settable hydrograph delegate.
 */
namespace Syrofen.Calculations.HHSolver.Domain
{
	public interface IEpaSwmmExternalDataLoader : IExternalDataLoader<System.Data.DataSet>
	{
		GetHydrographDelegate HydrographDelegate
		{
			get;
			set;
		}
	}
}
