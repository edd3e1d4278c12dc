/*
 * Supplies the CivilStorm settings that SubmodelToDomainDataSource needs for the
 * submodel-to-domain direction.
 */
namespace Syrofen.Storm.DataExchange.Submodels
{
	using Syrofen.Domain;
	using Syrofen.Domain.DataExchange.Submodels;
	using Syrofen.Domain.ModelingObjects.Dynamic;

	sealed public class CivilStormSubmodelToDomainDataSource : SubmodelToDomainDataSource
	{
		public CivilStormSubmodelToDomainDataSource(IDomainDataSet domainDataSet) 
            : base(domainDataSet) {}

		#region implementations

        /// <summary>
        /// This is the same resource name as in CivilStormDomainToSubmodelDataSource, so both
        /// directions read one shared map.
        /// </summary>
        protected sealed override string MapDriverResourceName
        {
            get { return "Syrofen.CivilStorm.DataExchange.Submodels.MapDriver.xml"; }
        }

		/// <summary>
		/// Must match the CivilStorm domain-to-submodel side so both directions use a
		/// GarvivikDataSource.
		/// </summary>
		protected sealed override IDataSource NewDataSource()
		{
			return new GarvivikDataSource();
		}

		#endregion
	}
}
