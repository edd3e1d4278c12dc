/*
 * Builds the field list, graph choices, graph models and printable report for a pond maker
 * element's dimensions editor, reading pond volume results through the "PondPackNumericalEngine"
 * result connection. InitializeFieldDefinitions fills FieldDefinitions and the name, exclusion,
 * controlling and uncontrolled collections from the manager's supported fields.
 * FilteredFieldDefinitions later walks the same fields and uses cached values of enumerated and
 * boolean controlling fields to decide which dependent fields are shown. The graph methods choose
 * a result table and the graph kinds from the pond's "VolumeType" value. NewReportGenerator sets
 * OverrideID and OverrideElementID while it looks up the graph, and every graph method uses that
 * pair in place of the active scenario id.
 */
using System; using Syrofen.Framework.Dialogs;
using System.Collections;
using System.Collections.Generic;

using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.StormSewer;
using Syrofen.StormSewer.EditorModel.PondMaker;
using Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.StormSewerProduct.EditorModel.PondMaker
{
	/// <summary>
	/// Element editor model whose field definitions are built from the manager's support element
	/// fields, minus a fixed exclusion list, plus separately built ID, Label and Notes definitions.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(Syrofen.Framework.Windows.Forms.Components.ElementEditorModelTypeConverter))]
	public class StormSewerProductPondMakerDimensionsEditorModel : PondMakerPondDimensionsEditorModel
	{
		//---------------------------------------------------------------------
		// Public Constructors (1 constructor)
		//---------------------------------------------------------------------

		public StormSewerProductPondMakerDimensionsEditorModel(int elementId, IPondMakerFactory pondMakerFactory, IModelingElementManager amanager, NumericPresentationManager anpm, Syrofen.Framework.Support.SupportElementEventChannel achannel, UndoManager aundomanager, IDomainProject aprojectDomain, Syrofen.Framework.Application.IApplicationModel aapplicationModel) : base (pondMakerFactory, elementId, amanager, anpm, achannel, aundomanager, aprojectDomain, aapplicationModel) {}

		//---------------------------------------------------------------------
		// Public Methods (5 methods)
		//---------------------------------------------------------------------

		public override int DefaultSelection(int id) {
			// Returns the default graph-kind index. It is 0 when there are no results or when the
			// pond type yields only an elevation–volume graph, and 1 otherwise. With IrrFromArea,
			// GetGraphTypeList gives [ElevationArea, ElevationVolume], so 1 selects the volume
			// graph. The result connection is only queried here and is not opened first.
			int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
			// When OverrideID is set, OverrideElementID replaces the active scenario id as the key
			// for all result lookups below. NewReportGenerator sets this pair.
			if (OverrideID) {
				scenarioId = OverrideElementID;
			}
			INumericalEngine engine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			if (!engine.ResultDataConnection.HasResults(scenarioId)) {
				return 0;
			}
			
			IDomainFieldDefinition fd = FieldDefinitionNamed("VolumeType") as IDomainFieldDefinition;
			DynamicVolumeType type = (DynamicVolumeType) fd.GetValue(id);
			switch (type) {
				case DynamicVolumeType.IrrFromCurveNumber:
				case DynamicVolumeType.IrrFromExpression:
				case DynamicVolumeType.IrrFromModifiedRational:
				case DynamicVolumeType.IrrFromRational:
					return 0;
			}

			return 1;
		}
		
		public override IList FilteredFieldDefinitions() {
			IList fieldList = new ArrayList(FieldDefinitions.Count);
			IDictionary<string, bool> fieldValueMap = new Dictionary<string, bool>(FieldDefinitions.Count);
			// FilterFields appends only the definitions visible for the current ElementId, and the
			// second sort sets the final order. ElementID, Label and Notes are appended after
			// sorting, so they sit at the end whatever the comparers do.
			FilterFields(fieldList);
			((ArrayList) fieldList).Sort(new FieldCategoryComparer());
			((ArrayList) fieldList).Sort(new DomainFieldDefinitionOrderComparer());
			AddStandardFields(fieldList);
			if (fieldList.Count == 0) {
				fieldList.Add(FieldDefinitionNamed("Label"));
			}
			return fieldList;
		}

		public override IList GetGraphTypeList(int id) {
			int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
			if (OverrideID) {
				scenarioId = OverrideElementID;
			}
			// An id of 0 stands for this editor's own element.
			if (id == 0) {
				id = ElementId;
			}
			INumericalEngine engine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			// The connection for the chosen scenario is opened on demand before HasResults is
			// queried.
			if (!engine.ResultDataConnection.IsActive(scenarioId)) {
				engine.ResultDataConnection.Open(scenarioId);
			}
			IList list = new ArrayList();
			// Each entry's value is a VolumeGraphType cast to int, which GraphModelFor takes back
			// as its index. The value -1 marks the "none" entry. Area- and surface-based ponds get
			// two entries, and the other four irregular types get only the elevation–volume entry.
			// Any other type, or a scenario without results, gets just the "none" entry.
			if (engine.ResultDataConnection.HasResults(scenarioId)) {
				IDomainFieldDefinition fd = FieldDefinitionNamed("VolumeType") as IDomainFieldDefinition;
				DynamicVolumeType type = (DynamicVolumeType) fd.GetValue(id);
				switch (type) {
					case DynamicVolumeType.IrrFromCurveNumber:
					case DynamicVolumeType.IrrFromExpression:
					case DynamicVolumeType.IrrFromModifiedRational:
					case DynamicVolumeType.IrrFromRational:
						list.Add(new DictionaryEntryEx(TextManager.Current["PondElevationVsVolume"], (int) VolumeGraphType.ElevationVolume, DictionaryEntryExStringType.Key));
						break;
					case DynamicVolumeType.IrrFromArea:
					case DynamicVolumeType.IrrFromSurface:
						list.Add(new DictionaryEntryEx(TextManager.Current["PondElevationVsAreaSurface"], (int) VolumeGraphType.ElevationArea, DictionaryEntryExStringType.Key));
						list.Add(new DictionaryEntryEx(TextManager.Current["PondElevationVsVolume"], (int) VolumeGraphType.ElevationVolume, DictionaryEntryExStringType.Key));
						break;
					default:
						list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.Key));
						break;
				}
			} else {
				list.Add(new DictionaryEntryEx(TextManager.Current["noneWithBrackets"], -1, DictionaryEntryExStringType.Key));
			}

			return list;
		}

		///<summary>This will return the graph for this pond</summary>
		///<param name="index">This index should be the same as the value from the GetGraphTypeList. </param>
		public override IGraphModel GraphModelFor(int id, int index) {
			// -1 is the value of the "none" entry from GetGraphTypeList, so no graph is built.
			if (index == -1){
				return null;
			}
			int scenarioId = Manager.DomainDataSet.ScenarioManager.ActiveScenarioID;
			if (OverrideID) {
				scenarioId = OverrideElementID;
			}
			INumericalEngine engine = Manager.DomainDataSet.NumericalEngine("PondPackNumericalEngine");
			if (!engine.ResultDataConnection.IsActive(scenarioId)) {
				engine.ResultDataConnection.Open(scenarioId);
			}
			if (engine.ResultDataConnection.HasResults(scenarioId)) {
				IDomainFieldDefinition fd = FieldDefinitionNamed("VolumeType") as IDomainFieldDefinition;
				DynamicVolumeType dynamicType = (DynamicVolumeType) fd.GetValue(id);
				IResultNonTimeVariantField resultField = null;
				ICollectionFieldListManager resultListManager = null;
				Syrofen.StormSewerProduct.EditorModel.Collections.StormSewerProductCollectionElementTableEditorModelBase collectionModel = null;
				// Surface-based ponds read their curve from the pipe volume results table, and
				// every other type reads the general volume results table. The field's value for
				// the scenario is cast to a collection list manager whose rows feed the table
				// model.
				if (dynamicType == DynamicVolumeType.IrrFromSurface) {
					resultField = (Manager.DomainDataSet.FieldManager.ResultField("PipeVolumeResultsTable", "PondPackNumericalEngine", "VolumeResults") as IResultNonTimeVariantField);
				} else {
					resultField = (Manager.DomainDataSet.FieldManager.ResultField("VolumeResultsTable", "PondPackNumericalEngine", "VolumeResults") as IResultNonTimeVariantField);
				}
				resultListManager = (ICollectionFieldListManager) resultField.GetValue(scenarioId, scenarioId);
				// An empty result collection yields null instead of a graph model.
				if (resultListManager.Count == 0) {
					return null;
				}
				// The table model receives the pond type and the requested graph kind before
				// GraphModel is called. The index is cast straight to VolumeGraphType, so it must
				// be an entry value from GetGraphTypeList, not a list position.
				if (dynamicType == DynamicVolumeType.IrrFromSurface) {
					collectionModel = new Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons.PipeVolumeResultsTableModel(resultListManager, "VolumeResultsTable", NumericPresentationManager, new CollectionEventArgs(ApplicationModel));
					((Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons.PipeVolumeResultsTableModel) collectionModel).DynamicVolumeType = dynamicType;
					((Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons.PipeVolumeResultsTableModel) collectionModel).VolumeGraphType = (VolumeGraphType) index;
				} else {
					collectionModel = new Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons.VolumeResultsTableEditorModel(resultListManager, "VolumeResultsTable", NumericPresentationManager, new CollectionEventArgs(ApplicationModel));
					((Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons.VolumeResultsTableEditorModel) collectionModel).DynamicVolumeType = dynamicType;
					((Syrofen.StormSewerProduct.EditorModel.Collections.Domain.Polygons.VolumeResultsTableEditorModel) collectionModel).VolumeGraphType = (VolumeGraphType) index;
				}
				return collectionModel.GraphModel();
			}
			return null;
		}
		
		public override IReportGenerator NewReportGenerator(int elementId) {
			// The pond maker's "PondMaker_PondID" reference supplies the pond id stored in
			// OverrideElementID, so the graph lookups below use it in place of the active scenario
			// id.
			Syrofen.Domain.ModelingObjects.ReferenceField structureField = new Syrofen.Domain.ModelingObjects.ReferenceField(SupportElementField("PondMaker_PondID") as IEditField);
			int pondId = (int) structureField.GetValue(elementId);
			OverrideID = true;
			OverrideElementID = pondId;
			// The report itself takes the active scenario id directly rather than the override,
			// together with the current filtered field list.
			IReportGenerator report = Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator.NewReportGenerator(Name, ElementLabel, Project.DomainDataSet.ScenarioManager.ActiveScenarioID, elementId, FilteredFieldDefinitions(), true);
			
			try {
				// A graph is added only when the list has two or more entries. The second entry's
				// value is used as the graph index, and its text becomes the section title.
				IList list = GetGraphTypeList();
				if (list.Count > 1) {
					DictionaryEntryEx selectedOption = (DictionaryEntryEx) list[1];
					IGraphModel model = GraphModelFor(elementId, (int)selectedOption.Value);
					if (model != null) {
						IGraphReportSection graphSection = new Syrofen.Framework.Windows.Forms.XtraReports.Support.XtraReportGraphSection("GraphSection", selectedOption.ToString(), report, ChartType.Line, model, false);
						graphSection.GraphWidth = 600;
						graphSection.Scale = true;
						report.ReportSections.Add(graphSection);
					}
				}
			}
			finally {
				// The finally block clears OverrideID even if graph building throws, so later
				// calls go back to the active scenario. OverrideElementID keeps its last value,
				// but the methods here ignore it while OverrideID is false.
				OverrideID = false;
			}

			return report;
		}


		//---------------------------------------------------------------------
		// Protected and Private Methods
		//---------------------------------------------------------------------
		protected override void InitializeFieldDefinitions() {
			// Clearing m_fields makes FieldCollection fetch a fresh list from
			// Manager.SupportedFields() for this rebuild. The standard fields are mapped first,
			// then ID, Label and Notes, whose names the loop excludes so they are not mapped
			// twice.
			m_fields = null;
			FieldDefinitions.Clear();

			InitializeStandardFieldDefinitions(FieldCollection);
			InitializeIDField();
			InitializeLabelField();
			InitializeNotesField();
		}
		
		protected override FieldCollection FieldCollection {
			get {
				// Cached until InitializeFieldDefinitions resets it.
				if (m_fields == null) {
					m_fields = Manager.SupportedFields();
				}
				return m_fields;
			}
		}
		
		//---------------------------------------------------------------------

		private void InitializeStandardFieldDefinitions(FieldCollection fields) {
			// Every lookup collection is emptied so a rebuild starts from nothing. Without this,
			// the Dictionary.Add calls below would throw on names left over from an earlier pass.
			FieldNameToEnumValueMap.Clear();
			ExcludedFields.Clear();
			FilteredFieldMap.Clear();
			FieldDefinitionMap.Clear();
			CustomizationExclusions.Clear();
			ControllingFields.Clear();
			UncontrolledFields.Clear();
			FieldDefinitionMap.Clear();
			SubEnumFieldNameIsVisibleMap.Clear();
			for (int i = 0; i < fields.Count; i++) {
				IFieldDefinition fd = null;
				IField field = fields[i];
				// Names listed here go into ExcludedFields and get no definition. ElementID, Label
				// and Notes get theirs from the dedicated initializers instead. A name that
				// appears twice in fields would make ExcludedFields.Add throw.
				switch (field.Name) {
					case "ElementID":
					case "Label":
					case "Notes":
					case "HMIModelingElementGISIDs":
					case "HMIModelingElementGISIDsCount":
					case "PondMaker_ActiveDesignTrialID":
					case "PondMaker_ActiveRoutingTrialID":
					case "PondMaker_DesignFlowAboveTargetTolerance":
					case "PondMaker_DesignFlowBelowTargetTolerance":
					case "PondMaker_DesignOutletStructureID":
					case "PondMaker_EstimatedStorageMethod":
					case "PondMaker_FreeboardDepth":
					case "PondMaker_NumberOfBarrels":
					case "PondMaker_PondDimension":
					case "PondMaker_PondID":
					case "PondMaker_RequiredFreeboard":
					case "PondMaker_RoutingFlowAboveTargetTolerance":
					case "PondMaker_RoutingFlowBelowTargetTolerance":
					case "PondMaker_RoutingVolumeAboveTargetTolerance":
					case "PondMaker_RoutingVolumeBelowTargetTolerance":
					case "PondMaker_SideSlope":
					case "PondMaker_ToleranceDisplay":
					case "PondMaker_TopPondElevation":
					case "CurvilinearType_CurvilinearStretch":
					case "PondMakerWorksheetCollection":
					case "PondAreaType_PondDepth":
					case "PondDepthType_TopSurfaceArea":
					case "PipeDiameterType_DiameterIncrement":
					case "PipeDiameterType_PipeLength":
					case "PipeLengthType_PipeDiameter":
						ExcludedFields.Add(field.Name, field);
						break;
				}
				if (!ExcludedFields.ContainsKey(field.Name)) {
					if (fd == null) {
						// Support element fields get a definition, using the editable lookup when
						// the field is an edit field. Other editable modeling element fields
						// qualify only if they target SupportElement. Any other field leaves fd
						// null and is logged as an error.
						if (field is ISupportElementField) {
							if (field is IEditField) {
								fd = NewFieldDefinition(EditableSupportElementField(field.Name) as IDomainField);
							} else {
								fd = NewFieldDefinition(SupportElementField(field.Name));
							}
						} else if (field is IEditField && field is IModelingElementField && ((IModelingElementField) field).SupportedModelingElementType == ModelingElementType.SupportElement) {
							fd = NewFieldDefinition(EditableSupportElementField(field.Name));
						}
					}
					if (fd != null) {
						// A name that is already mapped loses its map entry first, so the Add
						// below does not throw on a repeated name.
						if (FieldDefinitionMap.ContainsKey(fd.Name)) {
							FieldDefinitions.Remove(fd);
							FieldDefinitionMap.Remove(fd.Name);
						}
						FieldDefinitions.Add(fd);
						FieldDefinitionMap.Add(fd.Name, fd);
						// Definitions whose names end in "Count" stay in FieldDefinitions but are
						// marked excluded, so FilterFields never shows them.
						// "SectionalLinkResults_Section_Count" is the one such name that is not
						// excluded.
						if ((fd.Name != "SectionalLinkResults_Section_Count") && fd.Name.EndsWith("Count")) {
							ExcludedFields.Add(fd.Name, field);
						} else {
							ApplyCustomFieldDefinitionState(field, fd);
						}
					} else {
						TraceLibrary.WriteLine(HmTraceLevel.Error, this, "FieldDefinition " + field.Name + " not found.");
					}
					// Runs for every non-excluded field, including ones that got no definition, so
					// they can still act as controlling fields.
					AddFieldToMap(field);
				}
			}
		}

		private IFieldDefinition NewFieldDefinition(IField field) {
			return NewFieldDefinition(field, null);
		}

		private IFieldDefinition NewFieldDefinition(IField field, string ActiveSolver) {
			return Syrofen.StormSewer.Library.GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, field, ActiveSolver);
		}

		private IFieldDefinition NewFieldDefinition(IDomainField field) {
			return NewFieldDefinition(field, null);
		}

		private IFieldDefinition NewFieldDefinition(IDomainField field, string ActiveSolver) {
			// Edit commands default to an empty collection. Only non-TimeOfDay fields whose type
			// declares "HasActionDefined", with a value Boolean.Parse reads as true, get support
			// element reference commands. A value such as "yes" fails to parse, the error is
			// swallowed, and the field gets no commands.
			CommandItemCollection extraEditCommands = new CommandItemCollection();
			if (field.FieldDataType != FieldDataType.TimeOfDay) {
				string fieldClass;
				string fieldTypeConverter;
				IDictionary<string, string> propertyMap;
				field.FieldType.GetAssociatedAction(out fieldClass, out fieldTypeConverter, out propertyMap);
				if (propertyMap != null && propertyMap.ContainsKey("HasActionDefined")) {
					bool isEditable = false;
					try {
						isEditable = Boolean.Parse(propertyMap["HasActionDefined"]);
					} catch {}
					if (isEditable) {
						// The delegate reads ElementId when a command runs, not when the
						// definition is built, so the commands follow the editor's current
						// element.
						extraEditCommands = Syrofen.StormSewer.Library.GenericFieldDefinitionFactory.NewSupportElementReferenceCommands(field, ApplicationModel, delegate() { return ElementId; }, this);
					}
				}
			}
			return Syrofen.StormSewer.Library.GenericFieldDefinitionFactory.NewDomainFieldDefinition(this, NumericPresentationManager, Project, field, extraEditCommands, ActiveSolver);
		}

		private void InitializeIDField() {
			// Each Initialize…Field method maps the definition it just appended under its own
			// name, taking it from the last slot of FieldDefinitions.
			FieldDefinitions.Add(FieldDefinitionFactory.NewIdFieldDefinition(this, Manager));
			FieldDefinitionMap.Add(((IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]);
		}

		private void InitializeLabelField() {
			IEditField labelField = (IEditField) Manager.ModelingElementField("Label");
			FieldDefinitions.Add(new DomainFieldDefinition(this, labelField, labelField.Name, labelField.DefaultValue));
			FieldDefinitionMap.Add(((IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]);
		}

		private void InitializeNotesField() {
			IEditField notesField = (IEditField) Manager.ModelingElementField("Notes");
			FieldDefinitions.Add(new DomainFieldDefinition(this, notesField, notesField.Name, notesField.DefaultValue));
			FieldDefinitionMap.Add(((IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]).Name, (IFieldDefinition) FieldDefinitions[FieldDefinitions.Count - 1]);
			// The Notes definition gets an extra "EditNotes" command that opens the notes editor
			// through EditNotes.
			IFieldDefinition fd = FieldDefinitionNamed("Notes");
			if (fd != null) {
				fd.ExtraEditCommands.Add(new CommandItem(Syrofen.Support.Support.TextManager.Current["EditNotes"], new SimpleCommand(new CommandDelegate(EditNotes))));
			}

		}

		private void ApplyCustomFieldDefinitionState(IField field, IFieldDefinition fieldDefinition) {
		}

		private void AddFieldToMap(IField field) {
			// Only standard-type domain fields are sorted into the two lists. Enumerated and
			// boolean fields become controlling fields even when marked excluded for a "Count"
			// suffix. Other types become uncontrolled only if they are not excluded.
			if (field is IDomainField) {
				IDomainField df = (IDomainField) field;
				if (df.FieldType.IsStandardType) {
					if ((field.FieldDataType == FieldDataType.Enumerated) || (field.FieldDataType == FieldDataType.Boolean)) {
						this.ControllingFields.Add(field);
					} else if (!ExcludedFields.ContainsKey(field.Name)) {
						this.UncontrolledFields.Add(field);
					}
				}
			}
		}

		private void EditNotes() {
			// Opens the notes editor as a dialog owned by the application's main window and bound
			// to this editor model.
			NotesFieldEditorFormModel notesModel = new NotesFieldEditorFormModel(ApplicationModel, this);
			NotesFieldEditorForm notesForm = new NotesFieldEditorForm(notesModel);
			FormLibrary.ShowDialog(notesForm, ApplicationModel.UserInterface.OwnerWindow, true);
		}

		private void FilterFields(IList fieldList) {
			// Controlling field values are cached before the walk, and the visibility map is
			// cleared there, so repeated calls do not hit duplicate keys. Fields are visited in
			// FieldCollection order. An enumerated or boolean field records its visibility when it
			// is reached, and a dependent field reached later uses that record in
			// FilterEnumeratedField.
			FilterControllingFields(ElementId);
			foreach (IField field in FieldCollection) {
				bool displayField = !ExcludedFields.ContainsKey(field.Name);
				if ((field is IDomainField) && !ExcludedFields.ContainsKey(field.Name)) {
					IDomainField df = field as IDomainField;
					// Enumerated-member fields are shown only when their parent enumeration holds
					// a matching value. ApplyCustomFilter always returns true here, so it never
					// hides a field.
					if (df.FieldType.IsEnumeratedMemberField || df.FieldType.IsSharedEnumeratedMemberField) {
						displayField = FilterEnumeratedField(displayField, df, ElementId, -1) && ApplyCustomFilter(df, ElementId);
					} else if (displayField) {
						displayField = ApplyCustomFilter(field, ElementId);
					}
				} else {
					if (displayField) {
						displayField = ApplyCustomFilter(field, ElementId);
					}
				}
				// IsFieldCustomized returns its input unchanged, so visibility is decided by the
				// steps above.
				displayField = IsFieldCustomized(field.Name, displayField);
				if ((field.FieldDataType == FieldDataType.Enumerated) || (field.FieldDataType == FieldDataType.Boolean)) {
					SubEnumFieldNameIsVisibleMap.Add(field.Name, displayField);
				}
				IFieldDefinition fieldDefinition = FieldDefinitionNamed(field.Name);
				if (fieldDefinition != null && displayField) {
					fieldList.Add(fieldDefinition);
				} else if (fieldDefinition == null && !ExcludedFields.ContainsKey(field.Name)) {
					Console.WriteLine("FieldDefinition named '" + field.Name + "' not found.");
				}
			}
		}

		private void AddStandardFields(IList fields) {
			// These three definitions are appended without any visibility check.
			fields.Add(FieldDefinitionNamed("ElementID"));
			fields.Add(FieldDefinitionNamed("Label"));
			fields.Add(FieldDefinitionNamed("Notes"));
		}

		protected void FilterControllingFields(int elementId) {
			// FieldNameToEnumValueMap ends up holding each standard, non-excluded controlling
			// field's current integer value on elementId. For example, a boolean field set to true
			// becomes 1.
			FieldNameToEnumValueMap.Clear();
			SubEnumFieldNameIsVisibleMap.Clear();
			IList<IField> visibleControllingFields = new List<IField>();
			foreach (IField field in ControllingFields) {
				if (((IDomainField) field).FieldType.IsStandardType && !ExcludedFields.ContainsKey(field.Name)) {
					FieldNameToEnumValueMap.Add(field.Name, GetIntFieldValue(field, elementId));
				}
			}
		}

		protected bool FilterEnumeratedField(bool isFieldVisible, IDomainField domainField, int elementID, int enumValue) {
			if (!ExcludedFields.ContainsKey(domainField.Name)) {
				IList<int> enumValues;
				IFieldType enumTypeField;
				int val;
				//Enumerated or shared enum field is dependent on the directly dependent/parent Enumerator value.
				if (domainField.FieldType.IsSharedEnumeratedMemberField) {
					// A shared member field may match any of several parent values. members[0]
					// supplies the parent type, so at least one member is required.
					IEnumeratedTypeMember[] members = domainField.FieldType.GetSharedEnumeratedMembers();
					enumValues = new List<int>(members.Length);
					enumTypeField = members[0].ParentFieldType;
					foreach (IEnumeratedTypeMember etm in members) {
						enumValues.Add(etm.EnumerationValue);
					}
				} else {
					// A plain member field matches only the value of its own parent member.
					enumValues = new List<int>(1);
					IEnumeratedTypeMember etm = domainField.FieldType.ParentEnumeratedTypeMember;
					enumValues.Add(etm.EnumerationValue);
					enumTypeField = etm.ParentFieldType;
				}
				val = -1;
				// When the parent was already visited in this FilterFields pass, the field is
				// visible only if the parent is visible and the parent's cached value is in
				// enumValues. For example, enumValues [2] with a visible parent holding 2 gives
				// true, and a parent holding 1 gives false. The incoming isFieldVisible is
				// overwritten in either case.
				if (SubEnumFieldNameIsVisibleMap.ContainsKey(enumTypeField.Name)) {
					val = FieldNameToEnumValueMap[enumTypeField.Name];
					isFieldVisible = SubEnumFieldNameIsVisibleMap[enumTypeField.Name] && (enumValues.IndexOf(val) > -1);
				} else {
					// Otherwise the cached parent value is used when the caller passes -1. If not,
					// the parent's value is read from the element when the field is an element
					// field. Any other field gets -1, which matches no member unless a member's
					// value is -1.
					if (enumValue == -1 && FieldNameToEnumValueMap.ContainsKey(enumTypeField.Name)) {
						val = FieldNameToEnumValueMap[enumTypeField.Name];
					} else {
						IDomainElementField elementField = domainField as IDomainElementField;
						if (elementField != null) {
							IField field = SupportElementField(enumTypeField.Name);
							val = Convert.ToInt32(field.GetValue(elementID));
						} else {
							val = -1;
						}
					}
					isFieldVisible = (enumValues.IndexOf(val) > -1);
				}
			}
			return isFieldVisible;
		}

		protected bool FilterEnumeratedField(bool isFieldVisible, DomainFieldDefinition fieldDefinition, int elementID, int enumValue) {
			// Unwraps the definition's attribute as an IDomainField and filters that field.
			return FilterEnumeratedField(isFieldVisible, fieldDefinition.GetAttribute() as IDomainField, elementID, enumValue);
		}

		protected bool ApplyCustomFilter(IField field, int elementID) {
			return true;
		}

		protected bool IsFieldCustomized(string name, bool isVisible) {
			bool isNowVisible = isVisible;
			return isNowVisible;
		}
		
		private int GetIntFieldValue(IField field, int elementId) {
			// Convert.ToInt32 turns boolean and enum values into their integer form; a value that
			// cannot be converted to int throws.
			return Convert.ToInt32(field.GetValue(elementId));
		}

		//---------------------------------------------------------------------
		// Protected Properties (8 properties)
		//---------------------------------------------------------------------

		protected IList<IField> UncontrolledFields {
			// Each collection property creates its collection on first access, so callers never
			// get null.
			get {
				if (m_listUncontrolledFields == null) {
					m_listUncontrolledFields = new List<IField>();
				}
				return m_listUncontrolledFields;
			}
		}
		
		protected IDictionary<string, IField> ExcludedFields {
			get {
				if (m_mapExclusions == null) {
					m_mapExclusions = new Dictionary<string, IField>();
				}
				return m_mapExclusions;
			}
		}
		
		protected IDictionary<string, IField> CustomizationExclusions {
			get {
				if (m_mapCustomizationExclusions == null) {
					m_mapCustomizationExclusions = new Dictionary<string, IField>();
				}
				return m_mapCustomizationExclusions;
			}
		}
		
		protected IDictionary<string, IFieldDefinition> FieldDefinitionMap {
			get {
				if (m_fieldDefinitionMap == null) {
					m_fieldDefinitionMap = new Dictionary<string, IFieldDefinition>();
				}
				return m_fieldDefinitionMap;
			}
		}
		
		protected IDictionary<string, int> FieldNameToEnumValueMap {
			get {
				if (m_fieldNameToEnumValueMap == null) {
					m_fieldNameToEnumValueMap = new Dictionary<string, int>();
				}
				return m_fieldNameToEnumValueMap;
			}
		}
		
		protected IDictionary<string, bool> SubEnumFieldNameIsVisibleMap {
			get {
				if (m_subEnumFieldNameToVisibleMap == null) {
					m_subEnumFieldNameToVisibleMap = new Dictionary<string, bool>();
				}
				return m_subEnumFieldNameToVisibleMap;
			}
		}
		
		protected IList<IField> ControllingFields {
			get{
				if (m_listControllingFields == null) {
					m_listControllingFields = new List<IField>();
				}
				return m_listControllingFields;
			}
		}

		protected IDictionary<string, IField> FilteredFieldMap {
			get {
				if (m_mapFilteredFields == null) {
					m_mapFilteredFields = new Dictionary<string, IField>();
				}
				return m_mapFilteredFields;
			}
		}

		//---------------------------------------------------------------------
		// Private Fields (9 fields)
		//---------------------------------------------------------------------
		FieldCollection m_fields;
		/// <summary>
		/// Backing fields for the lazily created collection properties; each is cleared at the
		/// start of InitializeStandardFieldDefinitions.
		/// </summary>
		IList<IField> m_listUncontrolledFields;
		IDictionary<string, IField> m_mapExclusions;
		IDictionary<string, IField> m_mapCustomizationExclusions;
		IDictionary<string, IFieldDefinition> m_fieldDefinitionMap;
		IDictionary<string, int> m_fieldNameToEnumValueMap;
		IDictionary<string, bool> m_subEnumFieldNameToVisibleMap;
		IList<IField> m_listControllingFields;
		IDictionary<string, IField> m_mapFilteredFields;
	}
}
