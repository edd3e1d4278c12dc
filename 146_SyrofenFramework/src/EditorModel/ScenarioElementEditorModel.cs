/*
 * Builds the editable field set for one scenario and supplies the choice lists those fields show.
 * InitializeFieldDefinitions first adds the id, label and notes fields. For every alternative type
 * it then adds a local flag and an alternative choice, and for every numerical engine type a
 * calculation options choice, followed by one engine type choice. The choice handlers build their
 * lists from the domain data set's managers, and for a scenario with a parent they put an
 * inherited entry with value 0 first. The ValueSet handlers read that 0 back as inherited and any
 * other value except -1 as local. The New commands call virtual creation hooks that return -1
 * here, so a derived model must supply them.
 */
using System;
using System.Collections;
using System.Globalization;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel
{

public class ScenarioElementEditorModel : DomainElementEditorModelBase
{
	#region Public Methods and Constructors

	/// <summary>
	/// The base receives the application model's current project through a cast to
	/// IProjectApplicationModel, which throws if the model is of another kind. An as-cast then
	/// passes null when the current project isn't an IDomainProject.
	/// </summary>
	public ScenarioElementEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, DomainElementEventChannel achannel, IScenarioEventChannel scenarioeventchannel,
	                                  UndoManager aundomanager, string[] calculationoptionnames, int[] calculationnameids, IApplicationModel aapplicationmodel, NumericPresentationManager anpm)
		: base(aname, elementTypeID, amanager, anpm, achannel, aundomanager, ((IProjectApplicationModel)aapplicationmodel).ProjectManager.CurrentProject as IDomainProject)
	{
		this.calculationoptionnames = calculationoptionnames;
		this.calculationnameids     = calculationnameids;
		m_applicationmodel          = aapplicationmodel;
		this.scenarioeventchannel   = scenarioeventchannel;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Fields of an existing scenario can be edited, but this model neither creates nor removes
	/// scenarios.
	/// </summary>
	public override bool AllowEdit => true;

	public override bool AllowNew => false;

	public override bool AllowRemove => false;

	/// <summary>
	/// The caption is looked up in the text manager under the model name in invariant lower case,
	/// so a model named Scenario reads the key scenario.
	/// </summary>
	public override string Label => TextManager.Current[Name.ToLowerInvariant()];

	protected override void InitializeFieldDefinitions()
	{
		IDictionary slist = SupportedAttributeMap();

		var idfield = (IField)slist["ElementID"];
		// The id field gets a null default value.
		IDomainFieldDefinition idfd = new DomainFieldDefinition(this, idfield, idfield.Name, null);
		FieldDefinitions.Add(idfd);

		var labelfield = (IEditField)slist["Label"];
		// The label is shown but made read-only, so it can't be renamed through this model.
		IDomainFieldDefinition labelfd = new DomainFieldDefinition(this, labelfield, labelfield.Name, labelfield.DefaultValue);
		((FieldDefinitionBase)labelfd).ReadOnly = true;
		FieldDefinitions.Add(labelfd);

		var notesfield = (IEditField)slist["Notes"];
		// The notes field gets an extra EditNotes command, which does nothing in this class until
		// a derived model overrides EditNotes.
		IDomainFieldDefinition notesfd = new DomainFieldDefinition(this, notesfield, notesfield.Name, notesfield.DefaultValue);
		((FieldDefinitionBase)notesfd).ExtraEditCommands.Add(new CommandItem("EditNotes", new SimpleCommand(EditNotes)));
		FieldDefinitions.Add(notesfd);

		AlternativeTypeCollection attypes = Manager.DomainDataSet.DomainDataSetType().AlternativeTypes();
		// Each alternative type yields two definitions: an IsLocal flag field defaulting to false,
		// and a choice field named after the type plus alternative. The choice field's list comes
		// from HandleUpdateChoiceList, and its display and value members are the Key and Value of
		// the DictionaryEntryEx items.
		for (int i = 0; i < attypes.Count; i++)
		{
			var isLocalfield = new AlternativeIsLocalField(attypes[i], Manager.DomainDataSet);
			IDomainFieldDefinition isLocalfielddef = new DomainFieldDefinition(this, isLocalfield, isLocalfield.Name, false);
			FieldDefinitions.Add(isLocalfielddef);

			var atfield = new ScenarioField(attypes[i], Manager.DomainDataSet);
			IAlternativeManager manager = Manager.DomainDataSet.AlternativeManager(attypes[i].Id);
			var choices = (ChoiceDomainFieldDefinition)ChoiceFieldDefinitionFactory.New(attypes[i].Name + "alternative", this, atfield, manager, Project.Options.ElementIdentifierFormat);
			choices.ChoiceDisplayMember = "Key";
			choices.ChoiceValueMember = "Value";
			choices.ChoicesDelegate = HandleUpdateChoiceList;
			// The New command hands this choice field to AddNewAlternative, which changes anything
			// only when the creation hook returns an id above zero.
			choices.ExtraEditCommands.Add(new CommandItem(TextManager.Current["propertyGridNew"], new SimpleCommand(() => AddNewAlternative(choices))));
			choices.ValueSet += (sender, e) =>
			                    {
				                    IBindingFieldDefinition fieldDefinition = choices;
				                    int attributeId = choices.AttributeId;
				                    // A value of -1 leaves the flag alone. 0 is the inherited
				                    // entry that HandleUpdateChoiceList puts first for a scenario
				                    // with a parent, so it clears the flag. Any other id sets it;
				                    // for example, picking alternative 5 stores true.
				                    if ((int)fieldDefinition.Value != -1)
				                    {
					                    bool isLocal;
					                    if ((int)fieldDefinition.Value == 0)
					                    {
						                    isLocal = false;
					                    }
					                    else
					                    {
						                    isLocal = true;
					                    }
					                    // The flag field is found by this choice field's name plus
					                    // IsLocal.
					                    IBindingFieldDefinition isLocal2 = BindingFieldDefinitionNamed(choices.Name + "IsLocal");
					                    isLocal2.Value = isLocal;
				                    }
			                    };
			FieldDefinitions.Add(choices);
		}

		NumericalEngineTypeCollection netypes = Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
		// Each numerical engine type gets one choice over its calculation options, listed by
		// HandleUpdateCalculationOptionsList.
		for (int i = 0; i < netypes.Count; i++)
		{
			var options = new CalculationOptionsField(netypes[i], Manager.DomainDataSet);
			ICalculationOptionsManager manager = Manager.DomainDataSet.ScenarioManager.CalculationOptionsManager(netypes[i].Name);
			var choices = (ChoiceDomainFieldDefinition)ChoiceFieldDefinitionFactory.New(options.Name, this, options, manager, Project.Options.ElementIdentifierFormat);
			choices.ChoiceDisplayMember = "Key";
			choices.ChoiceValueMember = "Value";
			choices.ChoicesDelegate = HandleUpdateCalculationOptionsList;
			choices.ExtraEditCommands.Add(new CommandItem(TextManager.Current["propertyGridNew"], new SimpleCommand(() => AddNewCalculationOption(choices))));
			choices.ValueSet += (sender, e) =>
			                    {
				                    IBindingFieldDefinition fieldDefinition = choices;
				                    ICalculationOptionsManager calculationOptionsManager =
					                    ScenarioManager.CalculationOptionsManager(choices.Name);
				                    // As with alternatives, -1 changes nothing, 0 makes the
				                    // scenario inherit this engine's options from its parent, and
				                    // any other value makes them local. The change goes straight
				                    // to the scenario rather than through a flag field.
				                    if ((int)fieldDefinition.Value != -1)
				                    {
					                    if ((int)fieldDefinition.Value == 0)
					                    {
						                    ((IScenario)ScenarioManager.Element(ElementId)).MakeCalculationOptionsInherited(choices.Name);
					                    }
					                    else
					                    {
						                    ((IScenario)ScenarioManager.Element(ElementId)).MakeCalculationOptionsLocal(choices.Name);
					                    }
				                    }
			                    };
			FieldDefinitions.Add(choices);
		}
		var calcOptionTypeField = new ActiveNumericalEngineTypeField(Manager.DomainDataSet);
		// The engine type choice defaults to the localized hfe.None text and lists every engine
		// type by name.
		var calcOptionTypeChoice = new ChoiceDomainFieldDefinition(this, calcOptionTypeField, calcOptionTypeField.Name, TextManager.Current["hfe.None"]);
		calcOptionTypeChoice.ChoiceDisplayMember = "Key";
		calcOptionTypeChoice.ChoiceValueMember = "Value";
		calcOptionTypeChoice.ChoicesDelegate = HandleUpdateCalculationOptionTypeList;
		FieldDefinitions.Add(calcOptionTypeChoice);
	}

	/// <summary>
	/// Maps each field definition by its name; when two share a name, the later one replaces the
	/// earlier. Any exception is traced at Caution level and the table built so far is returned.
	/// </summary>
	protected Hashtable ToHashtable()
	{
		//initialize hashtable
		var propertyBag = new Hashtable(FieldDefinitions.Count);
		try
		{
			for (int i = 0; i < FieldDefinitions.Count; ++i)
			{
				var fielddef     = (IFieldDefinition)FieldDefinitions[i];
				string fieldname = fielddef.Name;
				if (propertyBag.ContainsKey(fieldname))
				{
					propertyBag[fieldname] = fielddef;
				}
				else
				{
					propertyBag.Add(fieldname, fielddef);
				}
			}
		}
		catch (Exception ex)
		{
			TraceLibrary.WriteLine(HmTraceLevel.Caution, this, "ToHashtable", ex, "Error Occurring when clicking on property grid");
		}
		return propertyBag;
	}

	#endregion

	#region Methods

	protected virtual void EditNotes()
	{
	}

	protected virtual int AddNewAlternative(IScenarioManager scenarioManager, IAlternativeType alternativeType, int alternativeTypeId)
	{
		return -1;
	}

	protected virtual int AddNewCalculationOptions(IScenarioManager scenarioManager, ICalculationOptionsManager calculationOptionsManager, string astringNumericalEngineTypeName)
	{
		return -1;
	}

	#endregion

	#region Properties

	/// <summary>
	/// Casts to the concrete ScenarioEventChannel, so it throws when the constructor got another
	/// IScenarioEventChannel implementation.
	/// </summary>
	protected ScenarioEventChannel ScenarioEventChannel => (ScenarioEventChannel)scenarioeventchannel;

	protected IApplicationModel ApplicationModel => m_applicationmodel;

	#endregion

	#region Methods

	/// <summary>
	/// Returns an empty list while no project is open. Otherwise it takes the alternative manager
	/// for the field's AttributeId and asks a wrapper over it for the available choices. When the
	/// edited scenario has a parent (ParentID above 0), it inserts first an entry valued 0 whose
	/// label shows the parent's alternative, giving for example [inherited parent alternative 3,
	/// alternative 3, alternative 5].
	/// </summary>
	protected virtual IList HandleUpdateChoiceList(IFieldDefinition fielddefinition, int id)
	{
		if (Project == null || (Project != null && !Project.IsOpen))
		{
			return new ArrayList();
		}

		int attributeTypeID = ((ChoiceDomainFieldDefinition)fielddefinition).AttributeId;
		var choices         = new ArrayList();
		IAlternativeManager manager                   = ScenarioManager.DomainDataSet.AlternativeManager(attributeTypeID);
		var                 modelingElementManagerWrapper = new ModelingElementManagerWrapper(manager, true, Project.Options.ElementIdentifierFormat);
		choices = (ArrayList)modelingElementManagerWrapper.AvailableChoices(fielddefinition, id);

		int parentScenarioId = ((IScenario)ScenarioManager.Element(ElementId)).ParentID;
		if (parentScenarioId > 0)
		{
			var parentScenario = (IScenario)ScenarioManager.Element(parentScenarioId);
			int alternativeId  = parentScenario.AlternativeID(attributeTypeID);
			IField field       = manager.ModelingElementField("Label");

			var dictionaryEntry = new DictionaryEntryEx(TextManager.Current["InheritedAlternative", modelingElementManagerWrapper.DisplayLabel(alternativeId, (string)field.GetValue(alternativeId))],
			                                            0, DictionaryEntryExStringType.Key);
			choices.Insert(0, dictionaryEntry);
		}

		return choices;
	}

	/// <summary>
	/// Works like HandleUpdateChoiceList, but finds the calculation options manager by the field's
	/// name and labels the leading 0 entry with the parent's calculation options for that name.
	/// </summary>
	protected virtual IList HandleUpdateCalculationOptionsList(IFieldDefinition fielddefinition, int id)
	{
		if (Project == null || (Project != null && !Project.IsOpen))
		{
			return new ArrayList();
		}

		int attributeTypeID = ((ChoiceDomainFieldDefinition)fielddefinition).AttributeId;
		var choices         = new ArrayList();
		ICalculationOptionsManager manager                   = ScenarioManager.CalculationOptionsManager(fielddefinition.Name);
		var                        modelingElementManagerWrapper = new ModelingElementManagerWrapper(manager, true, Project.Options.ElementIdentifierFormat);
		choices = (ArrayList)modelingElementManagerWrapper.AvailableChoices(fielddefinition, id);

		int parentScenarioId = ((IScenario)ScenarioManager.Element(ElementId)).ParentID;
		if (parentScenarioId > 0)
		{
			var                 parentScenario = (IScenario)ScenarioManager.Element(parentScenarioId);
			NumericalEngineTypeCollection types            = Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
			int                           calculationOptionId = parentScenario.CalculationOptionsID(fielddefinition.Name);
			IField                        field               = manager.ModelingElementField("Label");

			var dictionaryEntry = new DictionaryEntryEx(TextManager.Current["InheritedAlternative", modelingElementManagerWrapper.DisplayLabel(calculationOptionId, (string)field.GetValue(calculationOptionId))],
			                                            0, DictionaryEntryExStringType.Key);
			choices.Insert(0, dictionaryEntry);
		}

		return choices;
	}

	/// <summary>
	/// Lists every numerical engine type as a key of its localized name and a value of its raw
	/// name, or nothing while no project is open.
	/// </summary>
	protected virtual IList HandleUpdateCalculationOptionTypeList(IFieldDefinition afielddefinition, int id)
	{
		if (Project == null || (Project != null && !Project.IsOpen))
		{
			return new ArrayList();
		}
		NumericalEngineTypeCollection types = Manager.DomainDataSet.DomainDataSetType().NumericalEngineTypes();
		IList                         list  = new ArrayList();
		for (int i = 0; i < types.Count; i++)
		{
			list.Add(NewFactoryChoiceListElement(TextManager.Current[types[i].Name], types[i].Name));
		}
		return list;
	}

	private bool CheckReadonlySetting(IFieldDefinition afd, int id)
	{
		return false;
	}

	/// <summary>
	/// Appends one entry per element of the manager to the given list and returns that same list.
	/// Each key is the localized id-and-label text with the id written in invariant culture, and
	/// each value is the id read from the ElementID field.
	/// </summary>
	protected virtual IList NewFactoryChoiceList(IList list, IModelingElementManager manager)
	{
		IField idfield   = manager.ModelingElementField("ElementID");
		IField namefield = manager.ModelingElementField("Label");

		HmIDCollection ids = manager.ElementIDs();
		for (int i = 0; i < ids.Count; i++)
		{
			string text  = (string)namefield.GetValue(ids[i]);
			int    elemid = (int)idfield.GetValue(ids[i]);
			list.Add(NewFactoryChoiceListElement(TextManager.Current["hfe.ScenarioElementEditorModelNewFactoryChoiceListIdLabel", elemid.ToString(CultureInfo.InvariantCulture), text], elemid));
		}

		return list;
	}

	/// <summary>
	/// Keyed entries match the Key and Value members set on the choice fields.
	/// </summary>
	private object NewFactoryChoiceListElement(object aoKey, object aoValue)
	{
		return new DictionaryEntryEx(aoKey, aoValue, DictionaryEntryExStringType.Key);
	}

	/// <summary>
	/// Asks the AddNewCalculationOptions hook for a new options id for this engine type, and uses
	/// only an id above 0. That id is set on the field, assigned to the scenario for that engine
	/// type, and the engine's options are made local. With the hook's default of -1 nothing
	/// happens.
	/// </summary>
	private void AddNewCalculationOption(IBindingFieldDefinition fieldDefinition)
	{
		ICalculationOptionsManager optionsManager = ScenarioManager.CalculationOptionsManager(fieldDefinition.Name);
		int newValue                             = AddNewCalculationOptions(ScenarioManager, optionsManager, optionsManager.NumericalEngineTypeName);
		if (newValue > 0)
		{
			fieldDefinition.Value = newValue;
			((IScenario)ScenarioManager.Element(ElementId)).CalculationOptionsID(optionsManager.NumericalEngineTypeName, newValue);
			((IScenario)ScenarioManager.Element(ElementId)).MakeCalculationOptionsLocal(fieldDefinition.Name);
		}
	}

	/// <summary>
	/// Takes the alternative type from the field's AttributeId and asks the AddNewAlternative hook
	/// for a new alternative. Only an id above 0 is stored in the field, made local on the scenario
	/// and committed.
	/// </summary>
	private void AddNewAlternative(IBindingFieldDefinition fieldDefinition)
	{
		int     attributeTypeID = ((DomainFieldDefinition)fieldDefinition).AttributeId;
		IAlternativeManager altManager     = ScenarioManager.DomainDataSet.AlternativeManager(attributeTypeID);
		int                 newAltID       = AddNewAlternative(ScenarioManager, altManager.AlternativeType(), attributeTypeID);
		if (newAltID > 0)
		{
			fieldDefinition.Value = newAltID;
			((IScenario)ScenarioManager.Element(ElementId)).MakeAlternativeLocal(attributeTypeID);
			Commit();
		}
	}

	/// <summary>
	/// The manager passed to the constructor must be an IScenarioManager, or every use of this
	/// property throws.
	/// </summary>
	private IScenarioManager ScenarioManager => (IScenarioManager)Manager;

	#endregion

	#region Fields

	private IScenarioEventChannel scenarioeventchannel;

	private string[]             calculationoptionnames;
	private int[]                calculationnameids;
	private string              m_stringFieldDefinitionName = string.Empty;
	private IApplicationModel m_applicationmodel;

	#endregion

	#region Properties

	private string[] EngineTypeNames => calculationoptionnames;

	private int[] EngineTypeIDs => calculationnameids;

	private string FieldDefinitionName
	{
		get => m_stringFieldDefinitionName;
		set => m_stringFieldDefinitionName = value;
	}

	#endregion
}
}

namespace Syrofen.Framework.Adapting
{
	using Syrofen.Framework.EditorModel;

	/// <summary>
	/// The properties of one scenario in a property grid: the scenario editor model's fields over
	/// the scenario with the given id alone. Products filter the fields the grid shows.
	/// </summary>
	public class ScenarioPropertyEditorModel : ScenarioElementEditorModel, IPropertyGridEditorModel
	{
		public ScenarioPropertyEditorModel(string aname, int elementTypeID, IModelingElementManager amanager, int id, DomainElementEventChannel achannel,
		                                   IScenarioEventChannel scenarioeventchannel, UndoManager aundomanager, string[] calculationoptionnames, int[] calculationnameids,
		                                   IApplicationModel aapplicationmodel, NumericPresentationManager anpm)
			: base(aname, elementTypeID, amanager, achannel, scenarioeventchannel, aundomanager, calculationoptionnames, calculationnameids, aapplicationmodel, anpm)
		{
			// The grid shows this one scenario, so the context holds its id alone.
			ElementIds.Clear();
			ElementIds.Add(id);
			InitializePosition();
		}

		/// <summary>
		/// All the scenario's fields; products override this to show fewer.
		/// </summary>
		public virtual IList FilteredFieldDefinitions()
		{
			return FieldDefinitions;
		}
	}
}
