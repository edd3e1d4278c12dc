/*
 * Carries manhole physical data across the update with one physical-alternative alternator that
 * maps Physical_InvertElevation, leaving the renamer and field map hooks empty.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikManholeMap :	DomainElementMap
	{
		public MelrevikManholeMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.ManholeElementManager, (int)DomainElementType.ManholeElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeAlternators()
		{
			// Both alternative type arguments are PhysicalAlternative, and only the one named
			// field is mapped.
			DynamicAlternator dynamicAlternator = new  DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
						(int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Manhole Physical" );
			dynamicAlternator.AddFieldMap("Physical_InvertElevation");
			Alternators.Add(dynamicAlternator);
		}

		protected override void InitializeFieldMaps()
		{
		}

	}
}
