/*
 * Stores the settings of a load-building method that spreads flow over service areas by area. The
 * inputs are a flow-boundary layer with flow and boundary fields and a flow unit, and a
 * service-area layer with a manhole field. Initialize reads them from a
 * PropDistributionByAreaModel row and Save writes a new one. There are no child rows, so the whole
 * configuration fits in one header row. As in the projection methods, layers persist only as
 * serialized strings turned into file proxies, so the layer names must be set before validation or
 * engine creation.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Units;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Domain
{
     /// <summary>
     /// Each instance is one load, stored under its ID as LoadID.
     /// </summary>
     public class ProportionalDistributionByArea : LoadBuildMethodBase
    {
        #region private variables
        /// <summary>
        /// Lookup names for the dataset; the two layer names are cleared by Initialize and never
        /// saved.
        /// </summary>
        private string m_strServiceArea = String.Empty;
        private string m_strFlowBoundary = String.Empty;
        private string m_strManholeField = String.Empty;
        private string m_strFlowField = String.Empty;
        private string m_strBoundaryField = String.Empty;
        /// <summary>
        /// No initializer, so until set or loaded it holds the enum's zero value; it also serves as
        /// FlowResultUnit.
        /// </summary>
        private UnitConversionManager.UnitIndex m_FlowUnit;
        /// <summary>
        /// Serialized layer references written by Save and turned into proxies by Initialize.
        /// </summary>
        private string m_flowBoundaryLayerPWPersistenceString = String.Empty;
        private string m_serviceAreaLayerPersistenceString = String.Empty;
        /// <summary>
        /// ValidateInput asks each non-null proxy to bring its file up to date.
        /// </summary>
        private IFileProxy m_flowBoundaryLayerProxy;
        private IFileProxy m_serviceLayerProxy;
        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="manager"></param>
        public ProportionalDistributionByArea(int id, IElementListManager manager)
            : base(id, manager)
        {}

        /// <summary>
        /// Rebuilds a proxy from a saved string with both flags false.
        /// </summary>
        private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
        {
            return FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString,false, false);
        }

        #region Properties
        // *** Service Area Layer Name ***

        public string ServiceAreaLayer 
        { 
            get { return m_strServiceArea; }
            set { m_strServiceArea = value; }
        }

        // *** Service Area Layer Manhole Field Name ***

        public string ManholeField
        {
            get { return m_strManholeField; }
            set { m_strManholeField = value; }
        }

        // *** Flow Boundary Layer Name ***

        public string FlowBoundaryLayer 
        {
            get { return m_strFlowBoundary; }
            set { m_strFlowBoundary = value; }
        }

        // *** Flow Boundary Layer Flow Field Name ***

        public string FlowField 
        {
            get { return m_strFlowField; }
            set { m_strFlowField = value; }
        }

        // *** Flow Boundary Layer Boundary Field Name ***

        public string BoundaryField 
        {
            get { return m_strBoundaryField; }
            set { m_strBoundaryField = value; }
        }

        public UnitConversionManager.UnitIndex FlowUnit
        {
            get { return m_FlowUnit; }
            set { m_FlowUnit = value; }
        }

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.ProportionalDistributionByArea; }
        }

        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            // The result unit is whatever unit the boundary flows are given in, not the fixed
            // cubic feet per second of the projection methods.
            get { return FlowUnit; }
        }

        public string ServiceAreaLayerPWPersistenceString
        {
            get { return m_serviceAreaLayerPersistenceString; }
            set { m_serviceAreaLayerPersistenceString = value; }
        }

        public string FlowBoundaryLayerPWPersistenceString
        {
            get { return m_flowBoundaryLayerPWPersistenceString; }
            set { m_flowBoundaryLayerPWPersistenceString = value; }
        }

        public IFileProxy ServiceAreaLayerProxy
        {
            get { return m_serviceLayerProxy; }
            set { m_serviceLayerProxy = value; }
        }

        public IFileProxy FlowBoundaryLayerProxy
        {
            get { return m_flowBoundaryLayerProxy; }
            set { m_flowBoundaryLayerProxy = value; }
        }
        #endregion

        /// <summary>
        /// Create a new unilized engine.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            // Builds the engine from the flow-boundary layer with its flow field, boundary field
            // and flow unit, then the service-area layer with its manhole field. No unit system or
            // densities are set for this method.
            ProportionalDistributionByAreaEngine loadBuildEngine = new ProportionalDistributionByAreaEngine();

            // Layers are looked up by name, so both names must be set again after Initialize; they
            // are handed to the engine undisposed.
            IDataLayer flowBoundaryLayer = context.ActiveEnumDataset.DataLayer(FlowBoundaryLayer);
            loadBuildEngine.InitializeFlowBoundary(
                        flowBoundaryLayer, FlowField,BoundaryField, FlowUnit);
            
            IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayer);
            loadBuildEngine.InitializeServiceArea(serviceAreaLayer,ManholeField);

            return loadBuildEngine;
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            // The base class loads its part first; the rest comes from the
            // PropDistributionByAreaModel row keyed by LoadID.
            base.Initialize(ds, dr);

            DataTable method = ds.Tables["PropDistributionByAreaModel"];
            // Rows.Find needs LoadID as primary key; with no match it returns null and the next
            // line throws.
            DataRow headerRow = method.Rows.Find(dr["LoadID"]);
            // The as string cast turns a DBNull cell into null rather than an empty string.
            ServiceAreaLayerPWPersistenceString = headerRow["ServiceAreaLayer"] as string;
            ManholeField = headerRow["JunctionField"] as string;
            FlowBoundaryLayerPWPersistenceString = headerRow["FlowBoundaryLayer"] as string;
            FlowField = headerRow["FlowField"] as string;
            BoundaryField = headerRow["BoundaryField"] as string;
            // The cell is unboxed straight to the enum, without the int step the population method
            // uses, so it must hold a value of the enum's underlying type; DBNull throws.
            FlowUnit = (UnitConversionManager.UnitIndex) headerRow["FlowUnit"];

            // Names are cleared; the saved layers come back only through the proxies built next.
            ServiceAreaLayer = string.Empty;
            FlowBoundaryLayer = string.Empty;

            ServiceAreaLayerProxy = GetProjectWiseProxy(ServiceAreaLayerPWPersistenceString);
            FlowBoundaryLayerProxy = GetProjectWiseProxy(FlowBoundaryLayerPWPersistenceString);
        }

        public override void Save(DataSet ds)
        {
            // Always adds a fresh header row; saving the same ID twice into one DataSet collides
            // on the LoadID key.
            base.Save(ds);

            DataTable method = ds.Tables["PropDistributionByAreaModel"];
            DataRow headerRow = method.NewRow();
            headerRow["LoadID"] = ID;
            headerRow["ServiceAreaLayer"] = ServiceAreaLayerPWPersistenceString;
            headerRow["JunctionField"] = ManholeField;
            headerRow["FlowBoundaryLayer"] = FlowBoundaryLayerPWPersistenceString;
            headerRow["FlowField"] = FlowField;
            headerRow["BoundaryField"] = BoundaryField;
            // The flow unit is persisted, so FlowResultUnit survives a save and load.
            headerRow["FlowUnit"] = FlowUnit;
            method.Rows.Add(headerRow);
        }

        public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
        {
            // Both layers are disposed when validation ends, whichever check returns.
            using (IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayer))
            using (IDataLayer boundaryLayer = context.ActiveEnumDataset.DataLayer(FlowBoundaryLayer))
            {
                // The first failing check returns false and skips the later ones; this one checks
                // the service-area layer's manhole field against the node element type IDs.
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, 
                                                             serviceAreaLayer, 
                                                             ManholeField, 
                                                             context.NodeDomainElementTypeIDs, 
                                                             progressIndicator, 
                                                             messageHandler))
                {
                    return false;
                }

                // A null proxy skips the check rather than failing.
                if (ServiceAreaLayerProxy != null && (ServiceAreaLayerProxy.EnsureFileIsUpToDate() == false))
                {
                    return false;
                }

                if (FlowBoundaryLayerProxy != null && (FlowBoundaryLayerProxy.EnsureFileIsUpToDate() == false))
                {
                    return false;
                }

                // Compares spatial references of both layers, passing true where the projection
                // methods pass false.
                return ValidationLibrary.VerifySpatialReferences(new IDataLayer[] { serviceAreaLayer, boundaryLayer }, true);
            }
        }
    }
}
