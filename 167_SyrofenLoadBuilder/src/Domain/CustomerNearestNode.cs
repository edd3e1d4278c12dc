/*
 * Configures and persists the load-build method that assigns each customer to the nearest demand
 * node, and builds the NearestNodeEngine that runs it. Settings are saved as a new row keyed by
 * the method ID and read back by Initialize after the base class state. The engine gets the
 * billing meter layer, an optional filter for unassigned customers, and then the node layer.
 * ValidateInput checks node IDs, customer IDs and the spatial references of the two layers, in
 * that order.
 */
using System.Xml.Serialization;
using System.Data;

using Syrofen.Domain;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Adapting;

namespace Syrofen.LoadBuilder.Domain
{
	public class CustomerNearestNode : CustomerLoadBuildMeterMethodBase
	{
		public CustomerNearestNode(int id, IElementListManager manager)
			: base(id, manager)
		{
			// The engine's billing meter layer is keyed by this element ID field name;
			// CustomerNodeIDField is used only by the unassigned-customer check.
			CustomerIDField = LoadBuilderFieldNames.CustomerNodeFeatureClass_ElementIDFieldName;
		}

		public override LoadBuilderMethods LoadBuilderMethod
		{
			get { return LoadBuilderMethods.CustomerNearestNode; }
		}

		string m_strNodesLayerField;
		public string NodesLayerField
		{
			get
			{
				return m_strNodesLayerField;
			}
			set
			{
				m_strNodesLayerField = value;
			}
		}

		string m_strNodesIDField;
		public string NodesIDField
		{
			get
			{
				return m_strNodesIDField;
			}
			set
			{
				m_strNodesIDField = value;
			}
		}

		public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
		{
			var nearestNodeEngine = new NearestNodeEngine();

			// The associated element field is looked up once and captured by the validation
			// delegate below.
			IDomainElementManager domainElementManager = context.ActiveDomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
			IField associatedElementField = domainElementManager.DomainElementField(DemandDomainElement.AssociatedElementFieldName, DemandDomainElement.ClassType);

			IDataLayer dataLayer = context.ActiveEnumDataset.DataLayer(CustomerNodeLayerField);
			nearestNodeEngine.InitializeBillingMeterLayer(dataLayer, CustomerIDField, null, null, UnitConversionManager.UnitIndex.None, false);
			if (ProcessUnassignedCustomerOnly)
			{
				// The counter is reset for this build. The delegate counts each already-assigned
				// customer and returns false for it.
				UnprocessedCustomerCount = 0;
				nearestNodeEngine.InitializeBillingMeterLayerValidation(delegate(IDataLayer workingDataLayer)
				{
					bool unassigned = LoadBuildLibrary.IsCustomerUnassigned(
						context.ActiveDomainDataSet, workingDataLayer, associatedElementField, CustomerNodeIDField);
					if (!unassigned) UnprocessedCustomerCount++;
					return unassigned;
				});
			}

			IDataLayer nodeDataLayer = context.ActiveEnumDataset.DataLayer(NodesLayerField);
			// The node layer is given to the engine after the billing meter layer and its
			// validation are set up.
			nearestNodeEngine.InitializeDemandNodeLayer(nodeDataLayer, NodesIDField);

			return nearestNodeEngine;
		}


		public override void Initialize(DataSet ds, DataRow dr)
		{
			base.Initialize(ds, dr);
			DataTable customerNearestNodeDT = ds.Tables[LoadBuilderBaseSchema.CustomerNearestNodeModelTableName];
			// Rows.Find uses the table's primary key, so this is the row Save added under the same
			// load ID, or null if there is none.
			DataRow customerNearestNodeDR = customerNearestNodeDT.Rows.Find(dr[LoadBuilderBaseSchema.LoadIDColumnName]);

			CustomerNodeLayerField = customerNearestNodeDR[LoadBuilderBaseSchema.CustomerNodeLayerFieldColumnName] as string;
			CustomerNodeIDField = customerNearestNodeDR[LoadBuilderBaseSchema.CustomerNodeIDFieldColumnName] as string;
			// A direct cast, so a DBNull value throws InvalidCastException.
			ProcessUnassignedCustomerOnly = (bool)customerNearestNodeDR[LoadBuilderBaseSchema.ProcessUnassignedCustomerOnlyColumnName];
			NodesLayerField = customerNearestNodeDR[LoadBuilderBaseSchema.NodesLayerFieldColumnName] as string;
			NodesIDField = customerNearestNodeDR[LoadBuilderBaseSchema.NodesIDFieldColumnName] as string;
		}

		public override void Save(DataSet ds)
		{
			base.Save(ds);
			DataTable customerNearestNodeDT = ds.Tables[LoadBuilderBaseSchema.CustomerNearestNodeModelTableName];
			// A new row is added on each save, so no row for this ID is expected to exist in the
			// table yet.
			DataRow customerNearestNodeDR = customerNearestNodeDT.NewRow();
			customerNearestNodeDR[LoadBuilderBaseSchema.LoadIDColumnName] = ID;
			customerNearestNodeDR[LoadBuilderBaseSchema.CustomerNodeLayerFieldColumnName] = CustomerNodeLayerField;
			customerNearestNodeDR[LoadBuilderBaseSchema.CustomerNodeIDFieldColumnName] = CustomerNodeIDField;
			customerNearestNodeDR[LoadBuilderBaseSchema.ProcessUnassignedCustomerOnlyColumnName] = ProcessUnassignedCustomerOnly;
			customerNearestNodeDR[LoadBuilderBaseSchema.NodesLayerFieldColumnName] = NodesLayerField;
			customerNearestNodeDR[LoadBuilderBaseSchema.NodesIDFieldColumnName] = NodesIDField;

			customerNearestNodeDT.Rows.Add(customerNearestNodeDR);

			// Field mappings are saved after the method's own row.
			SaveCustomerFieldMappings(ds);
		}


		public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
		{
			// Both layers are disposed on every return path.
			using (IDataLayer dataLayer = context.ActiveEnumDataset.DataLayer(NodesLayerField))
			using (IDataLayer customerDataLayer = context.ActiveEnumDataset.DataLayer(CustomerNodeLayerField))
			{
				// The node layer is checked against the node element types first; if that fails,
				// the customer check is not run.
				if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, dataLayer, NodesIDField, context.NodeDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}

				if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, customerDataLayer, CustomerNodeIDField, context.CustomerDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}
				// Here false is passed for the spatial reference check, while the billing meter
				// aggregation method passes true.
				return ValidationLibrary.VerifySpatialReferences(new IDataLayer[]{dataLayer, customerDataLayer}, false);
			}
		}

	}
}
