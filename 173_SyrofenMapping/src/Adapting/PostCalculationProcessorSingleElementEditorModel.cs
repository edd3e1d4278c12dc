/*
 * Builds the editing model behind a single post-calculation processor element. It wraps the
 * element's nine editable properties in attribute models, pairs each with a field definition, and
 * supplies the choice lists those definitions show. The constructor stores the data source and
 * command delegates and builds the definitions. It then loads time steps and input/output field
 * lists from the data source and syncs the element's field objects to its stored indices. Time and
 * field choice lists are cached in members and refreshed by the reset methods, while scenario,
 * statistic and operation lists are rebuilt on each request; list changes are announced through
 * ItemsChanged events.
 */
using System;
using System.Collections;
using System.Windows.Forms;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Mapping.Support;

namespace Syrofen.Mapping.Adapting
{
	public class PostCalculationProcessorSingleElementEditorModel : SingleElementEditorModelBase
	{
		#region Member Variables

		/// <summary>
		/// Source of time steps, scenarios and field lists; when it is null the model falls back to
		/// single "none" choices and defines no fields.
		/// </summary>
		private IPostCalculationProcessorData m_postCalculationProcessorData;
		private CommandDelegate m_openUdxManagerDelegate;
		private CommandDelegate m_openScenarioSelectorDelegate;

		/// <summary>
		/// The element's StartTime is treated as an index into this list, as the range check in
		/// InitializeStartAndStopTimes shows; StopTime works the same way with the stop list.
		/// </summary>
		private IList m_startTimeChoices;
		private IList m_stopTimeChoices;
		/// <summary>
		/// Choice lists shown for the input and output index fields; their positions line up with
		/// InputFields and OutputFields.
		/// </summary>
		private IList m_inputFieldChoices;
		private IList m_outputFieldChoices;

		/// <summary>
		/// Field objects that the element's InputFieldIndex and OutputFieldIndex pick; the ValueSet
		/// handlers resolve an index to an entry here.
		/// </summary>
		private FieldCollection m_inputFields;
		private FieldCollection m_outputFields;

		/// <summary>
		/// Built lazily by the Fields property; holds the attribute models in the order
		/// InitializeFieldDefinitions consumes them.
		/// </summary>
		private FieldCollection m_fields;

		#endregion

		#region Constructors

		public PostCalculationProcessorSingleElementEditorModel(PostCalculationProcessorElement element, IPostCalculationProcessorData postCalculationProcessorData, Syrofen.Framework.Manager.NumericPresentationManager npm, CommandDelegate openUdxManagerDelegate, CommandDelegate openScenarioSelectorDelegate)
			: base("PostCalculationProcessorSingleElementEditorModel", npm, element)
		{
			m_postCalculationProcessorData = postCalculationProcessorData;
			m_openUdxManagerDelegate = openUdxManagerDelegate;
			m_openScenarioSelectorDelegate = openScenarioSelectorDelegate;

			// InitializeFieldDefinitions returns early when the data field is null, so the data
			// source must be stored before this call or the editor would get no definitions.
			InitializeFieldDefinitions();

			// Time lists come first; the field lists are then read from the data source and their
			// indices written back to the element.
			InitializeStartAndStopTimes();
			InitializeInputAndOutputFields();

			// On the null-data path InitializeInputFields does not run its handler, so these two
			// calls make sure InputField and OutputField match the stored indices whichever path
			// construction took.
			InputFieldIndex_ValueSet(this, EventArgs.Empty);
			OutputFieldIndex_ValueSet(this, EventArgs.Empty);
		}

		#endregion

		#region Properties and Indexers

		public PostCalculationProcessorElement PostCalculationProcessorElement
		{
			get
			{
				return (PostCalculationProcessorElement)Element;
			}
		}

		public override string Label
		{
			get
			{
				// Always empty, whatever the element's own Label property holds.
				return String.Empty;
			}
		}

		#endregion

		#region Methods

		public override void Dispose()
		{
			base.Dispose ();
		}

		/// <summary>
		/// Asks the data source to rebuild its field lists, then reloads only the output list and
		/// OutputFieldIndex; the cached input list and InputFieldIndex stay as they were, and no
		/// ItemsChanged event is raised.
		/// </summary>
		public void RefreshOutputFields()
		{
			PostCalculationProcessorData.ResetInputAndOutputFields();
			InitializeOutputFields();
		}

		/// <summary>
		/// scenarioIDs must not be null, since its Length is read. Examples with active scenario 5:
		/// [] gives ScenarioID 5 and an empty list; [5] gives ScenarioID 5 and an empty list; [5,
		/// 7] or [3] leave ScenarioID at -1 and fill the list, and -1 is the value of the "selected
		/// scenarios" choice in GetScenarioChoices.
		/// </summary>
		public void UpdateSelectedScenarios(int[] scenarioIDs)
		{
			PostCalculationProcessorElement.ScenarioIDs.Clear();
			PostCalculationProcessorElement.ScenarioID = -1;

			if (scenarioIDs.Length == 0)
			{
				PostCalculationProcessorElement.ScenarioID = PostCalculationProcessorData.GetActiveScenarioID();
			}
			else if (scenarioIDs.Length == 1 && scenarioIDs[0] == PostCalculationProcessorData.GetActiveScenarioID())
			{
				PostCalculationProcessorElement.ScenarioID = PostCalculationProcessorData.GetActiveScenarioID();
			}
			else
			{
				PostCalculationProcessorElement.ScenarioIDs.AddRange(scenarioIDs);
			}

			// ItemsReset with an empty list tells listeners to reload, because the scenario choice
			// list now has different entries.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
		}

		public void ResetTimeStepsAndFields()
		{
			ResetTimeStepsAndFields(true);
		}

		/// <summary>
		/// Order matters: time lists are rebuilt first, and the data source resets its field lists
		/// before they are read back. Passing false skips the event so a caller can raise one
		/// itself.
		/// </summary>
		public void ResetTimeStepsAndFields(bool notify)
		{
			InitializeStartAndStopTimes();
			PostCalculationProcessorData.ResetInputAndOutputFields();
			InitializeInputAndOutputFields();

			if (notify)
			{
				OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsReset, new ArrayList()));
			}
		}

		#endregion

		#region Overridables

		protected override string[] ElementProperties
		{
			get
			{
				// Same names and order as the attribute models built in InitializeFieldCollection.
				return new string[] {"Label", "ScenarioID", "StartTime", "StopTime", "StatisticType", "InputFieldIndex", "OutputFieldIndex", "Operation", "ElementIDs"};
			}
		}

		/// <summary>
		/// Each block takes the next attribute model through i++, so the blocks must stay in the
		/// same order as InitializeFieldCollection; inserting or moving one shifts every later
		/// pairing onto the wrong property.
		/// </summary>
		protected override void InitializeFieldDefinitions()
		{
			// Also keeps Fields from being built without a data source, since the scenario
			// attribute definition reads the active scenario from it.
			if (m_postCalculationProcessorData == null)
			{
				return;
			}

			IField field = null;

			int i = 0;

			// Label
			field = Fields[i++];
			FieldDefinitions.Add(FieldDefinition.NewFieldDefinition(this, field, field.Name));

			// Scenario
			field = Fields[i++];
			// Scenario choices are pick-only DictionaryEntryEx items, shown by Key and stored by
			// Value. An extra command opens the scenario selector, and setting a value raises
			// ItemsModified through Scenarios_ValueSet.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetScenarioChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["pcp_OpenScenarios"], new SimpleCommand(OpenScenarioSelectorDelegate)));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(Scenarios_ValueSet);

			// Start Time
			field = Fields[i++];
			// Start and stop time choices come from the cached lists, so they only change after
			// InitializeStartAndStopTimes runs.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetStartTimeChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			// Stop Time
			field = Fields[i++];
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetStopTimeChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			// StatisticType
			field = Fields[i++];
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetStatisticTypeChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			// InputFieldIndex
			field = Fields[i++];
			// Setting the input index runs InputFieldIndex_ValueSet, which stores the matching
			// field object on the element.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetInputFieldChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(InputFieldIndex_ValueSet);

			// OutputFieldIndex
			field = Fields[i++];
			// Same pattern as the input field, plus an extra command that opens the UDX manager
			// through OpenUDXManager.
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOutputFieldChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ValueSet += new EventHandler(OutputFieldIndex_ValueSet);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ExtraEditCommands.Add(new CommandItem(TextManager.Current["pcp_OpenUDXManager"], new SimpleCommand(OpenUDXManager)));

			// Operation
			field = Fields[i++];
			FieldDefinitions.Add(new ChoiceFieldDefinition(this, field, field.Name));
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoicesDelegate = new ChoicesDelegate(GetOperationChoices);
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).PickOnly = true;
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceDisplayMember = "Key";
			((ChoiceFieldDefinition)FieldDefinitions[FieldDefinitions.Count - 1]).ChoiceValueMember = "Value";

			// ElementIDs
			field = Fields[i++];
			// Element IDs use a dedicated definition type instead of a choice list.
			FieldDefinitions.Add(new PostCalculationProcessorSelectedElementsFieldDefinition(this, field, field.Name));
		}

		#endregion

		#region Properties

		private FieldCollection Fields
		{
			get
			{
				// The collection is created on first access, so the first read of Fields builds
				// all nine models.
				if (m_fields == null)
				{
					InitializeFieldCollection();
				}

				return m_fields;
			}
		}

		private IList StartTimeChoices
		{
			get { return m_startTimeChoices; }
			set { m_startTimeChoices = value; }
		}

		private IList StopTimeChoices
		{
			get { return m_stopTimeChoices; }
			set { m_stopTimeChoices = value; }
		}

		private IList InputFieldChoices
		{
			get { return m_inputFieldChoices; }
			set { m_inputFieldChoices = value; }
		}

		private IList OutputFieldChoices
		{
			get { return m_outputFieldChoices; }
			set { m_outputFieldChoices = value; }
		}

		private FieldCollection InputFields
		{
			get { return m_inputFields; }
			set { m_inputFields = value; }
		}

		private FieldCollection OutputFields
		{
			get { return m_outputFields; }
			set { m_outputFields = value; }
		}

		private IPostCalculationProcessorData PostCalculationProcessorData
		{
			get { return m_postCalculationProcessorData; }
		}

		private CommandDelegate OpenUDXManagerDelegate
		{
			get { return m_openUdxManagerDelegate; }
		}

		private CommandDelegate OpenScenarioSelectorDelegate
		{
			get { return m_openScenarioSelectorDelegate; }
		}

		#endregion

		#region Helper Methods

		/// <summary>
		/// Entry values are the current scenario ID, -2 for the "none" entry and -1 for the
		/// selected-scenarios entry, the same -1 that UpdateSelectedScenarios leaves in ScenarioID
		/// when it stores a list.
		/// </summary>
		private IList GetScenarioChoices(IFieldDefinition fieldDefinition, int id)
		{
			IList returnValue = new ArrayList();

			if (PostCalculationProcessorData != null)
			{
				int currentScenarioID = PostCalculationProcessorData.GetCurrentScenarioID();
				string currentScenarioLabel = PostCalculationProcessorData.ScenarioLabelFor(currentScenarioID);

				returnValue.Add(new DictionaryEntryEx(
									TextManager.Current["pcp_currentScenarioWithLabel", currentScenarioLabel],
									currentScenarioID));

				// Only an element ScenarioID of -2 or above 0 that differs from the current
				// scenario takes this branch; 0 and -1 skip it. Example: ScenarioID 3 with current
				// scenario 5 becomes -2, and a "none" entry with value -2 is added.
				if (PostCalculationProcessorElement.ScenarioID == -2 || PostCalculationProcessorElement.ScenarioID > 0)
				{
					if (PostCalculationProcessorElement.ScenarioID != currentScenarioID)
					{
						// Building the choice list changes state here: the element and the data
						// source both switch to -2 and the time lists are re-read for that
						// scenario. With ScenarioID already -2 and a different current scenario,
						// this repeats on every call.
						PostCalculationProcessorElement.ScenarioID = -2;
                        PostCalculationProcessorData.SetActiveScenarioID(-2);
						InitializeStartAndStopTimes();

						returnValue.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], PostCalculationProcessorElement.ScenarioID));
					}
				}

				// The selected-scenarios entry appears only when the element holds a list; its
				// text gets the count, for example "3" for three IDs.
				int numSelected = PostCalculationProcessorElement.ScenarioIDs.Count;

				if (numSelected > 0)
				{
					returnValue.Add(new DictionaryEntryEx(TextManager.Current["pcp_SelectedScenarios", numSelected.ToString()], -1));
				}
			}

			return returnValue;
		}

		private IList GetStartTimeChoices(IFieldDefinition fieldDefinition, int id)
		{
			return StartTimeChoices;
		}

		private IList GetStopTimeChoices(IFieldDefinition fieldDefinition, int id)
		{
			return StopTimeChoices;
		}

		private IList GetStatisticTypeChoices(IFieldDefinition fieldDefinition, int id)
		{
			// Statistic and operation lists are rebuilt from their enums on every request rather
			// than cached.
			return GetChoicesFromEnum(typeof(PostCalculationProcessorElement.PostCalculationProcessorStatisticType),
									  "pcpStatisticType");
		}

		private IList GetInputFieldChoices(IFieldDefinition fieldDefinition, int id)
		{
			return InputFieldChoices;
		}

		private IList GetOutputFieldChoices(IFieldDefinition fieldDefinition, int id)
		{
			return OutputFieldChoices;
		}

		private IList GetOperationChoices(IFieldDefinition fieldDefinition, int id)
		{
			return GetChoicesFromEnum(typeof(PostCalculationProcessorElement.PostCalculationProcessorOperation),
									  "pcpOperation");
		}

		/// <summary>
		/// Each text key is the prefix followed by the enum member name, and each choice value is
		/// the member's integer value. The cast to int[] requires an enum whose underlying type is
		/// int.
		/// </summary>
		private IList GetChoicesFromEnum(Type enumType, string textManagerKeyPrefix)
		{
			int[] values = (int[])Enum.GetValues(enumType);

			if (values == null)
			{
				return new ArrayList();
			}

			ArrayList returnValue = new ArrayList(values.Length);

			for (int i = 0; i < values.Length; i++)
			{
				string key = textManagerKeyPrefix + Enum.GetName(enumType, values[i]);
				returnValue.Add(new DictionaryEntryEx(TextManager.Current[key], values[i]));
			}

			return returnValue;
		}

		/// <summary>
		/// Fills both time lists and pulls StartTime and StopTime back to 0 when they no longer fit
		/// the new lists.
		/// </summary>
		private void InitializeStartAndStopTimes()
		{
			if (PostCalculationProcessorData != null)
			{
				IList startTimeChoices = PostCalculationProcessorData.GetTimeChoices();
				StartTimeChoices = startTimeChoices;

				// The stop list is a clone of the start list or comes from a second call, so the
				// two choice lists are separate objects.
				if (startTimeChoices is ICloneable)
				{
					StopTimeChoices = (IList)((ICloneable)startTimeChoices).Clone();
				}
				else
				{
					StopTimeChoices = PostCalculationProcessorData.GetTimeChoices();
				}

				// Example: with four choices and StartTime 6, StartTime becomes 0; with a single
				// choice it is always 0. A negative index is left unchanged.
				if (StartTimeChoices.Count == 1 || PostCalculationProcessorElement.StartTime >= StartTimeChoices.Count)
				{
					PostCalculationProcessorElement.StartTime = 0;
				}

				if (StopTimeChoices.Count == 1 || PostCalculationProcessorElement.StopTime >= StopTimeChoices.Count)
				{
					PostCalculationProcessorElement.StopTime = 0;
				}
			}
			else
			{
				// Without a data source both lists hold one "none" entry of value 0, and the stop
				// list is a clone so the lists stay separate.
				ArrayList defaultChoices = new ArrayList(1);
				defaultChoices.Add(new DictionaryEntryEx(TextManager.Current["none"], 0));

				StartTimeChoices = defaultChoices;
				StopTimeChoices = (IList)defaultChoices.Clone();
				PostCalculationProcessorElement.StartTime = 0;
				PostCalculationProcessorElement.StopTime = 0;
			}
		}

		private void InitializeInputAndOutputFields()
		{
			InitializeInputFields();
			InitializeOutputFields();
		}

		private void InitializeInputFields()
		{
			if (PostCalculationProcessorData != null)
			{
				int selectedIndex = 0;

				// GetInputFields takes the element's current field object and returns the new
				// list, with that field's position in the out parameter.
				InputFields = PostCalculationProcessorData.GetInputFields(
					PostCalculationProcessorElement.InputField,
					out selectedIndex);

				// The index is stored before the handler runs so the handler resolves the same
				// field from the new list.
				PostCalculationProcessorElement.InputFieldIndex = selectedIndex;
				InputFieldChoices = PostCalculationProcessorData.GetInputFieldChoices();

				InputFieldIndex_ValueSet(this, EventArgs.Empty);
			}
			else
			{
				// No data source: the field list is cleared, the index set to 0 and the choices
				// reduced to one "none" entry.
				InputFields = null;
				PostCalculationProcessorElement.InputFieldIndex = 0;
				InputFieldChoices = new ArrayList(1);
				InputFieldChoices.Add(new DictionaryEntryEx(TextManager.Current["none"], 0));
			}
		}

		private void InitializeOutputFields()
		{
			if (PostCalculationProcessorData != null)
			{
				int selectedIndex = 0;

				// Same steps as the input side, using the element's current output field to find
				// its new position.
				OutputFields = PostCalculationProcessorData.GetOutputFields(
					PostCalculationProcessorElement.OutputField,
					out selectedIndex);

				PostCalculationProcessorElement.OutputFieldIndex = selectedIndex;
				OutputFieldChoices = PostCalculationProcessorData.GetOutputFieldChoices();

				OutputFieldIndex_ValueSet(this, EventArgs.Empty);
			}
			else
			{
				// Unlike the input side, this path also runs the handler, which clears OutputField
				// because OutputFields is now null.
				OutputFields = null;
				PostCalculationProcessorElement.OutputFieldIndex = 0;
				OutputFieldChoices = new ArrayList(1);
				OutputFieldChoices.Add(new DictionaryEntryEx(TextManager.Current["none"], 0));

				OutputFieldIndex_ValueSet(this, EventArgs.Empty);
			}
		}

		#endregion

		#region Private Members
		private void InitializeFieldCollection()
		{
			// Nine models are added, each bound to the element by property name; their order must
			// match ElementProperties and InitializeFieldDefinitions.
			m_fields = new FieldCollection(7);

			//Label
			Fields.Add(new ObjectAttributeModel(NewLabelAttributeDefinition(), Element, "Label"));
			//Scenario
			Fields.Add(new ObjectAttributeModel(NewScenarioAttributeDefinition(), Element, "ScenarioID"));
			//Start Time
			Fields.Add(new ObjectAttributeModel(NewStartTimeAttributeDefinition(), Element, "StartTime"));
			//Stop Time
			Fields.Add(new ObjectAttributeModel(NewStopTimeAttributeDefinition(), Element, "StopTime"));
			//Statistic Type
			Fields.Add(new ObjectAttributeModel(NewStatisticTypeAttributeDefinition(), Element, "StatisticType"));
			//Input Field
			Fields.Add(new ObjectAttributeModel(NewInputFieldIndexAttributeDefinition(), Element, "InputFieldIndex"));
			//Output Field
			Fields.Add(new ObjectAttributeModel(NewOutputFieldIndexAttributeDefinition(), Element, "OutputFieldIndex"));
			//Operation
			Fields.Add(new ObjectAttributeModel(NewOperationAttributeDefinition(), Element, "Operation"));
			//ElementIDs
			Fields.Add(new ObjectAttributeModel(NewElementIDsAttributeDefinition(), Element, "ElementIDs"));
		}

		/// <summary>
		/// The final value for the scenario is the active scenario ID read when the collection is
		/// built. This call needs a non-null data source, which InitializeFieldDefinitions checks
		/// before Fields is first read.
		/// </summary>
		private IAttributeDefinition NewScenarioAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"ScenarioID",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"pcp_ScenarioID",
						string.Empty,
						null,
						PostCalculationProcessorData.GetActiveScenarioID());
		}

		/// <summary>
		/// All attribute definitions share this shape; only the name, type, text key and final
		/// value differ, and the final value matches the declared type.
		/// </summary>
		private IAttributeDefinition NewLabelAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"Label",
						typeof(string),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"Label",
						string.Empty,
						null,
						string.Empty);
		}

		private IAttributeDefinition NewStartTimeAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"StartTime",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"StartTime",
						string.Empty,
						null,
						0);
		}

		private IAttributeDefinition NewStopTimeAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"StopTime",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"StopTime",
						string.Empty,
						null,
						0);
		}

		private IAttributeDefinition NewStatisticTypeAttributeDefinition()
		{
			// Unlike the other int attributes, this one passes 4 rather than 0 as its final value.
			return new DisconnectedAttributeDefinition(
						"StatisticType",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"StatisticType",
						string.Empty,
						null,
						4);
		}

		private IAttributeDefinition NewInputFieldIndexAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"InputFieldIndex",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"InputFieldIndex",
						string.Empty,
						null,
						0);
		}

		private IAttributeDefinition NewOutputFieldIndexAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"OutputFieldIndex",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"OutputFieldIndex",
						string.Empty,
						null,
						0);
		}

		private IAttributeDefinition NewOperationAttributeDefinition()
		{
			return new DisconnectedAttributeDefinition(
						"Operation",
						typeof(int),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"Operation",
						string.Empty,
						null,
						0);
		}

		private IAttributeDefinition NewElementIDsAttributeDefinition()
		{
			// A new empty HmIDCollection is created per call, so no collection is shared between
			// definitions.
			return new DisconnectedAttributeDefinition(
						"ElementIDs",
						typeof(HmIDCollection),
						string.Empty,
						Unit.None,
						ChoiceValidaterFactory.Current.None(),
						"pcp_ElementIDs",
						string.Empty,
						null,
						new HmIDCollection());
		}

		/// <summary>
		/// Maps the stored index to a field object. Example: with three input fields, index 2 picks
		/// the last field, while index 3 or -1 sets InputField to null, as does a null list.
		/// </summary>
		private void InputFieldIndex_ValueSet(object sender, EventArgs e)
		{
			int inputFieldIndex = PostCalculationProcessorElement.InputFieldIndex;
			if (InputFields == null || inputFieldIndex < 0 || inputFieldIndex >= InputFields.Count)
			{
				PostCalculationProcessorElement.InputField = null;
				return;
			}

			IField field = InputFields[inputFieldIndex];
			PostCalculationProcessorElement.InputField = field;
		}

		private void OutputFieldIndex_ValueSet(object sender, EventArgs e)
		{
			// Same range rule as the input handler, applied to OutputFields.
			int outputFieldIndex = PostCalculationProcessorElement.OutputFieldIndex;
			if (OutputFields == null || outputFieldIndex < 0 || outputFieldIndex >= OutputFields.Count)
			{
				PostCalculationProcessorElement.OutputField = null;
				return;
			}

			IField field = OutputFields[outputFieldIndex];
			PostCalculationProcessorElement.OutputField = field;
		}

		private void Scenarios_ValueSet(object sender, EventArgs e)
		{
			// Reports ItemsModified, where the reset methods report ItemsReset.
			OnItemsChanged(new ItemsChangedEventArgs(ItemChangeType.ItemsModified, new ArrayList()));
		}

		private void OpenUDXManager()
		{
			// Opening the UDX manager does nothing when no delegate was supplied.
			if (OpenUDXManagerDelegate != null)
			{
				OpenUDXManagerDelegate();
			}
		}
		#endregion
	}
}
