using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using Bentley.ECSystem.Repository;
using Bentley.Geospatial.MapQuery;
using Bentley.ECSystem.Repository.Management;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Syrofen.Support.Library;
using Bentley.ECObjects;
using Bentley.EngineeringContent.Storage.Xfm;
using Bentley.EngineeringContent.Storage;
using Bentley.ECObjects.XML;

namespace Syrofen.ModelBuilder
{
    /// <summary>
    /// Wrapper class for taking ConnectionAdapter concepts of making and using connection to 
    /// EC data sources.
    /// </summary>
    public class HmBentleyMapECConnectionAdapter : IHmECConnectionAdapter, IDisposable
    {
        private bool m_disposed;
        /// <summary>
        /// Setting ECSchema also snapshots it as XML, so RestoreSchemaToOriginalState can undo
        /// later in-memory changes.
        /// </summary>
        private IECSchema m_schema;
        private ECObjectToXfmWorkingStorage m_ecStorage;
        private MemoryStream m_serializedOriginalSchema;

        internal HmBentleyMapECConnectionAdapter()
        {
            ECConnection = MapConnectionManager.Instance.CurrentProjectConnection;
            ConnectionHelper = new ECSessionConnectionHelper(ECConnection.Session);
        }

        /// <summary>
        /// Gets the Bentley Rapid repository connection instance
        /// </summary>
        public RepositoryConnection ECConnection { get; protected set; }

        #region ECKey Access

        /// <summary>
        /// Gets the schema associated to the ECRepositoryConnection
        /// </summary>
        public IECSchema ECSchema
        {
            get
            {
                return m_schema;
            }
            set
            {
                m_schema = value;
                // Each assignment replaces the snapshot; the restore point is the last schema set,
                // not the first.
                cacheOriginalSchema();
            }
        }

        /// <summary>
        /// Gets the EC Storage unit.
        /// </summary>
        public IECQueryableStorage ECStorage
        {
            get
            {
                // Storage is built lazily from the current schema and dropped on restore, so it is
                // rebuilt against the restored schema on next access.
                if (m_ecStorage == null && ECSchema != null)
                {
                    m_ecStorage = new ECObjectToXfmWorkingStorage(ECSchema);
                }
                return m_ecStorage;
            }
        }

        #endregion

        /// <summary>
        /// Gets the Bentley ECConnectionHelper tool whose connection was opened with this adapter.
        /// </summary>
        public ECSessionConnectionHelper ConnectionHelper { get; protected set; }

        public void Dispose()
        {
            DisposeInternal(true);
        }

        #region EC Connection Support

        /// <summary>
        /// Gets the collection of <see cref="IECSchema"/> available from the EC repository opened with this connection adapter.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<IECSchema> GetAvailableSchemas()
        {
            // The geometry schema is always left out of the lists offered for selection.
            return from s in ConnectionHelper.RetrieveSchemas(ECConnection)
                   where !s.Name.Equals("Bentley_Geospatial_Geometry")
                   select s;
        }

        /// <summary>
        /// Gets the names of the schemas available from the EC repository opened with this connection adapter.
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> GetAvailableSchemaNames()
        {
            return from s in ConnectionHelper.GetSchemaNames(ECConnection)
                   where !s.Equals("Bentley_Geospatial_Geometry")
                   select s;

        }

        /// <summary>
        /// Gets the schema instance requested by name.
        /// </summary>
        /// <param name="schemaName"></param>
        public bool SelectSchemaByName(string schemaName)
        {
            bool ret = false;
            try
            {
                // Matching is on FullName, which includes the version, unlike the plain names
                // listed above; SingleOrDefault throws if several match.
                IECSchema schema = (from s in ConnectionHelper.RetrieveSchemas(ECConnection)
                                    where s.FullName.Equals(schemaName)
                                    select s).SingleOrDefault();
                // An unknown name leaves the current schema and snapshot unchanged and returns
                // false.
                if (schema != null)
                {
                    ECSchema = schema;
                    ret = true;
                }
            }
            catch (InvalidOperationException e)
            {
                //There are multiple geometry schema versions present in the ECRepository, 
                //we need a better way to select the schema version we want to work with. 
                throw e;
            }

            return ret;
        }

        public void RestoreSchemaToOriginalState()
        {
            restoreOriginalSchema();
        }

        #endregion


        #region Protected Helper Methods
        /// <summary>
        /// Disposes access to the database connection
        /// <remarks>No 'finalizer' support currently exists.</remarks>
        /// </summary>
        protected void DisposeInternal(bool disposing)
        {
            // Only references are cleared; the schema snapshot stream is kept.
            if (!m_disposed)
            {
                m_schema = null;
                m_ecStorage = null;
            }
            m_disposed = true;
        }

        private void cacheOriginalSchema()
        {
            if (ECSchema != null)
            {
                // Each snapshot uses a fresh stream, so earlier serialized content never mixes
                // with the new one.
                m_serializedOriginalSchema = new MemoryStream();
                ECSchemaXmlStreamWriter sw = new ECSchemaXmlStreamWriter(m_serializedOriginalSchema);
                sw.Serialize(ECSchema);
            }

        }

        private void restoreOriginalSchema()
        {
            // Storage built on the edited schema is discarded before the schema is swapped.
            m_ecStorage = null;

            try
            {
                // Rewinding is required since the writer left the position at the end; calling
                // this before any schema was set makes the stream null and throws outside the
                // catch.
                m_serializedOriginalSchema.Seek(0, SeekOrigin.Begin);
                ECSchemaXmlStreamReader sr = new ECSchemaXmlStreamReader(m_serializedOriginalSchema);
                m_schema = sr.Deserialize();

            }
            catch (ECObjectsException e)
            {
                // When the snapshot cannot be read, the adapter ends with no schema rather than
                // the edited one.
                m_schema = null;
                TraceLibrary.WriteLine(HmTraceLevel.Error, this, "RestoreSchemaToOriginalState", e);
            }

        }

        #endregion
    }
}
