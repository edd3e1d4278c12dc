/*
 * Holds the inputs of the flow monitoring distribution method: a point layer of nodes with its
 * integer ID field, and the flow monitor layer and usage settings, which reuse the base class's
 * meter layer storage. When there is no saved method, defaults come from the active dataset's
 * first point layer and its "ElementId" integer field. Otherwise the values are copied from the
 * saved data, and the flow monitor file is refreshed through its proxy first. The node ID field is
 * offered as a choice list that is built from the node layer's integer fields when it is asked
 * for.
 */
using System.Collections;

using Syrofen.Domain;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Adapting;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Domain;
using Syrofen.LoadBuilder.StormSewer.Domain;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.StormSewer.EditorModel
{
	/// <summary>
	/// The flow monitoring page's values: the node layer and its ID field, and the flow monitor
	/// layer (the meter layer of the base) with its usage field and flow unit.
	/// </summary>
	public class FlowMonitoringDistributionModel : CustomMeterDataLoadBuilderModelBase
	{
		private string m_strNodes = string.Empty;
		private string m_strNodeIDField = string.Empty;

		public FlowMonitoringDistributionModel(IDisconnectedElementManager amanager, NumericPresentationManager anpm, InputDataContext acontext)
			: this(null, amanager, anpm, acontext)
		{ }

		public FlowMonitoringDistributionModel(FlowMonitoringDistributionBase adata, IDisconnectedElementManager amanager,
			NumericPresentationManager anpm, InputDataContext acontext)
			: base(adata, "FlowMonitoringDistributionModel", amanager, anpm, acontext)
		{ }

		public override LoadBuilderMethods LoadBuilderMethodType
		{
			get { return LoadBuilderMethods.FlowMonitoringDistribution; }
		}

		public override int ElementTypeID
		{
			// The method enum value doubles as the element type id, so it always matches
			// LoadBuilderMethodType.
			get { return (int)LoadBuilderMethods.FlowMonitoringDistribution; }
		}

		public string NodesLayer
		{
			get { return m_strNodes; }
			set { m_strNodes = value; }
		}

		public string NodeIDField
		{
			get { return m_strNodeIDField; }
			set { m_strNodeIDField = value; }
		}

		/// <summary>
		/// The flow monitor layer is stored in the base class's billing meter layer, so setting
		/// either name changes the other.
		/// </summary>
		public string FlowMonitoringLayer
		{
			get { return BillingMeterLayer; }
			set { BillingMeterLayer = value; }
		}

		public IFileProxy FlowMonitoringLayerProxy
		{
			get { return BillingMeterLayerProxy; }
			set { BillingMeterLayerProxy = value; }
		}

		protected override void InitializeDefaultValues()
		{
			if (Data == null)
			{
				NodesLayer = LoadBuilderLibrary.FirstLayerByType(DomainElementShapeType.Point, Context.ActiveEnumDataset);
				// The ID field is looked up only when a point layer was found; with no point layer
				// both names stay empty.
				if (NodesLayer != string.Empty)
					NodeIDField = LoadBuilderLibrary.FirstFieldForLayer(NodesLayer, FieldDataType.Integer, "ElementId", Context.ActiveEnumDataset);
			}
			else
			{
				SetLabel(Data.Label);
				NodesLayer = Data.NodesLayer;
				NodeIDField = Data.NodeIDField;
				// A null or empty saved usage field is shown as the localized "None" entry.
				UsageField = (Data.UsageField == null || Data.UsageField == string.Empty) ? TextManager.Current["None"] : Data.UsageField;
				UsageFieldFlowUnit = UnitConversionManager.Current.UnitAt(Data.UsageFieldFlowUnit);
				FlowMonitoringLayerProxy = Data.FlowMonitoringLayerProxy;
				if (FlowMonitoringLayerProxy != null)
				{
					// If the local copy of the flow monitor file cannot be brought up to date,
					// initialization stops with DoNotShowException before the layer name is set.
					if (!FlowMonitoringLayerProxy.EnsureFileIsUpToDate())
						throw new DoNotShowException();
					FlowMonitoringLayer = FlowMonitoringLayerProxy.LocalFileName;
				}
			}
			// Both branches can leave the layer null, either with no saved data or with no proxy,
			// so it is set to an empty string here.
			if (FlowMonitoringLayer == null)
				FlowMonitoringLayer = string.Empty;
		}

		protected override void InitializeFieldDefinitionsImpl()
		{
			base.InitializeFieldDefinitionsImpl();

			IField nodeIDField = new ObjectAttributeModel(new DisconnectedAttributeDefinition(LoadBuilderFieldNames.NodeIDField, typeof(string), "layerFields", Unit.None, null,
				LoadBuilderFieldNames.NodeIDField, string.Empty, string.Empty, NodeIDField), this, LoadBuilderFieldNames.NodeIDField);
			// The choices are not fixed: NodeFieldList is passed as the callback that builds them
			// from the current node layer.
			FieldDefinitions.Add(ChoiceFieldDefinitionFactory.New(nodeIDField.Name, this, nodeIDField, NodeFieldList, true));
		}

		/// <summary>
		/// The node layer's integer fields, or "None" when there is no such layer or field.
		/// </summary>
		private IList NodeFieldList(IFieldDefinition afd, int aintIndexOrPosition)
		{
			// No list is built while the model is still initializing.
			if (Initializing)
				return null;
			IList list = (NodesLayer == string.Empty || !LoadBuilderLibrary.LayerExists(NodesLayer))
				? new ArrayList()
				: LoadBuilderLibrary.Fields(NodesLayer, new FieldDataType[] { FieldDataType.Integer }, Context.ActiveEnumDataset);
			// With no integer fields, "None" is the only choice. Otherwise the first field becomes
			// the default when none is chosen; for example, fields [ID, Count] set NodeIDField to
			// "ID".
			if (list.Count == 0)
				list.Add(TextManager.Current["None"]);
			else if (string.IsNullOrEmpty(NodeIDField))
				NodeIDField = (string)list[0];
			return list;
		}

		private FlowMonitoringDistributionBase Data
		{
			get { return (FlowMonitoringDistributionBase)LoadBuilderMethod; }
		}
	}
}
