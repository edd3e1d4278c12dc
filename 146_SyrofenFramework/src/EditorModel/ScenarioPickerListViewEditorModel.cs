/*
 * Presents all scenarios of the manager as rows with check boxes and a single label column, and
 * tracks which ones the user checks. Check state lives in a map from scenario id to bool, seeded
 * in the constructor from checkedIds and changed only by SetCheckedAt. CheckedScenarioIds and
 * UnCheckedScenarioIds split the rows by that map. Label editing, sorting and reordering are not
 * supported.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.EditorModel;

public class ScenarioPickerListViewEditorModel : DomainElementEditorModelBase, IListViewEditorModel
{
	#region Properties

	public override bool AllowNew => false;

	public override bool AllowEdit => false;

	public override bool AllowRemove => false;

	public bool SupportsRowLabelEditing => false;

	public bool SupportsCheckBoxes => true;

	public bool SupportsSorting => false;

	public IList ColumnDefinitions => m_listColumnDefinitions;

	public bool SupportsColumnWidthResizing => true;

	public bool SupportsColumnLabelEditing => false;

	public bool SupportsRowHeightResizing => false;

	public bool SupportsRowReordering => false;

	public bool SupportsColumnReordering => false;

	#endregion

	#region Methods

	/// <summary>
	/// the Scenario Picker List Editor Model needs to track the Scenarios the user
	/// selects from among all the possible Scenarios to run
	/// </summary>
	public ScenarioPickerListViewEditorModel(IModelingElementManager manager, NumericPresentationManager npm, UndoManager undomanager, DomainElementEventChannel eventChannel, IDomainProject project, HmIDCollection checkedIds) : base("ScenarioPickerListViewEditorModel", 2, manager, npm, eventChannel, undomanager, project)
	{
		// Each given id starts checked; ids absent from the map read as unchecked.
		for (int i = 0; i < checkedIds.Count; i++)
		{
			CheckedScenarios[checkedIds[i]] = true;
		}
		InitializeColumnDefinitions();
	}

	/// <summary>
	/// Walks rows in order. With rows 4, 7 and 9 and the map {7: true, 9: false}, it returns [7]
	/// and UnCheckedScenarioIds returns [4, 9].
	/// </summary>
	public int[] CheckedScenarioIds()
	{
		var selectedScenarioIds = new ArrayList(Count);
		for (int i = 0; i < Count; i++)
		{
			if (GetCheckedAt(i))
			{
				selectedScenarioIds.Add(ElementIdAt(i));
			}
		}
		return (int[])selectedScenarioIds.ToArray(typeof(int));
	}

	public int[] UnCheckedScenarioIds()
	{
		var unSelectedScenarioIds = new ArrayList();
		for (int i = 0; i < Count; i++)
		{
			if (!GetCheckedAt(i))
			{
				unSelectedScenarioIds.Add(ElementIdAt(i));
			}
		}
		return (int[])unSelectedScenarioIds.ToArray(typeof(int));
	}

	public bool GetCheckedAt(int aposition)
	{
		// An id with no entry in the map counts as unchecked, as does one stored false.
		return CheckedScenarios.Contains(ElementIdAt(aposition)) && (bool)CheckedScenarios[ElementIdAt(aposition)];
	}

	public int GetIndexOfImageAt(int aposition)
	{
		return 0;
	}

	public bool SetRowLabelAt(int aposition, string alabel)
	{
		return false;
	}

	public bool SetCheckedAt(int aposition, bool aboolchecked)
	{
		// State is keyed by scenario id, not row position, so it stays with the scenario; the call
		// always reports success.
		CheckedScenarios[ElementIdAt(aposition)] = aboolchecked;
		return true;
	}

	public string GetRowLabelAt(int aindex)
	{
		return (string)LabelField.GetValue(ElementIdAt(aindex));
	}

	protected override void InitializeFieldDefinitions()
	{
		FieldDefinitions.Add(new DomainFieldDefinition(this, LabelField, LabelField.Name, (LabelField as IEditField).DefaultValue));
	}

	protected void InitializeColumnDefinitions()
	{
		// The single column shows the Label field definition with a width of 25.
		ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed("Label"), 25));
	}

	#endregion

	#region Fields

	private IField m_fieldLabel;
	/// <summary>
	/// Field initializers run before the base constructor, so these collections exist before any
	/// base code or the constructor body uses them.
	/// </summary>
	private IHmIDToObjectDictionary m_checkedScenarios             = new HmIDToObjectHashtable();
	private IList                   m_listColumnDefinitions        = new ArrayList(2);

	#endregion

	#region Properties

	private IHmIDToObjectDictionary CheckedScenarios => m_checkedScenarios;

	private IField LabelField
	{
		get
		{
			// The label field is fetched from the manager on first use and reused after that.
			if (m_fieldLabel == null)
			{
				m_fieldLabel = Manager.ModelingElementField("Label");
			}
			return m_fieldLabel;
		}
	}

	#endregion
}
