/*
 * Stores embedded sticky object elements. On top of the generic modeling element rows kept by the
 * base class, each element has a row in HMIEmbeddedStickyObject with the same ID, and its file
 * content lives in HMIEmbeddedStickyObjectBLOB. The two table recordsets and two parameterized ID
 * queries are opened on first use, reused by every later call and closed in Dispose. Add, Delete
 * and Restore call the base first and mirror the result into the sticky object table.
 * TableForFieldType and HandleSetValueNotFound tell the base which table holds each attribute and
 * create a BLOB row when one is needed.
 */
namespace Syrofen.Domain.DataObjects.Dao
{
    #region Using Directives
    using Syrofen.Domain.DaoInterop;
    using Syrofen.Support.Library;
    using Syrofen.Support.Support;
    #endregion

    public class DaoEmbeddedStickyObjectManagerDataBroker
        : DaoModelingElementManagerDataBrokerBase, IEmbeddedStickyObjectManagerDataBroker
    {
        /// <summary>
        /// Recordset and query handles opened on first use. A null means not opened yet or already
        /// closed by Dispose.
        /// </summary>
        private DaoRecordset embeddedStickyObjectTable;
        private DaoRecordset embeddedStickyObjectBLOBTable;
        private DaoQueryDef elementIDsForDomainElementIDQuery;
        private DaoQueryDef elementIDsForDomainElementTypeQuery;
        /// <summary>
        /// IDs of the non-deleted sticky objects attached to one domain element.
        /// </summary>
        private const string ElementIDsForDomainElementIDQueryText =
            "PARAMETERS [@DomainElementID] Long; SELECT EmbeddedStickyObjectID AS ElementID " +
            "FROM HMIEmbeddedStickyObject WHERE IsDeleted = False AND HMIEmbeddedStickyDomainElementID = [@DomainElementID];";
        /// <summary>
        /// IDs of the non-deleted sticky objects attached to any non-deleted domain element of the
        /// given type in the given data set.
        /// </summary>
        private const string ElementIDsForDomainElementTypeQueryText =
            "PARAMETERS [@DomainElementTypeID] Long, [@DomainDataSetID] Long; " +
            "SELECT EmbeddedStickyObjectID AS ElementID FROM HMIEmbeddedStickyObject WHERE IsDeleted = False " +
            "AND HMIEmbeddedStickyDomainElementID IN " +
            "(SELECT DomainElementID FROM HMIDomainElement WHERE IsDeleted = False AND " +
            "DomainElementTypeID = [@DomainElementTypeID] AND DomainDataSetID = [@DomainDataSetID]);";

        #region Constructors
        #region Constructors (1) 

        public DaoEmbeddedStickyObjectManagerDataBroker(IDaoDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        #endregion Constructors 
        #endregion

        #region Properties
        #region Properties (8) 

        protected override ModelingElementType ModelingElementTypeImpl
        { get { return Syrofen.Domain.ModelingElementType.EmbeddedStickyObject; } }

        /// <summary>
        /// Opened once and kept, so Add, Delete, Restore and field access all work on the same
        /// recordset. This broker closes it in Dispose.
        /// </summary>
        protected DaoRecordset EmbeddedStickyObjectTable
        {
            get
            {
                if (embeddedStickyObjectTable == null)
                {
                    embeddedStickyObjectTable = OpenTable("HMIEmbeddedStickyObject");
                }
                return embeddedStickyObjectTable;
            }
        }

        protected DaoRecordset EmbeddedStickyObjectBLOBTable
        {
            get
            {
                if (embeddedStickyObjectBLOBTable == null)
                {
                    embeddedStickyObjectBLOBTable = OpenTable("HMIEmbeddedStickyObjectBLOB");
                }
                return embeddedStickyObjectBLOBTable;
            }
        }

        /// <summary>
        /// The query def is cached, so its parameter values stay set between calls. Each public
        /// method therefore sets all parameters right before opening it.
        /// </summary>
        protected DaoQueryDef ElementIDsForDomainElementIDQuery
        {
            get
            {
                if (elementIDsForDomainElementIDQuery == null)
                {
                    elementIDsForDomainElementIDQuery = NewQuery(
                        ElementIDsForDomainElementIDQueryText);
                }
                return elementIDsForDomainElementIDQuery;
            }
        }

        protected DaoQueryDef ElementIDsForDomainElementTypeQuery
        {
            get
            {
                if (elementIDsForDomainElementTypeQuery == null)
                {
                    elementIDsForDomainElementTypeQuery = NewQuery(
                        ElementIDsForDomainElementTypeQueryText);
                }
                return elementIDsForDomainElementTypeQuery;
            }
        }

        #endregion Properties 
        #endregion

        #region Methods
        #region Methods (12) 

        // Public Methods (5) 

        public HmIDCollection ElementIDsForDomainElementID(int domainElementID)
        {
            // Each call returns a new collection. The snapshot recordset is closed by the using
            // block once BulkLoadData has filled the collection.
            ElementIDsForDomainElementIDQuery.SetParameterValue("[@DomainElementID]", domainElementID);
            HmIDCollection idCollection = new HmIDCollection();
            using (DaoRecordset rs = ElementIDsForDomainElementIDQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
                rs.BulkLoadData(idCollection);
            }
            return idCollection;
        }

        public HmIDCollection ElementIDsForDomainElementType(int domainElementTypeID, int domainDataSetID)
        {
            // Both parameters are set on every call because the query def is shared between calls.
            ElementIDsForDomainElementTypeQuery.SetParameterValue("[@DomainElementTypeID]", domainElementTypeID);
            ElementIDsForDomainElementTypeQuery.SetParameterValue("[@DomainDataSetID]", domainDataSetID);
            HmIDCollection idCollection = new HmIDCollection();
            using (DaoRecordset rs = ElementIDsForDomainElementTypeQuery.OpenRecordset(RecordsetType.OpenSnapshot))
            {
                rs.BulkLoadData(idCollection);
            }
            return idCollection;
        }

        /// <summary>
        /// The base creates the element and returns its new ID. The companion row takes that same
        /// ID and the data set ID, which keeps the two tables one-to-one. If the base call throws,
        /// no companion row is written.
        /// </summary>
        public override int Add(string label, int domainDataSetID, int typeID)
        {
            int returnValue = base.Add(label, domainDataSetID, typeID);
            EmbeddedStickyObjectTable.AddNew();
            EmbeddedStickyObjectTable.SetFieldValue("EmbeddedStickyObjectID", returnValue);
            EmbeddedStickyObjectTable.SetFieldValue("DomainDataSetID", domainDataSetID);
            EmbeddedStickyObjectTable.Update();
            return returnValue;
        }

        /// <summary>
        /// Sets the companion row's IsDeleted flag only when the base reports success. The row
        /// stays in place, and the IsDeleted filter keeps it out of both ID queries. Restore clears
        /// the flag the same way.
        /// </summary>
        public override bool Delete(int id, int typeID)
        {
            bool success = base.Delete(id, typeID);
            if (success)
            {
                // Seek positions the recordset on the row for id, and Edit followed by Update
                // commits the changed flag.
                EmbeddedStickyObjectTable.Seek(id);
                EmbeddedStickyObjectTable.Edit();
                EmbeddedStickyObjectTable.SetFieldValue("IsDeleted", true);
                EmbeddedStickyObjectTable.Update();
            }
            return success;
        }

        public override bool Restore(int id, int typeID)
        {
            bool success = base.Restore(id, typeID);
            if (success)
            {
                EmbeddedStickyObjectTable.Seek(id);
                EmbeddedStickyObjectTable.Edit();
                EmbeddedStickyObjectTable.SetFieldValue("IsDeleted", false);
                EmbeddedStickyObjectTable.Update();
            }
            return success;
        }

        // Protected Methods (7) 

        protected override void Dispose(bool disposing)
        {
            // Base resources are released first. Then each cached handle is closed and set to
            // null, so a later property access would open a new one.
            base.Dispose(disposing);

            if (embeddedStickyObjectTable != null)
            {
                embeddedStickyObjectTable.Close();
                embeddedStickyObjectTable = null;
            }

            if (embeddedStickyObjectBLOBTable != null)
            {
                embeddedStickyObjectBLOBTable.Close();
                embeddedStickyObjectBLOBTable = null;
            }

            if (elementIDsForDomainElementIDQuery != null)
            {
                elementIDsForDomainElementIDQuery.Close();
                elementIDsForDomainElementIDQuery = null;
            }

            if (elementIDsForDomainElementTypeQuery != null)
            {
                elementIDsForDomainElementTypeQuery.Close();
                elementIDsForDomainElementTypeQuery = null;
            }
        }

        /// <summary>
        /// Routes each attribute name to the table that holds its column. Identity and path fields
        /// go to the main table, file content fields go to the BLOB table, and any other name goes
        /// to the base class.
        /// </summary>
        protected override DaoRecordset TableForFieldType(int attributeTypeID, string attributeTypeName)
        {
            switch (attributeTypeName)
            {
                case "HMIEmbeddedStickyDomainElementID":
                case "HMIEmbeddedStickyObjectFileName":
                case "HMIEmbeddedStickyObjectFullPath":
                case "HMIEmbeddedStickyObjectRelativePath":
                case "HMIEmbeddedStickyObjectConnectionString":
                    {
                        return EmbeddedStickyObjectTable;
                    }
                case "HMIEmbeddedStickyObjectFileData":
                case "HMIEmbeddedStickyObjectFileSize":
                case "HMIEmbeddedStickyObjectFileDateTime":
                    {
                        return EmbeddedStickyObjectBLOBTable;
                    }
                default:
                    {
                        return base.TableForFieldType(attributeTypeID, attributeTypeName);
                    }
            }
        }

        /// <summary>
        /// A BLOB row is created only when a file field is first written. The new record is keyed
        /// by elementID and true is returned. Update is not called here, so the record stays
        /// pending. Any other field falls back to the base.
        /// </summary>
        protected override bool HandleSetValueNotFound(DaoRecordset table, string accessorName, int elementID)
        {
            switch (accessorName)
            {
                case "HMIEmbeddedStickyObjectFileData":
                case "HMIEmbeddedStickyObjectFileSize":
                case "HMIEmbeddedStickyObjectFileDateTime":
                    {
                        table.AddNew();
                        table.SetFieldValue("EmbeddedStickyObjectID", elementID);
                        return true;
                    }

                default:
                    {
                        return base.HandleSetValueNotFound(table, accessorName, elementID);
                    }
            }
        }

        #endregion Methods 
        #endregion
    }
}
