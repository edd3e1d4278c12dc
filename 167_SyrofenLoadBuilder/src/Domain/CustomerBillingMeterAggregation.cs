/*
 * Configures and persists the load-build method that aggregates customer billing meters by service
 * area, and builds the engine that runs it. Save writes the settings as a new row keyed by the
 * method ID in a method-specific DataSet table, and Initialize reads that row back after the base
 * class has loaded its own state. NewInitializedLoadBuildEngine hands the service area layer, then
 * the billing meter layer, to a BillingMeterAggregationEngine. When only unassigned customers are
 * to be processed, it also adds a filter delegate that counts already-assigned customers in
 * UnprocessedCustomerCount. ValidateInput checks element IDs in both layers, the service area file
 * and the spatial references, and stops at the first failure.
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
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Domain
{
	public class CustomerBillingMeterAggregation : CustomerLoadBuildMeterMethodBase
	{
		public CustomerBillingMeterAggregation(int id, IElementListManager manager)
			: base(id, manager)
		{
			// The engine's billing meter layer is keyed by this element ID field name, not by
			// CustomerNodeIDField, which is used only by the unassigned-customer check.
			CustomerIDField = LoadBuilderFieldNames.CustomerNodeFeatureClass_ElementIDFieldName;
		}

		public override LoadBuilderMethods LoadBuilderMethod
		{
			get { return LoadBuilderMethods.CustomerAggregation; }
		}

		string m_strServiceAreaLayerField;
		public string ServiceAreaLayerField
		{
			get
			{
				return m_strServiceAreaLayerField;
			}
			set
			{
				m_strServiceAreaLayerField = value;
			}
		}

		string m_strServiceAreaNodeIDField;
		public string ServiceAreaNodeIDField
		{
			get
			{
				return m_strServiceAreaNodeIDField;
			}
			set
			{
				m_strServiceAreaNodeIDField = value;
			}
		}

		IFileProxy m_fileProxyServiceArea;
		public IFileProxy ServiceAreaFileProxy
		{
			get
			{
				return m_fileProxyServiceArea;
			}
			set
			{
				m_fileProxyServiceArea = value;
			}
		}

		string m_strServiceAreaPWPersistenceString;
		public string ServiceAreaPWPersistenceString
		{
			get
			{
				return m_strServiceAreaPWPersistenceString;
			}
			set
			{
				m_strServiceAreaPWPersistenceString = value;
			}
		}

		public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
		{
			var serviceAreaAggregationEngine = new BillingMeterAggregationEngine();

			// The associated element field is looked up once here and captured by the delegate
			// below, so each validation call reuses it instead of querying the domain element
			// manager again.
			IDomainElementManager domainElementManager = context.ActiveDomainDataSet.DomainElementManager((int)DomainElementType.CustomerNodeElementManager);
			IField associatedElementField = domainElementManager.DomainElementField(DemandDomainElement.AssociatedElementFieldName, DemandDomainElement.ClassType);

			IDataLayer serviceAreaDataLayer =
				context.ActiveEnumDataset.DataLayer(ServiceAreaLayerField);
			serviceAreaAggregationEngine.InitializeServiceArea(serviceAreaDataLayer, ServiceAreaNodeIDField);

			IDataLayer targetBillingMeters = context.ActiveEnumDataset.DataLayer(CustomerNodeLayerField);
			serviceAreaAggregationEngine.InitializeBillingMeter(targetBillingMeters, CustomerIDField, null, null, UnitConversionManager.UnitIndex.None);
			if (ProcessUnassignedCustomerOnly)
			{
				// The counter is reset before the engine runs so that it counts only this build.
				// The delegate adds one for each record whose customer is already assigned and
				// returns false for it.
				UnprocessedCustomerCount = 0;
				serviceAreaAggregationEngine.InitializeBillingMeterLayerValidation(delegate(IDataLayer dataLayer)
				{
					bool unassigned = LoadBuildLibrary.IsCustomerUnassigned(
						context.ActiveDomainDataSet, dataLayer, associatedElementField, CustomerNodeIDField);
					if (!unassigned) UnprocessedCustomerCount++;
					return unassigned;
				});
			}
			return serviceAreaAggregationEngine;
		}

		public override void Initialize(DataSet ds, DataRow dr)
		{
			base.Initialize(ds, dr);
			DataTable customerServiceAreaDT = ds.Tables[LoadBuilderBaseSchema.CustomerBillingMeterAggregationTableName];
			// Rows.Find searches by the table's primary key, so this finds the row that Save added
			// under the same load ID; it returns null if there is none.
			DataRow customerServiceAreaDR = customerServiceAreaDT.Rows.Find(dr[LoadBuilderBaseSchema.LoadIDColumnName]);

			// The persistence string is stored in the service area layer column, and Save writes
			// it back to that same column, so it survives a round trip.
			ServiceAreaPWPersistenceString = customerServiceAreaDR[LoadBuilderBaseSchema.ServiceAreaLayerFieldColumnName] as string;
			ServiceAreaNodeIDField = customerServiceAreaDR[LoadBuilderBaseSchema.ServiceAreaNodeIDFieldColumnName] as string;
			CustomerNodeLayerField = customerServiceAreaDR[LoadBuilderBaseSchema.CustomerNodeLayerFieldColumnName] as string;
			CustomerNodeIDField = customerServiceAreaDR[LoadBuilderBaseSchema.CustomerNodeIDFieldColumnName] as string;
			// A direct cast, so a DBNull in this column throws InvalidCastException.
			ProcessUnassignedCustomerOnly = (bool)customerServiceAreaDR[LoadBuilderBaseSchema.ProcessUnassignedCustomerOnlyColumnName];
			// The file proxy is rebuilt from the persistence string read just above, so this line
			// must stay after that assignment.
			ServiceAreaFileProxy = FileProxyFactory.CreateAndDeserialize(ServiceAreaPWPersistenceString, false, false);
		}

		public override void Save(DataSet ds)
		{
			base.Save(ds);
			DataTable customerServiceAreaDT = ds.Tables[LoadBuilderBaseSchema.CustomerBillingMeterAggregationTableName];
			// Save always adds a new row rather than updating one, so the table is expected to
			// hold no row for this ID yet.
			DataRow customerServiceAreaDR = customerServiceAreaDT.NewRow();

			customerServiceAreaDR[LoadBuilderBaseSchema.LoadIDColumnName] = ID;
			customerServiceAreaDR[LoadBuilderBaseSchema.ServiceAreaLayerFieldColumnName] = ServiceAreaPWPersistenceString;
			customerServiceAreaDR[LoadBuilderBaseSchema.ServiceAreaNodeIDFieldColumnName] = ServiceAreaNodeIDField;
			customerServiceAreaDR[LoadBuilderBaseSchema.CustomerNodeLayerFieldColumnName] = CustomerNodeLayerField;
			customerServiceAreaDR[LoadBuilderBaseSchema.CustomerNodeIDFieldColumnName] = CustomerNodeIDField;
			customerServiceAreaDR[LoadBuilderBaseSchema.ProcessUnassignedCustomerOnlyColumnName] = ProcessUnassignedCustomerOnly;

			customerServiceAreaDT.Rows.Add(customerServiceAreaDR);

			// Field mappings are written after the method's own row.
			SaveCustomerFieldMappings(ds);
		}

		public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
		{
			// Both layers are disposed on every return path, including the early returns.
			using (IDataLayer dataLayer = context.ActiveEnumDataset.DataLayer(CustomerNodeLayerField))
			using (IDataLayer serviceAreaDataLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayerField))
			{
				// Service area IDs are checked against the node element types and customer IDs
				// against the customer element types; the first failed check returns false and
				// skips the later ones.
				if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, serviceAreaDataLayer, ServiceAreaNodeIDField, context.NodeDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}

				if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, dataLayer, CustomerNodeIDField, context.CustomerDomainElementTypeIDs, progressIndicator, messageHandler))
				{
					return false;
				}

				// With no file proxy, the up-to-date check is skipped rather than failing.
				if (ServiceAreaFileProxy != null)
				{
					if (!ServiceAreaFileProxy.EnsureFileIsUpToDate())
						return false;
				}

				// Here true is passed for the spatial reference check, while the nearest-node
				// method passes false for its layer pair.
				return ValidationLibrary.VerifySpatialReferences(new IDataLayer[]{dataLayer, serviceAreaDataLayer}, true);
			}
		}

	}



}
