/*
 * Opens and caches Oracle-backed EC storage sessions, each giving the model builder one lazily
 * loaded schema and a relational storage over it. HmOracleSessionManager hands out sessions keyed
 * by user name, connection string and user-tables flag, and opens a new one through
 * OpenOracleConnection only when no cached entry matches. Within a session, the first read of
 * ECSchema builds the storage, can narrow it to user tables, takes the schema from it and keeps an
 * XML copy in memory. RestoreSchemaToOriginalState rebuilds the schema from that copy and drops
 * the storage so it is recreated around the restored schema.
 */
using System;
using System.Collections.Generic;


using System.IO;


using Syrofen.Support.Support;
using Syrofen.ModelBuilder;
using Syrofen.Support.Library;



using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.EngineeringContent.Schema;
using Bentley.EngineeringContent.Geometry;
using Bentley.EngineeringContent.Storage;
using Bentley.EngineeringContent.SelectionCriteria;
using Bentley.EngineeringContent.Storage.ObjectToRelationalStorage;
using Bentley.EngineeringContent.Storage.Oracle;

namespace Syrofen.ModelBuilder {
    public class HmOracleSession : IHmECConnectionAdapter, IDisposable {
        internal HmOracleSession(string userName, string connectionInfoString) {
            m_UserName = userName;
            m_ConnectionInfoString = connectionInfoString;
        }

        /// <summary>
        /// An already open session is reused. Otherwise a null password makes the UI callback
        /// prompt for one, and a null reply returns false without creating a session. A session
        /// that is not valid, whether new or reused, is disposed, so true means a usable session
        /// remains. The flag is stored before any check, so even a failed call records it.
        /// </summary>
        public bool OpenOracleConnection(string password, bool retrieveOnlyUserTables) {
            m_RetrieveOnlyUserTables = retrieveOnlyUserTables;
            if (null == m_OracleSession) {
                if (null == password) {
                    password = HmModelBuilderUICallbackManager.UICallback.RequestOraclePassword(m_UserName, m_ConnectionInfoString, retrieveOnlyUserTables);
                    if (null == password) {
                        return false;
                    }
                }
                m_OracleSession = new ECOracleRelationalStorageSession(m_UserName, password, m_ConnectionInfoString);
            }

            if (!m_OracleSession.IsValid) {
                this.Dispose();
            }

            return null != m_OracleSession;
        }

        /// <summary>
        /// Clears the schema and storage along with the session, so the next ECSchema read reloads
        /// from storage and overwrites the serialized snapshot.
        /// </summary>
        public void Dispose() {
            m_Schema = null;
            m_OracleStorage = null;

            if (null != m_OracleSession) {
                m_OracleSession.ReleaseResources();
                m_OracleSession = null;
            }
        }

        #region IHmECConnectionAdapter Members
        // The IHmECConnectionAdapter is the interface implementation for this class
        // It's responsible for retrieving the schema as an IECSchema, 
        // the storage as an IECStorage object
        // it also stores up the original data

        #region Schema Stuff

        public IECSchemaDelta DetermineSchemaDifference() {
            // Reading ECSchema here triggers the lazy load, with its animation form, if no schema
            // is cached yet.
            IECSchemaUpdater schemaUpdater = new ECSchemaUpdater(this.OracleSession);
            return schemaUpdater.CompareSchemas(this.ECSchema);
        }

        public IEnumerable<IECSchema> GetAvailableSchemas() {
            return new IECSchema[] { this.ECSchema };
        }

        public IEnumerable<string> GetAvailableSchemaNames() {
            return new String[] { this.ECSchema.FullName };
        }

        public bool SelectSchemaByName(string name) {
            // An exact, case-sensitive match on the single schema's full name; a name that differs
            // only in case returns false.
            if (name.Equals(this.ECSchema.FullName)) {
                // This does nothing since there is only one schema
                return true;
            }
            return false;
        }

        /// <summary>
        /// Dropping the storage makes the next ECStorage read build a new storage around the
        /// restored schema rather than reuse the one holding the modified schema.
        /// </summary>
        public void RestoreSchemaToOriginalState() {
            // since we are creating a copy of the schema then it's possible to just restore it
            m_OracleStorage = null;
            try {
                // The stream sits past its data after being written or after an earlier restore
                // read it, so it must be rewound before deserializing.
                m_SerializedOriginalSchema.Seek(0, SeekOrigin.Begin);
                ECSchemaXmlStreamReader deserializer = new ECSchemaXmlStreamReader(m_SerializedOriginalSchema, new GeometrySchemaFactory());
                m_Schema = deserializer.Deserialize();
            } catch (ECObjectsException eceoe) {
                // With the schema cleared, the next ECSchema read reloads it through a new storage
                // and takes a fresh snapshot.
                m_Schema = null;
                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "RestoreSchemaToOriginalState", eceoe);
            }
        }

        public IECSchema ECSchema {
            get {
                if (null == m_Schema) {
                    if (null != HmModelBuilderUICallbackManager.UICallback) {
                        HmModelBuilderUICallbackManager.UICallback.StartAnimationForm(TextManager.Current["mb.RequestingOracleSchema"]);
                    }
                    try {
                        // The storage is created here with m_Schema still null, and the filter is
                        // set on it before its schema is read on the next step.
                        if (RetrieveOnlyUserTables) {
                            MarkStorageToRetrieveOnlyUserTables();
                        }

                        // The cast holds because ECStorage only ever creates
                        // ECObjectToRelationalStorage.
                        m_Schema = ((ECObjectToRelationalStorage)ECStorage).ECSchema;

                        // we need to keep a copy of the schema so that we an update what's in the shape file later 
                        m_SerializedOriginalSchema = new MemoryStream();
                        ECSchemaXmlStreamWriter schemaWriter = new ECSchemaXmlStreamWriter(m_SerializedOriginalSchema);
                        schemaWriter.Serialize(m_Schema);
                    } finally {
                        // Runs even when loading throws, so the animation form started above is
                        // closed.
                        if (null != HmModelBuilderUICallbackManager.UICallback) {
                            HmModelBuilderUICallbackManager.UICallback.StopAnimationForm();
                        }
                    }
                }
                return m_Schema;
            }
            set {
                // The schema comes only from storage or from the snapshot and cannot be assigned.
                throw new NotSupportedException();
            }
        }
        #endregion Schema Stuff

        #region Query Stuff

        public IECQueryableStorage ECStorage {
            get {
                if (null == m_OracleStorage) {
                    // Uses whatever m_Schema holds: null on the first load from ECSchema, or the
                    // restored schema after RestoreSchemaToOriginalState.
                    m_OracleStorage = new ECObjectToRelationalStorage(m_Schema, m_OracleSession);
                }
                return m_OracleStorage;
            }
        }

        #endregion Query Stuff
        #endregion IHmECConnectionAdapter Members

        #region public Members
        public IECRelationalStorageSession OracleSession {
            get {
                return m_OracleSession;
            }
        }
        public bool IsSessionOpen {
            get {
                return null != m_OracleSession;
            }
        }
        public string UserName {
            get {
                return m_UserName;
            }
        }
        public string ConnectionInfoString {
            get {
                return m_ConnectionInfoString;
            }
        }
        /// <summary>
        /// The manager matches cached sessions on this flag together with user name and connection
        /// string.
        /// </summary>
        public bool RetrieveOnlyUserTables {
            get {
                return m_RetrieveOnlyUserTables;
            }
        }
        #endregion public Members

        #region Helper Methods
        /// <summary>
        /// For an ECChangeableGeometry property the concrete type comes from the extended data
        /// entry, and a missing or empty entry yields false. Any other property is judged by its
        /// own type name.
        /// </summary>
        private bool CanHandleType(ECProperty property) {
            if ("ECChangeableGeometry" == property.Type.Name) {
                string strType;
                if (property.ExtendedData.TryGetValueAs<string>("HMIModelBuilderGeometryType", out strType) && !String.IsNullOrEmpty(strType)) {
                    return this.CanHandleTypeBasic(strType);
                }
            } else {
                return this.CanHandleTypeBasic(property.Type.Name);
            }
            return false;
        }

        /// <summary>
        /// Names are matched case-sensitively. For example, "ECPoint" falls through the shared
        /// cases to true, while "Int" or "float" reach the default and give false.
        /// </summary>
        private bool CanHandleTypeBasic(string typeName) {
            switch (typeName) {

                #region Strings and Numbers
                case "int":
                case "double":
                case "string":
                case "dateTime":
                    #endregion Strings and Numbers

                    #region Points
                case "ECPoint":
                case "ECRotatedPoint":
                    #endregion Points

                    #region Curves
                case "ECCurve":
                    #endregion Curves

                    #region MultiPolygons
                case "ECMultiPolygon":
                    #endregion MultiPolygons
                    return true;

                default:
                    return false;
            }

        }

        private void MarkStorageToRetrieveOnlyUserTables() {
            ECObjectToRelationalStorage filterableStorage = this.ECStorage as ECObjectToRelationalStorage;
            if (null != filterableStorage) {
                // now constrain the query to get certain tables
                // we can only get the ones the user has access
                filterableStorage.AllowedSchemaObjects = filterableStorage.QuerySchemaObjectInfo(true, false, false, false, false);
            }
        }
        #endregion Helper Methods
        private string m_UserName;
        private string m_ConnectionInfoString;
        private ECOracleRelationalStorageSession m_OracleSession;


        private ECObjectToRelationalStorage m_OracleStorage;

        IECSchema m_Schema;
        /// <summary>
        /// The XML snapshot taken when the schema was loaded. It is replaced on each reload and
        /// read back by RestoreSchemaToOriginalState.
        /// </summary>
        MemoryStream m_SerializedOriginalSchema;
        /// <summary>
        /// OpenOracleConnection overwrites this default on every call.
        /// </summary>
        bool m_RetrieveOnlyUserTables = true;
    }

    /// <summary>
    /// Keeps a list of opened sessions so that repeated requests with the same key share one
    /// connection.
    /// </summary>
    internal class HmOracleSessionManager {
        public HmOracleSessionManager() {
        }

        public HmOracleSession GetOracleSession(string userName, string password, string connectionInfoString, bool retrieveOnlyUserTables) {
            for (int i = 0; i < m_OracleSessions.Count; i++) {
                HmOracleSession entry = m_OracleSessions[i];
                // Strings are compared with ordinal equality. The password takes no part in
                // matching, so a cached session is returned whatever password is passed.
                if (entry.UserName == userName &&
                    entry.ConnectionInfoString == connectionInfoString &&
                    entry.RetrieveOnlyUserTables == retrieveOnlyUserTables) {
                    return entry;
                }
            }
            HmOracleSession newSession = new HmOracleSession(userName, connectionInfoString);
            // Only sessions that opened successfully are cached, so a failed or cancelled attempt
            // is tried again from scratch on the next call.
            if (newSession.OpenOracleConnection(password, retrieveOnlyUserTables)) {
                m_OracleSessions.Add(newSession);
                return newSession;
            } else {
                return null;
            }
        }

        /// <summary>
        /// Releases every cached session and empties the list, so later requests open new
        /// connections.
        /// </summary>
        public void Dispose() {
            for (int i = 0; i < m_OracleSessions.Count; i++) {
                m_OracleSessions[i].Dispose();
            }
            m_OracleSessions.Clear();
        }

        private List<HmOracleSession> m_OracleSessions = new List<HmOracleSession>();
    }
}
