/*
 * Converts conduit physical data through one alternator that holds a catalog pipe ID field map and
 * copies Physical_IsDivertedLink. The catalog map is kept in a field because at post-update it
 * needs the new schema's ConduitType physical field. RunPostUpdate looks that field up and hands
 * it over before the base post-update work runs.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikConduitMap :	DomainElementMap
	{
		/// <summary>
		/// Assigned only in InitializeAlternators; RunPostUpdate dereferences it, so the
		/// alternators must be initialized before post-update.
		/// </summary>
		private CatalogConduitPipeIDFieldMap _CatalogConduitTypeIDFieldMap;

		public MelrevikConduitMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.ConduitElementManager, (int)DomainElementType.ConduitElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeAlternators()
		{
			DynamicAlternator dynamicAlternator = new  DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
						(int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Conduit Physical" );

			_CatalogConduitTypeIDFieldMap = new CatalogConduitPipeIDFieldMap();
			dynamicAlternator.AddFieldMap(_CatalogConduitTypeIDFieldMap);
			dynamicAlternator.AddFieldMap("Physical_IsDivertedLink");

			Alternators.Add(dynamicAlternator);
		}

		public override void RunPostUpdate(IDomainDataSet dataSet)
		{
			IAlternativeField conduitTypeField = (IAlternativeField)dataSet.FieldManager.AlternativeField("ConduitType", (int) AlternativeType.PhysicalAlternative, (int)DomainElementType.ConduitElementManager, 0);
			_CatalogConduitTypeIDFieldMap.SetConduitTypeField(conduitTypeField);
			base.RunPostUpdate(dataSet);
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

	}
}
