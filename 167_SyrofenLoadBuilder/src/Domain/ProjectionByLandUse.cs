/*
 * Stores the settings of a load-building method that projects flows from land use. The settings
 * are a service-area layer with a manhole field, a land-use layer with a land-type field, and an
 * array of demand densities per area with their unit. Initialize reads them from a
 * ProjectionLandUseModel header row and its child density rows, and Save writes them back the same
 * way. The layers are persisted as serialized strings that become file proxies on load, while the
 * plain layer names are cleared. ValidateInput and NewInitializedLoadBuildEngine look layers up by
 * those names, so the names must be set before either runs.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Framework.Manager;
using Syrofen.Domain;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.ProjectWiseFacade;

namespace Syrofen.LoadBuilder.Domain
{
    /// <summary>
    /// Each instance describes one load, tied to its stored rows through ID, which Save writes as
    /// LoadID and Initialize uses to find the header row.
    /// </summary>
    public class ProjectionByLandUse : LoadBuildMethodBase
    {
        #region members

        // *** Demand Density per land type table ***
        private double[] m_DemandDensities;
        /// <summary>
        /// Unit of the values in m_DemandDensities, passed to the engine with them. Neither Save
        /// nor Initialize stores it, so a loaded instance keeps this GPD-per-acre value unless the
        /// setter changes it.
        /// </summary>
        private UnitConversionManager.UnitIndex m_demandDensitiesPerAreaUnit =
            UnitConversionManager.UnitIndex.GPDPerAcres;

        #endregion

        #region private variables
        /// <summary>
        /// Layer names used to look up data layers in the active dataset; they are never persisted,
        /// and Initialize resets the two layer names to empty.
        /// </summary>
        private string m_strServiceArea = String.Empty;
        private string m_strLandUse = String.Empty;
        private string m_strLandType = String.Empty;
        private string m_strManholeField = String.Empty;

        /// <summary>
        /// Serialized forms of the two layers; these, not the names, are what Save writes and what
        /// Initialize turns into file proxies.
        /// </summary>
        private string m_landUseLayerPWPersistenceString = String.Empty;
        private string m_serviceAreaLayerPersistenceString = String.Empty;
        /// <summary>
        /// Proxies rebuilt from the serialized strings; ValidateInput asks each non-null one to
        /// bring its file up to date and fails if it cannot.
        /// </summary>
        private IFileProxy m_landUseLayerProxy;
        private IFileProxy m_serviceLayerProxy;

        #endregion

        /// <summary>
        /// The constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="manager"></param>
        public ProjectionByLandUse(int id,
            IElementListManager manager)
            : base(id, manager)
        {
        }

        /// <summary>
        /// Rebuilds a proxy from its saved string, passing false for both flags, as the other load
        /// methods here do.
        /// </summary>
        private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
        {
            return FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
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

        // *** Land Use Layer Name ***

        public string LandUseLayer
        {
            get { return m_strLandUse; }
            set { m_strLandUse = value; }
        }

        // *** Land Use Layer LandType Field Name ***

        public string LandTypeField 
        {
            get { return m_strLandType; }
            set { m_strLandType = value; }
        }

        // *** Demand Densities Array accessor ***

        public double[] DemandDensitiesPerArea
        {
            get { return m_DemandDensities; }
            set { m_DemandDensities = value; }
        }

        // *** Demand Density Unit accessor ***
        public UnitConversionManager.UnitIndex DemandDensitiesPerAreaUnit
        {
            get { return m_demandDensitiesPerAreaUnit; }
            set { m_demandDensitiesPerAreaUnit = value; }
        }
        
        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.ProjectionByLandUse; }
        }

        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            // Projection results are always reported in cubic feet per second, whatever unit the
            // densities use; the engine receives both units.
            get { return UnitConversionManager.UnitIndex.CubicFeetPerSecond; }
        }

        public string ServiceAreaLayerPWPersistenceString
        {
            get { return m_serviceAreaLayerPersistenceString; }
            set { m_serviceAreaLayerPersistenceString = value; }
        }

        public string LandUseLayerPWPersistenceString
        {
            get { return m_landUseLayerPWPersistenceString; }
            set { m_landUseLayerPWPersistenceString = value; }
        }

        public IFileProxy ServiceAreaLayerProxy
        {
            get { return m_serviceLayerProxy; }
            set { m_serviceLayerProxy = value; }
        }

        public IFileProxy LandUseLayerProxy
        {
            get { return m_landUseLayerProxy; }
            set { m_landUseLayerProxy = value; }
        }

        #endregion

        /// <summary>
        /// Create a new unilized engine.
        /// </summary>
        /// <param name="context"></param>
        /// <returns></returns>
        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            // Builds the engine from current settings: land-use layer with its land-type field,
            // service-area layer with its manhole field, densities with their unit and the result
            // unit, then the unit system.
            ProjectionByLandUseEngine loadBuildEngine = new ProjectionByLandUseEngine();

            // Lookups are by name, so LandUseLayer and ServiceAreaLayer must be set again after
            // Initialize empties them; unlike in ValidateInput, these layers are not disposed here
            // because the engine is handed them.
            IDataLayer landUseLayer = context.ActiveEnumDataset.DataLayer(LandUseLayer);
            loadBuildEngine.InitializeLandUseLayer(landUseLayer, LandTypeField);

            IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayer);
            loadBuildEngine.InitializeServiceAreaLayer(serviceAreaLayer, ManholeField);
          
            loadBuildEngine.SetDemandDensityPerArea(DemandDensitiesPerAreaUnit, FlowResultUnit, DemandDensitiesPerArea);

            // Whether the run uses SI is judged from the land-use layer alone.
            loadBuildEngine.InitializeUnitSystem(LoadBuilderLibrary.IsSI(landUseLayer));

            return loadBuildEngine;
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            // The base class reads its own part first; the method-specific settings come from the
            // ProjectionLandUseModel row keyed by LoadID.
            base.Initialize(ds, dr);

            DataTable method = ds.Tables["ProjectionLandUseModel"];
            // Rows.Find needs LoadID as that table's primary key; if no row matches it returns
            // null and the next line throws.
            DataRow headerRow = method.Rows.Find(dr["LoadID"]);
            // The as string cast yields null for a DBNull cell, so a missing value loads as null
            // rather than an empty string.
            ServiceAreaLayerPWPersistenceString = headerRow["ServiceAreaLayer"] as string;
            ManholeField = headerRow["JunctionField"] as string;
            LandUseLayerPWPersistenceString = headerRow["LandUseLayer"] as string;
            LandTypeField = headerRow["LandTypeField"] as string;

            // DemandDensitiesPerArea
            DataRow[] demandRows = 
                    headerRow.GetChildRows("ProjectionLandUseModel_DemandDensitiesPerArea");
            // One slot per child row, in the order GetChildRows returns them; with no child rows
            // the array is empty, not null.
            DemandDensitiesPerArea = new double[demandRows.Length];

            for (int i = 0; i < demandRows.Length; i++)
            {
                // Unboxing cast: the cell must hold a double, so DBNull or another numeric type
                // throws InvalidCastException.
                DemandDensitiesPerArea[i] = (double)demandRows[i]["DemandDensityPerArea"];
            }

            // Names are cleared so no stale name survives a load; the saved layers are carried
            // only by the proxies rebuilt below.
            ServiceAreaLayer = string.Empty;
            LandUseLayer = string.Empty;
            ServiceAreaLayerProxy = GetProjectWiseProxy(ServiceAreaLayerPWPersistenceString);
            LandUseLayerProxy = GetProjectWiseProxy(LandUseLayerPWPersistenceString);
        }

        public override void Save(DataSet ds)
        {
            // New rows are always added, never updated; with LoadID as primary key, saving the
            // same ID twice into one DataSet throws ConstraintException.
            base.Save(ds);

            DataTable method = ds.Tables["ProjectionLandUseModel"];
            DataRow headerRow = method.NewRow();
            headerRow["LoadID"] = ID;
            headerRow["ServiceAreaLayer"] = ServiceAreaLayerPWPersistenceString;
            headerRow["JunctionField"] = ManholeField;
            headerRow["LandUseLayer"] = LandUseLayerPWPersistenceString;
            headerRow["LandTypeField"] = LandTypeField;
            method.Rows.Add(headerRow);

            // DemandDensitiesPerArea
            DataTable users = ds.Tables["DemandDensitiesPerArea"];
            // The array starts null, so it must be assigned before Save; each value becomes a
            // child row linked to the header, which is how Initialize finds it again.
            for (int i = 0; i < DemandDensitiesPerArea.Length; i++)
            {
                DataRow newUserRow = users.NewRow();
                newUserRow["DemandDensityPerArea"] = DemandDensitiesPerArea[i];
                // DemandType is written empty; this class keeps only each density's position, not
                // a type.
                newUserRow["DemandType"] = string.Empty;
                newUserRow.SetParentRow(headerRow);
                users.Rows.Add(newUserRow);
            }
            // Accepts changes on the density table only, marking those rows Unchanged; the header
            // row keeps its Added state.
            users.AcceptChanges();
        }

        public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
        {
            // Both layers are disposed when validation ends, whichever check returns.
            using (IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayer))
            using (IDataLayer landUseLayer = context.ActiveEnumDataset.DataLayer(LandUseLayer))
            {
                // Checks run in order and the first failure returns false, skipping the rest; this
                // one checks the service-area layer's manhole field against the node element type
                // IDs.
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, 
                                                             serviceAreaLayer, 
                                                             ManholeField, 
                                                             context.NodeDomainElementTypeIDs, 
                                                             progressIndicator, 
                                                             messageHandler))
                {
                    return false;
                }

                // A null proxy skips the up-to-date check instead of failing it.
                if (LandUseLayerProxy != null && (LandUseLayerProxy.EnsureFileIsUpToDate() == false))
                {
                    return false;
                }

                if (ServiceAreaLayerProxy != null && (ServiceAreaLayerProxy.EnsureFileIsUpToDate() == false))
                {
                    return false;
                }

                // Compares the spatial references of both layers; the projection methods pass
                // false here while the area method passes true.
                return ValidationLibrary.VerifySpatialReferences(new IDataLayer[] { serviceAreaLayer, landUseLayer }, false);
            }
        }
    }
}
