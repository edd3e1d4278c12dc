/*
 * Configures the nearest-node load-build method, which pairs a demand node layer with a billing
 * meter layer whose usage values carry a flow unit. Initialize reads the load's NearestNodeModel
 * row on top of the meter settings the base class reads. Save writes a new row and then the
 * customer field mappings. NewInitializedLoadBuildEngine turns the stored layer and field names
 * into a NearestNodeEngine against the context's active data set. The billing meter layer is kept
 * as a persistence string and is deserialized into a file proxy during Initialize.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Units;

namespace Syrofen.LoadBuilder.Domain
{
    public class NearestNode : LoadBuildMeterMethodBase
    {
        #region Construction
        public NearestNode(int id, IElementListManager manager) : base(id, manager)
        {
            
        }
        #endregion

        #region Methods
        /// <summary>
        /// Rebuilds a file proxy from the serialized string stored in the model row.
        /// </summary>
        private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
        {
            IFileProxy fileProxy = FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
            return fileProxy;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Results use the same unit as the usage field read from the meters.
        /// </summary>
        override public UnitConversionManager.UnitIndex FlowResultUnit
        {
            get
            {
                return UsageFieldFlowUnit;
            }           
        }

        String m_strNodesLayer;
        public string NodesLayer
        {
            get { return m_strNodesLayer; }
            set { m_strNodesLayer = value; }
        }

        String m_strNodeIDField;
        public String NodeIDField
        {
            get { return m_strNodeIDField; }
            set { m_strNodeIDField = value; }
        }

        String m_strLoadType;
        public String LoadTypeField
        {
            get { return m_strLoadType; }
            set { m_strLoadType = value; }
        }

        string m_billingMeterLayerPersistenceString;
        public string BillingMeterLayerPWPersistenceString
        {
            get { return m_billingMeterLayerPersistenceString; }
            set { m_billingMeterLayerPersistenceString = value; }
        }

        bool m_UsePreviousRun;
        public bool UsePreviousRun
        {
            get { return m_UsePreviousRun; }
            set { m_UsePreviousRun = value; }
        }

        IFileProxy m_billingLayerProxy;
        public IFileProxy BillingMeterLayerProxy
        {
            get { return m_billingLayerProxy; }
            set { m_billingLayerProxy = value; }
        }

        #endregion

        #region Overrides
        public override Syrofen.LoadBuilder.Calculations.ILoadBuildEngineMethod NewInitializedLoadBuildEngine(Syrofen.LoadBuilder.Support.InputDataContext context)
        {
            // The demand node layer is set up first, keyed by NodeIDField, and then the billing
            // meter layer with its load type, usage field and unit.
            var nearestNodeEngine = new NearestNodeEngine();
            IDataLayer demandLayer = context.ActiveEnumDataset.DataLayer(NodesLayer);
            nearestNodeEngine.InitializeDemandNodeLayer(demandLayer, NodeIDField);
  
            IDataLayer billingLayer = context.ActiveEnumDataset.DataLayer(BillingMeterLayer);
            // The customer ID field is passed only when meters are imported as customers;
            // otherwise null is passed in its place.
            nearestNodeEngine.InitializeBillingMeterLayer(billingLayer, ImportMetersAsCustomers ? CustomerIDField : null, 
                                                          LoadTypeField, UsageField, UsageFieldFlowUnit, 
                                                          UsePreviousRun);
            return nearestNodeEngine;
        }

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.NearestNode; }
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            base.Initialize(ds, dr);

            DataTable table = ds.Tables["NearestNodeModel"];
            // Rows.Find searches by the table's primary key, so NearestNodeModel needs LoadID as
            // its key; if no row matches, row is null and the next line throws
            // NullReferenceException.
            DataRow row = table.Rows.Find(dr["LoadID"]);

            BillingMeterLayerPWPersistenceString = row["BillingMeterLayer"] as String;
            NodesLayer = row["NodesLayer"] as String;
            NodeIDField = row["NodeIDField"] as String;
            LoadTypeField = row["UsageTypeField"] as String;
            UsageField = row["UsageField"] as String;
            UsageFieldFlowUnit = (UnitConversionManager.UnitIndex)(int)row["UsageFieldFlowUnit"];

            // Reset to false on every load, whatever value Save stored in the UsePreviousRun
            // column.
            UsePreviousRun = false;

            // The layer name starts empty; the stored reference remains only as the persistence
            // string and the proxy built from it.
            BillingMeterLayer = string.Empty;

            BillingMeterLayerProxy = GetProjectWiseProxy(BillingMeterLayerPWPersistenceString);

            // If the table has no ImportCustomers column, or the value is null, the method falls
            // back to not importing customers and uses an empty key field.
            if (row.Table.Columns.Contains("ImportCustomers") && !row.IsNull("ImportCustomers"))
            {
                ImportMetersAsCustomers = (bool)row["ImportCustomers"];
                CustomerIDField = row["CustomerKeyField"] as String;
            }
            else
            {
                //Version 2.05 standards
                ImportMetersAsCustomers = false;
                CustomerIDField = string.Empty;
            }
        }

        public override void Save(DataSet ds)
        {
            base.Save(ds);   
      
            DataTable table = ds.Tables["NearestNodeModel"];
            DataRow dr = table.NewRow();
            dr["LoadID"] = ID;
            dr["NodesLayer"] = NodesLayer;
            dr["NodeIDField"] = NodeIDField;
            dr["BillingMeterLayer"] = BillingMeterLayerPWPersistenceString;
            dr["UsageTypeField"] = LoadTypeField;
            dr["UsageField"] = UsageField;
            // The unit and the import flag are written as strings; for example, unit index 3
            // becomes "3" and the flag becomes "True" or "False".
            dr["UsageFieldFlowUnit"] = ((int)UsageFieldFlowUnit).ToString();
            dr["UsePreviousRun"] = UsePreviousRun;
            dr["ImportCustomers"] = ImportMetersAsCustomers.ToString();
            // A null key field is stored as an empty string.
            dr["CustomerKeyField"] = string.IsNullOrEmpty(CustomerIDField) ? string.Empty : CustomerIDField;
            table.Rows.Add(dr);

            // The mappings are saved last and replace this load's rows in CustomerFieldMappings.
            SaveCustomerFieldMappings(ds);
        }
        #endregion
    }
}
