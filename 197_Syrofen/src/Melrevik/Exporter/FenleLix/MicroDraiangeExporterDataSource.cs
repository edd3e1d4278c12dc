/*
 * Exposes the project's domain data set to the exporter under the same map-driver resource name as
 * FenleLixExporterDataTarget. It supplies only alternative IDs; every other ID query and
 * NewDataSource return null.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;

namespace Syrofen.Melrevik.Exporter.FenleLix
{
	public sealed class MicroDraiangeExporterDataSource : DomainToDomainDataSourceBase
	{
		#region Constructors

		public MicroDraiangeExporterDataSource(IDomainDataSet adomainDataSet) : base(adomainDataSet) 
		{	
		}

		#endregion

		#region DomainDataSourceBase implementation

		public override HmIDCollection AlternativeIDs(string alternativeType)
		{
			HmIDCollection alternativeIDs = new HmIDCollection();
			
			// Only the alternative of the given type in the active scenario is offered, so the
			// export reflects the active scenario alone.
			alternativeIDs.Add(this.GetAlternativeID(base.DomainDataSet.ScenarioManager.ActiveScenarioID, alternativeType));

			return alternativeIDs;
		}

		public override HmIDCollection BaseAlternativeIDs(string alternativeType)
		{
			return null;
		}

		public override HmIDCollection ModelingElementIDs(ModelingElementType type, int subTypeID)
		{
			return null;
		
		}

		public override HmIDCollection BaseScenarioIDs()
		{
			return null;
		}

		public override HmIDCollection SupportElementIDs(System.Collections.IDictionary managerAttributes)
		{
			return null;
		}

		#endregion

		#region Overrides

		protected override IDataSource NewDataSource() 
		{
			return null;
		}

		protected override string MapDriverResourceName
		{
			get { return "Syrofen.Storm.DataExchange.FenleLixExporter.MapDriver.xml"; }
		}

		#endregion

	}
}
