/*
 * Saves, restores and validates the settings of a load-building method that aggregates billing
 * meter usage onto service areas, and builds the engine that runs it. Save writes one row to the
 * "BillingMeterAggregationModel" table after the base class saves its own data, then saves the
 * customer field mappings. Initialize reads that row back by LoadID and rebuilds both file proxies
 * from their stored strings. It also leaves both layer names empty. NewInitializedLoadBuildEngine
 * and ValidateInput therefore look layers up by whatever names are assigned after Initialize runs.
 */
using System;
using System.Data;
using Syrofen.Framework.Manager;
using Syrofen.LoadBuilder.Calculations;
using Syrofen.LoadBuilder.Support;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Units;
using Syrofen.Support.User;

namespace Syrofen.LoadBuilder.Domain
{
    public class BillingMeterAggregation : LoadBuildMeterMethodBase
    {
        #region Construction and disposal

        public BillingMeterAggregation( int id, IElementListManager manager )
            : base( id, manager )
        {
        }

        /// <summary>
        /// Rebuilds a file proxy from the serialized string kept in the dataset. The two false
        /// flags are passed to the factory as they stand.
        /// </summary>
        private IFileProxy GetProjectWiseProxy( string projectWiseSerializedString )
        {
            IFileProxy proxy = FileProxyFactory.CreateAndDeserialize( projectWiseSerializedString, false, false );

            return proxy;
        }

        #endregion // Construction and disposal

        #region Public properties

        /// <summary>
        /// Layer name, not a stored value: Save never writes it, and Initialize resets it to an
        /// empty string.
        /// </summary>
        private string m_strServiceArea;

        public string ServiceAreaLayer
        {
            get { return m_strServiceArea; }
            set { m_strServiceArea = value; }
        }

        private string m_strManholeField;

        public string ManholeField
        {
            get { return m_strManholeField; }
            set { m_strManholeField = value; }
        }

        private string m_strLoadType;
        public string LoadTypeField
        {
            get { return m_strLoadType; }
            set { m_strLoadType = value; }
        }

        public override LoadBuilderMethods LoadBuilderMethod
        {
            get { return LoadBuilderMethods.BillingMeterAggregation; }
        }

        /// <summary>
        /// Flow results are reported in whatever unit was chosen for the usage field.
        /// </summary>
        public override UnitConversionManager.UnitIndex FlowResultUnit
        {
            get { return UsageFieldFlowUnit; }
        }

        private string m_serviceAreaLayerPersistenceString;

        public string ServiceAreaLayerPWPersistenceString
        {
            get { return m_serviceAreaLayerPersistenceString; }
            set { m_serviceAreaLayerPersistenceString = value; }
        }

        private string m_billingMeterLayerPersistenceString;

        public string BillingMeterLayerPWPersistenceString
        {
            get { return m_billingMeterLayerPersistenceString; }
            set { m_billingMeterLayerPersistenceString = value; }
        }

        private IFileProxy m_serviceLayerProxy;

        public IFileProxy ServiceAreaLayerProxy
        {
            get { return m_serviceLayerProxy; }
            set { m_serviceLayerProxy = value; }
        }

        private IFileProxy m_billingLayerProxy;

        public IFileProxy BillingMeterLayerProxy
        {
            get { return m_billingLayerProxy; }
            set { m_billingLayerProxy = value; }
        }

        #endregion // Public properties

        #region Save

        /// <summary>
        /// The column names written here must match those Initialize reads. Note that ManholeField
        /// is stored under "JunctionField" and LoadTypeField under "UsageTypeField".
        /// </summary>
        public override void Save( DataSet ds )
        {
            base.Save( ds );

            DataTable table = ds.Tables[ "BillingMeterAggregationModel" ];
            DataRow row = table.NewRow();
            row[ "LoadID" ] = ID;
            row[ "ServiceAreaLayer" ] = ServiceAreaLayerPWPersistenceString;
            row[ "JunctionField" ] = ManholeField;
            row[ "BillingMeterLayer" ] = BillingMeterLayerPWPersistenceString;
            row[ "UsageTypeField" ] = LoadTypeField;
            row[ "UsageField" ] = UsageField;
            // The unit enum is written as its integer text; for example, index 3 becomes "3".
            // Initialize reads it back with an (int) cast, so the column must be typed as an
            // integer for the text to be converted on storage.
            row[ "UsageFieldFlowUnit" ] = ( (int)UsageFieldFlowUnit ).ToString();
            row[ "ImportCustomers" ] = ImportMetersAsCustomers.ToString();
            // A null or empty customer key field is stored as an empty string, never as null.
            row[ "CustomerKeyField" ] = ( ( string.IsNullOrEmpty ( CustomerIDField ) ) ? string.Empty : CustomerIDField );
            table.Rows.Add( row );

            // Customer field mappings are saved only after the method row has been added.
            SaveCustomerFieldMappings( ds );
        }
        #endregion // Save

        #region Initialization and Validation

        public override ILoadBuildEngineMethod NewInitializedLoadBuildEngine( InputDataContext context )
        {
            BillingMeterAggregationEngine engine = new BillingMeterAggregationEngine();

            IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer( ServiceAreaLayer );
            IDataLayer billingMeterLayer = context.ActiveEnumDataset.DataLayer( BillingMeterLayer );

            engine.InitializeServiceArea( serviceAreaLayer, ManholeField );
            // The customer ID field reaches the engine only when meters are imported as customers;
            // otherwise the engine receives null.
            engine.InitializeBillingMeter( billingMeterLayer, ( ImportMetersAsCustomers ? CustomerIDField : null ), LoadTypeField, UsageField, UsageFieldFlowUnit );

            return engine;
        }

        public override void Initialize( DataSet ds, DataRow dr )
        {
            base.Initialize( ds, dr );

            DataTable table = ds.Tables[ "BillingMeterAggregationModel" ];
            // Rows.Find needs LoadID to be the table's primary key. The row saved for this ID must
            // exist, because the next lines read from it directly.
            DataRow methodRow = table.Rows.Find( dr[ "LoadID" ] );
            BillingMeterLayerPWPersistenceString = methodRow[ "BillingMeterLayer" ] as string;
            ServiceAreaLayerPWPersistenceString = methodRow[ "ServiceAreaLayer" ] as string;
            UsageField = methodRow[ "UsageField" ] as string;
            UsageFieldFlowUnit = (UnitConversionManager.UnitIndex)(int)methodRow[ "UsageFieldFlowUnit" ];
            ManholeField = methodRow[ "JunctionField" ] as string;
            LoadTypeField = methodRow[ "UsageTypeField" ] as string;
            // Only the persistence strings are restored; the layer names start empty.
            BillingMeterLayer = string.Empty;
            ServiceAreaLayer = string.Empty;
            ServiceAreaLayerProxy = GetProjectWiseProxy( ServiceAreaLayerPWPersistenceString );
            BillingMeterLayerProxy = GetProjectWiseProxy( BillingMeterLayerPWPersistenceString );

            // When the ImportCustomers column is absent or null, the code falls back to not
            // importing and an empty customer key field. This keeps CustomerIDField from being
            // null.
            if ( methodRow.Table.Columns.Contains( "ImportCustomers" ) && ( methodRow.IsNull( "ImportCustomers" ) == false ) )
            {
                ImportMetersAsCustomers = (bool)methodRow[ "ImportCustomers" ];
                CustomerIDField = methodRow[ "CustomerKeyField" ] as string;
            }
            else
            {   //  A missing import row would otherwise cause a null table cell reference ahead because of dataset column mismatch for batching.
                ImportMetersAsCustomers = false;
                CustomerIDField = string.Empty; //  Stop polluting the rest-of-the-world with null references.
            }
        }

        public override bool ValidateInput( IMessageHandler messageHandler, IProgressIndicator progressIndicator, InputDataContext context )
        {
            // Both layers are disposed when the using blocks end, whichever return is taken.
            using ( IDataLayer serviceAreaLayer = context.ActiveEnumDataset.DataLayer( ServiceAreaLayer ) )
            using ( IDataLayer meterLayer = context.ActiveEnumDataset.DataLayer( BillingMeterLayer ) )
            {
                // The checks run in order, and the first one that fails returns false. A proxy
                // that is null skips its up-to-date check. The final result comes from the spatial
                // reference check on both layers.
                if ( ValidationLibrary.VerifyFeatureClassIDs( context.ActiveDomainDataSet, serviceAreaLayer, ManholeField, context.NodeDomainElementTypeIDs, progressIndicator, messageHandler ) == false )
                {
                    return false;
                }

                if ( ( ServiceAreaLayerProxy != null ) && ( ServiceAreaLayerProxy.EnsureFileIsUpToDate() == false ) )
                {
                    return false;
                }

                if ( ( BillingMeterLayerProxy != null ) && ( BillingMeterLayerProxy.EnsureFileIsUpToDate() == false ) )
                {
                    return false;
                }

                return ValidationLibrary.VerifySpatialReferences( new IDataLayer[] { serviceAreaLayer, meterLayer }, true );
            }
        }
        #endregion // Initialization and Validation
    }
}
