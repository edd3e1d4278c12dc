namespace Syrofen.Storm.DataExchange.Submodels
{
	using System.Collections;
	using Syrofen.Domain;
	using Syrofen.Domain.DataExchange.Submodels;
	using Syrofen.Domain.ModelingObjects.Dynamic;

	/// <summary>
	/// CivilStorm flavour: uses the CivilStorm map driver and a GarvivikDataSource instead of the
	/// generic one.
	/// </summary>
	public sealed class CivilStormDomainToSubmodelDataSource : DomainToSubmodelDataSource
	{
		public CivilStormDomainToSubmodelDataSource(IDomainDataSet domainDataSet, IDictionary elementTypeToIDsDic)
			: base(domainDataSet, elementTypeToIDsDic)
		{
		}

		#region implementations

		/// <summary>
		/// The resource name must match the embedded map driver exactly; a wrong name is only found
		/// when it is loaded.
		/// </summary>
		protected sealed override string MapDriverResourceName
		{
			get { return "Syrofen.CivilStorm.DataExchange.Submodels.MapDriver.xml"; }
		}

		protected sealed override IDataSource NewDataSource()
		{
			return new GarvivikDataSource();
		}

		#endregion
	}
}
