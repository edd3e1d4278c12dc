/*
 * Editor model for the customer nearest-node method. It adds a nodes label, a node point layer and
 * a node ID field to the inherited customer-node settings. With no CustomerNearestNode supplied,
 * both layers default to the first point layer of the active dataset; otherwise every setting is
 * copied from the supplied method. NodesIDFieldList recomputes the ID field's choices from the
 * selected node layer and fills in an empty ID selection.
 */
using System.Collections;
using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Support;

namespace Syrofen.LoadBuilder.Adapting {
	public class CustomerNearestNodeModel : CustomInternalDataLoadBuilderModelBase {
		#region Constructors

		public CustomerNearestNodeModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm,
			InputDataContext acontext) : this(null, amanager, anpm, acontext) {
		}

		public CustomerNearestNodeModel(CustomerNearestNode adata, IDisconnectedElementManager amanager,
			NumericPresentationManager anpm, InputDataContext acontext) :
			base(adata, "CustomerNearestNodeModel", amanager, anpm, acontext) {
		}

		#endregion Constructors

		#region LoadBuilderModel Members

		public override LoadBuilderMethods LoadBuilderMethodType {
			get { return LoadBuilderMethods.CustomerNearestNode; }
		}

		public override int ElementTypeID {
			get { return 13; }
		}

		#endregion LoadBuilderModel Members

		public string NodesLayerField {
			get { return m_strNodesLayerField; }
			set { m_strNodesLayerField = value; }
		}

		public string NodesIDField {
			get { return m_strNodesIDField; }
			set { m_strNodesIDField = value; }
		}

		/// <summary>
		/// Three fields follow the base ones: a plain NodesLabel attribute, the node layer
		/// attribute, and the node ID attribute wrapped as a choice field fed by NodesIDFieldList.
		/// </summary>
		protected override void InitializeFieldDefinitionsImpl() {
			base.InitializeFieldDefinitionsImpl();
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this,
					new ObjectAttributeModel(
						new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesLabel,
							typeof(string), "label"),
						this,
						LoadBuilderFieldNames.NodesLabel)));
			FieldDefinitions.Add(
				FieldDefinition.NewFieldDefinition(this,
					new ObjectAttributeModel(
						new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesLayerField,
							typeof(string), "label", Syrofen.Support.Units.Unit.None, null,
							"pointLayer", string.Empty, string.Empty,
							NodesLayerField),
						this,
						LoadBuilderFieldNames.NodesLayerField)));
			IField lfldNodesIDField = new ObjectAttributeModel(
				new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodesIDField,
					typeof(string), "layerFields", Syrofen.Support.Units.Unit.None, null,
					LoadBuilderFieldNames.NodesIDField, string.Empty, string.Empty,
					NodesIDField),
				this, LoadBuilderFieldNames.NodesIDField);
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(
				lfldNodesIDField.Name, this, lfldNodesIDField,
				NodesIDFieldList,
				true));
		}

		/// <summary>
		/// With no data, the node and customer layers default to the first point layer, and each ID
		/// field is looked up (passing "ElementId") only when a layer was found, so the node ID
		/// keeps its empty start value otherwise. With data, the label and all settings are copied
		/// from it.
		/// </summary>
		protected override void InitializeDefaultValues() {
			if (Data == null) {
				NodesLayerField =
					LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point,
						Context.ActiveEnumDataset);
				if (NodesLayerField != string.Empty) {
					NodesIDField =
						LoadBuilderLibrary.FirstFieldForLayer(NodesLayerField, FieldDataType.Text,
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
				NodesLayerField = Data.NodesLayerField;
				NodesIDField = Data.NodesIDField;
				CustomerNodeLayerField = Data.CustomerNodeLayerField;
				CustomerNodeIDField = Data.CustomerNodeIDField;
				ProcessUnassignedCustomerOnly = Data.ProcessUnassignedCustomerOnly;
			}
		}

		/// <summary>
		/// Same rules as the service-area choice list. It returns null during initialization and a
		/// lone "None" for a blank or absent layer. Otherwise it returns the layer's text fields,
		/// or "None" if there are none, and an empty or null NodesIDField is set to the first of
		/// them.
		/// </summary>
		private IList NodesIDFieldList(IFieldDefinition afd, int aintIndexOrPosition) {
			if (Initializing) {
				return null;
			}
			string lstrLayerName = NodesLayerField;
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
				if (NodesIDField == string.Empty || NodesIDField == null) {
					NodesIDField = (string) lfldList[0];
				}
			}
			return lfldList;
		}

		#region private

		/// <summary>
		/// Both start as empty strings, so NodesIDFieldList treats a layer that was never set as
		/// blank rather than null.
		/// </summary>
		private string m_strNodesLayerField = string.Empty;
		private string m_strNodesIDField = string.Empty;

		/// <summary>
		/// Typed view of LoadBuilderMethod; null for a model built without data, which selects the
		/// defaulting branch of InitializeDefaultValues.
		/// </summary>
		private CustomerNearestNode Data {
			get { return (CustomerNearestNode) LoadBuilderMethod; }
		}

		#endregion private
	}
}
