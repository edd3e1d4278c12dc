/*
 * Defines how catch-basin elements are carried across the schema update. One physical-alternative
 * alternator remaps the choice values of the enumerated InletType field and copies
 * Physical_InvertElevation. The field renamer and field map hooks are left empty, so all
 * conversion for this element type goes through that alternator.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects.Dynamic.SchemaUpdaters.Support;
using Syrofen.Support.User;

namespace Syrofen.Ixsalio.ModelingObjects.Dynamic.SchemaUpdaters.MelrevikToIxsalio
{
	public class MelrevikCatchBasinMap :	DomainElementMap
	{
		public MelrevikCatchBasinMap(IDomainDataSetType dataSetType, IProgressIndicator progressIndicator) :
			base((int)DomainElementType.CatchBasinElementManager, (int)DomainElementType.CatchBasinElementManager, dataSetType, progressIndicator)
		{
		}

		protected override void InitializeAlternators()
		{
			DynamicAlternator dynamicAlternator = new  DynamicAlternator(DataSet, (int)AlternativeType.PhysicalAlternative,
						(int)AlternativeType.PhysicalAlternative, ProgressIndicator, "Catch Basin Physical" );
			dynamicAlternator.AddFieldMap(GetInletTypeFieldMap());
			dynamicAlternator.AddFieldMap("Physical_InvertElevation");
			Alternators.Add(dynamicAlternator);
		}

		private DynamicAlternatorEnumeratedFieldMap GetInletTypeFieldMap()
		{
			ChoiceToChoiceMap choiceMap = new ChoiceToChoiceMap(2);
			// Each call pairs a source choice with a target choice, so a stored 2 becomes 4, while
			// 0 and 3 keep their values.
			choiceMap.AddChoiceForSourceChoice(0, 0);
			choiceMap.AddChoiceForSourceChoice(2, 4);
			choiceMap.AddChoiceForSourceChoice(3, 3);

			DynamicAlternatorEnumeratedFieldMap inletMap = new DynamicAlternatorEnumeratedFieldMap("InletType", "InletType", choiceMap);
			return inletMap;
		}

		protected override void InitializeFieldRenamers()
		{
		}

		protected override void InitializeFieldMaps()
		{
		}

	}
}
