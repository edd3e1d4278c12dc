/*
 * Offers the engine choices of an enumerated field as a drop-down that displays each choice's Key
 * and stores its Value. The field's own name and default are passed to the base.
 */
using Syrofen.Domain;
using Syrofen.Drawing.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.Adapting.Scenarios.CalculationOptions
{
	public class ActiveEngineTypeFieldDefinition : ChoiceDomainFieldDefinition
	{
		public ActiveEngineTypeFieldDefinition(IElementEditorModel aeditorModel, IField field, IDomainProject project, HmiProductBeta product)
			: base(aeditorModel, field, field.Name, ((IEditField)field).DefaultValue)
		{
			DomainProject = project;
			Choices = ChoiceFieldDefinitionFactory.NewFactoryChoiceList((IEnumeratedField)field);
			ChoiceDisplayMember = "Key";
			ChoiceValueMember = "Value";
			Product = product;
		}

		public override void SetValue(int aid, object aoValue)
		{
			base.SetValue(aid, aoValue);
		}

		private bool IsActiveCalcOption(int id)
		{
			var activeSDManager = DomainProject.DomainDataSet.ScenarioManager;

			var activeScenario = activeSDManager.Element(activeSDManager.ActiveScenarioID) as IScenario;
			// True when id equals the calculation options ID that the active scenario holds under
			// this engine key.
			return activeScenario.CalculationOptionsID("IxsalioProductEngine") == id;
		}

		private IDomainProject DomainProject { get; set; }

		private HmiProductBeta Product { get; set; } 

	}
}
