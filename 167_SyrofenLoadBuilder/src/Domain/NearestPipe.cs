/*
 * Holds the settings of a load build method that configures a NearestPipeEngine from pipe, node
 * and billing meter layers. Initialize first lets the base read shared values, then loads layer
 * names, field names, enum options and customer import settings from the NearestPipeModel row with
 * the same LoadID. Save writes these back as a new row in that table, followed by the customer
 * field mappings. ValidateInput checks pipe IDs, the billing meter proxy and spatial references
 * before NewInitializedLoadBuildEngine hands the settings to the engine.
 */
using System;
using System.Data;
using Syrofen.Domain;
using Syrofen.Framework.Support;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Framework.Manager;
using Syrofen.ProjectWiseFacade;


namespace Syrofen.LoadBuilder.Domain
{
    public class NearestPipe : LoadBuildMeterMethodBase
    {
        public NearestPipe(int id,
            IElementListManager manager)
            : base(id, manager)
        {
        }


        /// <summary>
        /// Rebuilds the file proxy from the serialized string persisted in the model row;
        /// Initialize stores the result in BillingMeterLayerProxy.
        /// </summary>
        private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
        {
            IFileProxy fileProxy =  FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
            return fileProxy;
        }



        #region Private data

        private string m_strPipes = string.Empty;
        private string m_strNodes = string.Empty;
        private string m_strBillingMeter = string.Empty;
        private string m_strLoadType = string.Empty;
        private string m_strPipeIDField = string.Empty;
        private string m_strNodeIDField = string.Empty;
        private string m_strBillingMeterIDField = string.Empty;
        /// <summary>
        /// Holds the enum's zero value until Initialize or the setter assigns one.
        /// </summary>
        private DemandAssignmentStrategy m_AssignmentStrategy;
        private PolylineDistributionMethod m_pdmethod = PolylineDistributionMethod.ProportionalDistribution;
        /// <summary>
        /// Initialize always resets this to false, so a saved value is not restored on load.
        /// </summary>
        private bool m_UsePreviousRun;
        private string m_billingMeterLayerPersistenceString = string.Empty;
        private IFileProxy m_billingLayerProxy;

        public string PipesLayer
        {
            get { return m_strPipes; }
            set { m_strPipes = value; }
        }

        public string PipeIDField
        {
            get { return m_strPipeIDField; }
            set { m_strPipeIDField = value; }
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


        public DemandAssignmentStrategy DemandAssignmentStrategy
        {
            get { return m_AssignmentStrategy; }
            set { m_AssignmentStrategy = value; }
        }

        public string BillingMeterIDField
        {
            get { return m_strBillingMeterIDField; }
            set { m_strBillingMeterIDField = value; }
        }

        public PolylineDistributionMethod PolylineDistributionMethod
        {
            get { return m_pdmethod; }
            set { m_pdmethod = value; }
        }

        public string LoadTypeField
        {
            get { return m_strLoadType; }
            set { m_strLoadType = value; }
        }

        public bool UsePreviousRun
        {
            get { return m_UsePreviousRun; }
            set { m_UsePreviousRun = value; }
        }
        #endregion


        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.NearestPipe; }
        }

        /// <summary>
        /// Results are reported in the same unit the usage field was read in.
        /// </summary>
        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            get { return UsageFieldFlowUnit; }
        }

        public string BillingMeterLayerPWPersistenceString
        {
            get { return m_billingMeterLayerPersistenceString; }
            set { m_billingMeterLayerPersistenceString = value; }
        }

        public IFileProxy BillingMeterLayerProxy
        {
            get { return m_billingLayerProxy; }
            set { m_billingLayerProxy = value; }
        }

        public override ILoadBuildEngineMethod
            NewInitializedLoadBuildEngine(InputDataContext context)
        {
            // The project dataset is given to the engine first, before any of the layers.
            var nearestPipeEngine = new NearestPipeEngine();
            nearestPipeEngine.InitializeProject(context.ActiveDomainDataSet);

            // Layers are resolved by name from the active enumerated dataset.
            IDataLayer pipesLayer = context.ActiveEnumDataset.DataLayer(PipesLayer);
            nearestPipeEngine.InitializePipeLayer(
                pipesLayer, 
                PipeIDField,
                DemandAssignmentStrategy, 
                context.LinkDomainElementTypeIDs);

            IDataLayer meterLayer = context.ActiveEnumDataset.DataLayer(BillingMeterLayer);
            nearestPipeEngine.InitializeBillingMeterLayer(
                meterLayer,
                ImportMetersAsCustomers ? CustomerIDField : null, 
                LoadTypeField, 
                UsageField, 
                UsePreviousRun);

            IDataLayer nodeLayer = context.ActiveEnumDataset.DataLayer(NodesLayer);
            nearestPipeEngine.InitializeNodeLayer(nodeLayer, NodeIDField, context.NodeDomainElementTypeIDs);

            nearestPipeEngine.InitializePolylineDistributionMethod(PolylineDistributionMethod);
            // Whether the engine works in SI units is decided from the pipes layer alone.
            nearestPipeEngine.InitializeUnitSystem(LoadBuilderLibrary.IsSI(pipesLayer));

            return nearestPipeEngine;
        }



        public override void Initialize(DataSet ds, DataRow dr)
        {
            // Base values such as ID are read first; the LoadID from the same method row is then
            // used to find this method's own row.
            base.Initialize(ds, dr);
            var loadsTable = ds.Tables["NearestPipeModel"];
            // Rows.Find looks the row up by primary key; if no row matches it returns null and the
            // first indexer below throws NullReferenceException.
            var nearestPipeByPipeModelRow = loadsTable.Rows.Find(dr["LoadID"]);
            // The as-string casts turn a DBNull column into null instead of throwing.
            BillingMeterLayerPWPersistenceString = nearestPipeByPipeModelRow["BillingMeterLayer"] as string;
            BillingMeterIDField = nearestPipeByPipeModelRow["BillingMeterIDField"] as string;
            PipesLayer = nearestPipeByPipeModelRow["PipesLayer"] as string;
            PipeIDField = nearestPipeByPipeModelRow["PipeIDField"] as string;
            // Enum columns are stored as integers and cast back; a DBNull there would throw on
            // unboxing.
            DemandAssignmentStrategy =
                (DemandAssignmentStrategy)
                    (int) nearestPipeByPipeModelRow["DemandAssignmentStrategy"];
            PolylineDistributionMethod =
                (PolylineDistributionMethod) (int) nearestPipeByPipeModelRow["PolylineDistributionMethod"];
            NodesLayer = nearestPipeByPipeModelRow["NodesLayer"] as string;
            NodeIDField = nearestPipeByPipeModelRow["NodeIDField"] as string;
            LoadTypeField = nearestPipeByPipeModelRow["UsageTypeField"] as string;
            UsageField = nearestPipeByPipeModelRow["UsageField"] as string;
            UsageFieldFlowUnit = (UnitConversionManager.UnitIndex) ((int) nearestPipeByPipeModelRow["UsageFieldFlowUnit"]);
            UsePreviousRun = false;
            BillingMeterLayer = string.Empty;
            // The proxy is rebuilt from the persistence string on every load.
            BillingMeterLayerProxy = GetProjectWiseProxy(BillingMeterLayerPWPersistenceString);
            // A table without the ImportCustomers column, or with null in it, falls back to no
            // customer import and an empty customer key field.
            if (nearestPipeByPipeModelRow.Table.Columns.Contains("ImportCustomers") &&
                !nearestPipeByPipeModelRow.IsNull("ImportCustomers"))
            {
                ImportMetersAsCustomers = (bool) nearestPipeByPipeModelRow["ImportCustomers"];
                CustomerIDField = nearestPipeByPipeModelRow["CustomerKeyField"] as string;
            }
            else
            {
                ImportMetersAsCustomers = false;
                CustomerIDField = string.Empty;
            }
        }

        public override void Save(DataSet ds)
        {
            base.Save(ds);
            var loadsTable = ds.Tables["NearestPipeModel"];

            // Always adds a fresh row, so the table must not already hold a row for this LoadID.
            DataRow nearestPipeLoadRow = loadsTable.NewRow();
            nearestPipeLoadRow["LoadID"] = ID;
            nearestPipeLoadRow["BillingMeterLayer"] = BillingMeterLayerPWPersistenceString;
            nearestPipeLoadRow["BillingMeterIDField"] = BillingMeterIDField;
            nearestPipeLoadRow["PipesLayer"] = PipesLayer;
            nearestPipeLoadRow["PipeIDField"] = PipeIDField;
            nearestPipeLoadRow["DemandAssignmentStrategy"] = DemandAssignmentStrategy;
            nearestPipeLoadRow["PolylineDistributionMethod"] = PolylineDistributionMethod;
            nearestPipeLoadRow["NodesLayer"] = NodesLayer;
            nearestPipeLoadRow["NodeIDField"] = NodeIDField;
            nearestPipeLoadRow["UsageTypeField"] = LoadTypeField;
            nearestPipeLoadRow["UsageField"] = UsageField;
            nearestPipeLoadRow["UsageFieldFlowUnit"] = UsageFieldFlowUnit;
            nearestPipeLoadRow["UsePreviousRun"] = UsePreviousRun;
            // The flag is written as its text form, True or False.
            nearestPipeLoadRow["ImportCustomers"] = ImportMetersAsCustomers.ToString();
            // A null customer key field is saved as an empty string.
            nearestPipeLoadRow["CustomerKeyField"] = string.IsNullOrEmpty(CustomerIDField) ? string.Empty : CustomerIDField;
            loadsTable.Rows.Add(nearestPipeLoadRow);
            // Customer field mappings are saved after the model row has been added.
            SaveCustomerFieldMappings(ds);
        }

        public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator,
            InputDataContext context)
        {
            // Both layers are disposed when the block ends, including on the early returns.
            using (IDataLayer nodesLayerWithSpatialReference = context.ActiveEnumDataset.DataLayer(NodesLayer))
            using (IDataLayer pipesLayerWithSpatialReference = context.ActiveEnumDataset.DataLayer(PipesLayer))
            {
                // Pipe IDs are checked first, reporting through messageHandler; a failure stops
                // validation before the remaining checks.
                if (! ValidationLibrary.VerifyFeatureClassIDs(
                    context.ActiveDomainDataSet,
                    pipesLayerWithSpatialReference, 
                    PipeIDField, 
                    context.LinkDomainElementTypeIDs,
                    progressIndicator,
                    messageHandler
                ))
                {
                    return false;
                }

                // A missing proxy skips this check; an existing one must bring its file up to date
                // or validation fails.
                if (BillingMeterLayerProxy != null && !BillingMeterLayerProxy.EnsureFileIsUpToDate())
                {
                    return false;
                }

                // The final result rests on the spatial references of the nodes and pipes layers
                // only.
                return ValidationLibrary.VerifySpatialReferences(
                    new IDataLayer[] {nodesLayerWithSpatialReference, pipesLayerWithSpatialReference},
                    false);
            }
        }
    }
}
