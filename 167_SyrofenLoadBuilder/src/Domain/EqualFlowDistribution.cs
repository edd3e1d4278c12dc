/*
 * Holds the settings for a load build that pairs a node layer and its ID field with a flow
 * boundary layer, a flow field and the flow's unit. The boundary file's location is kept as a
 * serialized ProjectWise string, and Initialize rebuilds a file proxy from it. Settings are read
 * from the "EqualFlowDistributionModel" row whose key matches the base row's LoadID, and Save
 * appends a new one. ValidateInput checks node IDs, refreshes the proxied file and compares
 * spatial references. NewInitializedLoadBuildEngine gives both layers to an
 * EqualFlowDistributionEngine. The flow unit also serves as the unit of the results.
 */
using System;
using System.Data;
using Syrofen.ProjectWiseFacade;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;

namespace Syrofen.LoadBuilder.Domain
{
    public class EqualFlowDistribution : LoadBuildMethodBase
    {
        private string m_strManholes = String.Empty;
        private string m_strFlowBoundary = String.Empty;
        private string m_strManholeField = String.Empty;
        private string m_strFlowField = String.Empty;
        private UnitConversionManager.UnitIndex m_FlowUnit;
        private string m_flowBoundaryLayerPersistenceString = string.Empty;

        /// <summary>
        /// Built in Initialize from the persistence string. When it is null, ValidateInput skips
        /// the file refresh.
        /// </summary>
        private IFileProxy m_flowBoundaryLayerProxy;

        #region Constructor

        public EqualFlowDistribution(int id, IElementListManager manager)
            : base(id, manager)
        {
        }

        private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
        {
            IFileProxy fileProxy = FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
            return fileProxy;
        }

        #endregion
        #region Properties

        public string NodesLayer
        {
            get { return m_strManholes; }
            set { m_strManholes = value; }
        }

        public string NodeField
        {
            get { return m_strManholeField; }
            set { m_strManholeField = value; }
        }

        public string FlowBoundaryLayer
        {
            get { return m_strFlowBoundary; }
            set { m_strFlowBoundary = value; }
        }

        public string FlowField
        {
            get { return m_strFlowField; }
            set { m_strFlowField = value; }
        }

        public UnitConversionManager.UnitIndex FlowUnit
        {
            get { return m_FlowUnit; }
            set { m_FlowUnit = value; }
        }

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.EqualFlowDistribution; }
        }

        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            get
            {
                // The manager's GetNewLoadBuildResult creates the result object in this unit, so
                // results come back in the same unit as the input flow field.
                return this.FlowUnit;
            }
        }

        
        public string FlowBoundaryLayerPWPersistenceString
        {
            get { return m_flowBoundaryLayerPersistenceString; }
            set { m_flowBoundaryLayerPersistenceString = value; }
        }
        public IFileProxy FlowBoundaryLayerProxy
        {
            get { return m_flowBoundaryLayerProxy; }
            set { m_flowBoundaryLayerProxy = value; }
        }

        #endregion
        #region Public Methods

        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            EqualFlowDistributionEngine mdEngine =
                new EqualFlowDistributionEngine();

            IDataLayer nodesLayer = context.ActiveEnumDataset.DataLayer(NodesLayer);
            {
                // Nodes are keyed by NodeField. The boundary layer is given its flow field
                // together with the unit, so the engine knows how to read the flow values.
                mdEngine.InitializeNodeLayer(nodesLayer, NodeField);

                IDataLayer flowBoundaryLayer = context.ActiveEnumDataset.DataLayer(FlowBoundaryLayer);
                mdEngine.InitializeFlowBoundary(flowBoundaryLayer, FlowField, FlowUnit);
            }
            return mdEngine;
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            base.Initialize(ds, dr);
            DataTable dt = ds.Tables["EqualFlowDistributionModel"];
            DataRow data = dt.Rows.Find(dr["LoadID"]);

            // The stored columns use "Junctions" names, and they map onto NodesLayer and
            // NodeField.
            this.NodesLayer = data["JunctionsLayer"] as string;
            this.NodeField = data["JunctionField"] as string;
            // The "FlowBoundaryLayer" column holds the ProjectWise persistence string, not a layer
            // name.
            this.FlowBoundaryLayerPWPersistenceString = data["FlowBoundaryLayer"] as string;
            this.FlowField = data["FlowField"] as string;
            // The flow unit is unboxed as an int first, then cast to the enum.
            this.FlowUnit = (UnitConversionManager.UnitIndex)(int)data["FlowUnit"];
            // The layer name itself is not stored. It starts empty after loading, and the proxy
            // built next carries the file reference.
            this.FlowBoundaryLayer = string.Empty;
            this.FlowBoundaryLayerProxy = GetProjectWiseProxy(this.FlowBoundaryLayerPWPersistenceString);
        }

        public override void Save(DataSet ds)
        {
            base.Save(ds);
            DataTable dt = ds.Tables["EqualFlowDistributionModel"];
            DataRow dr = dt.NewRow();

            dr["LoadID"] = ID;
            dr["JunctionsLayer"] = NodesLayer;
            dr["JunctionField"] = NodeField;
            // Save writes back the persistence string, not FlowBoundaryLayer, mirroring what
            // Initialize reads.
            dr["FlowBoundaryLayer"] = FlowBoundaryLayerPWPersistenceString;
            dr["FlowField"] = FlowField;
            dr["FlowUnit"] = FlowUnit;

            dt.Rows.Add(dr);
        }

        public override bool ValidateInput(IMessageHandler messageHandler,
            IProgressIndicator progressIndicator, InputDataContext context)
        {
            using (IDataLayer nodesLayer = context.ActiveEnumDataset.DataLayer(this.NodesLayer))
            using (IDataLayer flowBoundaryLayer = context.ActiveEnumDataset.DataLayer(this.FlowBoundaryLayer))
            {
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, nodesLayer, this.NodeField, context.NodeDomainElementTypeIDs, progressIndicator, messageHandler))
                    return false;
                if (FlowBoundaryLayerProxy != null)
                {
                    // A false from EnsureFileIsUpToDate ends validation before the spatial
                    // reference check.
                    if (!FlowBoundaryLayerProxy.EnsureFileIsUpToDate())
                        return false;
                }
                // Node and boundary layers must pass the spatial reference check together.
                if (!ValidationLibrary.VerifySpatialReferences(new IDataLayer[] { nodesLayer, flowBoundaryLayer }, true))
                    return false;
            }
            return true;
        }
        

        #endregion
    }
}
