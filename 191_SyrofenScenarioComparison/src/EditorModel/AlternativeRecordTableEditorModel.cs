using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

using Syrofen.Domain;
using Syrofen.Framework;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.Framework.Support;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.ScenarioComparison.Application;
using Syrofen.ScenarioComparison.Domain;
using Syrofen.ScenarioComparison.Forms;
using Syrofen.ScenarioComparison.Support;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.ScenarioComparison.EditorModel {
	/// <summary>
	/// Read-only comparison table for one alternative type: a label column, then each field shown
	/// twice, once per scenario, in adjacent columns.
	/// </summary>
	public class AlternativeRecordTableEditorModel : SelectableDomainElementTableEditorModelBase, ITableEditorModel {
		#region Fields...

		[NonSerialized]
		private IField labelFld;

		[NonSerialized]
		private int alternativeTypeID;

		[NonSerialized]
		private IScenario scenario1;

		[NonSerialized]
		private IScenario scenario2;

		[NonSerialized]
		private IAlternative alternative1;

		[NonSerialized]
		private IAlternative alternative2;

		private IList columnDefinitions;

		private IScenarioComparison comparison;
		private FieldTypeCollection fieldTypes;

		[NonSerialized]
		private HmIDCollection elementIdsWithDiffs;

		[NonSerialized]
		private IApplicationModel applicationModel;

		[NonSerialized]
		private IScenarioComparisonAlternativeTypeReader comparisonReader;

		#endregion

		#region Constructors...

		/// <summary>
		/// The field order matters: the two init calls below read elementIdsWithDiffs, fieldTypes
		/// and alternativeTypeID, so those must be set before them.
		/// </summary>
		public AlternativeRecordTableEditorModel(IScenarioComparison comparison,
												 int alternativeTypeID,
												 IDomainElementType domainElementType,
												 FieldTypeCollection fieldTypes,
												 HmIDCollection elementIdsWithDiffs,
												 IModelingElementManager manager,
												 NumericPresentationManager numericPresentationManager,
												 UndoManager undoManager,
												 DomainElementEventChannel domainEventChannel,
												 IDomainProject project,
												 IApplicationModel applicationModel)
			: base("AlternativeRecordTableEditorModel", domainElementType.Id, manager, numericPresentationManager, domainEventChannel, undoManager, project) {
			this.fieldTypes = fieldTypes;
			this.comparison = comparison;
			this.applicationModel = applicationModel;
			this.alternativeTypeID = alternativeTypeID;
			this.elementIdsWithDiffs = elementIdsWithDiffs;
			InitializeElementIds();
			InitializeFieldDefinitions();
		}

		#endregion

		#region Properties...

		protected IScenarioComparison Comparison {
			get { return comparison; }
		}

		protected int AlternativeTypeID {
			get { return alternativeTypeID; }
		}

		/// <summary>
		/// Created once on first use and reused; later calls never re-query the comparison
		/// connection.
		/// </summary>
		protected IScenarioComparisonAlternativeTypeReader ComparisonReader {
			get {
				if (comparisonReader == null) {
					comparisonReader = Comparison.ComparisonResultConnection.GetAlternativeTypeReader(AlternativeTypeID);
				}
				return comparisonReader;
			}
		}

		protected IDomainDataSet DomainDataSet {
			get { return Project.DomainDataSet; }
		}

		/// <summary>
		/// Resolves which alternative of this type scenario 1 uses; cached, so a scenario switching
		/// alternatives afterwards is not picked up.
		/// </summary>
		protected IAlternative Alternative1 {
			get {
				if (alternative1 == null) {
					alternative1 = (IAlternative)Manager.DomainDataSet.AlternativeManager(AlternativeTypeID).Element(Scenario1.AlternativeID(AlternativeTypeID));
				}
				return alternative1;
			}
		}

		protected IAlternative Alternative2 {
			get {
				if (alternative2 == null) {
					alternative2 = (IAlternative)Manager.DomainDataSet.AlternativeManager(AlternativeTypeID).Element(Scenario2.AlternativeID(AlternativeTypeID));
				}
				return alternative2;
			}
		}

		protected IScenario Scenario1 {
			get {
				if (scenario1 == null) {
					scenario1 = (IScenario)Manager.DomainDataSet.ScenarioManager.Element(Comparison.ScenarioID1);
				}
				return scenario1;
			}
		}

		protected IScenario Scenario2 {
			get {
				if (scenario2 == null) {
					scenario2 = (IScenario)Manager.DomainDataSet.ScenarioManager.Element(Comparison.ScenarioID2);
				}
				return scenario2;
			}
		}

		protected FieldTypeCollection FieldTypes {
			get { return fieldTypes; }
		}

		protected IField LabelField {
			get {
				if (labelFld == null) {
					labelFld = DomainDataSet.FieldManager.ModelingElementField("Label", ModelingElementType.Element, 0);
				}
				return labelFld;
			}
		}

		protected IApplicationModel ApplicationModel {
			get { return applicationModel; }
		}

		#endregion

		#region ITableEditorModel Members

		public IList ColumnDefinitions {
			get { return columnDefinitions; }
		}

		public string GetRowLabelAt(int aindex) {
			int id = ElementIdAt(aindex);
			return TextManager.Current["hfe.AlternativeRecordTableRowLabelAtElementIDValue", new string[] { id.ToString(System.Globalization.CultureInfo.InvariantCulture), LabelField.GetValue(id).ToString() }];
		}

		public bool SupportsColumnLabelEditing {
			get { return false; }
		}

		public bool SupportsColumnReordering {
			get { return false; }
		}

		public bool SupportsColumnWidthResizing {
			get { return true; }
		}

		public bool SupportsRowHeightResizing {
			get { return true; }
		}

		public bool SupportsRowReordering {
			get { return false; }
		}

		public bool SupportsSorting {
			get { return false; }
		}

		#endregion

		#region Methods...

		/// <summary>
		/// Cache for IsCollectionValueDifferent: sub-collection field id to the set of differing
		/// item indices. Valid only for currentElementId and currentIndexAtParentCollection.
		/// </summary>
		private Dictionary<int, Dictionary<int, bool>> fieldIdToIsDifferentMap = new Dictionary<int, Dictionary<int, bool>>(); 

		public IReportGenerator GetReportGenerator() {
			string sectionTitle = TextManager.Current["hsc.info.ReportAlternativeRecordTableSectionTitle", new string[] { DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeID).Label }];
			IReportGenerator rg = new Framework.Windows.Forms.XtraReports.Support.XtraReportGenerator(Name, sectionTitle, 0, 0);
			ITableReportSection trs = new Framework.Windows.Forms.XtraReports.Support.XtraReportCollectionSection(Name, sectionTitle, rg, this);
			trs.AddPageBreak = false;
			trs.IsFlexTable = false;
			trs.UseBorders = true;
			trs.UseColumnWidthInCharacters = true;
			trs.UseGroupHeader = true;
			trs.WrapTable = true;
			trs.DisplayGroupHeader = true;
			rg.ReportSections.Add(trs);
			return rg;
		}

		/// <summary>
		/// Builds a separate report model holding only differing cells. The two collections are
		/// parallel: entry i pairs an element id with one differing field, so an element appears
		/// once per differing field.
		/// </summary>
		public IReportGenerator GetDiffOnlyReportGenerator() {
			IScenarioComparisonAlternativeTypeReader reader = Comparison.ComparisonResultConnection.GetAlternativeTypeReader(alternativeTypeID);
			
			HmIDCollection elementIDCollectionWithDiffs = new HmIDCollection(ElementIds.Count);
			FieldTypeCollection fieldTypeCollectionWithDiffs = new FieldTypeCollection(ElementIds.Count);
			foreach(int elementID in ElementIds) {
				foreach(IFieldType fieldType in reader.GetFields(elementID)) {
					elementIDCollectionWithDiffs.Add(elementID);
					fieldTypeCollectionWithDiffs.Add(fieldType);
				}
			}

			ReportAlternativeRecordTableEditorModel te = new ReportAlternativeRecordTableEditorModel(DomainDataSet.DomainElementManager(ElementTypeID), ((IDomainApplicationModel)ApplicationModel).DomainElementEventChannel, Project, Comparison, AlternativeTypeID, elementIDCollectionWithDiffs, fieldTypeCollectionWithDiffs);
			return te.NewReportGenerator();
		}

		/// <summary>
		/// Negative indices (header cells) are never flagged as different.
		/// </summary>
		public bool IsValueDifference(int rowIndex, int columnIndex) {
			if (rowIndex < 0 || columnIndex < 0) {
				return false;
			}

			int elementID = ElementIdAt(rowIndex);
			ColumnDefinition columnDefinition = (ColumnDefinition)ColumnDefinitions[columnIndex];
			// Comparison definitions carry the bare field name; their Name has the alternative id
			// appended, which the reader would not recognise.
			string fieldName = columnDefinition.FieldDefinition is IScenarioComparisonFieldDefinition ? ((IScenarioComparisonFieldDefinition)columnDefinition.FieldDefinition).FieldName : columnDefinition.FieldDefinition.Name;
			
			return ComparisonReader.IsFieldDifferent(fieldName, elementID);
		}

		/// <summary>
		/// Without a diff id list the base element ids are left as they are.
		/// </summary>
		protected override void InitializeElementIds() {
			if (elementIdsWithDiffs == null) {
				return;
			}
			ElementIds = elementIdsWithDiffs;
			InitializePosition();
		}

		protected override void HandleElementsChanged(object asender, DomainElementsChangedEventArgs e) {
		}

		public override bool AllowEdit {
			get { return true; }
		}

		public override bool AllowNew {
			get { return false; }
		}

		public override bool AllowRemove {
			get { return false; }
		}

		/// <summary>
		/// Column layout: index 0 is the label, then scenario 1 and scenario 2 columns per field.
		/// With 3 field types the list is sized for 7 columns. Collection member fields are
		/// skipped, so there can be fewer.
		/// </summary>
		protected override void InitializeFieldDefinitions() {
			if (FieldTypes == null) {
				return;
			}

			columnDefinitions = new ArrayList(FieldTypes.Count * 2 + 1);

			DomainFieldDefinition afdLabel = new DomainFieldDefinition(this, LabelField, LabelField.Name, string.Empty);
			afdLabel.ReadOnly = true;
			FieldDefinitions.Add(afdLabel);
			ColumnDefinitions.Add(new ColumnDefinition(afdLabel, 15));

			foreach (IFieldType ft in FieldTypes) {
				if (ft.IsCollectionMemberField) {
					continue;
				}
				IField field1 = Project.DomainDataSet.FieldManager.AlternativeField(ft.Name, AlternativeTypeID, ElementTypeID, Alternative1.Id);
				IField field2 = Project.DomainDataSet.FieldManager.AlternativeField(ft.Name, AlternativeTypeID, ElementTypeID, Alternative2.Id);

				FieldDefinitionBase afd1, afd2;
				NewFieldDefinitions(ft, field1, field2, out afd1, out afd2);

				afd1.Label = TextManager.Current["hsc.info.AlternativeTableFieldDefLabel", new string[] { afd1.Label, Scenario1.Label }];
				afd2.Label = TextManager.Current["hsc.info.AlternativeTableFieldDefLabel", new string[] { afd2.Label, Scenario2.Label }];

				// Both columns are read-only; the loop after this also locks every column, the
				// label included.
				afd1.ReadOnly = afd2.ReadOnly = true;

				FieldDefinitions.Add(afd1);
				FieldDefinitions.Add(afd2);

				ColumnDefinitions.Add(new ColumnDefinition(afd1, 15));
				ColumnDefinitions.Add(new ColumnDefinition(afd2, 15));
			}

			for (int i = 0; i < columnDefinitions.Count; i++) {
				((ColumnDefinition)columnDefinitions[i]).ColumnReadOnly = true;
			}
		}

		/// <summary>
		/// Picks the definition class by data type. Any type not listed throws, so a new data type
		/// needs a case here.
		/// </summary>
		protected virtual void NewFieldDefinitions(IFieldType fieldType, IField fieldAlt1, IField fieldAlt2, out FieldDefinitionBase afd1, out FieldDefinitionBase afd2) {
			switch (fieldType.FieldDataType()) {
				case FieldDataType.Double:
					afd1 = new ScenarioComparisonUnitizedDomainFieldDefinition(this, fieldAlt1, NumericPresentationManager[fieldType.NumericFormatterName]);
					afd2 = new ScenarioComparisonUnitizedDomainFieldDefinition(this, fieldAlt2, NumericPresentationManager[fieldType.NumericFormatterName]);
					break;

				case FieldDataType.Bool:
				case FieldDataType.Int:
				case FieldDataType.Long:
				case FieldDataType.String:
					afd1 = new ScenarioComparisonDomainFieldDefinition(this, fieldAlt1);
					afd2 = new ScenarioComparisonDomainFieldDefinition(this, fieldAlt2);
					break;

				case FieldDataType.Referenced:
					afd1 = new ReferencedDomainFieldDefinition(this, fieldAlt1, LabelField);
					afd2 = new ReferencedDomainFieldDefinition(this, fieldAlt2, LabelField);
					break;

				case FieldDataType.Enumerated:
					afd1 = new EnumeratedComparisonFieldDefinition(this, fieldAlt1, fieldType.DefaultValue());
					afd2 = new EnumeratedComparisonFieldDefinition(this, fieldAlt2, fieldType.DefaultValue());
					break;

				case FieldDataType.Collection:
					// The element count is read from a companion field named after the collection
					// with "Count" appended.
					IField countField1 = Project.DomainDataSet.FieldManager.AlternativeField(fieldType.Name + "Count", AlternativeTypeID, ElementTypeID, Alternative1.Id);
					IField countField2 = Project.DomainDataSet.FieldManager.AlternativeField(fieldType.Name + "Count", AlternativeTypeID, ElementTypeID, Alternative2.Id);

					afd1 = new ScenarioComparisonCollectionDomainFieldDefinition(this, fieldAlt1, countField1, NumericPresentationManager);
					afd2 = new ScenarioComparisonCollectionDomainFieldDefinition(this, fieldAlt2, countField2, NumericPresentationManager);

					// Both scenario columns open the same dialog, comparing the collection from
					// both scenarios.
					afd1.ExtraEditCommands.Add(new CommandItem(string.Empty, new ParameterizedCommand(OpenCollectionFieldDifferences, fieldType)));
					afd2.ExtraEditCommands.Add(new CommandItem(string.Empty, new ParameterizedCommand(OpenCollectionFieldDifferences, fieldType)));
					break;

				default:
					throw new ArgumentException();
			}
		}

		protected override IHmIDDelayedCollection SortAndFilterElementIdsImpl(SortContextCollection sortContexts, FilterContextCollection filterContexts) {
			// Filtering is limited to the ids that have differences.
			filterContexts.IdsToFilter = elementIdsWithDiffs;
			return base.SortAndFilterElementIdsImpl(sortContexts, filterContexts);
		}

		/// <summary>
		/// Uses the current row Position, not the clicked cell's row.
		/// </summary>
		protected void OpenCollectionFieldDifferences(object objFieldType) {
			int elementID = ElementIdAt(Position);
			IFieldType fieldType = (IFieldType)objFieldType;
			
			FormLibrary.ShowDialog(new CollectionComparisonForm(new CollectionComparisonFormModel(ApplicationModel, DomainDataSet, NewCollectionComparisonTableEditorModel(fieldType, elementID))), ApplicationModel.UserInterface.OwnerWindow, true);
		}

		private ITableEditorModel NewCollectionComparisonTableEditorModel(IFieldType collectionFieldType, int elementID) {
			FieldTypeCollection subCollectionFieldTypes = ComparisonReader.GetSubCollectionFieldTypes(collectionFieldType, elementID);
			int elementTypeID = DomainDataSet.DomainElementTypeID(elementID);
			// One field instance is read twice, switching its active alternative in between. Each
			// GetValue must follow its own switch, and the field is left set to scenario 2.
			IField field = DomainDataSet.FieldManager.AlternativeField(collectionFieldType.Name, AlternativeTypeID, elementTypeID, 0);

			((IAlternativeField)field).ActiveAlternativeID = Scenario1.AlternativeID(AlternativeTypeID);
			ICollectionFieldListManager collectionManager1 = (ICollectionFieldListManager)field.GetValue(elementID);

			((IAlternativeField)field).ActiveAlternativeID = Scenario2.AlternativeID(AlternativeTypeID);
			ICollectionFieldListManager collectionManager2 = (ICollectionFieldListManager)field.GetValue(elementID);
			
			return NewCollectionComparisonTableEditorModelImpl(collectionFieldType, collectionManager1, collectionManager2, 
				elementID, subCollectionFieldTypes, null, subCollectionFieldTypes);
		}

		protected virtual ITableEditorModel NewCollectionComparisonTableEditorModelImpl(IFieldType collectionFieldType, ICollectionFieldListManager collMgr1, 
		                                                                                ICollectionFieldListManager collMgr2, int elementID, FieldTypeCollection fieldTypesDifferent, 
																						int? indexAtParentCollection, FieldTypeCollection subCollectionFieldTypes) {
			return new CollectionComparisonTableEditorModel(collectionFieldType, collMgr1, collMgr2, elementID, subCollectionFieldTypes, null, 
				Scenario1, Scenario2, NumericPresentationManager, IsCollectionValueDifferent, ApplicationModel);
		}

		/// <summary>
		/// The cache is discarded when the element or parent index changes, then filled lazily per
		/// sub-field from the reader's list of differing indices.
		/// </summary>
		protected virtual bool IsCollectionValueDifferent(int index, IFieldType subCollectionFieldType, int elementID, int? indexAtParentCollection) {
			if (indexAtParentCollection != currentIndexAtParentCollection || currentElementId != elementID) {
				fieldIdToIsDifferentMap = new Dictionary<int, Dictionary<int, bool>>();
				currentIndexAtParentCollection = indexAtParentCollection;
				currentElementId = elementID;
			}

			if (!fieldIdToIsDifferentMap.ContainsKey(subCollectionFieldType.Id)) {
				IList<int> diffIndices = ComparisonReader.GetCollectionIndicesDiffs(subCollectionFieldType, elementID, indexAtParentCollection);
				Dictionary<int, bool> indicesDict = new Dictionary<int, bool>(diffIndices.Count);

				for (int i = 0; i < diffIndices.Count; i++) {
					indicesDict.Add(diffIndices[i], true);
				}

				fieldIdToIsDifferentMap.Add(subCollectionFieldType.Id, indicesDict);
			}

			return fieldIdToIsDifferentMap[subCollectionFieldType.Id].ContainsKey(index);
		}

		private int currentElementId;
		private int? currentIndexAtParentCollection;
		#endregion
	}
}
