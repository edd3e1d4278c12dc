/*
 * Carries junction chamber physical data across the Zendadex update with one physical-alternative
 * alternator that maps only Physical_TopElevation; the renamer and field map hooks stay empty.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.ZendadexToIxsalio
{
	public class ZendadexJunctionChamberMap : DomainElementMap
	{
		public ZendadexJunctionChamberMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.JunctionChamberElementManager, (int)DomainElementType.JunctionChamberElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeAlternators()
		{
			DynamicAlternator dynamicAlternator = new  DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
			    (int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Transition Physical");
		    // The Melrevik junction chamber map uses the same alternator label but maps
		    // Physical_InvertElevation instead.
		    dynamicAlternator.AddFieldMap("Physical_TopElevation");
            Alternators.Add(dynamicAlternator);
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

	}
}
