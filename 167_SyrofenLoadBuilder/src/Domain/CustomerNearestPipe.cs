/*
 * Holds the settings for a load build that ties customer nodes to their nearest pipe: layer names
 * and ID fields for pipes, for the nodes at pipe ends and for customer nodes, plus a demand
 * assignment strategy and a taps-and-laterals flag. Settings are read from the
 * "CustomerNearestPipeModel" row whose key matches the base row's LoadID, and written back as a
 * new row by Save. ValidateInput checks the IDs on all three layers and then their spatial
 * references. NewInitializedLoadBuildEngine builds a CustomerMeterNearestLinkEngine and gives it
 * the pipe layer, then the node layer, then the customer layer, attaching each layer's validation
 * right after it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Library;
using System.Globalization;

namespace Syrofen.LoadBuilder.Domain
{
    public class CustomerNearestPipe : CustomerLoadBuildMeterMethodBase
    {
        private string m_strNodesLayerField;
        private string m_strNodesIDField;
        private string m_strPipesLayerField;
        private string m_strPipesIDField;
        private DemandAssignmentStrategy m_pipeAssignmentStrategy;
        private bool m_shouldCreateTapsAndLaterals;

        public CustomerNearestPipe(int id, IElementListManager manager)
            : base(id, manager)
        {
            // Initialize never reloads this value, so the engine keys customer nodes by
            // "ElementID" unless a caller sets CustomerIDField.
            this.CustomerIDField = "ElementID";
        }

        #region Properties

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.CustomerNearestPipe; }
        }

        public string NodesLayerField
        {
            get { return m_strNodesLayerField; }
            set { m_strNodesLayerField = value; }
        }

        public string NodesIDField
        {
            get { return m_strNodesIDField; }
            set { m_strNodesIDField = value; }
        }

        public string PipesLayerField
        {
            get { return m_strPipesLayerField; }
            set { m_strPipesLayerField = value; }
        }

        public string PipesIDField
        {
            get { return m_strPipesIDField; }
            set { m_strPipesIDField = value; }
        }

        public DemandAssignmentStrategy PipeAssignmentStrategy
        {
            get { return m_pipeAssignmentStrategy; }
            set { m_pipeAssignmentStrategy = value; }
        }

        public bool ShouldCreateTapsAndLaterals
        {
            get { return m_shouldCreateTapsAndLaterals; }
            set { m_shouldCreateTapsAndLaterals = value; }
        }

        #endregion

        #region Public Methods

        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            // The strategy and the taps flag are fixed when the engine is constructed. Each layer
            // below is handed over and then given its validation hook: links first, then the nodes
            // bounding them, then customers.
            CustomerMeterNearestLinkEngine engine = new CustomerMeterNearestLinkEngine(context.ActiveDomainDataSet, PipeAssignmentStrategy, ShouldCreateTapsAndLaterals);
            // The same helper opens the pipes in ValidateInput, so validation and the engine see
            // the same kind of layer.
            IDataLayer pipesLayer = GetPipeLayer(context);
            engine.InitializeLinkLayer(pipesLayer, PipesIDField, context.LinkDomainElementTypeIDs);
            CustomerMetersNearestElementLibrary.SetLinkLayerValidation(engine, context.ActiveDomainDataSet, context.NodeDomainElementTypeIDs);
            IDataLayer nodesLayer = context.ActiveEnumDataset.DataLayer(this.NodesLayerField);
            engine.InitializeLinksNodeLayer(nodesLayer, NodesIDField, context.NodeDomainElementTypeIDs);
            CustomerMetersNearestElementLibrary.SetLinkNodesValidation(engine, context.ActiveDomainDataSet);
            IDataLayer customerNodesLayer = context.ActiveEnumDataset.DataLayer(CustomerNodeLayerField);
            engine.InitializeNodeLayer(customerNodesLayer, CustomerIDField, context.CustomerNodeDomainElementTypeIDs);
            // The method object itself is passed along with the unassigned-only flag.
            CustomerMetersNearestElementLibrary.SetCustomerMetersValidation(engine, context.ActiveDomainDataSet, this.ProcessUnassignedCustomerOnly, this);
            return engine;
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            base.Initialize(ds, dr);
            DataTable dt = ds.Tables["CustomerNearestPipeModel"];
            // Rows.Find needs a primary key on the table and returns null when no row matches, in
            // which case the reads below throw NullReferenceException.
            DataRow data = dt.Rows.Find(dr["LoadID"]);

            // The as-casts give null for DBNull or non-string cells, while the bool casts below
            // throw InvalidCastException on DBNull.
            this.CustomerNodeLayerField = data["CustomerNodeLayerField"] as string;
            this.CustomerNodeIDField = data["CustomerNodeIDField"] as string;
            this.ProcessUnassignedCustomerOnly = (bool)data["ProcessUnassignedCustomerOnly"];
            this.PipesLayerField = data["PipesLayerField"] as string;
            this.PipesIDField = data["PipesIDField"] as string;
            this.NodesLayerField = data["NodesLayerField"] as string;
            this.NodesIDField = data["NodesIDField"] as string;
            this.ShouldCreateTapsAndLaterals = (bool)data["ShouldCreateTapsAndLaterals"];
            // Save stores the strategy as an int, and a boxed int unboxes straight to the enum
            // because both share the underlying type.
            this.PipeAssignmentStrategy = (DemandAssignmentStrategy)data["PipeAssignmentStrategy"];
        }

        public override void Save(DataSet ds)
        {
            base.Save(ds);
            DataTable dt = ds.Tables["CustomerNearestPipeModel"];
            // Each call adds a fresh row. If LoadID is the primary key, as Find above requires,
            // saving the same method twice into one DataSet throws ConstraintException.
            DataRow dr = dt.NewRow();

            dr["LoadID"] = ID;
            dr["CustomerNodeLayerField"] = CustomerNodeLayerField;
            dr["CustomerNodeIDField"] = CustomerNodeIDField;
            dr["ProcessUnassignedCustomerOnly"] = ProcessUnassignedCustomerOnly;
            dr["PipesLayerField"] = PipesLayerField;
            dr["PipesIDField"] = PipesIDField;
            dr["NodesLayerField"] = NodesLayerField;
            dr["NodesIDField"] = NodesIDField;
            dr["ShouldCreateTapsAndLaterals"] = ShouldCreateTapsAndLaterals;
            dr["PipeAssignmentStrategy"] = (int)PipeAssignmentStrategy;

            dt.Rows.Add(dr);

            SaveCustomerFieldMappings(ds);
        }

        public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
        {
            // The using block disposes all three layers on every return path, including the early
            // false returns.
            using (IDataLayer nodesLayer = context.ActiveEnumDataset.DataLayer(this.NodesLayerField))
            using (IDataLayer pipesLayer = GetPipeLayer(context))
            using (IDataLayer customerNodesLayer = context.ActiveEnumDataset.DataLayer(this.CustomerNodeLayerField))
            {
                // Checks stop at the first failure, in this order: pipes, nodes, customer nodes,
                // then a spatial reference comparison across all three.
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, pipesLayer, this.PipesIDField, context.LinkDomainElementTypeIDs, progressIndicator, messageHandler))
                    return false;
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, nodesLayer, this.NodesIDField, context.NodeDomainElementTypeIDs, progressIndicator, messageHandler))
                    return false;
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, customerNodesLayer, this.CustomerNodeIDField, context.CustomerDomainElementTypeIDs, progressIndicator, messageHandler))
                    return false;
                if (!ValidationLibrary.VerifySpatialReferences(new IDataLayer[] { pipesLayer, nodesLayer, customerNodesLayer }, true))
                    return false;
            }
            return true;
        }

        public override IDictionary<string, string> GetLoadBuilderSettings()
        {
            IDictionary<string, string> settings = base.GetLoadBuilderSettings();
            // With invariant culture a bool always prints as "True" or "False".
            settings.Add("ShouldCreateTapsAndLaterals", ShouldCreateTapsAndLaterals.ToString(CultureInfo.InvariantCulture));
            // Enum.GetName gives the member name, for example "DistanceWeighted", or null for a
            // value the enum does not define.
            settings.Add("DemandAssigmentStrategy", Enum.GetName(typeof(DemandAssignmentStrategy), this.PipeAssignmentStrategy));
            return settings;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// When the active dataset also implements IEsriDomainDataSetLayer, the pipe layer is
        /// opened against the active domain dataset. Otherwise it is opened by name, like the other
        /// layers.
        /// </summary>
        private IDataLayer GetPipeLayer(InputDataContext context)
        {
            IEsriDomainDataSetLayer domainLayer = context.ActiveEnumDataset as IEsriDomainDataSetLayer;
            if (domainLayer != null)
            {
                return domainLayer.DataLayer(PipesLayerField, context.ActiveDomainDataSet);
            }
            return context.ActiveEnumDataset.DataLayer(this.PipesLayerField);
        }
        #endregion
    }
}
