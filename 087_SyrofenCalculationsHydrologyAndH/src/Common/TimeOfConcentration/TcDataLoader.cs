/*
 * Registers time of concentration elements as a calculation type for counting while keeping them
 * out of the solver input. ReadDataImpl hands back the shared null element, ReadHeaders reports no
 * headers, and ValidateImpl performs no checks.
 */
using System.Collections.Generic;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading.Common.TimeOfConcentration
{
	/// <summary>
	/// Data Loader for time of concentration elements.
	/// </summary>
	public class TcDataLoader : HHDomainElementLoaderBase
	{
		#region Constructors

		public TcDataLoader(int ownerId, int id, IDomainDataSet domainDataSet, Syrofen.Calculations.Support.INumericalEngineInput engineInput, IDataLoaderCache dataLoaderCache)
			: base(ownerId, id, domainDataSet, engineInput, dataLoaderCache)
		{
		}
		#endregion

		#region Overrides of DomainElementLoaderBase

		public override IList<IDataHeader> ReadHeaders(params object[] args)
		{
			return new List<IDataHeader>();
		}

		public override void IncrementCalculationCount(ICalculationTypeConfiguration configuration)
		{
			// Each loaded element adds one to the Tc tally in the given configuration, even though
			// it produces no element data.
			configuration.IncrementCountFor(CalculationType.Tc);
		}

		public override CalculationType GetCalculationType()
		{
			return CalculationType.Tc;
		}

		protected override IHHElement ReadDataImpl(params object[] args)
		{
			//return a null element to ensure no TC's are ever saved to the solver engines.
			return HHElementBase.NULLELEMENT;
		}

		protected override void ValidateImpl(bool isComputing)
		{
		}
		#endregion 

	}
}
