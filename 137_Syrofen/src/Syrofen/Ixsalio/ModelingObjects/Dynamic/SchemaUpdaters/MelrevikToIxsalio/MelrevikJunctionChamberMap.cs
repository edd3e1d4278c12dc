/*
 * Carries junction chamber physical data across the update with a single physical-alternative
 * alternator that maps only Physical_InvertElevation; the renamer and field map hooks add nothing.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikJunctionChamberMap :	DomainElementMap
	{
		public MelrevikJunctionChamberMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.JunctionChamberElementManager, (int)DomainElementType.JunctionChamberElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeAlternators()
		{
			// ZendadexJunctionChamberMap shares this label but maps top elevation rather than
			// invert elevation.
			DynamicAlternator dynamicAlternator = new  DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
						(int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Transition Physical" );
			dynamicAlternator.AddFieldMap("Physical_InvertElevation");
			Alternators.Add(dynamicAlternator);
		}

		protected override void InitializeFieldMaps()
		{
		}
	}
}
