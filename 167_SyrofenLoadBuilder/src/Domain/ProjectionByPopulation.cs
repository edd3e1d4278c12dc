/*
 * Stores the settings of a load-building method that projects flows from population. The settings
 * are a service-area layer with a manhole field, and a population layer with a density-type field,
 * a density field and its unit. It also holds per-capita demand densities and their unit.
 * Initialize reads these from a ProjectionPopulationModel header row and its child density rows,
 * and Save writes them back. Layers are persisted only as serialized strings that become file
 * proxies, so the layer names must be set again before ValidateInput or
 * NewInitializedLoadBuildEngine look them up.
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
    /// Each instance describes one load, keyed in the stored tables by its ID written as LoadID.
    /// </summary>
    public class ProjectionByPopulation : LoadBuildMethodBase
    {
        #region members

        // *** Demand Density per population table ***
        private double[] m_DemandDensities;
        /// <summary>
        /// Unit of the per-capita densities, handed to the engine. It is neither saved nor loaded,
        /// so a loaded instance keeps this GPD-per-capita value unless the setter changes it.
        /// </summary>
        private UnitConversionManager.UnitIndex m_demandDensitiesPerCapitaUnit =
            UnitConversionManager.UnitIndex.GPDPerCapita;
        /// <summary>
        /// Unit of the population density field's values; unlike the demand unit, Save stores it
        /// and Initialize restores it.
        /// </summary>
        private UnitConversionManager.UnitIndex m_PopulationDensityUnit =
            UnitConversionManager.UnitIndex.PersonsPerAcre;

        #endregion

        #region private variables
        /// <summary>
        /// Names used for dataset lookups; only the field names are persisted, and Initialize
        /// clears the two layer names.
        /// </summary>
        private string m_strServiceArea = String.Empty;
        private string m_strPopulation = String.Empty;
        private string m_strPopulationDensityTypeField = String.Empty;
        private string m_strPopulationDensityField = string.Empty;
        private string m_strManholeField = String.Empty;
        /// <summary>
        /// Serialized layer references that Save writes and Initialize turns into proxies.
        /// </summary>
        private string m_serviceAreaLayerPersistenceString = String.Empty;
        private string m_populationLayerPWPersistenceString = String.Empty;
        /// <summary>
        /// ValidateInput checks each non-null proxy is up to date and fails if not.
        /// </summary>
        private IFileProxy m_populationLayerProxy;
        private IFileProxy m_serviceLayerProxy;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="id"></param>
        /// <param name="manager"></param>
        public ProjectionByPopulation(int id, IElementListManager manager)
            : base(id, manager)
        { }

        /// <summary>
        /// Rebuilds a proxy from its saved string with both flags false.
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

        // *** Population Layer Name ***

        public string PopulationLayer 
        { 
            get { return m_strPopulation; } 
            set { m_strPopulation = value; }
        }

        // *** Population Layer PopulationDensityType Field Name ***

        public string PopulationDensityTypeField 
        {
            get { return m_strPopulationDensityTypeField; }
            set { m_strPopulationDensityTypeField = value; }
        }

        // *** Population Layer PopulationDensity Field Name ***

        public string PopulationDensityField
        {
            get { return m_strPopulationDensityField; }
            set { m_strPopulationDensityField = value; }
        }

        // *** Population Density Unit accessor ***

        public UnitConversionManager.UnitIndex PopulationDensityUnit
        {
            get { return m_PopulationDensityUnit; }
            set { m_PopulationDensityUnit = value; }
        }

        // *** Demand Densities Array accessor ***

        public double[] DemandDensitiesPerCapita
        {
            get { return m_DemandDensities; }
            set { m_DemandDensities = value; }
        }

        // *** Demand Density Unit accessor ***

        public UnitConversionManager.UnitIndex DemandDensitiesPerCapitaUnit
        {
            get { return m_demandDensitiesPerCapitaUnit; }
            set { m_demandDensitiesPerCapitaUnit = value; }
        }
        
        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.ProjectionByPopulation; }
        }

        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            // Results are always in cubic feet per second; the engine receives this alongside the
            // density units.
            get { return UnitConversionManager.UnitIndex.CubicFeetPerSecond; }
        }

        public string ServiceAreaLayerPWPersistenceString
        {
            get { return m_serviceAreaLayerPersistenceString; }
            set { m_serviceAreaLayerPersistenceString = value; }
        }

        public string PopulationLayerPWPersistenceString
        {
            get { return m_populationLayerPWPersistenceString; }
            set { m_populationLayerPWPersistenceString = value; }
        }

        public IFileProxy ServiceAreaLayerProxy
        {
            get { return m_serviceLayerProxy; }
            set { m_serviceLayerProxy = value; }
        }

        public IFileProxy PopulationLayerProxy
        {
            get { return m_populationLayerProxy; }
            set { m_populationLayerProxy = value; }
        }

        #endregion

        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            // Builds the engine from current settings: population layer and density-type field,
            // service-area layer and manhole field, then density field, both density units, result
            // unit and densities, then the unit system.
            ProjectionByPopulationEngine loadBuildEngine = new ProjectionByPopulationEngine();
        
            // Layers are looked up by name, so both names must be set after Initialize empties
            // them; these layers go to the engine and are not disposed here.
            IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayer);
            IDataLayer populationLayer = context.ActiveEnumDataset.DataLayer(PopulationLayer);
            
            loadBuildEngine.InitializePopulationLayer(populationLayer, PopulationDensityTypeField);
            loadBuildEngine.InitializeServiceAreaLayer(serviceAreaLayer, ManholeField);
            // The population density unit and the per-capita demand unit both reach the engine
            // with the fixed result unit, so a change to either property changes the computed
            // flows.
            loadBuildEngine.InitializeDensityPerCapita(
                    PopulationDensityField, 
                    PopulationDensityUnit, 
                    DemandDensitiesPerCapitaUnit, 
                    FlowResultUnit,
                    DemandDensitiesPerCapita);

            // Here the SI decision comes from the service-area layer, whereas the land-use method
            // judges it from its land-use layer.
            loadBuildEngine.InitializeUnitSystem(LoadBuilderLibrary.IsSI(serviceAreaLayer));
            
            return loadBuildEngine;
        }

        public override void Initialize(DataSet ds, DataRow dr)
        {
            // The base class reads its part first; the rest comes from the
            // ProjectionPopulationModel row keyed by LoadID.
            base.Initialize(ds, dr);

            DataTable method = ds.Tables["ProjectionPopulationModel"];
            // Rows.Find needs LoadID as primary key; with no matching row it returns null and the
            // next line throws.
            DataRow headerRow = method.Rows.Find(dr["LoadID"]);
            // The as string cast turns a DBNull cell into null, not an empty string.
            ServiceAreaLayerPWPersistenceString = headerRow["ServiceAreaLayer"] as string;
            ManholeField = headerRow["JunctionField"] as string;
            PopulationLayerPWPersistenceString = headerRow["PopulationLayer"] as string;
            PopulationDensityTypeField = headerRow["PopulationDensityTypeField"] as string;
            PopulationDensityField = headerRow["PopulationDensityField"] as string;
            // The cell is unboxed to int first and then converted to the enum, so the stored value
            // must be a boxed int; DBNull throws.
            PopulationDensityUnit = (UnitConversionManager.UnitIndex)(int)headerRow["PopulationDensityUnit"];

            // Layer names are cleared; the saved layers survive only through the proxies built at
            // the end.
            ServiceAreaLayer = string.Empty;
            PopulationLayer = string.Empty;

            // DemandDensitiesPerCapita
            DataRow[] demandRows =
                headerRow.GetChildRows("ProjectionPopulationModel_DemandDensitiesPerCapita");
            // One slot per child row in GetChildRows order; with no child rows the array is empty,
            // not null.
            DemandDensitiesPerCapita = new double[demandRows.Length];

            for (int i = 0; i < demandRows.Length; i++)
            {
                // The cell must hold a double, or the unboxing cast throws InvalidCastException.
                DemandDensitiesPerCapita[i] = (double)demandRows[i]["DemandDensityPerCapita"];
            }
            ServiceAreaLayerProxy = GetProjectWiseProxy(ServiceAreaLayerPWPersistenceString);
            PopulationLayerProxy = GetProjectWiseProxy(PopulationLayerPWPersistenceString);
        }

        public override void Save(DataSet ds)
        {
            // Always adds a fresh header row; saving the same ID twice into one DataSet breaks the
            // LoadID key that Initialize depends on.
            base.Save(ds);

            DataTable method = ds.Tables["ProjectionPopulationModel"];
            DataRow headerRow = method.NewRow();
            headerRow["LoadID"] = ID;
            headerRow["ServiceAreaLayer"] = ServiceAreaLayerPWPersistenceString;
            headerRow["JunctionField"] = ManholeField;
            headerRow["PopulationLayer"] = PopulationLayerPWPersistenceString;
            headerRow["PopulationDensityTypeField"] = PopulationDensityTypeField;
            headerRow["PopulationDensityField"] = PopulationDensityField;
            // Stored as the enum value; Initialize reads it back through an int cast, so the
            // column must hand back an int.
            headerRow["PopulationDensityUnit"] = PopulationDensityUnit;
            method.Rows.Add(headerRow);

            // DemandDensitiesPerCapita
            DataTable users = ds.Tables["DemandDensitiesPerCapita"];
            // The array starts null and must be assigned before Save; each density becomes a child
            // row linked to the header so Initialize can find it through the relation.
            for (int i = 0; i < DemandDensitiesPerCapita.Length; i++)
            {
                DataRow newUserRow = users.NewRow();
                // DemandType is left empty; only a density's position carries meaning here.
                newUserRow["DemandType"] = string.Empty;
                newUserRow["DemandDensityPerCapita"] = DemandDensitiesPerCapita[i];
                newUserRow.SetParentRow(headerRow);
                users.Rows.Add(newUserRow);
            }
            // Accepts changes on the density table only; the added header row stays in the Added
            // state.
            users.AcceptChanges();
        }

        public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context)
        {
            // Both layers are disposed when the block exits, on any return.
            using (IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(ServiceAreaLayer))
            using (IDataLayer populationLayer = context.ActiveEnumDataset.DataLayer(PopulationLayer))
            {
                // The first failing check returns false and skips the rest; this one checks the
                // manhole field of the service-area layer against the node element type IDs.
                if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, 
                                                             serviceAreaLayer, 
                                                             ManholeField, 
                                                             context.NodeDomainElementTypeIDs, 
                                                             progressIndicator, 
                                                             messageHandler))
                {
                    return false;
                }

                // A null proxy skips the check rather than failing it.
                if (ServiceAreaLayerProxy != null && (ServiceAreaLayerProxy.EnsureFileIsUpToDate() == false))
                {
                    return false;
                }

                if (PopulationLayerProxy != null && (PopulationLayerProxy.EnsureFileIsUpToDate() == false))
                {
                    return false;
                }

                // Compares the spatial references of both layers, passing false as the other
                // projection method does.
                return ValidationLibrary.VerifySpatialReferences(new IDataLayer[] { serviceAreaLayer, populationLayer }, false);
            }
        }
    }
}
