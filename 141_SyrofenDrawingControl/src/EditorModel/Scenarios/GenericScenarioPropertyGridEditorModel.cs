/*
 * Drives a scenario's property grid and report: FilteredFieldDefinitions picks which field
 * definitions appear, and ReportFieldDefinitions reuses that list. Adding an alternative or
 * calculation options asks the user for a name in a modal input box, creates the element through
 * the matching manager, then notifies the scenario event channel. Notes are edited in a modal
 * notes form over the owner window. The element-results section and report-generator members of
 * the report interface throw NotSupportedException.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Dialogs;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using System.Windows.Forms;

namespace Syrofen.Drawing.Control.EditorModel.Scenarios
{
	/// <summary>
	/// Summary description for GenericScenarioPropertyGridEditorModel.
	/// </summary>
	public class GenericScenarioPropertyGridEditorModel: ScenarioPropertyEditorModel, IReportEditorModelEx
	{
		#region Constructor

		public GenericScenarioPropertyGridEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, int id, DomainElementEventChannel achannel, IScenarioEventChannel scenarioeventchannel, UndoManager aundomanager, string[] calculationoptionnames, int[] calculationnameids, IApplicationModel aapplicationmodel, NumericPresentationManager anpm)
			: base(aname, elementTypeID, amanager, id, achannel, scenarioeventchannel, aundomanager, calculationoptionnames, calculationnameids, aapplicationmodel, anpm)
		{
		}

		#endregion

		#region ScenarioPropertyGridEditorModelBase Overrides

		public override IList FilteredFieldDefinitions()
		{
			IList list = new ArrayList();

			// Fixed fields come first in this order, then one row per visible alternative type,
			// then one per numerical engine that has calculation option fields.
			list.Add(FieldDefinitionNamed("ElementID"));
			list.Add(FieldDefinitionNamed("Label"));
			list.Add(FieldDefinitionNamed("Notes"));

			// alternatives.
			AlternativeTypeCollection alternTypes = Manager.DomainDataSet.DomainDataSetType().AlternativeTypes();
			for(int i = 0; i < alternTypes.Count; i++)
			{
				IAlternativeType alternType = alternTypes[i];
				// Alternative types flagged hidden in the UI get no row; the cast requires each
				// alternative type to also implement IAlternativeTypeUI.
				if (((IAlternativeTypeUI)alternType).GetHideInUI())
				{
					continue;
				}

				// The field name is the type name plus "alternative", so a type named X maps to
				// the field "Xalternative".
				list.Add(FieldDefinitionNamed(alternType.Name + "alternative"));
			}

			// num engines.
			NumericalEngineTypeCollection numngines = Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
			for(int i = 0; i < numngines.Count; i++)
			{
				INumericalEngineType numngineType = numngines[i];
				// Engines with no calculation option field types get no row.
				if (numngineType.CalculationOptionsFieldTypes().Count > 0)
				{
					list.Add(FieldDefinitionNamed(numngineType.Name));
				}
			}

			return list;
		}

		#endregion

		#region IReportEditorModel Implementation
		public IList ReportFieldDefinitions()
		{
			// The report shows exactly the fields the grid shows.
			return FilteredFieldDefinitions();
		}
		
		public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			throw new System.NotSupportedException();
		}

		public IReportGenerator NewReportGenerator(int elementId)
		{
			throw new System.NotSupportedException();
		}
		#endregion

		#region IReportEditorModelEx Implementation
		public string ReportTypeKey {
			get { return this.Name; }
		}
		public string ElementLabel {
			get
			{
				IBindingFieldDefinition labelFieldDef = BindingFieldDefinitionNamed("Label");
				// Reads the current value of the bound Label field; the cast expects a string.
				return (string)labelFieldDef.Value;
			}
		}
		#endregion

		#region Helper Methods

		/// <summary>
		/// Excludes all alternative types we do not show under normal circumstances.
		/// </summary>
		private bool IncludeAlternativeType(int alternativeTypeID)
		{
			switch (alternativeTypeID)
			{
				case 1:
				case 2:
				case 31:
					return false;
				default:
					return true;
			}
		}

		#endregion

		#region ScenarioPropertyEditorModel Overrides

		protected override void EditNotes()
		{
			NotesFieldEditorFormModel model = new NotesFieldEditorFormModel(ApplicationModel, this);
			NotesFieldEditorForm form = new NotesFieldEditorForm(model);
			// Modal over the owner window, centered on its parent.
			form.StartPosition = FormStartPosition.CenterParent;
			FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, true);
		}

		protected override int AddNewAlternative(IScenarioManager scenarioManager, IAlternativeType alternativeType, int alternativeTypeId)
		{
			IAlternativeManager alternativeManager = scenarioManager.DomainDataSet.AlternativeManager(alternativeTypeId);
			IField labelField = scenarioManager.ModelingElementField("Label");
			string scenarioLabel = (string)labelField.GetValue(ElementId);
			// The text key is the alternative type name plus "Alternative", lower-cased, so type X
			// looks up "xalternative".
			string alternativeTypeText = TextManager.Current[(alternativeManager.AlternativeType().Name + "Alternative").ToLowerInvariant()];
			// The suggested name is "<scenario label> - <alternative type text>", made into a new
			// element label by UntitledNameLibrary against the alternative manager.
			string defaultLabel = UntitledNameLibrary.NewElementLabel(scenarioLabel + " - " + alternativeTypeText, alternativeManager);

			InputBoxForm form = new InputBoxForm(TextManager.Current["createnewalternative"], TextManager.Current["enternewalternativename"], defaultLabel, 255, null);
			if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
			{
				IAlternative newAlternative = null;
				IScenario parentScenario = null;
				IScenario scenario = (IScenario)scenarioManager.Element(ElementId);
				// A child scenario (ParentID > 0) takes the parent alternative from its parent
				// scenario; a root scenario uses its own alternative of this type.
				if (scenario.ParentID > 0)
					parentScenario = (IScenario)scenarioManager.Element(scenario.ParentID);
				else
					parentScenario = scenario;

				if (parentScenario != null)
				{
					IAlternative parentAlternative = (IAlternative)alternativeManager.Element(parentScenario.AlternativeID(alternativeType.Id));
					// Add takes the parent alternative's ID and returns the new element's ID,
					// which is used to fetch the element and give it the user's text as label.
					newAlternative = (IAlternative)alternativeManager.Element(alternativeManager.Add(parentAlternative.Id));
					newAlternative.Label = form.InputText;
				}

				// Listeners learn which scenario gained which alternative; the new ID is returned,
				// while a cancelled dialog returns -1.
				ScenarioEventChannel.NotifyAlternativeAdded(this, ElementId, newAlternative.Id, newAlternative.AlternativeTypeID);
				return newAlternative.Id;
			}

			form.Dispose();
			return -1;
		}

		protected override int AddNewCalculationOptions(IScenarioManager scenarioManager, ICalculationOptionsManager calculationOptionsManager, string astringNumericalEngineTypeName)
		{
			// Stays -1 when the dialog is cancelled or the scenario is not found.
			int newCalculationOptionsId = -1;
			string defaultLabel = UntitledNameLibrary.NewElementLabel(TextManager.Current["newCalculationOptions"], calculationOptionsManager);

			InputBoxForm form = new InputBoxForm(TextManager.Current["createCalculationOptions"], TextManager.Current["enterCalculationOptionsName"], defaultLabel, 255, null);
			if (FormLibrary.ShowDialog(form, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
			{
				IScenario scenario = (IScenario)scenarioManager.Element(ElementId);
				if (scenario != null)
				{
					// The new calculation options are created with no parent ID and named from the
					// input box.
					ICalculationOptions calculationOptions = (ICalculationOptions)calculationOptionsManager.Element(calculationOptionsManager.Add());
					calculationOptions.Label = form.InputText;
					newCalculationOptionsId = calculationOptions.Id;
				}

				// Sent whenever the user confirms, even if no scenario was found.
				ScenarioEventChannel.NotifyCalculationOptionsChanged(this, ElementId);
			}

			form.Dispose();
			return newCalculationOptionsId;
		}
		#endregion
	}
}
