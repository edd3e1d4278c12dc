/*
 * Holds the settings of the population-based proportional distribution load method: three layers
 * (service area, flow boundary, population), the fields read from them, and a flow unit.
 * Initialize and Save move these settings between the object and a
 * PropDistributionByPopulationModel row keyed by LoadID. Layers are persisted as serialized file
 * proxy strings, not as layer names. Initialize rebuilds the proxies from those strings and clears
 * the names. ValidateInput checks the inputs. NewInitializedLoadBuildEngine opens the three layers
 * by name and hands them, with their field names, to a ProportionalDistributionByPopulationEngine.
 */
using System;
using System.Data;

using Syrofen.Framework.Manager;

using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;

using Syrofen.ProjectWiseFacade;

using Syrofen.Domain;

using Syrofen.LoadBuilder.Support;
using Syrofen.LoadBuilder.Calculations;

namespace Syrofen.LoadBuilder.Domain
{
    /// <summary> 
    /// The class contains the logic for Proportional Distribution by Population.
    /// </summary>
    [DataElementTypeAttribute(DataElementTypes.ProportionalDistributionByPopulation)]
    public class ProportionalDistributionByPopulation: LoadBuildMethodBase
    {
        #region Constructors

        public ProportionalDistributionByPopulation(int id, IElementListManager manager)
            : base(id, manager)
        {
        }

        #endregion Constructors

        #region Public Methods

        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Rebuilds a file proxy from its serialized string through the factory. The two false
        /// flags are passed through as they stand.
        /// </summary>
        private IFileProxy GetProjectWiseProxy(string projectWiseSerializedString)
        {
            IFileProxy proxy = FileProxyFactory.CreateAndDeserialize(projectWiseSerializedString, false, false);
            return proxy;
        }

        #endregion Private Methods

        #region Public Properties

        /// <summary>
        /// This name is used to open the service area layer from the active dataset. It is not
        /// saved, and Initialize resets it to empty.
        /// </summary>
        public string ServiceAreaLayer
        {
            get { return m_strServiceArea; }
            set { m_strServiceArea = value; }
        }
        /// <summary>
        /// Saved in the JunctionField column. ValidateInput passes it, with the context's node
        /// element type IDs, to the feature class ID check on the service area layer.
        /// </summary>
        public string ManholeField
        {
            get { return m_strManholeField; }
            set { m_strManholeField = value; }
        }
        public string FlowBoundaryLayer
        {
            get { return m_strFlowBoundary; }
            set { m_strFlowBoundary = value; }
        }
        public string FlowIDField
        {
            get { return m_strFlowIDField; }
            set { m_strFlowIDField = value; }
        }
        public UnitConversionManager.UnitIndex FlowUnit
        {
            get { return m_FlowUnit; }
            set { m_FlowUnit = value; }
        }
        /// <summary>
        /// Saved in the BoundaryIDField column and passed with FlowIDField when the engine's flow
        /// boundary layer is set up.
        /// </summary>
        public string BoundaryField
        {
            get { return m_strBoundaryField; }
            set { m_strBoundaryField = value; }
        }
        public string PopulationLayer
        {
            get { return m_PopulationLayer; }
            set { m_PopulationLayer = value; }
        }
        public string PopulationIDField
        {
            get { return m_strPopulationIDField; }
            set { m_strPopulationIDField = value; }
        }
        public string LandTypeField
        {
            get { return m_strLandTypeField; }
            set { m_strLandTypeField = value; }
        }

        #endregion Public Properties

        #region Protected Properties

        #endregion Protected Properties

        #region LoadBuildMethodBase Region

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.ProportionalDistributionByPopulation; }
        }

        /// <summary>
        /// Results are reported in the unit chosen for this method rather than a fixed unit.
        /// </summary>
        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            get { return this.FlowUnit; }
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
        public string PopulationLayerPWPersistenceString
        {
            get { return m_populationLayerPWPersistenceString; }
            set { m_populationLayerPWPersistenceString = value; }
        }

        public IFileProxy ServiceAreaLayerProxy
        {
            get { return m_serviceLayerProxy; }
            set
            {
                m_serviceLayerProxy = value;
            }
        }

        public IFileProxy FlowBoundaryLayerProxy
        {
            get { return m_flowBoundaryLayerProxy; }
            set
            {
                m_flowBoundaryLayerProxy = value;
            }
        }

        public IFileProxy PopulationLayerProxy
        {
            get { return m_populationLayerProxy; }
            set
            {
                m_populationLayerProxy = value;
            }
        }

        /// <summary>
        /// Each layer is opened from the active dataset by its current name. Because Initialize
        /// empties the names, they have to be set again after loading. The calls run in order: flow
        /// boundary, then service area, then population.
        /// </summary>
        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine(InputDataContext context)
        {
            ProportionalDistributionByPopulationEngine engine = new ProportionalDistributionByPopulationEngine();

            Syrofen.LoadBuilder.Calculations.IDataLayer flowBoundaryLayer = context.ActiveEnumDataset.DataLayer(this.FlowBoundaryLayer);
            engine.InitializeFlowBoundaryLayer(flowBoundaryLayer, FlowIDField, BoundaryField);

            Syrofen.LoadBuilder.Calculations.IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer(this.ServiceAreaLayer);
            engine.InitializeServiceAreaLayer(serviceAreaLayer, ManholeField);

            Syrofen.LoadBuilder.Calculations.IDataLayer populationLayer = context.ActiveEnumDataset.DataLayer(this.PopulationLayer);
            engine.InitializePopulationLayer(populationLayer, LandTypeField, PopulationIDField);

            return engine;
        }

        /// <summary>
        /// Finds this method's row by LoadID. Rows.Find needs a primary key on the table and
        /// returns null when no row matches, in which case the column reads below fail.
        /// </summary>
        public override void Initialize(DataSet ds, DataRow dr)
        {
            base.Initialize(ds, dr);

            DataTable tbl = ds.Tables["PropDistributionByPopulationModel"];
            DataRow row = tbl.Rows.Find(dr["LoadID"]);

            // The as string casts turn DBNull cells into null instead of throwing.
            ServiceAreaLayerPWPersistenceString = row["ServiceAreaLayer"] as string;
            ManholeField = row["JunctionField"] as string;
            FlowBoundaryLayerPWPersistenceString = row["FlowBoundaryLayer"] as string;
            FlowIDField = row["FlowIDField"] as string;
            BoundaryField = row["BoundaryIDField"] as string;
            // The cell is unboxed as an int, so the column must hold an int. Save writes the enum
            // value into the same column.
            FlowUnit = (UnitConversionManager.UnitIndex)((int)row["FlowUnit"]);
            PopulationLayerPWPersistenceString = row["PopulationLayer"] as string;
            PopulationIDField = row["PopulationIDField"] as string;
            LandTypeField = row["LandTypeField"] as string;

            // Layer names are not persisted, so they are empty after loading.
            ServiceAreaLayer = string.Empty;
            FlowBoundaryLayer = string.Empty;
            PopulationLayer = string.Empty;

            // Each proxy is rebuilt from the persistence string read above.
            ServiceAreaLayerProxy = GetProjectWiseProxy(ServiceAreaLayerPWPersistenceString);
            FlowBoundaryLayerProxy = GetProjectWiseProxy(FlowBoundaryLayerPWPersistenceString);
            PopulationLayerProxy = GetProjectWiseProxy(PopulationLayerPWPersistenceString);
        }

        /// <summary>
        /// The base writes its own data first. Then one row keyed by ID is added, with the same
        /// columns that Initialize reads.
        /// </summary>
        public override void Save(DataSet ds)
        {
            base.Save(ds);

            DataTable tbl = ds.Tables["PropDistributionByPopulationModel"];
            DataRow row = tbl.NewRow();

            row["LoadID"] = this.ID;
            row["ServiceAreaLayer"] = this.ServiceAreaLayerPWPersistenceString;
            row["JunctionField"] = this.ManholeField;
            row["FlowBoundaryLayer"] = this.FlowBoundaryLayerPWPersistenceString;
            row["FlowIDField"] = this.FlowIDField;
            row["BoundaryIDField"] = this.BoundaryField;
            row["FlowUnit"] = this.FlowUnit;
            row["PopulationLayer"] = this.PopulationLayerPWPersistenceString;
            row["PopulationIDField"] = this.PopulationIDField;
            row["LandTypeField"] = this.LandTypeField;
            tbl.Rows.Add(row);
        }

        /// <summary>
        /// Both layers are opened inside using blocks, so they are disposed on every return path.
        /// The checks run in order and the first failure returns false: the service area field IDs,
        /// then each proxy that is present, then the spatial references. Only the service area and
        /// flow boundary layers take part in the spatial reference check.
        /// </summary>
        public override bool ValidateInput(IMessageHandler messageHandler, IProgressIndicator progressIndicator,
            InputDataContext context)
        {
            using (
                IDataLayer serviceLayer = context.ActiveEnumDataset.DataLayer(this.ServiceAreaLayer))
            {
                using (IDataLayer flowBoundaryLayer = context.ActiveEnumDataset.DataLayer(this.FlowBoundaryLayer))
                {
                    // Validate Service Area Field Type
                    if (!ValidationLibrary.VerifyFeatureClassIDs(context.ActiveDomainDataSet, serviceLayer,
                                                                 this.ManholeField,
                                                                 context.NodeDomainElementTypeIDs,
                                                                 progressIndicator, messageHandler))
                    {
                        return false;
                    }

                    if (ServiceAreaLayerProxy != null && !ServiceAreaLayerProxy.EnsureFileIsUpToDate())
                    {
                        return false;
                    }

                    if (FlowBoundaryLayerProxy != null && !FlowBoundaryLayerProxy.EnsureFileIsUpToDate())
                    {
                        return false;
                    }

                    if (PopulationLayerProxy != null && !PopulationLayerProxy.EnsureFileIsUpToDate())
                    {
                        return false;
                    }

                    // Verify spatial references of the service area and flow boundary layers
                    return ValidationLibrary.VerifySpatialReferences(new IDataLayer[] { serviceLayer, flowBoundaryLayer }, true);
                }
            }
        }

        #endregion

        #region Private Variables

        /// <summary>
        /// Has no initializer, so it holds the enum's default value until it is set.
        /// </summary>
        private UnitConversionManager.UnitIndex m_FlowUnit;
        private string m_strServiceArea = String.Empty;
        private string m_strFlowBoundary = String.Empty;
        private string m_strFlowIDField = String.Empty;
        private string m_strManholeField = String.Empty;
        private string m_strBoundaryField = String.Empty;
        private string m_PopulationLayer = String.Empty;
        private string m_strPopulationIDField = String.Empty;
        private string m_strLandTypeField = String.Empty;

        /// <summary>
        /// Serialized proxy strings. These, not the layer names, are what Save writes.
        /// </summary>
        private string m_flowBoundaryLayerPWPersistenceString = string.Empty;
        private string m_serviceAreaLayerPersistenceString = string.Empty;
        private string m_populationLayerPWPersistenceString = string.Empty;
        /// <summary>
        /// ValidateInput skips any proxy that is null.
        /// </summary>
        private IFileProxy m_flowBoundaryLayerProxy;
        private IFileProxy m_serviceLayerProxy;
        private IFileProxy m_populationLayerProxy;

        #endregion Private Variables
    }
}
