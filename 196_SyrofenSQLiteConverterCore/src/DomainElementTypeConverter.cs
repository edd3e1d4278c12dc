/*
 * Copies domain element type data from a Jet database into SQLite tables and fills in SQLite rows
 * that are missing. It works by giving the base converter its table names, its row-selection SQL
 * and its key counts. Each conversion target is a pair of a domain element type and an optional
 * alternative type. ShouldProcessFieldTypes sets per-pair state (Jet record table name, Jet type
 * name, initial table), and InitialTablesToProcess and GetCopyTableSQL read that state, so it must
 * run first for each pair. Alternative-record table lookups for child data set types use a merged
 * parent-plus-child schema, cached for one data set type id at a time.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

using Syrofen.Domain;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Dao;
using static Syrofen.Domain.DataObjects.MetaDataCache;
using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
using Syrofen.Domain.ModelingObjects;
using Syrofen.SQLite;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;

#endregion

namespace Syrofen.SQLiteConverter.Core
{
    /// <summary>
    /// In the generic pair, First is the domain element type and Second is the alternative type. A
    /// null Second means field types are resolved on the element type itself; otherwise they are
    /// resolved on the alternative type.
    /// </summary>
    public class DomainElementTypeConverter : DomainTypeConverterBase<GenericPair<IDomainElementType, IAlternativeType>>
    {
        #region Class members

        /// <summary>
        /// Holds one merged schema paired with the data set type id it was built for. It is rebuilt
        /// whenever a different child data set type id is seen, so alternating between two child
        /// types rebuilds it each time.
        /// </summary>
        private GenericPair<SchemaVersion, int> cachedMergedSchema;

        /// <summary>
        /// Set only when the pair has an alternative type. When non-empty, GetCopyTableSQL switches
        /// to the alternative/record join form.
        /// </summary>
        private string jetRecordTableName;
        private string jetDomainElementTypeName;
        /// <summary>
        /// Set only when the pair has no alternative type. When non-null, it replaces the base
        /// class's initial tables.
        /// </summary>
        private TableCopyMetaData initialTableToCopy;
        #endregion

        #region Constructors


        public DomainElementTypeConverter(FileConverterBase fileConverter)
            : base(fileConverter)
        {
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Inserts a row holding only DomainElementID into the element type's SQLite table for each
        /// HMIDomainElement of a leaf type in the hierarchy that has no row yet. The LEFT JOIN with
        /// "IS NULL" picks only missing elements, so a second run inserts nothing and raises no
        /// notification.
        /// </summary>
        public void VerifyNonAlternativeRows(SQLiteConnection conn, 
            IDomainElementType domainElementType)
        {
            HmIDCollection domainElementTypeIDSet = GetConcreteTypeIDsInHierarchy(domainElementType);

            string domainElementTableName = SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(domainElementType.Name);

            // A single leaf type id gives "= id". Several give "IN (...)" with the list built by
            // StringLibrary.ToCsv.
            using (SQLiteCommand cmd = new SQLiteCommand(
                string.Format(CultureInfo.InvariantCulture,
                    "INSERT INTO `{0}` (DomainElementID) " +
                    "SELECT HMIDomainElement.DomainElementID FROM HMIDomainElement LEFT JOIN `{0}` " +
                    "ON HMIDomainElement.DomainElementID = `{0}`.DomainElementID WHERE " +
                    "HMIDomainElement.DomainElementTypeID {1} " +
                    "AND `{0}`.DomainElementID IS NULL;",
                    domainElementTableName,
                    domainElementTypeIDSet.Count == 1 ?
                        "= " + domainElementTypeIDSet[0].ToString() :
                        "IN (" + StringLibrary.ToCsv(domainElementTypeIDSet) + ")"),
                conn))
            {
                int rowInsertCount = cmd.ExecuteNonQuery();
                // The developer-level notification reports how many rows were added and to which
                // table, and only when at least one row was added.
                if (0 < rowInsertCount)
                {
                    FileConverter.AddUserNotification(NotificationLevel.Information,
                       ReportingLevel.Developer, "hsc_warning_missingRowsAdded",
                            rowInsertCount, domainElementTableName);
                }
            }
        }

        /// <summary>
        /// Builds every pairing of a leaf-type domain element with a root alternative (ParentID IS
        /// NULL) of this alternative type, and inserts the pairs missing from the alternative data
        /// table. For example, 3 elements and 2 root alternatives give 6 candidate pairs; if 4 rows
        /// already exist, 2 are inserted.
        /// </summary>
        public void VerifyAlternativeRows(SQLiteConnection conn, IDomainElementType domainElementType,
            IAlternativeType alternativeType)
        {
            HmIDCollection domainElementTypeIDSet = GetConcreteTypeIDsInHierarchy(domainElementType);

            string tableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeType.Name, domainElementType.Name);

            using (SQLiteCommand cmd = new SQLiteCommand(
                string.Format(CultureInfo.InvariantCulture,
                    "INSERT INTO `{0}` (AlternativeID, DomainElementID) " +
                    "SELECT CombinationTbl.AlternativeID, CombinationTbl.DomainElementID " +
                    "FROM (SELECT DomainElementID, AlternativeID FROM HMIDomainElement, HMIAlternative WHERE DomainElementTypeID {1} AND AlternativeTypeID = {2} AND ParentID IS NULL) AS CombinationTbl " +
                    "LEFT JOIN `{0}` " +
                    "ON CombinationTbl.DomainElementID = `{0}`.DomainElementID AND CombinationTbl.AlternativeID = `{0}`.AlternativeID WHERE " +
                    "`{0}`.DomainElementID IS NULL OR `{0}`.AlternativeID IS NULL;", 
                    tableName,
                    domainElementTypeIDSet.Count == 1 ?
                        "= " + domainElementTypeIDSet[0].ToString() :
                        "IN (" + StringLibrary.ToCsv(domainElementTypeIDSet) + ")",
                    alternativeType.Id),
                conn))
            {
                int rowInsertCount = cmd.ExecuteNonQuery();
                if (0 < rowInsertCount)
                {
                    this.FileConverter.AddUserNotification(NotificationLevel.Information, 
                        ReportingLevel.Developer, "hsc_warning_missingRowsAdded",
                        rowInsertCount, tableName);
                }
            }
        }

        #endregion

        #region DomainAttributeTypeConverterBase Members

        /// <summary>
        /// Jet names come from the Jet field type passed in. The SQLite overloads first look up the
        /// field of the same name in the SQLite type (alternative type if present, else element
        /// type), so the target schema's field decides the SQLite table. The data, collection and
        /// enum-member variants all resolve to the same table.
        /// </summary>
        protected override string GetJetDataTableName(GenericPair<IDomainElementType, IAlternativeType> jetTypes, IFieldType fieldType)
        {
            return this.GetTableName(fieldType, jetTypes.First, ConnectionType.Jet4pt0);
        }

        protected override string GetSQLiteDataTableName(GenericPair<IDomainElementType, IAlternativeType> sqliteTypes, IFieldType fieldType)
        {
            return this.GetTableName(this.GetFieldType(sqliteTypes, fieldType.Name), sqliteTypes.First, ConnectionType.Sqlite);
        }


        protected override string GetJetCollectionTableName(GenericPair<IDomainElementType, IAlternativeType> jetTypes, IFieldType fieldType)
        {
            return this.GetTableName(fieldType, jetTypes.First, ConnectionType.Jet4pt0);
        }

        protected override string GetSQLiteCollectionTableName(GenericPair<IDomainElementType, IAlternativeType> sqliteTypes, IFieldType fieldType)
        {
            return this.GetTableName(this.GetFieldType(sqliteTypes, fieldType.Name), sqliteTypes.First, ConnectionType.Sqlite);
        }
        
        protected override string GetJetEnumMemberTableName(GenericPair<IDomainElementType, IAlternativeType> jetTypes, IFieldType fieldType)
        {
            return this.GetTableName(fieldType, jetTypes.First, ConnectionType.Jet4pt0);
        }

        protected override string GetSQLiteEnumMemberTableName(GenericPair<IDomainElementType, IAlternativeType> sqliteTypes, IFieldType fieldType)
        {
            return this.GetTableName(this.GetFieldType(sqliteTypes, fieldType.Name), sqliteTypes.First, ConnectionType.Sqlite);
        }

        /// <summary>
        /// Accepts exactly the two field kinds that GetTableName can name: domain element fields,
        /// and modeling element fields of Result type.
        /// </summary>
        protected override bool ShouldProcessFieldType(IFieldType fieldType)
        {
            return fieldType is IDomainElementFieldType ||
                (fieldType is IModelingElementFieldType &&
                ((IModelingElementFieldType)fieldType).ModelingElementType == ModelingElementType.Result);
        }

        /// <summary>
        /// Returning false skips this pair entirely. An alternative-based pair with no fields is
        /// skipped before any state is touched.
        /// </summary>
        protected override bool ShouldProcessFieldTypes(FieldTypeCollection fieldTypes, GenericPair<IDomainElementType, IAlternativeType> jetType,
            GenericPair<IDomainElementType, IAlternativeType> sqliteType, bool isSubSchema)
        {
            // AlternativeType based schemas should always have field types.
            if (jetType.Second != null && fieldTypes.Count == 0)
            {
                return false;
            }

            if (isSubSchema)
            {
                // Parent schemas may have Geometry/Topology fields but child schemas may not
                // Remove any fields belonging to the Geometry/Topology alternative sets
                // to prevent a conversion error.
                for (int i = fieldTypes.Count - 1; i >= 0; --i)
                {
                    // The loop runs from the end so that RemoveAt does not shift entries not yet
                    // visited. The caller's collection is changed in place, so those fields are
                    // gone for the rest of the conversion of this pair.
                    IDomainElementFieldType domainFieldType = fieldTypes[i] as IDomainElementFieldType;

                    if (domainFieldType != null &&
                        (domainFieldType.AlternativeType.Name == "HmiDataSetGeometry" ||
                         domainFieldType.AlternativeType.Name == "HMIDataSetTopology" ||
                         domainFieldType.AlternativeType.Name == "HMIActiveTopology"))
                    {
                        fieldTypes.RemoveAt(i);
                    }
                }

                // No need to copy anything if there are no fields
                if (fieldTypes.Count == 0)
                {
                    return false;
                }
            }

            // Cleared on every accepted pair so values from the previous pair cannot leak into
            // InitialTablesToProcess or GetCopyTableSQL.
            jetRecordTableName = null;
            initialTableToCopy = null;

            jetDomainElementTypeName = jetType.First.Name;
            if (jetType.Second != null)
            {
                // The record table is keyed by the type itself or its nearest ancestor whose type
                // is supported by the alternative's fields, not necessarily by the type being
                // converted.
                jetRecordTableName = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(GetBaseParentNameSupportingAlternativeType(jetType.First, jetType.Second), jetType.Second.Name);
                
            }
            else
            {
                // We are dealing with geometry and topology.
                // The parent and child tables are named the same, so use the maximum depth 
                // table as the initial table to copy.
                string jetTableName = jetType.First.Name;
                string toTableName = SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(sqliteType.First.Name);
                // Copies from the Jet table named after the element type into the matching SQLite
                // element table.
                initialTableToCopy = new TableCopyMetaData(jetTableName, toTableName);
            }

            return true;
        }

        protected override IEnumerable<TableCopyMetaData> InitialTablesToProcess()
        {
            if (initialTableToCopy == null)
            {
                return base.InitialTablesToProcess();
            }
            else
            {
                return new TableCopyMetaData[] { initialTableToCopy };
            }
        }


        /// <summary>
        /// Builds a Jet SELECT with columns in this order: ItemID for collection tables,
        /// AlternativeID when a record table is in use, DomainElementID, then each field of the
        /// source table. For example, with record table R, source table T and fields A and B, it
        /// begins "SELECT [R].AlternativeID,[R].[DomainElementID],[T].[A],[T].[B]". Without a
        /// record table it begins "SELECT [DomainElementID],[T].[A]".
        /// </summary>
        protected override string GetCopyTableSQL(TableCopyMetaData table)
        {
            StringBuilder copyTableSQLBuilder = new StringBuilder();

            copyTableSQLBuilder.Append("SELECT [");
            if (table.IsCollectionTable)
            {
                copyTableSQLBuilder.Append(table.FromTableName);
                copyTableSQLBuilder.Append("].ItemID,[");
            }

            if (!string.IsNullOrEmpty(jetRecordTableName))
            {
                copyTableSQLBuilder.Append(jetRecordTableName);
                copyTableSQLBuilder.Append("].AlternativeID,[");
                copyTableSQLBuilder.Append(jetRecordTableName);
                copyTableSQLBuilder.Append("].[");
            }

            copyTableSQLBuilder.Append("DomainElementID],");

            foreach (string fieldName in table.GetFieldNamesToCopy())
            {
                copyTableSQLBuilder.Append('[');
                copyTableSQLBuilder.Append(table.FromTableName);
                copyTableSQLBuilder.Append("].[");
                copyTableSQLBuilder.Append(fieldName);
                copyTableSQLBuilder.Append("],");
            }
            // Drops the trailing comma. One always exists because DomainElementID is always
            // appended with a comma after it.
            copyTableSQLBuilder.Remove(copyTableSQLBuilder.Length - 1, 1);

            if (string.IsNullOrEmpty(jetRecordTableName))
            {
                // Keeps rows whose modeling element is not deleted, or is deleted but still has
                // GIS ids.
                copyTableSQLBuilder.Append(string.Format(CultureInfo.InvariantCulture,
                    " FROM [{0}] INNER JOIN HMIModelingElement " +
                    "ON [{0}].DomainElementID = HMIModelingElement.ElementID " +
                    "WHERE HMIModelingElement.IsDeleted = False OR HMIModelingElementGISIDsCount > 0 ",
                    table.FromTableName));
            }
            else
            {
                // Joins field table to record table on RecordID, then to the element type table on
                // DomainElementID. Both the alternative (H1) and the element (H2) must be
                // undeleted or have GIS ids, and only records with IsLocal are copied.
                copyTableSQLBuilder.Append(string.Format(CultureInfo.InvariantCulture,
                    " FROM ((([{0}] INNER JOIN [{1}] " +
                    "ON [{0}].RecordID = [{1}].RecordID) INNER JOIN [{2}] " +
                    "ON [{1}].DomainElementID = [{2}].DomainElementID) INNER JOIN HMIModelingElement H1 " +
                    "ON [{1}].AlternativeID = H1.ElementID) INNER JOIN HMIModelingElement H2 " +
                    "ON H2.ElementID = [{2}].DomainElementID " +
                    "WHERE (H1.IsDeleted = False OR H1.HMIModelingElementGISIDsCount > 0) AND " +
                    "(H2.IsDeleted = False OR H2.HMIModelingElementGISIDsCount > 0) AND [{1}].IsLocal = True ",
                    table.FromTableName, jetRecordTableName, jetDomainElementTypeName));

                if (table.IsCollectionTable)
                {
                    // Collection rows are ordered by ItemID only in the alternative form; the
                    // plain form adds no ORDER BY.
                    copyTableSQLBuilder.Append("ORDER BY ItemID");
                }
            }

            return copyTableSQLBuilder.ToString();
        }

        /// <summary>
        /// A target table whose name ends in "_data" (any case) is treated as keyed on two columns.
        /// All other tables use the base count.
        /// </summary>
        protected override int SQLiteKeyColumnCount(TableCopyMetaData table)
        {      
            if (table.ToTableName.ToLowerInvariant().EndsWith("_data"))
            {
                // Data tables can have up to two keys: DomainElementID and AlternativeID.
                return 2;
            }
            else
            {
                return base.SQLiteKeyColumnCount(table);
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// A domain element field names its own table from the element type id. A Result modeling
        /// field maps to the element type's table: the raw type name in Jet, the schema updater's
        /// name in SQLite. Any other connection type throws ArgumentException, and any other field
        /// kind throws InvalidOperationException.
        /// </summary>
        private string GetTableName(IFieldType fieldType, IDomainElementType domainElementType, ConnectionType connectionType)
        {
            if (fieldType is IDomainElementFieldType)
            {
                return ((IDomainElementFieldType)fieldType).TableName(domainElementType.Id);
            }
            else if (fieldType is IModelingElementFieldType &&
                    ((IModelingElementFieldType)fieldType).ModelingElementType == ModelingElementType.Result)
            {
                switch (connectionType)
                {
                    case ConnectionType.Jet4pt0:
                        return domainElementType.Name;
                    case ConnectionType.Sqlite:
                        return SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(domainElementType.Name);
                    default:
                        throw new ArgumentException();
                }
            }

            throw new InvalidOperationException();
        }

        /// <summary>
        /// A null Second means the field belongs to the element type; otherwise it is looked up on
        /// the alternative type.
        /// </summary>
        private IFieldType GetFieldType(GenericPair<IDomainElementType, IAlternativeType> context, string fieldName)
        {
            if (context.Second == null)
            {
                return context.First.FieldType(fieldName);
            }
            else
            {
                return context.Second.FieldType(fieldName);
            }
        }

        /// <summary>
        /// Recurses through the subtypes returned by SubElementTypes and keeps only types with no
        /// subtypes. A type that has subtypes is never itself in the result. For example, if A has
        /// subtypes B and C, and C has subtype D, the result is B and D.
        /// </summary>
        private HmIDCollection GetConcreteTypeIDsInHierarchy(IDomainElementType domainElementType)
        {
            HmIDCollection subTypeIDSet = domainElementType.SubElementTypes();
            HmIDCollection idSet = new HmIDCollection(1);

            if (subTypeIDSet.Count == 0)
            {
                idSet.Add(domainElementType.Id);
            }
            else
            {
                IDomainDataSetType domainDataSetType = domainElementType.DomainDataSetType;
                foreach (int domainElementTypeID in subTypeIDSet)
                {
                    idSet.AddRange(
                        GetConcreteTypeIDsInHierarchy(domainDataSetType.DomainElementType(domainElementTypeID)));
                }
            }

            return idSet;
        }

        /// <summary>
        /// Walks from the given type up through ParentID links and returns the name of the first
        /// type row supported by any domain element field of the alternative type. It returns null
        /// if no type on the path is supported. Indexing the Select results with [0] throws if
        /// either name is absent from the metadata cache.
        /// </summary>
        private string GetBaseParentNameSupportingAlternativeType(IDomainElementType domainElementType, IAlternativeType alternativeType)
        {
            IDomainDataSetType domainDataSetType = domainElementType.DomainDataSetType;
            SchemaVersion schemaVersion = ((FileDataConnectionBase)((DataSourceBase)domainDataSetType.DataSource).GetDataConnection()).CurrentSchemaVersion;

            // A nonzero parent data set type id means this is a child data set type, so lookups
            // use the parent schema merged with the child's.
            if (domainDataSetType.ParentDomainDataSetTypeID != 0)
            {
                if (cachedMergedSchema == null || domainDataSetType.Id != cachedMergedSchema.Second)
                {
                    SchemaVersion parentSchemaVersion = ((DomainDataSetTypeBase)domainDataSetType.DataSource.DomainDataSetType(domainDataSetType.ParentDomainDataSetTypeID)).GetSchema();
                    SchemaVersion childSchemaVersion = schemaVersion;

                    // Merge is applied to the cloned parent schema, not to the object returned by
                    // GetSchema.
                    parentSchemaVersion = (SchemaVersion)parentSchemaVersion.Clone();
                    parentSchemaVersion.Merge(childSchemaVersion, domainDataSetType.Id);

                    cachedMergedSchema = new GenericPair<SchemaVersion, int>(parentSchemaVersion, domainDataSetType.Id);
                }

                schemaVersion = cachedMergedSchema.First;
            }

            // The name is quoted inside a DataTable.Select filter, so its quotes are doubled
            // first.
            DomainElementTypeRow domainElementTypeRow = schemaVersion.MetaDataCache.DomainElementType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", EscapeFilterValue(domainElementType.Name)))[0] as DomainElementTypeRow;
            DomainElementFieldTypeRow[] domainElementFieldRowTypeArray = (schemaVersion.MetaDataCache.AlternativeType.Select(string.Format(CultureInfo.InvariantCulture, "Name = '{0}'", EscapeFilterValue(alternativeType.Name)))[0] as AlternativeTypeRow).GetDomainElementFieldTypeRows();

            string parentName = null;
            while (domainElementTypeRow != null)
            {
                foreach (DomainElementFieldTypeRow domainElementFieldRowType in domainElementFieldRowTypeArray)
                {
                    bool found = false;
                    foreach (SupportedDomainElementTypeRow supportedDomainElementRowtype in domainElementFieldRowType.GetSupportedDomainElementTypeRows())
                    {
                        if (supportedDomainElementRowtype.DomainElementTypeID == domainElementTypeRow.DomainElementTypeID)
                        {
                            parentName = domainElementTypeRow.Name;
                            found = true;
                            break;
                        }
                    }
                    if (found)
                    {
                        break;
                    }
                }

                // A ParentID of 0 marks the root, which ends the walk even if nothing matched.
                if (domainElementTypeRow.ParentID == 0)
                {
                    break;
                }
                domainElementTypeRow = schemaVersion.MetaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementTypeRow.ParentID);
            }
            return parentName;
        }

        /// <summary>
        /// Doubles single quotes for a DataTable filter literal, so "a'b" becomes "a''b". Null is
        /// passed through as null.
        /// </summary>
        private static string EscapeFilterValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }
        #endregion

    }
}
