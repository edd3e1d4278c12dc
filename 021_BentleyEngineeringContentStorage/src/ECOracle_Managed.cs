namespace Bentley.EngineeringContent.Storage.Oracle {
    
    using Bentley.Ogc.SpatialReferenceSystems;
    
    
    /// <summary>
    /// Provides members for accessing information about and the values of an
    /// IECOracleRasterDataAssociation.
    /// </summary>
    public class ECOracleRasterDataAssociation : Bentley.EngineeringContent.Geometry.IECSpatialDataAssociation {
        
        /// <summary>
        /// The local file name for the spatial data.
        /// </summary>
        private string m_fileName;
        
        private string m_metadata;
        
        private Bentley.Ogc.SpatialReferenceSystems.IOgcSpatialReference m_spatialReference;

        private int m_rid;

        private string m_rasterTableName;

        private string m_compressionType;

        private double m_compressionQuality;
        
        /// <summary>
        /// FileName Property
        /// </summary>
        public virtual string FileName {
            get {
                return m_fileName;
            }
            set {
                m_fileName = value;
            }
        }
        
        /// <summary>
        /// Spatial Reference Property
        /// </summary>
        public virtual IOgcSpatialReference SpatialReference {
            get {
                return m_spatialReference;
            }
            set {
                m_spatialReference = value;
            }
        }
        
        /// <summary>
        /// Metadata Property
        /// </summary>
        public virtual string Metadata {
            get {
                return m_metadata;
            }
            set {
                m_metadata = value;
            }
        }

        /// <summary>
        /// Key Property  - Used internally during a save when the spatial file has not yet
        /// been saved for the first time. Key for this given type of file is made up of the
        /// RasterTableName + ':' + RId
        /// </summary>
        public virtual string Key {
            // Splits the value at the first colon into the table name and raster id. For example,
            // "RT:42" gives the table "RT" and id 42. With no colon, the table becomes empty and
            // the id becomes -1. A non-numeric id after the colon makes int.Parse throw, and a
            // null value throws when IndexOf is called.
            get {
                return m_rasterTableName + ':' + m_rid;
            }
            set {
                int index;

                index = value.IndexOf(':');

                if ((index < 0)) {
                    m_rasterTableName = string.Empty;
                    m_rid = -1;
                } else {
                    m_rasterTableName = value.Substring(0, index);
                    m_rid = int.Parse(value.Substring((index + 1)));
                }
            }

        }

        /// <summary>
        /// RasterID Property.
        /// </summary>
        public int  RasterID {
            get {
                return m_rid;
            }
            set {
                m_rid = value;
            }
        }
        
        /// <summary>
        /// RasterTable Name Property.
        /// </summary>
        public string RasterTableName {
            get {
                return m_rasterTableName;
            }
            set {
                m_rasterTableName = value;
            }
        }

        /// <summary>
        /// Compression Type Property. Defaults to null.
        /// </summary>
        public string CompressionType {
            get {
                return m_compressionType;
            }
            set {
                m_compressionType = value;
            }
        }

        /// <summary>
        /// Compression Quality Property.
        /// </summary>
        public double CompressionQuality {
            get {
                return m_compressionQuality;
            }
            set {
                m_compressionQuality = value;
            }
        }
    }
    
    /// <summary>
    /// Provides object-to-relational storage for an Oracle database.
    /// </summary>
    public class ECObjectToOracleStorage :
            Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.ECObjectToRelationalStorage,
            Bentley.EngineeringContent.Storage.IECOpenableStorage,
            Bentley.EngineeringContent.Storage.IECAppearanceStorage {
        
        private Bentley.ECObjects.Schema.IECClass m_serviceNameOpenParameters;
        
        private Bentley.ECObjects.Schema.IECClass m_rawOpenParameters;

        private System.Collections.Generic.IDictionary<string, int> m_queryableClasses;

        /// <summary>
        /// Initializes a new instance of the ECObjectToOracleStorage class with the given schema
        /// </summary>
        /// <param name="schema">The schema for the storage loader to use to open a storage.</param>
        public ECObjectToOracleStorage(Bentley.ECObjects.Schema.IECSchema schema) {
            m_serviceNameOpenParameters = null;
            m_rawOpenParameters = null;
            m_queryableClasses = null;
            this.m_schema = schema;
            // Create an event handler object
            Bentley.EngineeringContent.Storage.Oracle.ECOracleRelationalStorageEventHandler eventHandler = new Bentley.EngineeringContent.Storage.Oracle.ECOracleRelationalStorageEventHandler();
            // We want to watch the InsertingObject event and assign the appropriate ids
            this.InsertingObject += new Bentley.EngineeringContent.Storage.ECInsertingObjectEventHandler(eventHandler.InsertingObjectGenerateNumericIdEventHandler);
            // We want to watch the UpdatingObject event and derive the identifier for ourselves
            this.UpdatingObject += new Bentley.EngineeringContent.Storage.ECUpdatingObjectEventHandler(eventHandler.UpdatingObjectGenerateIdEventHandler);
        }
        
        // For consistent creation with the IECOpenable storages.
        public ECObjectToOracleStorage() {
            m_serviceNameOpenParameters = null;
            m_rawOpenParameters = null;
            m_queryableClasses = null;
            this.m_schema = null;
            // Create an event handler object
            Bentley.EngineeringContent.Storage.Oracle.ECOracleRelationalStorageEventHandler eventHandler = new Bentley.EngineeringContent.Storage.Oracle.ECOracleRelationalStorageEventHandler();
            // We want to watch the InsertingObject event and assign the appropriate ids
            this.InsertingObject += new Bentley.EngineeringContent.Storage.ECInsertingObjectEventHandler(eventHandler.InsertingObjectGenerateNumericIdEventHandler);
            // We want to watch the UpdatingObject event and derive the identifier for ourselves
            this.UpdatingObject += new Bentley.EngineeringContent.Storage.ECUpdatingObjectEventHandler(eventHandler.UpdatingObjectGenerateIdEventHandler);
        }
        
        /// <summary>
        /// Closing a storage that is not open does nothing. When it is open, the session must be an
        /// ECOracleRelationalStorageSession, because any other type makes the cast yield null and
        /// the call then throws.
        /// </summary>
        public void Close() {
            if (this.IsOpen) {
                // Release the extra references we hold to stuff we don't control
                (this.m_relationalStorageSession as Bentley.EngineeringContent.Storage.Oracle.ECOracleRelationalStorageSession).ReleaseResources();
                // We need to clear the m_relationalStorageSession.
                this.m_relationalStorageSession = null;
            }
        }
        
        /// <summary>
        /// The storage counts as open only when a session exists and that session reports itself
        /// valid. A session that is still held but invalid counts as closed.
        /// </summary>
        public bool IsOpen {
            [return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)]
            get {
                bool returnIsOpen = false;
                // The field is read once into a local, so the null check and the IsValid call both
                // act on the same session object.
                Bentley.EngineeringContent.Storage.ObjectToRelationalStorage.IECRelationalStorageSession session = this.m_relationalStorageSession;
                if ((null != session)) {
                    bool tempReturnIsOpen;
                    if (!session.IsValid) {
                        tempReturnIsOpen = returnIsOpen;
                    } else {
                        tempReturnIsOpen = true;
                    }
                    returnIsOpen = tempReturnIsOpen;
                }
                return returnIsOpen;
            }
        }
    }
}
