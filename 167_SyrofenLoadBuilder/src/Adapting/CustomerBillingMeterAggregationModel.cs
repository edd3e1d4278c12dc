/*
 * Two editor models and a comparer for setting up customer load building.
 * CustomerBillingMeterAggregationModel holds a service-area point layer, a node-ID field and an
 * optional file proxy. It fills them either from the first point layer of the active dataset or
 * from an existing CustomerBillingMeterAggregation. It exposes them as field definitions, and the
 * ID field's choices are recomputed from the selected layer. CustomerFieldMappingTableModel shows
 * the rows of a CustomerFieldMappingManager as a fixed three-column table, and each row's unit
 * choices depend on the customer field chosen in that row.
 */
using System;
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Adapting {

	/// <summary>
	/// Editor model for the customer aggregation method; adds service-area settings to the
	/// customer-node settings inherited from the base.
	/// </summary>
	public class CustomerBillingMeterAggregationModel : CustomInternalDataLoadBuilderModelBase {
		#region Constructors

		/// <summary>
		/// Passes null data, so InitializeDefaultValues takes its defaults from the active dataset
		/// instead of copying them from an existing method.
		/// </summary>
		public CustomerBillingMeterAggregationModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm,
			InputDataContext acontext) : this(null, amanager, anpm, acontext) {
		}

		public CustomerBillingMeterAggregationModel(CustomerBillingMeterAggregation adata,
			IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext) :
			base(adata, "CustomerBillingMeterAggregationModel", amanager, anpm, acontext) {
		}

		#endregion Constructors

		#region LoadBuilderModel Members

		public override LoadBuilderMethods LoadBuilderMethodType {
			get { return LoadBuilderMethods.CustomerAggregation; }
		}

		public override int ElementTypeID {
			get { return 12; }
		}

		#endregion LoadBuilderModel Members

		public string ServiceAreaLayerField {
			get { return m_strServiceAreaLayerField; }
			set { m_strServiceAreaLayerField = value; }
		}

		public string ServiceAreaNodeIDField {
			get { return m_strServiceAreaNodeIDField; }
			set { m_strServiceAreaNodeIDField = value; }
		}

		public IFileProxy ServiceAreaFileProxy {
			get { return m_fileProxyServiceArea; }
			set { m_fileProxyServiceArea = value; }
		}

		/// <summary>
		/// Adds two fields after the base ones. The layer is a plain attribute, while the ID field
		/// is wrapped as a choice field fed by ServiceAreaNodeIDFieldList, so its options follow
		/// whichever layer is currently selected.
		/// </summary>
		protected override void InitializeFieldDefinitionsImpl() {
			base.InitializeFieldDefinitionsImpl();
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this,
					new ObjectAttributeModel(
						new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaLayerField,
							typeof(string), "label", Syrofen.Support.Units.Unit.None, null,
							"servicearealayerfield", string.Empty, string.Empty,
							ServiceAreaLayerField),
						this,
						LoadBuilderFieldNames.ServiceAreaLayerField)));
			IField lfldServiceAreaNodeIDField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition(LoadBuilderFieldNames.ServiceAreaNodeIDField,
					typeof(string), "layerFields", Syrofen.Support.Units.Unit.None, null,
					LoadBuilderFieldNames.ServiceAreaNodeIDField, string.Empty, string.Empty,
					ServiceAreaNodeIDField),
				this, LoadBuilderFieldNames.ServiceAreaNodeIDField);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				lfldServiceAreaNodeIDField.Name, this, lfldServiceAreaNodeIDField,
				ServiceAreaNodeIDFieldList,
				true));
		}

		/// <summary>
		/// With no data, the service-area and customer layers both default to the first point
		/// layer, and each ID field is looked up (passing "ElementId") only when a layer was found.
		/// With data, every setting is copied from it; a file proxy then overrides the stored layer
		/// name with its local file name.
		/// </summary>
		protected override void InitializeDefaultValues() {
			if (Data == null) {
				ServiceAreaLayerField =
					LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point,
						Context.ActiveEnumDataset);
				if (ServiceAreaLayerField != string.Empty) {
					ServiceAreaNodeIDField =
						LoadBuilderLibrary.FirstFieldForLayer(ServiceAreaLayerField, FieldDataType.Text,
							"ElementId", Context.ActiveEnumDataset);
				}
				CustomerNodeLayerField =
					LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point,
						Context.ActiveEnumDataset);
				if (CustomerNodeLayerField != string.Empty) {
					CustomerNodeIDField =
						LoadBuilderLibrary.FirstFieldForLayer(CustomerNodeLayerField, FieldDataType.Text,
							"ElementId", Context.ActiveEnumDataset);
				}
			} else {
				SetLabel(Data.Label);
				ServiceAreaLayerField = Data.ServiceAreaLayerField;
				ServiceAreaNodeIDField = Data.ServiceAreaNodeIDField;
				CustomerNodeLayerField = Data.CustomerNodeLayerField;
				CustomerNodeIDField = Data.CustomerNodeIDField;
				ProcessUnassignedCustomerOnly = Data.ProcessUnassignedCustomerOnly;
				ServiceAreaFileProxy = Data.ServiceAreaFileProxy;
				if (ServiceAreaFileProxy != null) {
					// The proxy must report the file as up to date before its local name is used;
					// otherwise DoNotShowException is thrown and the layer name keeps the value
					// copied from the data.
					if (ServiceAreaFileProxy.EnsureFileIsUpToDate() == false) {
						throw new DoNotShowException();
					}
					ServiceAreaLayerField = ServiceAreaFileProxy.LocalFileName;
				}
			}
		}

		/// <summary>
		/// Returns null while the model is initializing. It returns a single "None" entry when the
		/// layer is blank or absent. Otherwise it returns the layer's text fields, with "None"
		/// appended if there are none. An empty or null ID selection is set to the first listed
		/// field as a side effect, so a layer with fields A and B and no selection ends with A
		/// selected.
		/// </summary>
		private IList ServiceAreaNodeIDFieldList(IFieldDefinition afd, int aintIndexOrPosition) {
			if (Initializing) {
				return null;
			}
			string lstrLayerName = ServiceAreaLayerField;
			if (lstrLayerName == string.Empty || LoadBuilderLibrary.LayerExists(lstrLayerName) == false) {
				IList lfldNullList = new ArrayList(1);
				lfldNullList.Add(TextManager.Current["None"]);
				return lfldNullList;
			}
			IList lfldList = LoadBuilderLibrary.Fields(lstrLayerName, new[] {FieldDataType.Text},
				Context.ActiveEnumDataset);
			if (lfldList.Count == 0) {
				lfldList.Add(TextManager.Current["None"]);
			} else {
				if (ServiceAreaNodeIDField == string.Empty || ServiceAreaNodeIDField == null) {
					ServiceAreaNodeIDField = (string) lfldList[0];
				}
			}
			return lfldList;
		}

		#region private

		private string m_strServiceAreaLayerField;
		private string m_strServiceAreaNodeIDField;
		private IFileProxy m_fileProxyServiceArea;

		/// <summary>
		/// Typed view of the base's LoadBuilderMethod; null for a model built without data, which
		/// is what InitializeDefaultValues branches on.
		/// </summary>
		private CustomerBillingMeterAggregation Data {
			get { return (CustomerBillingMeterAggregation) LoadBuilderMethod; }
		}

		#endregion private
	}

	#region CustomerFieldMappingTableModel

	/// <summary>
	/// Table editor over CustomerFieldMappingManager rows: rows cannot be added, removed, reordered
	/// or sorted, and only column widths can be resized.
	/// </summary>
	public class CustomerFieldMappingTableModel : DisconnectedObjectEditorModelBase, ITableEditorModel {

		private IList m_listColumnDefinitions;
		private FieldCollection customerFields;

		/// <summary>
		/// customerFields is stored before the definitions are built, since the choice lists they
		/// use read it; the base's InitializeFieldDefinitions hook does nothing here, so this is
		/// the only place fields are added.
		/// </summary>
		public CustomerFieldMappingTableModel(IObjectListManager amanager, NumericPresentationManager anpm, FieldCollection customerFields) : base("CustomerFieldMappingTableModel", amanager, anpm) {

			this.customerFields = customerFields;
			InitializeFieldDefinitionsImpl();
			InitializeColumnDefinitions();
		}

		public string GetRowLabelAt(int aindex) {
			return string.Empty;
		}

		/// <summary>
		/// Without an element manager the table reports zero rows instead of asking the base.
		/// </summary>
		public override int Count {
			get { return m_ielementmanager == null ? 0 : base.Count; }
		}
		/// <summary>
		/// The setter still forwards to the base, but the getter always answers false, so whatever
		/// is set, new rows are never offered; AllowRemove follows the same pattern.
		/// </summary>
		public override bool AllowNew {
			set {
				base.AllowNew = value;
			}
			get {
				return false;
			}
		}
		public override bool AllowRemove {
			set {
				base.AllowRemove = value;
			}
			get {
				return false;
			}
		}

		public bool SupportsRowReordering {
			get {
				return false;
			}
		}

		public bool SupportsColumnReordering {
			get {
				return false;
			}
		}

		public bool SupportsSorting {
			get {
				return false;
			}
		}

		public IList ColumnDefinitions {
			get { return m_listColumnDefinitions; }
		}

		public bool SupportsColumnWidthResizing {
			get {
				return true;
			}
		}

		public bool SupportsColumnLabelEditing {
			get {
				return false;
			}
		}

		public bool SupportsRowHeightResizing {
			get {
				return false;
			}
		}


		/// <summary>
		/// A missing manager yields -1 rather than a call to the base.
		/// </summary>
		protected override int DefaultPosition(IDisconnectedElementManager amanager) {
			if (amanager == null) {
				return -1;
			}
			return base.DefaultPosition(amanager);
		}

		protected override void InitializeFieldDefinitions() {
			// Ignore base and implement our custom version.
		}

		/// <summary>
		/// Does nothing without an element manager, which leaves the table with no fields.
		/// Otherwise it adds three fields: the read-only external field name, the internal customer
		/// field chosen from CustomerFieldList, and the unit chosen from CustomerUnitList.
		/// </summary>
		protected void InitializeFieldDefinitionsImpl() {
			if (m_ielementmanager == null) {
				return;
			}
			IField lfldExternalFieldName = CustomerFieldMappingManager.Field(LoadBuilderFieldNames.CustomerFieldMapping_ExternalFieldName);
			FieldDefinitionBase lfdExternalFieldName = FieldDefinition.NewFieldDefinition(this, lfldExternalFieldName);
			lfdExternalFieldName.ReadOnly = true;
			FieldDefinitions.Add(lfdExternalFieldName);
			IField lfldCustomerFieldId = CustomerFieldMappingManager.Field(LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldId);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(lfldCustomerFieldId.Name, this, lfldCustomerFieldId, CustomerFieldList, true, "Key", "Value"));
			IField lfldCustomerUnitId = CustomerFieldMappingManager.Field(LoadBuilderFieldNames.CustomerFieldMapping_FieldUnitIndex);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(lfldCustomerUnitId.Name, this, lfldCustomerUnitId, CustomerUnitList, true, "Key", "Value"));
		}

		/// <summary>
		/// Columns look up field definitions by name, so this must run after
		/// InitializeFieldDefinitionsImpl; ColumnDefinitions stays null when there is no manager,
		/// and each column gets width 15.
		/// </summary>
		private void InitializeColumnDefinitions() {
			if (m_ielementmanager == null) {
				return;
			}
			m_listColumnDefinitions = new ArrayList(3);
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.CustomerFieldMapping_ExternalFieldName), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.CustomerFieldMapping_InternalFieldId), 15));
			ColumnDefinitions.Add(new ColumnDefinition(FieldDefinitionNamed(LoadBuilderFieldNames.CustomerFieldMapping_FieldUnitIndex), 15));
		}
		/// <summary>
		/// One label/id pair per customer field plus the null-field entry with id 0, sorted by
		/// label, so the null entry is not necessarily first. For example, with a null label of
		/// "Unassigned" and fields "Zone" and "Account", the order is Account, Unassigned, Zone.
		/// </summary>
		private IList CustomerFieldList(IFieldDefinition afd, int aintIndexOrPosition) {
			
			ArrayList list = new ArrayList(CustomerFields.Count+1);

			list.Add(new Pair(CustomerFieldMapping.NullCustomerField.Label, 0));
			foreach (IField field in CustomerFields) {
				list.Add(new Pair(field.Label, field.Id));
			}
			list.Sort(new FieldLabelIdPairComparer());
			return list;
		}

		/// <summary>
		/// Looks up the field whose Id equals the row's CustomerFieldId. A unitized match yields
		/// every unit of its working unit's dimension, sorted, as label/unit-index pairs. No match
		/// or a non-unitized field yields one "None" entry with the None unit index.
		/// </summary>
		private IList CustomerUnitList(IFieldDefinition afd, int aintIndexOrPosition) {
			CustomerFieldMapping model = (CustomerFieldMapping)ElementAt(aintIndexOrPosition);
			IField field = null;
			foreach (IField fld in CustomerFields) {
				if (fld.Id == model.CustomerFieldId) {
					field = fld;
					break;
				}
			}
			ArrayList unitList;
			if (field is IUnitizedField) {
				IList units = Syrofen.Support.Units.UnitConversionManager.Current.UnitAt(((IUnitizedField)field).WorkingUnitIndex).Dimension.AvailableUnitsSorted;
				unitList = new ArrayList(units.Count);
				foreach (Syrofen.Support.Units.Unit unit in units) {
					unitList.Add(new Pair(unit.Label, Syrofen.Support.Units.UnitConversionManager.Current.UnitIndexFor(unit)));
				}
			} else {
				unitList = new ArrayList(1);
				unitList.Add(new Pair(TextManager.Current["None"], Syrofen.Support.Units.UnitConversionManager.UnitIndex.None));
			}
			return unitList;
		}

		private FieldCollection CustomerFields {
			get {
				return customerFields;
			}
		}

		private CustomerFieldMappingManager CustomerFieldMappingManager {
			get {
				return (CustomerFieldMappingManager)ElementManager;
			}
		}

	}

	/// <summary>
	/// Orders Pair objects by their First member using string.CompareTo; both arguments must be
	/// Pairs whose First is a string, or the casts throw.
	/// </summary>
	internal class FieldLabelIdPairComparer : IComparer {
		public FieldLabelIdPairComparer(){}
		#region IComparer Members

		public int Compare(object x, object y) {
			Pair p1 = (Pair)x;
			Pair p2 = (Pair)y;
			return (((string)p1.First).CompareTo((string)p2.First));
		}

		#endregion
	}

	#endregion CustomerFieldMappingTableModel
}
