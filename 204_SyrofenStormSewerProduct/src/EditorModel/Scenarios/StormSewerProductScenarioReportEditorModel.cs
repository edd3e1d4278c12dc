using System; using Syrofen.Framework.Dialogs;
using System.Collections;
using System.Globalization;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Adapting;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewerProduct.EditorModel.Scenarios.CalculationOptions;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.Scenarios
{
	/// <summary>
	/// StormSewerScenarioPropertyEditorModel is the class to be used for displaying and editing
	/// all properties related to Storm modeling.
	/// </summary>
	public class StormSewerProductScenarioReportEditorModel : ScenarioPropertyEditorModel, IReportEditorModelEx, IReportEditorModel
	{
		//============================================== Method - Fields

		/// <summary>List of field definitions we will filter for this scenario editor model</summary>
		private IList m_listFilteredFieldDefinitions;

		/// <summary>List of field definitions we will display in a report for this scenario</summary>
		private IList m_listReportFieldDefinitions;

		/// <summary>Dictionary of parent and child Alternatives</summary>
		private IDictionary m_dictionaryAlternativeLists;

		/// <summary>Encapsulates detail regarding the parent form to this editor model.</summary>
		private IParentFormUIModel m_parentFormUIModel;

		#region Constructors
		//********************************************** Constructors

		/// <summary>
		/// StormSewerScenarioReportEditorModel constructor.
		/// </summary>
		/// <param name="aname">name for this editor model.</param>
		/// <param name="elementTypeID"></param>
		/// <param name="amanager">The manager that this editor model belongs to.</param>
		/// <param name="id">The database ID for this node.</param>
		/// <param name="achannel">The node's domain event channel.</param>
		/// <param name="scenarioeventchannel">The node's scenario event channel (Solve, SetActive, etc.)</param>
		/// <param name="aundomanager">The node's undo manager.</param>
		/// <param name="calculationoptionnames"></param>
		/// <param name="calculationnameids"></param>
		/// <param name="aapplicationmodel">Application model parent of this editor model.</param>
		/// <param name="anpm">Numeric Presentation Manager used to update Numeric Presentation.</param>
		/// <param name="parentFormUIModel">The parent form UI Model.</param>
		public StormSewerProductScenarioReportEditorModel(
			string aname, int elementTypeID, IModelingElementManager amanager,
			int id, DomainElementEventChannel achannel, IScenarioEventChannel scenarioeventchannel,
			UndoManager aundomanager, string[] calculationoptionnames, int[] calculationnameids,
			IApplicationModel aapplicationmodel, NumericPresentationManager anpm, IParentFormUIModel parentFormUIModel)
			:
			base(aname, elementTypeID, amanager, id, achannel, scenarioeventchannel, aundomanager, calculationoptionnames, calculationnameids, aapplicationmodel, anpm)
		{
			m_parentFormUIModel = parentFormUIModel;
		}

		#endregion Constructors

		#region Methods
		//*********************************************** Methods

		/// <summary>
		/// This methods returns a list of field definitions that have been filtered to only display the fields
		/// we want to show in the report for this scenario.
		/// </summary>
		/// <returns>IList of IFieldDefinitions</returns>
		public override IList FilteredFieldDefinitions()
		{
			// The list is built once and cached, so the active engine type is read only on the
			// first call; a later engine change is not reflected here.
			if (m_listFilteredFieldDefinitions == null)
			{
				m_listFilteredFieldDefinitions = new ArrayList(25);
				// The lookup is by field name, so a name not present adds a null entry to the list
				// rather than failing.
				IDictionary hashtableKeyFieldDefinition = ToHashtable();

				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["ElementID"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["Label"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["Notes"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["HMIActiveTopologyalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["Physicalalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["BoundaryConditionalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["InitialConditionalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["Hydrologicalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["Outputalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["InfiltrationAndInflowalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["SanitaryLoadingalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["RainfallRunoffalternative"]);
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition["WaterQualityalternative"]);

				// Hydraulic Options
				IBindingFieldDefinition activeEnginetypeElementFieldDefinition = (IBindingFieldDefinition)hashtableKeyFieldDefinition["ActiveNumericalEngineTypeField"];
				// The active engine field holds the name of another field definition, and that
				// name is the key for the hydraulic options entry added next.
				string activeNumericalEngineType = (string)activeEnginetypeElementFieldDefinition.Value;
				m_listFilteredFieldDefinitions.Add(hashtableKeyFieldDefinition[activeNumericalEngineType]);
			}

			return m_listFilteredFieldDefinitions;
		}

		/// <summary>
		/// The ReportFieldDefinitions method returns a list of field definitions that should be added to the
		/// ReportSection for this scenario.  By default, this method returns the list of Filtered field definitions
		/// returned by FilteredFieldDefinitions.
		/// </summary>
		/// <returns>IList of IFieldDefinitions</returns>
		public IList ReportFieldDefinitions()
		{
			if (m_listReportFieldDefinitions == null)
			{
				// This is the same list object that FilteredFieldDefinitions caches, so the
				// AddRange calls below also grow that cached filtered list.
				m_listReportFieldDefinitions = FilteredFieldDefinitions();

				NumericalEngineTypeCollection numericalEngineTypeCollection = Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
				for (int i=0; i<numericalEngineTypeCollection.Count; i++)
				{
					// Each engine type has a field named after it whose integer value is greater
					// than zero only when that engine is enabled.
					IBindingFieldDefinition enabledFieldDefinition = BindingFieldDefinitionNamed((numericalEngineTypeCollection[i]).Name);

					int enabled = (int)enabledFieldDefinition.Value;
							
					if (enabled > 0)
					{			
						ICalculationOptionsManager calculationOptionsManager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager((numericalEngineTypeCollection[i]).Name);
						// The enabled value is passed as the first argument, the position where
						// ComputeCenterPropertyGridEditorModel passes its element id.
						GenericStormSewerCalcOptionsPropertyGridEditorModel calcOptionsEditor = new GenericStormSewerCalcOptionsPropertyGridEditorModel(enabled, (numericalEngineTypeCollection[i]).Name, (numericalEngineTypeCollection[i]).Id, calculationOptionsManager, NumericPresentationManager, ((IDomainApplicationModel)ApplicationModel).ModelingElementEventChannel, (UndoManager)UndoManager, Project);

						((ArrayList)m_listReportFieldDefinitions).AddRange(calcOptionsEditor.ReportFieldDefinitions());
					}
				}
			}

			// The alternative choice cache is replaced on every call, even when the report list is
			// already cached, so choice lists are rebuilt after each report request.
			m_dictionaryAlternativeLists = new Hashtable(m_listReportFieldDefinitions.Count);

			return m_listReportFieldDefinitions;
		}//ReportFieldDefinitions

		/// <summary>
		/// Create a new ReportSection.  The new report section should be
		/// defined here, by this ScenarioEditorModel, since only the ScenarioEditorModel
		/// should would know how many columns are in use and what headers they should have.
		/// </summary>
		/// <param name="ids">Element IDs</param>
		/// <returns>New ReportSection to display the topmost tabular data about the modeling node</returns>
		public ReportSectionCollection NewElementResultsReportSection(HmIDCollection ids)
		{
			// Report sections are not produced by this model; callers get an exception.
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// The NewReportGenerator method is called when IReportEditorModel.ReportType is
		/// assigned.  This method should create and return a new IReportGenerator.  In most
		/// cases, the ReportGeneratorT generic object should suffice.  It is not currently
		/// envisioned that this method would return any other type of report generator.
		/// </summary>
		/// <param name="elementId">Element database ID</param>
		/// <returns>a new IReportGenerator</returns>
		public IReportGenerator NewReportGenerator(int elementId)
		{
			throw new Exception("The method or operation is not implemented.");
		}

		/// <summary>
		/// Returns the name of the tree element represented by this report.  For example,
		/// if this report represents a Sanitary Results Node in the tree, this method should
		/// return "SanitaryResults" (SanitaryResultsTypeName)
		/// </summary>
		public string ReportTypeKey
		{
			// The report type key is the editor model's own name.
			get { return Name; }
		}

		/// <summary>
		/// Gets the label for this editor model
		/// </summary>
		public string ElementLabel
		{
			get
			{
				IBindingFieldDefinition fieldDefinition = BindingFieldDefinitionNamed("Label");
				return (string)fieldDefinition.Value;
			}
		}
		#endregion Public Methods

		#region Protected Methods
		/// <summary>
		/// Edit element notes.
		/// </summary>
		protected override void EditNotes()
		{
			NotesFieldEditorFormModel editorFormModel = new NotesFieldEditorFormModel(ApplicationModel, this);
			NotesFieldEditorForm editorForm = new NotesFieldEditorForm(editorFormModel);
			editorForm.StartPosition = FormStartPosition.CenterParent;

			// The notes form is shown modally over the application's owner window.
			FormLibrary.ShowDialog(editorForm, ApplicationModel.UserInterface.OwnerWindow, true);		
		}

		/// <summary>
		/// Adds a new Alternative of the specified AlternativeTypeId
		/// </summary>
		/// <param name="scenarioManager"></param>
		/// <param name="alternativeType"></param>
		/// <param name="alternativeTypeId"></param>
		/// <returns></returns>
		protected override int AddNewAlternative(IScenarioManager scenarioManager, IAlternativeType alternativeType, int alternativeTypeId)
		{
			IAlternativeManager manager = scenarioManager.DomainDataSet.AlternativeManager(alternativeTypeId);

			// One more than the current count, used only to suggest a name; with 3 alternatives
			// the example ends in " - 4".
			int numAlternatives = manager.Count + 1;
			
			string alternativeName = TextManager.Current["createnewalternative"];


			string input = TextManager.Current["enternewalternativename"];
			// The resource key is the alternative type name plus "Alternative", in lower case, so
			// each type has its own localized example prefix.
			string nameExample = TextManager.Current[(manager.AlternativeType().Name + "Alternative").ToLowerInvariant()] + " - " + numAlternatives.ToString();
			int maxLength = 255;
			
			InputBoxForm inputNameForm  = new InputBoxForm(alternativeName, input, nameExample, maxLength, null);

			if ( FormLibrary.ShowDialog(inputNameForm, ApplicationModel.UserInterface.OwnerWindow, false) == DialogResult.OK)
			{
				IAlternative newAlternative = null;

				IScenario selectedScenario = null;
				IScenario scenario =  (IScenario)scenarioManager.Element(ElementId);	
				
				// A child scenario takes the new alternative's parent from its parent scenario's
				// alternative of this type; a root scenario uses its own.
				if (scenario.ParentID > 0 )
				{
					selectedScenario = (IScenario)scenarioManager.Element(scenario.ParentID);
				}
				else
				{
					selectedScenario = scenario;
				}

				if ( selectedScenario != null )
				{
					IAlternative nullAlternative = (IAlternative)manager.Element(selectedScenario.AlternativeID(alternativeType.Id));
					
					// Add receives the existing alternative's id as the parent of the new one, and
					// the user's text becomes its label.
					newAlternative = (IAlternative)manager.Element(manager.Add(nullAlternative.Id));
					newAlternative.Label = inputNameForm.InputText;
				}
												
				// Listeners are told about the new alternative before its id is returned; -1 means
				// the dialog was cancelled.
				ScenarioEventChannel.NotifyAlternativeAdded(this, ElementId, newAlternative.Id, newAlternative.AlternativeTypeID);
				return newAlternative.Id;
			}
			// The input form is disposed only on the cancel path.
			inputNameForm.Dispose();
			return -1;

		}

		/// <summary>
		/// Generates a list of choices for Choice Fields that reference alternatives.
		/// </summary>
		/// <remarks>
		/// This method overrides the default HandleUpdateChoiceList method in ScenarioEditorModel to
		/// provide for localization of the 'Inherited Alternative' choice.
		/// Note: Inherit Alternative list is always first element.
		/// </remarks>
		/// <param name="fielddefinition">field definition with the set of choices</param>
		/// <param name="id">The element id</param>
		/// <returns>A list of choices for an enum field definition</returns>
		protected override IList HandleUpdateChoiceList(IFieldDefinition fielddefinition, int id)
		{
			IList list = new ArrayList(1);

			int alternativeTypeId = ((ChoiceDomainFieldDefinition)fielddefinition).AttributeId;
			IAlternativeManager manager = ScenarioManager.DomainDataSet.AlternativeManager(alternativeTypeId);

			// Choice lists are cached per alternative type id in AlternativeLists, which
			// ReportFieldDefinitions creates, so that must run before this method.
			if(AlternativeLists[alternativeTypeId] == null)
			{
				// Add List for this choice field to the collection
				IScenario scenario = (IScenario)ScenarioManager.Element(id);
				int key = scenario.AlternativeID(alternativeTypeId);
			
				IField fieldLabel = scenario.Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Alternative, alternativeTypeId);	
				
				// Each entry shows "id:  label" and carries the alternative id as its value.
				list.Add(new DictionaryEntry(key.ToString() + ":  " + fieldLabel.GetValue(key), key));
							
				// For a child scenario the inherited choice is put first with value 0, labelled
				// with the current alternative id and the parent's alternative label.
				if (scenario.ParentID > 0)
				{
					int parentId = ((IScenario)ScenarioManager.Element(id)).ParentID;
					IScenario parentScenario = (IScenario)ScenarioManager.Element(parentId);

					int parentAlternativeKey = parentScenario.AlternativeID(alternativeTypeId);
					IField fieldLabelElement = manager.ModelingElementField("Label");
					list.Insert(0, this.NewFactoryChoiceListElement(
						TextManager.Current["InheritedAlternative", key.ToString(CultureInfo.InvariantCulture), (string)fieldLabelElement.GetValue(parentAlternativeKey)],
						0));
				}
				// Later calls for this alternative type return this same list without reading the
				// scenario again.
				AlternativeLists[alternativeTypeId] = list;
			}
			else
			{
				list = (IList)AlternativeLists[alternativeTypeId];
			}

			return list;
		}//HandleUpdateChoiceList

		/// <summary>
		/// Updates the calculation options list for this editor
		/// </summary>
		/// <remarks>Override the base ScenarioEditorModel method
		/// in order to provide for localization of the 'Inherited Alternative' choice</remarks>
		/// <param name="fielddefinition">The calcOptionsFieldDefinition</param>
		/// <param name="id">The element ID</param>
		/// <returns>List of calculation options choices</returns>
		protected override IList HandleUpdateCalculationOptionsList(IFieldDefinition fielddefinition, int id)
		{
			// The scenario is looked up by EditId here, while the parent lookup below uses the id
			// argument.
			IList list = new ArrayList(1);

			int alternativeTypeId = ((ChoiceDomainFieldDefinition)fielddefinition).AttributeId;

			if(AlternativeLists[alternativeTypeId] == null)
			{
				// Add List for this choice field to the collection
				IScenario scenario = (IScenario)ScenarioManager.Element(EditId);
				
				// NOTE: fielddefinition.Name is the numerical engine type field
				int key = scenario.CalculationOptionsID(fielddefinition.Name);
				// The label field is looked up by the choice field's attribute id, under the
				// calculation options element type.
				IField fieldLabelElement = scenario.Manager.DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.CalculationOptions, alternativeTypeId);

				// Each entry shows "id:  label" and carries the calculation options id as its
				// value.
				list.Add(new DictionaryEntry(key.ToString() + ":  " + fieldLabelElement.GetValue(key), key));
							
				if ( scenario.ParentID > 0 )
				{
					int parentId = ((IScenario)ScenarioManager.Element(id)).ParentID;
					IScenario parentScenario = (IScenario)ScenarioManager.Element(parentId);

					NumericalEngineTypeCollection numericalEngineTypeCollection = Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
					// The inherited label always comes from the first numerical engine type's
					// calculation options, whatever engine the field belongs to.
					ICalculationOptionsManager calculationOptionsManager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager((numericalEngineTypeCollection[0]).Name);

					int parentCalculationOptionsKey = parentScenario.CalculationOptionsID((numericalEngineTypeCollection[0]).Name);
					IField fieldLabel = calculationOptionsManager.ModelingElementField("Label");

					// Inherited choice goes first with value 0, labelled with the current options
					// id and the parent's options label.
					list.Insert(0, NewFactoryChoiceListElement(
						TextManager.Current["InheritedAlternative", key.ToString(CultureInfo.InvariantCulture), (string)fieldLabel.GetValue(parentCalculationOptionsKey)],
						0));
				}
			}
			else
			{
				// The list built above is never stored in AlternativeLists, so this branch is
				// reached only when a list was cached for the same id elsewhere.
				list = (IList)AlternativeLists[alternativeTypeId];
			}

			return list;
		}//HandleUpdateCalculationOptionsList

		/// <summary>
		/// Creates a factory list.
		/// </summary>
		/// <param name="list">list</param>
		/// <param name="manager">manager</param>
		/// <returns>new IList</returns>
		protected override IList NewFactoryChoiceList(IList list, IModelingElementManager manager)
		{
			// The given list and manager are ignored; an empty list is always returned.
			return new ArrayList();
		}		

		/// <summary>
		/// NewFactoryChoiceListElement method.
		/// </summary>
		/// <param name="aoKey"></param>
		/// <param name="aoValue"></param>
		/// <returns>new element</returns>
		private object NewFactoryChoiceListElement(object aoKey, object aoValue)
		{
			return new DictionaryEntry( aoKey, aoValue );
		}
		#endregion Protected Methods

		#region Properties
		//************************************************* Properties

		/// <summary>
		/// Returns the IScenarioManager object this ModelingElement is a part of.
		/// </summary>
		private IScenarioManager ScenarioManager
		{
			// The manager given to this editor model must be an IScenarioManager, or this cast
			// throws.
			get { return (IScenarioManager)Manager; }
		}

		/// <summary>
		/// Gets the AlternativeLists member variable.
		/// </summary>
		private IDictionary AlternativeLists
		{
			get
			{
				return m_dictionaryAlternativeLists;
			}
		}

		/// <summary>
		/// Gets the parent form ui model.
		/// </summary>
		private IParentFormUIModel ParentFormUIModel
		{
			get
			{
				return m_parentFormUIModel;
			}
		}
		#endregion End of Properties
	}
}
