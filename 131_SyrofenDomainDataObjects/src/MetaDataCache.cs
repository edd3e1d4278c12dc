// The typed data set of a model's field-type metadata, in the form a Visual Studio typed data set
// takes, holding only the tables, columns, relations and members that the program uses. Its
// tables are what SchemaVersion serializes into each domain data set type's schema blob.
using System;
using System.Data;

namespace Syrofen.Domain.DataObjects
{
    public partial class MetaDataCache : DataSet
    {
        /// <summary>
        /// One field per table, set by InitClass when the data set is built and by InitVars after a
        /// clone; the public table properties below return these fields.
        /// </summary>
        private FieldTypeDataTable tableFieldType;
        private EnumeratedTypeMemberDataTable tableEnumeratedTypeMember;
        private AlternativeTypeDataTable tableAlternativeType;
        private DomainElementTypeDataTable tableDomainElementType;
        private SupportElementTypeDataTable tableSupportElementType;
        private NumericalEngineTypeDataTable tableNumericalEngineType;
        private ResultRecordTypeDataTable tableResultRecordType;
        private NumericFormatterDataTable tableNumericFormatter;
        private StoredQueryDataTable tableStoredQuery;
        private ProductDataTable tableProduct;
        private SchemaPropertiesDataTable tableSchemaProperties;
        private ModelingElementFieldTypeDataTable tableModelingElementFieldType;
        private DomainElementFieldTypeDataTable tableDomainElementFieldType;
        private SystemRecordFieldTypeDataTable tableSystemRecordFieldType;
        private SupportElementFieldTypeDataTable tableSupportElementFieldType;
        private CollectionFieldTypeDataTable tableCollectionFieldType;
        private DomainDataSetFieldTypeDataTable tableDomainDataSetFieldType;
        private ResultRecordFieldTypeDataTable tableResultRecordFieldType;
        private SharedEnumeratedMemberFieldTypeDataTable tableSharedEnumeratedMemberFieldType;
        private SupportedDomainElementTypeDataTable tableSupportedDomainElementType;
        private SupportedNumericalEngineTypeDataTable tableSupportedNumericalEngineType;
        private DomainElementResultFieldTypeDataTable tableDomainElementResultFieldType;
        /// <summary>
        /// The relation fields mirror the foreign keys that InitClass builds; the typed row
        /// accessors do not read these fields but look each relation up by its name in the table's
        /// ParentRelations or ChildRelations.
        /// </summary>
        private DataRelation relationFK_NumericFormatter_FieldType;
        private DataRelation relationFK_FieldType_EnumeratedTypeMember;
        private DataRelation relationFK_FieldType_ModelingElementFieldType;
        private DataRelation relationFK_FieldType_DomainElementFieldType;
        private DataRelation relationFK_AlternativeType_DomainElementFieldType;
        private DataRelation relationFK_FieldType_SystemRecordFieldType;
        private DataRelation relationFK_AlternativeType_SystemRecordFieldType;
        private DataRelation relationFK_FieldType_SupportElementFieldType;
        private DataRelation relationFK_SupportElementType_SupportElementFieldType;
        private DataRelation relationFK_FieldType_CollectionFieldType;
        private DataRelation relationFK_FieldType_DomainDataSetFieldType;
        private DataRelation relationFK_FieldType_ResultRecordFieldType;
        private DataRelation relationFK_ResultRecordType_ResultRecordFieldType;
        private DataRelation relationFK_FieldType_SharedEnumeratedMemberFieldType;
        private DataRelation relationFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType;
        private DataRelation relationFK_DomainElementType_SupportedDomainElementType;
        private DataRelation relationFK_DomainElementFieldType_SupportedDomainElementType;
        private DataRelation relationFK_NumericalEngineType_SupportedNumericalEngineType;
        private DataRelation relationFK_ResultRecordFieldType_SupportedNumericalEngineType;
        private DataRelation relationFK_DomainElementType_DomainElementResultFieldType;
        private DataRelation relationFK_ResultRecordFieldType_DomainElementResultFieldType;

        public MetaDataCache()
        {
            // BeginInit and EndInit bracket the set-up, so the tables, constraints and relations
            // that InitClass adds are put in place while the data set is marked as initializing.
            BeginInit();
            InitClass();
            EndInit();
        }

        /// <summary>
        /// One row per field type; nine of the other tables take FieldType.FieldTypeID as the
        /// parent key of a foreign key built in InitClass.
        /// </summary>
        public FieldTypeDataTable FieldType
        {
            get { return tableFieldType; }
        }

        /// <summary>
        /// Members of enumerated fields, each tied to its field by FieldTypeID;
        /// FieldTypeDataBrokerPriv.GetEnumeratedTypeMemberIDs lists them in MemberValue order.
        /// </summary>
        public EnumeratedTypeMemberDataTable EnumeratedTypeMember
        {
            get { return tableEnumeratedTypeMember; }
        }

        /// <summary>
        /// Alternative types, each the parent of DomainElementFieldType and SystemRecordFieldType
        /// rows through AlternativeTypeID.
        /// </summary>
        public AlternativeTypeDataTable AlternativeType
        {
            get { return tableAlternativeType; }
        }

        /// <summary>
        /// Domain element types; ParentID points at another row of this same table without any
        /// foreign key, and SupportedDomainElementType and DomainElementResultFieldType rows refer
        /// to these IDs.
        /// </summary>
        public DomainElementTypeDataTable DomainElementType
        {
            get { return tableDomainElementType; }
        }

        /// <summary>
        /// Support element types, each the parent of the SupportElementFieldType rows that name its
        /// fields.
        /// </summary>
        public SupportElementTypeDataTable SupportElementType
        {
            get { return tableSupportElementType; }
        }

        /// <summary>
        /// Numerical engine types, whose IDs are supplied by the caller rather than generated;
        /// SupportedNumericalEngineType rows refer to them.
        /// </summary>
        public NumericalEngineTypeDataTable NumericalEngineType
        {
            get { return tableNumericalEngineType; }
        }

        /// <summary>
        /// Result record types, parents of ResultRecordFieldType rows through ResultRecordTypeID.
        /// </summary>
        public ResultRecordTypeDataTable ResultRecordType
        {
            get { return tableResultRecordType; }
        }

        /// <summary>
        /// Numeric formatters; a FieldType row refers to one through its nullable
        /// NumericFormatterID column.
        /// </summary>
        public NumericFormatterDataTable NumericFormatter
        {
            get { return tableNumericFormatter; }
        }

        /// <summary>
        /// Stored queries, with no relation to any other table in this data set.
        /// </summary>
        public StoredQueryDataTable StoredQuery
        {
            get { return tableStoredQuery; }
        }

        /// <summary>
        /// Products, keyed by Name, with no relation to any other table.
        /// </summary>
        public ProductDataTable Product
        {
            get { return tableProduct; }
        }

        /// <summary>
        /// Name and value pairs keyed by Name, with no relation to any other table.
        /// </summary>
        public SchemaPropertiesDataTable SchemaProperties
        {
            get { return tableSchemaProperties; }
        }

        /// <summary>
        /// Names of field types under a modeling element type and element type ID, with the three
        /// columns together forming the key and each field type holding at most one such row.
        /// </summary>
        public ModelingElementFieldTypeDataTable ModelingElementFieldType
        {
            get { return tableModelingElementFieldType; }
        }

        /// <summary>
        /// Field names under an alternative type, each row bound to exactly one FieldType row
        /// through a unique FieldTypeID.
        /// </summary>
        public DomainElementFieldTypeDataTable DomainElementFieldType
        {
            get { return tableDomainElementFieldType; }
        }

        /// <summary>
        /// The same layout as DomainElementFieldType, a second set of names under alternative types
        /// with its own keys.
        /// </summary>
        public SystemRecordFieldTypeDataTable SystemRecordFieldType
        {
            get { return tableSystemRecordFieldType; }
        }

        /// <summary>
        /// Field names under a support element type, unique per support element type and bound to
        /// one FieldType row each.
        /// </summary>
        public SupportElementFieldTypeDataTable SupportElementFieldType
        {
            get { return tableSupportElementFieldType; }
        }

        /// <summary>
        /// Collection field types; a row's ID is the FieldTypeID of the FieldType row that stands
        /// for the collection, and member fields point at it through
        /// FieldType.CollectionFieldTypeID.
        /// </summary>
        public CollectionFieldTypeDataTable CollectionFieldType
        {
            get { return tableCollectionFieldType; }
        }

        /// <summary>
        /// Field names unique across the whole table, each bound to one FieldType row.
        /// </summary>
        public DomainDataSetFieldTypeDataTable DomainDataSetFieldType
        {
            get { return tableDomainDataSetFieldType; }
        }

        /// <summary>
        /// Result fields under a result record type; ResultFieldTypeID is the FieldType ID of the
        /// field and is in turn the parent key of SupportedNumericalEngineType and
        /// DomainElementResultFieldType rows.
        /// </summary>
        public ResultRecordFieldTypeDataTable ResultRecordFieldType
        {
            get { return tableResultRecordFieldType; }
        }

        /// <summary>
        /// Links from a field to an EnumeratedTypeMember row that it shares; the shared-member
        /// helpers in FieldTypeDataBrokerPriv read this table through the member rows.
        /// </summary>
        public SharedEnumeratedMemberFieldTypeDataTable SharedEnumeratedMemberFieldType
        {
            get { return tableSharedEnumeratedMemberFieldType; }
        }

        /// <summary>
        /// Pairs of a domain element type and a domain element field, keyed by the pair, with both
        /// halves held by foreign keys.
        /// </summary>
        public SupportedDomainElementTypeDataTable SupportedDomainElementType
        {
            get { return tableSupportedDomainElementType; }
        }

        /// <summary>
        /// Pairs of a numerical engine type and a result field, keyed by the pair, with both halves
        /// held by foreign keys.
        /// </summary>
        public SupportedNumericalEngineTypeDataTable SupportedNumericalEngineType
        {
            get { return tableSupportedNumericalEngineType; }
        }

        /// <summary>
        /// Pairs of a domain element type and a result field, keyed by the pair, with both halves
        /// held by foreign keys.
        /// </summary>
        public DomainElementResultFieldTypeDataTable DomainElementResultFieldType
        {
            get { return tableDomainElementResultFieldType; }
        }

        public override DataSet Clone()
        {
            // The base clone builds the copy's tables afresh, so the copy's typed fields would
            // still refer to tables it does not hold; InitVars looks every table and relation up
            // again by name in the copy. The copy has the schema but no rows.
            MetaDataCache cln = (MetaDataCache)base.Clone();
            cln.InitVars();
            return cln;
        }

        /// <summary>
        /// Rebinds every table and relation field by name; a name missing from the collections
        /// leaves its field null and skips that table's own InitVars. The names here must match the
        /// ones InitClass gives, or the rebinding silently yields null.
        /// </summary>
        internal void InitVars()
        {
            tableFieldType = (FieldTypeDataTable)Tables["FieldType"];
            // Each table's own InitVars rebinds its column fields, so the typed rows of the copy
            // reach the copy's columns.
            if (tableFieldType != null) tableFieldType.InitVars();
            tableEnumeratedTypeMember = (EnumeratedTypeMemberDataTable)Tables["EnumeratedTypeMember"];
            if (tableEnumeratedTypeMember != null) tableEnumeratedTypeMember.InitVars();
            tableAlternativeType = (AlternativeTypeDataTable)Tables["AlternativeType"];
            if (tableAlternativeType != null) tableAlternativeType.InitVars();
            tableDomainElementType = (DomainElementTypeDataTable)Tables["DomainElementType"];
            if (tableDomainElementType != null) tableDomainElementType.InitVars();
            tableSupportElementType = (SupportElementTypeDataTable)Tables["SupportElementType"];
            if (tableSupportElementType != null) tableSupportElementType.InitVars();
            tableNumericalEngineType = (NumericalEngineTypeDataTable)Tables["NumericalEngineType"];
            if (tableNumericalEngineType != null) tableNumericalEngineType.InitVars();
            tableResultRecordType = (ResultRecordTypeDataTable)Tables["ResultRecordType"];
            if (tableResultRecordType != null) tableResultRecordType.InitVars();
            tableNumericFormatter = (NumericFormatterDataTable)Tables["NumericFormatter"];
            if (tableNumericFormatter != null) tableNumericFormatter.InitVars();
            tableStoredQuery = (StoredQueryDataTable)Tables["StoredQuery"];
            if (tableStoredQuery != null) tableStoredQuery.InitVars();
            tableProduct = (ProductDataTable)Tables["Product"];
            if (tableProduct != null) tableProduct.InitVars();
            tableSchemaProperties = (SchemaPropertiesDataTable)Tables["SchemaProperties"];
            if (tableSchemaProperties != null) tableSchemaProperties.InitVars();
            tableModelingElementFieldType = (ModelingElementFieldTypeDataTable)Tables["ModelingElementFieldType"];
            if (tableModelingElementFieldType != null) tableModelingElementFieldType.InitVars();
            tableDomainElementFieldType = (DomainElementFieldTypeDataTable)Tables["DomainElementFieldType"];
            if (tableDomainElementFieldType != null) tableDomainElementFieldType.InitVars();
            tableSystemRecordFieldType = (SystemRecordFieldTypeDataTable)Tables["SystemRecordFieldType"];
            if (tableSystemRecordFieldType != null) tableSystemRecordFieldType.InitVars();
            tableSupportElementFieldType = (SupportElementFieldTypeDataTable)Tables["SupportElementFieldType"];
            if (tableSupportElementFieldType != null) tableSupportElementFieldType.InitVars();
            tableCollectionFieldType = (CollectionFieldTypeDataTable)Tables["CollectionFieldType"];
            if (tableCollectionFieldType != null) tableCollectionFieldType.InitVars();
            tableDomainDataSetFieldType = (DomainDataSetFieldTypeDataTable)Tables["DomainDataSetFieldType"];
            if (tableDomainDataSetFieldType != null) tableDomainDataSetFieldType.InitVars();
            tableResultRecordFieldType = (ResultRecordFieldTypeDataTable)Tables["ResultRecordFieldType"];
            if (tableResultRecordFieldType != null) tableResultRecordFieldType.InitVars();
            tableSharedEnumeratedMemberFieldType = (SharedEnumeratedMemberFieldTypeDataTable)Tables["SharedEnumeratedMemberFieldType"];
            if (tableSharedEnumeratedMemberFieldType != null) tableSharedEnumeratedMemberFieldType.InitVars();
            tableSupportedDomainElementType = (SupportedDomainElementTypeDataTable)Tables["SupportedDomainElementType"];
            if (tableSupportedDomainElementType != null) tableSupportedDomainElementType.InitVars();
            tableSupportedNumericalEngineType = (SupportedNumericalEngineTypeDataTable)Tables["SupportedNumericalEngineType"];
            if (tableSupportedNumericalEngineType != null) tableSupportedNumericalEngineType.InitVars();
            tableDomainElementResultFieldType = (DomainElementResultFieldTypeDataTable)Tables["DomainElementResultFieldType"];
            if (tableDomainElementResultFieldType != null) tableDomainElementResultFieldType.InitVars();
            // Relations are read by the same names InitClass gives them; the collection indexer
            // returns null for an unknown name rather than throwing.
            relationFK_NumericFormatter_FieldType = Relations["NumericFormatterFieldType"];
            relationFK_FieldType_EnumeratedTypeMember = Relations["FieldTypeEnumeratedTypeMember"];
            relationFK_FieldType_ModelingElementFieldType = Relations["FieldTypeModelingElementFieldType"];
            relationFK_FieldType_DomainElementFieldType = Relations["FieldTypeDomainElementFieldType"];
            relationFK_AlternativeType_DomainElementFieldType = Relations["AlternativeTypeDomainElementFieldType"];
            relationFK_FieldType_SystemRecordFieldType = Relations["FieldTypeSystemRecordFieldType"];
            relationFK_AlternativeType_SystemRecordFieldType = Relations["AlternativeTypeSystemRecordFieldType"];
            relationFK_FieldType_SupportElementFieldType = Relations["FieldTypeSupportElementFieldType"];
            relationFK_SupportElementType_SupportElementFieldType = Relations["SupportElementTypeSupportElementFieldType"];
            relationFK_FieldType_CollectionFieldType = Relations["FieldTypeCollectionFieldType"];
            relationFK_FieldType_DomainDataSetFieldType = Relations["FieldTypeDomainDataSetFieldType"];
            relationFK_FieldType_ResultRecordFieldType = Relations["FieldTypeResultRecordFieldType"];
            relationFK_ResultRecordType_ResultRecordFieldType = Relations["ResultRecordTypeResultRecordFieldType"];
            relationFK_FieldType_SharedEnumeratedMemberFieldType = Relations["FieldTypeSharedEnumeratedMemberFieldType"];
            relationFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType = Relations["EnumeratedTypeMemberSharedEnumeratedMemberFieldType"];
            relationFK_DomainElementType_SupportedDomainElementType = Relations["DomainElementTypeSupportedDomainElementType"];
            relationFK_DomainElementFieldType_SupportedDomainElementType = Relations["DomainElementFieldTypeSupportedDomainElementType"];
            relationFK_NumericalEngineType_SupportedNumericalEngineType = Relations["NumericalEngineTypeSupportedNumericalEngineType"];
            relationFK_ResultRecordFieldType_SupportedNumericalEngineType = Relations["ResultRecordFieldTypeSupportedNumericalEngineType"];
            relationFK_DomainElementType_DomainElementResultFieldType = Relations["DomainElementTypeDomainElementResultFieldType"];
            relationFK_ResultRecordFieldType_DomainElementResultFieldType = Relations["ResultRecordFieldTypeDomainElementResultFieldType"];
        }

        /// <summary>
        /// Builds the schema in a fixed order: every table first, then the foreign keys on the
        /// child tables, then the relations. A foreign key needs the columns of both its tables,
        /// which is why all tables are added before any constraint.
        /// </summary>
        private void InitClass()
        {
            DataSetName = "MetaDataCache";
            // With constraints enforced, every key, uniqueness and foreign key rule below is
            // checked as each row is added or changed.
            EnforceConstraints = true;
            tableFieldType = new FieldTypeDataTable();
            Tables.Add(tableFieldType);
            tableEnumeratedTypeMember = new EnumeratedTypeMemberDataTable();
            Tables.Add(tableEnumeratedTypeMember);
            tableAlternativeType = new AlternativeTypeDataTable();
            Tables.Add(tableAlternativeType);
            tableDomainElementType = new DomainElementTypeDataTable();
            Tables.Add(tableDomainElementType);
            tableSupportElementType = new SupportElementTypeDataTable();
            Tables.Add(tableSupportElementType);
            tableNumericalEngineType = new NumericalEngineTypeDataTable();
            Tables.Add(tableNumericalEngineType);
            tableResultRecordType = new ResultRecordTypeDataTable();
            Tables.Add(tableResultRecordType);
            tableNumericFormatter = new NumericFormatterDataTable();
            Tables.Add(tableNumericFormatter);
            tableStoredQuery = new StoredQueryDataTable();
            Tables.Add(tableStoredQuery);
            tableProduct = new ProductDataTable();
            Tables.Add(tableProduct);
            tableSchemaProperties = new SchemaPropertiesDataTable();
            Tables.Add(tableSchemaProperties);
            tableModelingElementFieldType = new ModelingElementFieldTypeDataTable();
            Tables.Add(tableModelingElementFieldType);
            tableDomainElementFieldType = new DomainElementFieldTypeDataTable();
            Tables.Add(tableDomainElementFieldType);
            tableSystemRecordFieldType = new SystemRecordFieldTypeDataTable();
            Tables.Add(tableSystemRecordFieldType);
            tableSupportElementFieldType = new SupportElementFieldTypeDataTable();
            Tables.Add(tableSupportElementFieldType);
            tableCollectionFieldType = new CollectionFieldTypeDataTable();
            Tables.Add(tableCollectionFieldType);
            tableDomainDataSetFieldType = new DomainDataSetFieldTypeDataTable();
            Tables.Add(tableDomainDataSetFieldType);
            tableResultRecordFieldType = new ResultRecordFieldTypeDataTable();
            Tables.Add(tableResultRecordFieldType);
            tableSharedEnumeratedMemberFieldType = new SharedEnumeratedMemberFieldTypeDataTable();
            Tables.Add(tableSharedEnumeratedMemberFieldType);
            tableSupportedDomainElementType = new SupportedDomainElementTypeDataTable();
            Tables.Add(tableSupportedDomainElementType);
            tableSupportedNumericalEngineType = new SupportedNumericalEngineTypeDataTable();
            Tables.Add(tableSupportedNumericalEngineType);
            tableDomainElementResultFieldType = new DomainElementResultFieldTypeDataTable();
            Tables.Add(tableDomainElementResultFieldType);
            // A field type's NumericFormatterID must match an existing formatter, but new
            // FieldType rows leave that column DBNull since it has no default, and a foreign key
            // does not check a null child value, so a field type may have no formatter.
            ForeignKeyConstraint fkFK_NumericFormatter_FieldType = new ForeignKeyConstraint("NumericFormatterFieldType", new DataColumn[] { tableNumericFormatter.NumericFormatterIDColumn }, new DataColumn[] { tableFieldType.NumericFormatterIDColumn });
            // Each foreign key goes into the child table's Constraints collection, where it is
            // checked on that table's inserts and updates.
            tableFieldType.Constraints.Add(fkFK_NumericFormatter_FieldType);
            // AcceptRejectRule.None keeps AcceptChanges and RejectChanges on a parent row from
            // reaching its child rows.
            fkFK_NumericFormatter_FieldType.AcceptRejectRule = AcceptRejectRule.None;
            // Cascading delete here means that deleting a formatter also deletes every FieldType
            // row that uses it, and through the cascades below their members, name rows and other
            // dependent rows.
            fkFK_NumericFormatter_FieldType.DeleteRule = Rule.Cascade;
            // Cascading update rewrites the child key when the parent key changes; every foreign
            // key below sets the same two cascade rules.
            fkFK_NumericFormatter_FieldType.UpdateRule = Rule.Cascade;
            // EnumeratedTypeMember.FieldTypeID defaults to 0, which no generated FieldTypeID
            // equals since they start at 1, so a member must be given its field's ID before it is
            // added or this key rejects it.
            ForeignKeyConstraint fkFK_FieldType_EnumeratedTypeMember = new ForeignKeyConstraint("FieldTypeEnumeratedTypeMember", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableEnumeratedTypeMember.FieldTypeIDColumn });
            tableEnumeratedTypeMember.Constraints.Add(fkFK_FieldType_EnumeratedTypeMember);
            fkFK_FieldType_EnumeratedTypeMember.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_EnumeratedTypeMember.DeleteRule = Rule.Cascade;
            fkFK_FieldType_EnumeratedTypeMember.UpdateRule = Rule.Cascade;
            // Ties a modeling-element name row to its field type, so deleting the FieldType row
            // removes its name under any modeling element.
            ForeignKeyConstraint fkFK_FieldType_ModelingElementFieldType = new ForeignKeyConstraint("FieldTypeModelingElementFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableModelingElementFieldType.FieldTypeIDColumn });
            tableModelingElementFieldType.Constraints.Add(fkFK_FieldType_ModelingElementFieldType);
            fkFK_FieldType_ModelingElementFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_ModelingElementFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_ModelingElementFieldType.UpdateRule = Rule.Cascade;
            // Ties each DomainElementFieldType row to its field type; the next key ties the same
            // row to its alternative type, so deleting either parent removes the name row.
            ForeignKeyConstraint fkFK_FieldType_DomainElementFieldType = new ForeignKeyConstraint("FieldTypeDomainElementFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableDomainElementFieldType.FieldTypeIDColumn });
            tableDomainElementFieldType.Constraints.Add(fkFK_FieldType_DomainElementFieldType);
            fkFK_FieldType_DomainElementFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_DomainElementFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_DomainElementFieldType.UpdateRule = Rule.Cascade;
            ForeignKeyConstraint fkFK_AlternativeType_DomainElementFieldType = new ForeignKeyConstraint("AlternativeTypeDomainElementFieldType", new DataColumn[] { tableAlternativeType.AlternativeTypeIDColumn }, new DataColumn[] { tableDomainElementFieldType.AlternativeTypeIDColumn });
            tableDomainElementFieldType.Constraints.Add(fkFK_AlternativeType_DomainElementFieldType);
            fkFK_AlternativeType_DomainElementFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_AlternativeType_DomainElementFieldType.DeleteRule = Rule.Cascade;
            fkFK_AlternativeType_DomainElementFieldType.UpdateRule = Rule.Cascade;
            // SystemRecordFieldType rows have the same two parents as DomainElementFieldType rows:
            // their field type here and their alternative type in the next key.
            ForeignKeyConstraint fkFK_FieldType_SystemRecordFieldType = new ForeignKeyConstraint("FieldTypeSystemRecordFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSystemRecordFieldType.FieldTypeIDColumn });
            tableSystemRecordFieldType.Constraints.Add(fkFK_FieldType_SystemRecordFieldType);
            fkFK_FieldType_SystemRecordFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_SystemRecordFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_SystemRecordFieldType.UpdateRule = Rule.Cascade;
            ForeignKeyConstraint fkFK_AlternativeType_SystemRecordFieldType = new ForeignKeyConstraint("AlternativeTypeSystemRecordFieldType", new DataColumn[] { tableAlternativeType.AlternativeTypeIDColumn }, new DataColumn[] { tableSystemRecordFieldType.AlternativeTypeIDColumn });
            tableSystemRecordFieldType.Constraints.Add(fkFK_AlternativeType_SystemRecordFieldType);
            fkFK_AlternativeType_SystemRecordFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_AlternativeType_SystemRecordFieldType.DeleteRule = Rule.Cascade;
            fkFK_AlternativeType_SystemRecordFieldType.UpdateRule = Rule.Cascade;
            // Ties a support element field name to its field type; the next key ties it to its
            // support element type.
            ForeignKeyConstraint fkFK_FieldType_SupportElementFieldType = new ForeignKeyConstraint("FieldTypeSupportElementFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSupportElementFieldType.FieldTypeIDColumn });
            tableSupportElementFieldType.Constraints.Add(fkFK_FieldType_SupportElementFieldType);
            fkFK_FieldType_SupportElementFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_SupportElementFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_SupportElementFieldType.UpdateRule = Rule.Cascade;
            // Deleting a support element type removes the name rows of its fields here, while the
            // FieldType rows those names point at stay in place.
            ForeignKeyConstraint fkFK_SupportElementType_SupportElementFieldType = new ForeignKeyConstraint("SupportElementTypeSupportElementFieldType", new DataColumn[] { tableSupportElementType.SupportElementTypeIDColumn }, new DataColumn[] { tableSupportElementFieldType.SupportElementTypeIDColumn });
            tableSupportElementFieldType.Constraints.Add(fkFK_SupportElementType_SupportElementFieldType);
            fkFK_SupportElementType_SupportElementFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_SupportElementType_SupportElementFieldType.DeleteRule = Rule.Cascade;
            fkFK_SupportElementType_SupportElementFieldType.UpdateRule = Rule.Cascade;
            // Here the collection row's own key is the child column, so a CollectionFieldType row
            // can only exist for an existing FieldType ID, and changing that FieldType ID
            // renumbers the collection row.
            ForeignKeyConstraint fkFK_FieldType_CollectionFieldType = new ForeignKeyConstraint("FieldTypeCollectionFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableCollectionFieldType.CollectionFieldTypeIDColumn });
            tableCollectionFieldType.Constraints.Add(fkFK_FieldType_CollectionFieldType);
            fkFK_FieldType_CollectionFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_CollectionFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_CollectionFieldType.UpdateRule = Rule.Cascade;
            // Ties each data-set-level name to its field type.
            ForeignKeyConstraint fkFK_FieldType_DomainDataSetFieldType = new ForeignKeyConstraint("FieldTypeDomainDataSetFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableDomainDataSetFieldType.FieldTypeIDColumn });
            tableDomainDataSetFieldType.Constraints.Add(fkFK_FieldType_DomainDataSetFieldType);
            fkFK_FieldType_DomainDataSetFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_DomainDataSetFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_DomainDataSetFieldType.UpdateRule = Rule.Cascade;
            // ResultRecordFieldType.ResultFieldTypeID is the child column here and the parent
            // column of two later keys, so deleting a FieldType row cascades through the result
            // field to SupportedNumericalEngineType and DomainElementResultFieldType rows.
            ForeignKeyConstraint fkFK_FieldType_ResultRecordFieldType = new ForeignKeyConstraint("FieldTypeResultRecordFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableResultRecordFieldType.ResultFieldTypeIDColumn });
            tableResultRecordFieldType.Constraints.Add(fkFK_FieldType_ResultRecordFieldType);
            fkFK_FieldType_ResultRecordFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_ResultRecordFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_ResultRecordFieldType.UpdateRule = Rule.Cascade;
            // Deleting a result record type removes its result field rows, and with them their
            // supported-engine and domain-element links.
            ForeignKeyConstraint fkFK_ResultRecordType_ResultRecordFieldType = new ForeignKeyConstraint("ResultRecordTypeResultRecordFieldType", new DataColumn[] { tableResultRecordType.ResultRecordTypeIDColumn }, new DataColumn[] { tableResultRecordFieldType.ResultRecordTypeIDColumn });
            tableResultRecordFieldType.Constraints.Add(fkFK_ResultRecordType_ResultRecordFieldType);
            fkFK_ResultRecordType_ResultRecordFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_ResultRecordType_ResultRecordFieldType.DeleteRule = Rule.Cascade;
            fkFK_ResultRecordType_ResultRecordFieldType.UpdateRule = Rule.Cascade;
            // Removes a sharing link when the sharing field is deleted; the next key does the same
            // when the shared member goes.
            ForeignKeyConstraint fkFK_FieldType_SharedEnumeratedMemberFieldType = new ForeignKeyConstraint("FieldTypeSharedEnumeratedMemberFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSharedEnumeratedMemberFieldType.FieldTypeIDColumn });
            tableSharedEnumeratedMemberFieldType.Constraints.Add(fkFK_FieldType_SharedEnumeratedMemberFieldType);
            fkFK_FieldType_SharedEnumeratedMemberFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_FieldType_SharedEnumeratedMemberFieldType.DeleteRule = Rule.Cascade;
            fkFK_FieldType_SharedEnumeratedMemberFieldType.UpdateRule = Rule.Cascade;
            // The member side of the sharing link: deleting a member, or the field that owns it,
            // removes every link that shares it.
            ForeignKeyConstraint fkFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType = new ForeignKeyConstraint("EnumeratedTypeMemberSharedEnumeratedMemberFieldType", new DataColumn[] { tableEnumeratedTypeMember.EnumeratedTypeMemberIDColumn }, new DataColumn[] { tableSharedEnumeratedMemberFieldType.EnumeratedTypeMemberIDColumn });
            tableSharedEnumeratedMemberFieldType.Constraints.Add(fkFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType);
            fkFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType.DeleteRule = Rule.Cascade;
            fkFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType.UpdateRule = Rule.Cascade;
            // SupportedDomainElementType pairs are removed when their domain element type is
            // deleted.
            ForeignKeyConstraint fkFK_DomainElementType_SupportedDomainElementType = new ForeignKeyConstraint("DomainElementTypeSupportedDomainElementType", new DataColumn[] { tableDomainElementType.DomainElementTypeIDColumn }, new DataColumn[] { tableSupportedDomainElementType.DomainElementTypeIDColumn });
            tableSupportedDomainElementType.Constraints.Add(fkFK_DomainElementType_SupportedDomainElementType);
            fkFK_DomainElementType_SupportedDomainElementType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_DomainElementType_SupportedDomainElementType.DeleteRule = Rule.Cascade;
            fkFK_DomainElementType_SupportedDomainElementType.UpdateRule = Rule.Cascade;
            // The parent column is DomainElementFieldType.FieldTypeID, kept unique by that table's
            // Constraint2 as a parent key must be, so a pair goes when its domain element field
            // row goes.
            ForeignKeyConstraint fkFK_DomainElementFieldType_SupportedDomainElementType = new ForeignKeyConstraint("DomainElementFieldTypeSupportedDomainElementType", new DataColumn[] { tableDomainElementFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSupportedDomainElementType.DomainElementFieldTypeIDColumn });
            tableSupportedDomainElementType.Constraints.Add(fkFK_DomainElementFieldType_SupportedDomainElementType);
            fkFK_DomainElementFieldType_SupportedDomainElementType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_DomainElementFieldType_SupportedDomainElementType.DeleteRule = Rule.Cascade;
            fkFK_DomainElementFieldType_SupportedDomainElementType.UpdateRule = Rule.Cascade;
            // SupportedNumericalEngineType pairs are removed when their numerical engine type is
            // deleted.
            ForeignKeyConstraint fkFK_NumericalEngineType_SupportedNumericalEngineType = new ForeignKeyConstraint("NumericalEngineTypeSupportedNumericalEngineType", new DataColumn[] { tableNumericalEngineType.NumericalEngineTypeIDColumn }, new DataColumn[] { tableSupportedNumericalEngineType.NumericalEngineTypeIDColumn });
            tableSupportedNumericalEngineType.Constraints.Add(fkFK_NumericalEngineType_SupportedNumericalEngineType);
            fkFK_NumericalEngineType_SupportedNumericalEngineType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_NumericalEngineType_SupportedNumericalEngineType.DeleteRule = Rule.Cascade;
            fkFK_NumericalEngineType_SupportedNumericalEngineType.UpdateRule = Rule.Cascade;
            // The parent column is ResultRecordFieldType.ResultFieldTypeID, kept unique by that
            // table's Constraint2, so a pair goes with its result field.
            ForeignKeyConstraint fkFK_ResultRecordFieldType_SupportedNumericalEngineType = new ForeignKeyConstraint("ResultRecordFieldTypeSupportedNumericalEngineType", new DataColumn[] { tableResultRecordFieldType.ResultFieldTypeIDColumn }, new DataColumn[] { tableSupportedNumericalEngineType.NumericalEngineFieldTypeIDColumn });
            tableSupportedNumericalEngineType.Constraints.Add(fkFK_ResultRecordFieldType_SupportedNumericalEngineType);
            fkFK_ResultRecordFieldType_SupportedNumericalEngineType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_ResultRecordFieldType_SupportedNumericalEngineType.DeleteRule = Rule.Cascade;
            fkFK_ResultRecordFieldType_SupportedNumericalEngineType.UpdateRule = Rule.Cascade;
            // DomainElementResultFieldType pairs are removed when their domain element type is
            // deleted.
            ForeignKeyConstraint fkFK_DomainElementType_DomainElementResultFieldType = new ForeignKeyConstraint("DomainElementTypeDomainElementResultFieldType", new DataColumn[] { tableDomainElementType.DomainElementTypeIDColumn }, new DataColumn[] { tableDomainElementResultFieldType.DomainElementTypeIDColumn });
            tableDomainElementResultFieldType.Constraints.Add(fkFK_DomainElementType_DomainElementResultFieldType);
            fkFK_DomainElementType_DomainElementResultFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_DomainElementType_DomainElementResultFieldType.DeleteRule = Rule.Cascade;
            fkFK_DomainElementType_DomainElementResultFieldType.UpdateRule = Rule.Cascade;
            // The same result field parent key again, so these pairs also go with their result
            // field.
            ForeignKeyConstraint fkFK_ResultRecordFieldType_DomainElementResultFieldType = new ForeignKeyConstraint("ResultRecordFieldTypeDomainElementResultFieldType", new DataColumn[] { tableResultRecordFieldType.ResultFieldTypeIDColumn }, new DataColumn[] { tableDomainElementResultFieldType.ResultFieldTypeIDColumn });
            tableDomainElementResultFieldType.Constraints.Add(fkFK_ResultRecordFieldType_DomainElementResultFieldType);
            fkFK_ResultRecordFieldType_DomainElementResultFieldType.AcceptRejectRule = AcceptRejectRule.None;
            fkFK_ResultRecordFieldType_DomainElementResultFieldType.DeleteRule = Rule.Cascade;
            fkFK_ResultRecordFieldType_DomainElementResultFieldType.UpdateRule = Rule.Cascade;
            // Relations are made with createConstraints false because the matching foreign keys
            // already exist; each relation has the same name as its constraint, and the typed row
            // accessors find the relations by these names.
            relationFK_NumericFormatter_FieldType = new DataRelation("NumericFormatterFieldType", new DataColumn[] { tableNumericFormatter.NumericFormatterIDColumn }, new DataColumn[] { tableFieldType.NumericFormatterIDColumn }, false);
            Relations.Add(relationFK_NumericFormatter_FieldType);
            // The relation that FieldTypeRow.GetEnumeratedTypeMemberRows and
            // EnumeratedTypeMemberRow.FieldTypeRow walk, used by the member lookups in
            // FieldTypeDataBrokerPriv.
            relationFK_FieldType_EnumeratedTypeMember = new DataRelation("FieldTypeEnumeratedTypeMember", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableEnumeratedTypeMember.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_EnumeratedTypeMember);
            relationFK_FieldType_ModelingElementFieldType = new DataRelation("FieldTypeModelingElementFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableModelingElementFieldType.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_ModelingElementFieldType);
            relationFK_FieldType_DomainElementFieldType = new DataRelation("FieldTypeDomainElementFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableDomainElementFieldType.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_DomainElementFieldType);
            relationFK_AlternativeType_DomainElementFieldType = new DataRelation("AlternativeTypeDomainElementFieldType", new DataColumn[] { tableAlternativeType.AlternativeTypeIDColumn }, new DataColumn[] { tableDomainElementFieldType.AlternativeTypeIDColumn }, false);
            Relations.Add(relationFK_AlternativeType_DomainElementFieldType);
            relationFK_FieldType_SystemRecordFieldType = new DataRelation("FieldTypeSystemRecordFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSystemRecordFieldType.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_SystemRecordFieldType);
            relationFK_AlternativeType_SystemRecordFieldType = new DataRelation("AlternativeTypeSystemRecordFieldType", new DataColumn[] { tableAlternativeType.AlternativeTypeIDColumn }, new DataColumn[] { tableSystemRecordFieldType.AlternativeTypeIDColumn }, false);
            Relations.Add(relationFK_AlternativeType_SystemRecordFieldType);
            relationFK_FieldType_SupportElementFieldType = new DataRelation("FieldTypeSupportElementFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSupportElementFieldType.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_SupportElementFieldType);
            relationFK_SupportElementType_SupportElementFieldType = new DataRelation("SupportElementTypeSupportElementFieldType", new DataColumn[] { tableSupportElementType.SupportElementTypeIDColumn }, new DataColumn[] { tableSupportElementFieldType.SupportElementTypeIDColumn }, false);
            Relations.Add(relationFK_SupportElementType_SupportElementFieldType);
            // Navigating this relation from a FieldType row gives its CollectionFieldType row,
            // when that field type is a collection.
            relationFK_FieldType_CollectionFieldType = new DataRelation("FieldTypeCollectionFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableCollectionFieldType.CollectionFieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_CollectionFieldType);
            relationFK_FieldType_DomainDataSetFieldType = new DataRelation("FieldTypeDomainDataSetFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableDomainDataSetFieldType.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_DomainDataSetFieldType);
            relationFK_FieldType_ResultRecordFieldType = new DataRelation("FieldTypeResultRecordFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableResultRecordFieldType.ResultFieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_ResultRecordFieldType);
            relationFK_ResultRecordType_ResultRecordFieldType = new DataRelation("ResultRecordTypeResultRecordFieldType", new DataColumn[] { tableResultRecordType.ResultRecordTypeIDColumn }, new DataColumn[] { tableResultRecordFieldType.ResultRecordTypeIDColumn }, false);
            Relations.Add(relationFK_ResultRecordType_ResultRecordFieldType);
            // The two sharing relations let a SharedEnumeratedMemberFieldType row reach both the
            // field that shares and the member it shares.
            relationFK_FieldType_SharedEnumeratedMemberFieldType = new DataRelation("FieldTypeSharedEnumeratedMemberFieldType", new DataColumn[] { tableFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSharedEnumeratedMemberFieldType.FieldTypeIDColumn }, false);
            Relations.Add(relationFK_FieldType_SharedEnumeratedMemberFieldType);
            // EnumeratedTypeMemberRow.GetSharedEnumeratedMemberFieldTypeRows walks this relation
            // to find every field sharing a member.
            relationFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType = new DataRelation("EnumeratedTypeMemberSharedEnumeratedMemberFieldType", new DataColumn[] { tableEnumeratedTypeMember.EnumeratedTypeMemberIDColumn }, new DataColumn[] { tableSharedEnumeratedMemberFieldType.EnumeratedTypeMemberIDColumn }, false);
            Relations.Add(relationFK_EnumeratedTypeMember_SharedEnumeratedMemberFieldType);
            relationFK_DomainElementType_SupportedDomainElementType = new DataRelation("DomainElementTypeSupportedDomainElementType", new DataColumn[] { tableDomainElementType.DomainElementTypeIDColumn }, new DataColumn[] { tableSupportedDomainElementType.DomainElementTypeIDColumn }, false);
            Relations.Add(relationFK_DomainElementType_SupportedDomainElementType);
            // The parent side is a DomainElementFieldType row found by its FieldTypeID, not a
            // FieldType row.
            relationFK_DomainElementFieldType_SupportedDomainElementType = new DataRelation("DomainElementFieldTypeSupportedDomainElementType", new DataColumn[] { tableDomainElementFieldType.FieldTypeIDColumn }, new DataColumn[] { tableSupportedDomainElementType.DomainElementFieldTypeIDColumn }, false);
            Relations.Add(relationFK_DomainElementFieldType_SupportedDomainElementType);
            relationFK_NumericalEngineType_SupportedNumericalEngineType = new DataRelation("NumericalEngineTypeSupportedNumericalEngineType", new DataColumn[] { tableNumericalEngineType.NumericalEngineTypeIDColumn }, new DataColumn[] { tableSupportedNumericalEngineType.NumericalEngineTypeIDColumn }, false);
            Relations.Add(relationFK_NumericalEngineType_SupportedNumericalEngineType);
            // The parent side is a ResultRecordFieldType row found by its ResultFieldTypeID.
            relationFK_ResultRecordFieldType_SupportedNumericalEngineType = new DataRelation("ResultRecordFieldTypeSupportedNumericalEngineType", new DataColumn[] { tableResultRecordFieldType.ResultFieldTypeIDColumn }, new DataColumn[] { tableSupportedNumericalEngineType.NumericalEngineFieldTypeIDColumn }, false);
            Relations.Add(relationFK_ResultRecordFieldType_SupportedNumericalEngineType);
            relationFK_DomainElementType_DomainElementResultFieldType = new DataRelation("DomainElementTypeDomainElementResultFieldType", new DataColumn[] { tableDomainElementType.DomainElementTypeIDColumn }, new DataColumn[] { tableDomainElementResultFieldType.DomainElementTypeIDColumn }, false);
            Relations.Add(relationFK_DomainElementType_DomainElementResultFieldType);
            relationFK_ResultRecordFieldType_DomainElementResultFieldType = new DataRelation("ResultRecordFieldTypeDomainElementResultFieldType", new DataColumn[] { tableResultRecordFieldType.ResultFieldTypeIDColumn }, new DataColumn[] { tableDomainElementResultFieldType.ResultFieldTypeIDColumn }, false);
            Relations.Add(relationFK_ResultRecordFieldType_DomainElementResultFieldType);
        }

        public partial class FieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields are set by InitClass when the table is built and rebound by InitVars
            /// after a clone; the column properties and the typed row accessors read them.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnFieldDataType;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;
            private DataColumn columnCategory;
            private DataColumn columnType;
            private DataColumn columnStorageUnit;
            private DataColumn columnTextLength;
            private DataColumn columnReferencedElementType;
            private DataColumn columnReferencedTypeId;
            private DataColumn columnReferencedDataSetTypeId;
            private DataColumn columnReferenceCardinality;
            private DataColumn columnDefaultValue;
            private DataColumn columnEnumeratedTypeMemberParentID;
            private DataColumn columnCollectionFieldTypeID;
            private DataColumn columnIsSerializedAsBinary;
            private DataColumn columnIsSharedEnumeratedMember;
            private DataColumn columnNumericalRangeMinValue;
            private DataColumn columnNumericalRangeMaxValue;
            private DataColumn columnOrderIndex;
            private DataColumn columnNumericFormatterID;
            private DataColumn columnIsReadOnly;
            private DataColumn columnProductFiltering;
            private DataColumn columnNumericalEngineTypeFiltering;
            private DataColumn columnUuid;
            private DataColumn columnActionFactoryClassMethod;
            private DataColumn columnAssociatedElementTypes;
            private DataColumn columnBlankIfReadOnly;
            private DataColumn columnRefreshDependentsOnChange;
            private DataColumn columnHideInPrototypes;

            public FieldTypeDataTable()
            {
                // The table name is what MetaDataCache.InitVars looks this table up by, so it must
                // stay "FieldType".
                TableName = "FieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only the table-level settings from another table: its name and minimum
            /// capacity, plus case sensitivity and locale where they differ from its data set's. No
            /// columns are added and InitVars is not called here, and the source table must belong
            /// to a data set, since its DataSet is read.
            /// </summary>
            internal FieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn FieldDataTypeColumn
            {
                get { return columnFieldDataType; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public DataColumn CategoryColumn
            {
                get { return columnCategory; }
            }

            public DataColumn TypeColumn
            {
                get { return columnType; }
            }

            public DataColumn StorageUnitColumn
            {
                get { return columnStorageUnit; }
            }

            public DataColumn TextLengthColumn
            {
                get { return columnTextLength; }
            }

            public DataColumn ReferencedElementTypeColumn
            {
                get { return columnReferencedElementType; }
            }

            public DataColumn ReferencedTypeIdColumn
            {
                get { return columnReferencedTypeId; }
            }

            public DataColumn ReferencedDataSetTypeIdColumn
            {
                get { return columnReferencedDataSetTypeId; }
            }

            public DataColumn ReferenceCardinalityColumn
            {
                get { return columnReferenceCardinality; }
            }

            public DataColumn DefaultValueColumn
            {
                get { return columnDefaultValue; }
            }

            public DataColumn EnumeratedTypeMemberParentIDColumn
            {
                get { return columnEnumeratedTypeMemberParentID; }
            }

            public DataColumn CollectionFieldTypeIDColumn
            {
                get { return columnCollectionFieldTypeID; }
            }

            public DataColumn IsSerializedAsBinaryColumn
            {
                get { return columnIsSerializedAsBinary; }
            }

            public DataColumn IsSharedEnumeratedMemberColumn
            {
                get { return columnIsSharedEnumeratedMember; }
            }

            public DataColumn NumericalRangeMinValueColumn
            {
                get { return columnNumericalRangeMinValue; }
            }

            public DataColumn NumericalRangeMaxValueColumn
            {
                get { return columnNumericalRangeMaxValue; }
            }

            public DataColumn OrderIndexColumn
            {
                get { return columnOrderIndex; }
            }

            /// <summary>
            /// Nullable with no default, as the foreign key from NumericFormatter expects for a
            /// field with no formatter.
            /// </summary>
            public DataColumn NumericFormatterIDColumn
            {
                get { return columnNumericFormatterID; }
            }

            public DataColumn IsReadOnlyColumn
            {
                get { return columnIsReadOnly; }
            }

            /// <summary>
            /// Holds the comma-separated product list that FieldTypeDataBrokerPriv splits and
            /// joins.
            /// </summary>
            public DataColumn ProductFilteringColumn
            {
                get { return columnProductFiltering; }
            }

            public DataColumn NumericalEngineTypeFilteringColumn
            {
                get { return columnNumericalEngineTypeFiltering; }
            }

            /// <summary>
            /// Has no default, so new rows start with DBNull here.
            /// </summary>
            public DataColumn UuidColumn
            {
                get { return columnUuid; }
            }

            public DataColumn ActionFactoryClassMethodColumn
            {
                get { return columnActionFactoryClassMethod; }
            }

            public DataColumn AssociatedElementTypesColumn
            {
                get { return columnAssociatedElementTypes; }
            }

            public DataColumn BlankIfReadOnlyColumn
            {
                get { return columnBlankIfReadOnly; }
            }

            public DataColumn RefreshDependentsOnChangeColumn
            {
                get { return columnRefreshDependentsOnChange; }
            }

            public DataColumn HideInPrototypesColumn
            {
                get { return columnHideInPrototypes; }
            }

            /// <summary>
            /// Counts every row in Rows, including rows marked deleted until their changes are
            /// accepted.
            /// </summary>
            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// Indexes Rows by position; the cast holds because NewRowFromBuilder makes every row
            /// of this table a FieldTypeRow.
            /// </summary>
            public FieldTypeRow this[int index]
            {
                get { return (FieldTypeRow)Rows[index]; }
            }

            /// <summary>
            /// Rows.Add checks the primary key and every foreign key on this table at once, since
            /// the data set enforces constraints; a clash throws and the row is not added.
            /// </summary>
            public void AddFieldTypeRow(FieldTypeRow row)
            {
                Rows.Add(row);
            }

            public FieldTypeRow FindByFieldTypeID(int fieldTypeID)
            {
                // Rows.Find relies on the primary key that Constraint1 sets in InitClass and
                // returns null when no row has the ID.
                return (FieldTypeRow)Rows.Find(new object[] { fieldTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                // Enumerates Rows, so foreach over the table gives each row as an object that is a
                // FieldTypeRow.
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // The base clone makes its copy through CreateInstance and rebuilds the copy's
                // columns, so InitVars must rebind the column fields to the copy's own columns by
                // name.
                FieldTypeDataTable cln = (FieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                // Lets the base class make copies of this exact type, with the typed row factory,
                // rather than a plain DataTable.
                return new FieldTypeDataTable();
            }

            /// <summary>
            /// Looks each column up by name; a name the table lacks leaves its field null, and the
            /// accessors using it then fail.
            /// </summary>
            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnFieldDataType = Columns["FieldDataType"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
                columnCategory = Columns["Category"];
                columnType = Columns["Type"];
                columnStorageUnit = Columns["StorageUnit"];
                columnTextLength = Columns["TextLength"];
                columnReferencedElementType = Columns["ReferencedElementType"];
                columnReferencedTypeId = Columns["ReferencedTypeId"];
                columnReferencedDataSetTypeId = Columns["ReferencedDataSetTypeId"];
                columnReferenceCardinality = Columns["ReferenceCardinality"];
                columnDefaultValue = Columns["DefaultValue"];
                columnEnumeratedTypeMemberParentID = Columns["EnumeratedTypeMemberParentID"];
                columnCollectionFieldTypeID = Columns["CollectionFieldTypeID"];
                columnIsSerializedAsBinary = Columns["IsSerializedAsBinary"];
                columnIsSharedEnumeratedMember = Columns["IsSharedEnumeratedMember"];
                columnNumericalRangeMinValue = Columns["NumericalRangeMinValue"];
                columnNumericalRangeMaxValue = Columns["NumericalRangeMaxValue"];
                columnOrderIndex = Columns["OrderIndex"];
                columnNumericFormatterID = Columns["NumericFormatterID"];
                columnIsReadOnly = Columns["IsReadOnly"];
                columnProductFiltering = Columns["ProductFiltering"];
                columnNumericalEngineTypeFiltering = Columns["NumericalEngineTypeFiltering"];
                columnUuid = Columns["Uuid"];
                columnActionFactoryClassMethod = Columns["ActionFactoryClassMethod"];
                columnAssociatedElementTypes = Columns["AssociatedElementTypes"];
                columnBlankIfReadOnly = Columns["BlankIfReadOnly"];
                columnRefreshDependentsOnChange = Columns["RefreshDependentsOnChange"];
                columnHideInPrototypes = Columns["HideInPrototypes"];
            }

            /// <summary>
            /// Adds every column in order and then the rules: FieldTypeID is the primary key,
            /// auto-incremented from 1 and never null, while most other columns get defaults so a
            /// bare new row reads as 0, false or an empty string.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnFieldDataType = new DataColumn("FieldDataType", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldDataType);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                columnCategory = new DataColumn("Category", typeof(string), null, MappingType.Element);
                Columns.Add(columnCategory);
                columnType = new DataColumn("Type", typeof(string), null, MappingType.Element);
                Columns.Add(columnType);
                columnStorageUnit = new DataColumn("StorageUnit", typeof(int), null, MappingType.Element);
                Columns.Add(columnStorageUnit);
                columnTextLength = new DataColumn("TextLength", typeof(int), null, MappingType.Element);
                Columns.Add(columnTextLength);
                columnReferencedElementType = new DataColumn("ReferencedElementType", typeof(string), null, MappingType.Element);
                Columns.Add(columnReferencedElementType);
                columnReferencedTypeId = new DataColumn("ReferencedTypeId", typeof(int), null, MappingType.Element);
                Columns.Add(columnReferencedTypeId);
                columnReferencedDataSetTypeId = new DataColumn("ReferencedDataSetTypeId", typeof(int), null, MappingType.Element);
                Columns.Add(columnReferencedDataSetTypeId);
                columnReferenceCardinality = new DataColumn("ReferenceCardinality", typeof(int), null, MappingType.Element);
                Columns.Add(columnReferenceCardinality);
                columnDefaultValue = new DataColumn("DefaultValue", typeof(string), null, MappingType.Element);
                Columns.Add(columnDefaultValue);
                columnEnumeratedTypeMemberParentID = new DataColumn("EnumeratedTypeMemberParentID", typeof(int), null, MappingType.Element);
                Columns.Add(columnEnumeratedTypeMemberParentID);
                columnCollectionFieldTypeID = new DataColumn("CollectionFieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnCollectionFieldTypeID);
                columnIsSerializedAsBinary = new DataColumn("IsSerializedAsBinary", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsSerializedAsBinary);
                columnIsSharedEnumeratedMember = new DataColumn("IsSharedEnumeratedMember", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsSharedEnumeratedMember);
                columnNumericalRangeMinValue = new DataColumn("NumericalRangeMinValue", typeof(double), null, MappingType.Element);
                Columns.Add(columnNumericalRangeMinValue);
                columnNumericalRangeMaxValue = new DataColumn("NumericalRangeMaxValue", typeof(double), null, MappingType.Element);
                Columns.Add(columnNumericalRangeMaxValue);
                columnOrderIndex = new DataColumn("OrderIndex", typeof(int), null, MappingType.Element);
                Columns.Add(columnOrderIndex);
                columnNumericFormatterID = new DataColumn("NumericFormatterID", typeof(int), null, MappingType.Element);
                Columns.Add(columnNumericFormatterID);
                columnIsReadOnly = new DataColumn("IsReadOnly", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsReadOnly);
                columnProductFiltering = new DataColumn("ProductFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnProductFiltering);
                columnNumericalEngineTypeFiltering = new DataColumn("NumericalEngineTypeFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnNumericalEngineTypeFiltering);
                columnUuid = new DataColumn("Uuid", typeof(global::System.Guid), null, MappingType.Element);
                Columns.Add(columnUuid);
                columnActionFactoryClassMethod = new DataColumn("ActionFactoryClassMethod", typeof(string), null, MappingType.Element);
                Columns.Add(columnActionFactoryClassMethod);
                columnAssociatedElementTypes = new DataColumn("AssociatedElementTypes", typeof(string), null, MappingType.Element);
                Columns.Add(columnAssociatedElementTypes);
                columnBlankIfReadOnly = new DataColumn("BlankIfReadOnly", typeof(bool), null, MappingType.Element);
                Columns.Add(columnBlankIfReadOnly);
                columnRefreshDependentsOnChange = new DataColumn("RefreshDependentsOnChange", typeof(bool), null, MappingType.Element);
                Columns.Add(columnRefreshDependentsOnChange);
                columnHideInPrototypes = new DataColumn("HideInPrototypes", typeof(bool), null, MappingType.Element);
                Columns.Add(columnHideInPrototypes);
                // Passing true makes this unique constraint the table's primary key, which
                // Rows.Find in FindByFieldTypeID needs.
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnFieldTypeID }, true));
                // New rows are numbered in steps of 1 from a seed of 1; this is the number
                // BasicAdd returns to its caller.
                columnFieldTypeID.AutoIncrement = true;
                columnFieldTypeID.AutoIncrementSeed = 1;
                columnFieldTypeID.AllowDBNull = false;
                // Defaults make a bare new row readable through the typed getters; with 0 in
                // EnumeratedTypeMemberParentID and CollectionFieldTypeID, a new field is neither
                // under an enumerated member nor inside a collection.
                columnFieldDataType.DefaultValue = 0;
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
                columnCategory.DefaultValue = "";
                columnType.DefaultValue = "";
                columnStorageUnit.DefaultValue = 0;
                columnTextLength.DefaultValue = 0;
                columnReferencedElementType.DefaultValue = "";
                columnReferencedTypeId.DefaultValue = 0;
                columnReferencedDataSetTypeId.DefaultValue = 0;
                columnReferenceCardinality.DefaultValue = 0;
                columnDefaultValue.DefaultValue = "";
                columnEnumeratedTypeMemberParentID.DefaultValue = 0;
                columnCollectionFieldTypeID.DefaultValue = 0;
                columnIsSerializedAsBinary.DefaultValue = false;
                columnIsSharedEnumeratedMember.DefaultValue = false;
                columnNumericalRangeMinValue.DefaultValue = 0D;
                columnNumericalRangeMaxValue.DefaultValue = 0D;
                columnOrderIndex.DefaultValue = 0;
                columnIsReadOnly.DefaultValue = false;
                // The filter, action and associated-type columns default to an empty string, but
                // the Set...Null methods store DBNull, which is why FieldTypeDataBrokerPriv checks
                // both before reading. NumericFormatterID and Uuid get no default at all.
                columnProductFiltering.DefaultValue = "";
                columnNumericalEngineTypeFiltering.DefaultValue = "";
                columnActionFactoryClassMethod.DefaultValue = "";
                columnAssociatedElementTypes.DefaultValue = "";
                columnBlankIfReadOnly.DefaultValue = false;
                columnRefreshDependentsOnChange.DefaultValue = false;
                columnHideInPrototypes.DefaultValue = false;
            }

            public FieldTypeRow NewFieldTypeRow()
            {
                // NewRow fills the defaults and the next FieldTypeID but leaves the row detached;
                // AddFieldTypeRow puts it in the table.
                return (FieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // The base class calls this for every new row, so each row of this table is a
                // FieldTypeRow.
                return new FieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Tells the base class which element type to build row arrays of, so the typed
                // casts in accessors like NumericFormatterRow.GetFieldTypeRows succeed.
                return typeof(FieldTypeRow);
            }

            public void RemoveFieldTypeRow(FieldTypeRow row)
            {
                // Rows.Remove takes the row out of the table at once rather than leaving it marked
                // deleted.
                Rows.Remove(row);
            }
        }

        public partial class EnumeratedTypeMemberDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, rebound by InitVars after a clone in the same way as the FieldType
            /// table's.
            /// </summary>
            private DataColumn columnEnumeratedTypeMemberID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnFieldTypeID;
            private DataColumn columnMemberValue;
            private DataColumn columnIsStandardType;
            private DataColumn columnProductFiltering;
            private DataColumn columnNumericalEngineTypeFiltering;

            public EnumeratedTypeMemberDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "EnumeratedTypeMember".
                TableName = "EnumeratedTypeMember";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and, where they differ from the data set's, case
            /// sensitivity and locale; the source table must belong to a data set.
            /// </summary>
            internal EnumeratedTypeMemberDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn EnumeratedTypeMemberIDColumn
            {
                get { return columnEnumeratedTypeMemberID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            /// <summary>
            /// The column the members of a field are ordered by when listed.
            /// </summary>
            public DataColumn MemberValueColumn
            {
                get { return columnMemberValue; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public DataColumn ProductFilteringColumn
            {
                get { return columnProductFiltering; }
            }

            public DataColumn NumericalEngineTypeFilteringColumn
            {
                get { return columnNumericalEngineTypeFiltering; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public EnumeratedTypeMemberRow this[int index]
            {
                get { return (EnumeratedTypeMemberRow)Rows[index]; }
            }

            public void AddEnumeratedTypeMemberRow(EnumeratedTypeMemberRow row)
            {
                // Checks the primary key and the foreign key to FieldType on add, so the member's
                // FieldTypeID must already name a field.
                Rows.Add(row);
            }

            /// <summary>
            /// Builds and adds a member in one call; string arguments that are null become DBNull,
            /// while boxed int and bool arguments are never null, so the ?? never applies to them.
            /// </summary>
            public EnumeratedTypeMemberRow AddEnumeratedTypeMemberRow(string name, string label, string notes, FieldTypeRow parentFieldTypeRow, int memberValue, bool isStandardType, string productFiltering, string numericalEngineTypeFiltering)
            {
                EnumeratedTypeMemberRow row = (EnumeratedTypeMemberRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[LabelColumn] = (object)label ?? DBNull.Value;
                row[NotesColumn] = (object)notes ?? DBNull.Value;
                // A null parentFieldTypeRow leaves FieldTypeID at its default 0, which the foreign
                // key to FieldType rejects unless a field with ID 0 exists.
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                row[MemberValueColumn] = (object)memberValue ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                row[ProductFilteringColumn] = (object)productFiltering ?? DBNull.Value;
                row[NumericalEngineTypeFilteringColumn] = (object)numericalEngineTypeFiltering ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public EnumeratedTypeMemberRow FindByEnumeratedTypeMemberID(int enumeratedTypeMemberID)
            {
                // Returns null for an ID no member has.
                return (EnumeratedTypeMemberRow)Rows.Find(new object[] { enumeratedTypeMemberID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // The base clone rebuilds the copy's columns, so InitVars rebinds the column
                // fields by name.
                EnumeratedTypeMemberDataTable cln = (EnumeratedTypeMemberDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new EnumeratedTypeMemberDataTable();
            }

            internal void InitVars()
            {
                columnEnumeratedTypeMemberID = Columns["EnumeratedTypeMemberID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnFieldTypeID = Columns["FieldTypeID"];
                columnMemberValue = Columns["MemberValue"];
                columnIsStandardType = Columns["IsStandardType"];
                columnProductFiltering = Columns["ProductFiltering"];
                columnNumericalEngineTypeFiltering = Columns["NumericalEngineTypeFiltering"];
            }

            /// <summary>
            /// EnumeratedTypeMemberID is the auto-incremented primary key from 1; FieldTypeID
            /// defaults to 0 and must be set to a real field before the row is added, and
            /// MemberValue defaults to 0.
            /// </summary>
            private void InitClass()
            {
                columnEnumeratedTypeMemberID = new DataColumn("EnumeratedTypeMemberID", typeof(int), null, MappingType.Element);
                Columns.Add(columnEnumeratedTypeMemberID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnMemberValue = new DataColumn("MemberValue", typeof(int), null, MappingType.Element);
                Columns.Add(columnMemberValue);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                columnProductFiltering = new DataColumn("ProductFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnProductFiltering);
                columnNumericalEngineTypeFiltering = new DataColumn("NumericalEngineTypeFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnNumericalEngineTypeFiltering);
                // true makes this constraint the primary key that FindByEnumeratedTypeMemberID
                // searches.
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnEnumeratedTypeMemberID }, true));
                columnEnumeratedTypeMemberID.AutoIncrement = true;
                columnEnumeratedTypeMemberID.AutoIncrementSeed = 1;
                columnEnumeratedTypeMemberID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnFieldTypeID.DefaultValue = 0;
                columnMemberValue.DefaultValue = 0;
                columnIsStandardType.DefaultValue = false;
                // The two filter columns default to an empty string; IsProductFilteringNull and
                // IsNumericalEngineTypeFilteringNull tell DBNull apart.
                columnProductFiltering.DefaultValue = "";
                columnNumericalEngineTypeFiltering.DefaultValue = "";
            }

            public EnumeratedTypeMemberRow NewEnumeratedTypeMemberRow()
            {
                // Returns a detached row with defaults and the next member ID; it joins the table
                // only when added.
                return (EnumeratedTypeMemberRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table an EnumeratedTypeMemberRow.
                return new EnumeratedTypeMemberRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed, which
                // FieldTypeRow.GetEnumeratedTypeMemberRows casts to.
                return typeof(EnumeratedTypeMemberRow);
            }

            public void RemoveEnumeratedTypeMemberRow(EnumeratedTypeMemberRow row)
            {
                // Removes the row from the table at once rather than marking it deleted.
                Rows.Remove(row);
            }
        }

        public partial class AlternativeTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnAlternativeTypeID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;
            private DataColumn columnProductFiltering;
            private DataColumn columnOrderIndex;
            private DataColumn columnHideInUserInterface;

            public AlternativeTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "AlternativeType".
                TableName = "AlternativeType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal AlternativeTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn AlternativeTypeIDColumn
            {
                get { return columnAlternativeTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public DataColumn ProductFilteringColumn
            {
                get { return columnProductFiltering; }
            }

            public DataColumn OrderIndexColumn
            {
                get { return columnOrderIndex; }
            }

            public DataColumn HideInUserInterfaceColumn
            {
                get { return columnHideInUserInterface; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public AlternativeTypeRow this[int index]
            {
                get { return (AlternativeTypeRow)Rows[index]; }
            }

            public void AddAlternativeTypeRow(AlternativeTypeRow row)
            {
                // This table has no column-value Add overload, so callers fill a row from
                // NewAlternativeTypeRow and pass it here.
                Rows.Add(row);
            }

            public AlternativeTypeRow FindByAlternativeTypeID(int alternativeTypeID)
            {
                // Searches the primary key AlternativeTypeID and returns null when it is absent.
                return (AlternativeTypeRow)Rows.Find(new object[] { alternativeTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                AlternativeTypeDataTable cln = (AlternativeTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new AlternativeTypeDataTable();
            }

            internal void InitVars()
            {
                columnAlternativeTypeID = Columns["AlternativeTypeID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
                columnProductFiltering = Columns["ProductFiltering"];
                columnOrderIndex = Columns["OrderIndex"];
                columnHideInUserInterface = Columns["HideInUserInterface"];
            }

            /// <summary>
            /// AlternativeTypeID is the auto-incremented primary key from 1; OrderIndex defaults to
            /// 0 and HideInUserInterface to false, and ProductFiltering to an empty string.
            /// </summary>
            private void InitClass()
            {
                columnAlternativeTypeID = new DataColumn("AlternativeTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnAlternativeTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                columnProductFiltering = new DataColumn("ProductFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnProductFiltering);
                columnOrderIndex = new DataColumn("OrderIndex", typeof(int), null, MappingType.Element);
                Columns.Add(columnOrderIndex);
                columnHideInUserInterface = new DataColumn("HideInUserInterface", typeof(bool), null, MappingType.Element);
                Columns.Add(columnHideInUserInterface);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnAlternativeTypeID }, true));
                columnAlternativeTypeID.AutoIncrement = true;
                columnAlternativeTypeID.AutoIncrementSeed = 1;
                columnAlternativeTypeID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
                columnProductFiltering.DefaultValue = "";
                columnOrderIndex.DefaultValue = 0;
                columnHideInUserInterface.DefaultValue = false;
            }

            public AlternativeTypeRow NewAlternativeTypeRow()
            {
                // Returns a detached row with defaults and the next alternative type ID.
                return (AlternativeTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table an AlternativeTypeRow.
                return new AlternativeTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed, as the parent-row casts in
                // DomainElementFieldTypeRow and SystemRecordFieldTypeRow expect.
                return typeof(AlternativeTypeRow);
            }

            public void RemoveAlternativeTypeRow(AlternativeTypeRow row)
            {
                // Removes the row at once; while constraints are enforced, its
                // DomainElementFieldType and SystemRecordFieldType children are cascaded by the
                // foreign keys.
                Rows.Remove(row);
            }
        }

        public partial class DomainElementTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnDomainElementTypeID;
            private DataColumn columnName;
            private DataColumn columnDomainElementShapeType;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;
            private DataColumn columnParentID;
            private DataColumn columnProductFiltering;
            private DataColumn columnOrderIndex;

            public DomainElementTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "DomainElementType".
                TableName = "DomainElementType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal DomainElementTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn DomainElementTypeIDColumn
            {
                get { return columnDomainElementTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn DomainElementShapeTypeColumn
            {
                get { return columnDomainElementShapeType; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            /// <summary>
            /// The parent type's ID within this table, with no foreign key behind it.
            /// </summary>
            public DataColumn ParentIDColumn
            {
                get { return columnParentID; }
            }

            public DataColumn ProductFilteringColumn
            {
                get { return columnProductFiltering; }
            }

            public DataColumn OrderIndexColumn
            {
                get { return columnOrderIndex; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public DomainElementTypeRow this[int index]
            {
                get { return (DomainElementTypeRow)Rows[index]; }
            }

            public void AddDomainElementTypeRow(DomainElementTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// parentID is stored as given, with no check against this table; 0 is the value
            /// ElementTypeDataBrokerBase.Null gives a type with no parent. Null string arguments
            /// become DBNull.
            /// </summary>
            public DomainElementTypeRow AddDomainElementTypeRow(string name, string domainElementShapeType, string label, string notes, bool isStandardType, int parentID, string productFiltering, int orderIndex)
            {
                DomainElementTypeRow row = (DomainElementTypeRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[DomainElementShapeTypeColumn] = (object)domainElementShapeType ?? DBNull.Value;
                row[LabelColumn] = (object)label ?? DBNull.Value;
                row[NotesColumn] = (object)notes ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                row[ParentIDColumn] = (object)parentID ?? DBNull.Value;
                row[ProductFilteringColumn] = (object)productFiltering ?? DBNull.Value;
                row[OrderIndexColumn] = (object)orderIndex ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public DomainElementTypeRow FindByDomainElementTypeID(int domainElementTypeID)
            {
                // Searches the primary key DomainElementTypeID and returns null when it is absent.
                return (DomainElementTypeRow)Rows.Find(new object[] { domainElementTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                DomainElementTypeDataTable cln = (DomainElementTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new DomainElementTypeDataTable();
            }

            internal void InitVars()
            {
                columnDomainElementTypeID = Columns["DomainElementTypeID"];
                columnName = Columns["Name"];
                columnDomainElementShapeType = Columns["DomainElementShapeType"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
                columnParentID = Columns["ParentID"];
                columnProductFiltering = Columns["ProductFiltering"];
                columnOrderIndex = Columns["OrderIndex"];
            }

            /// <summary>
            /// DomainElementTypeID is the auto-incremented primary key from 1; ParentID defaults to
            /// 0, so a new type is a root until its parent is set, and OrderIndex defaults to 0.
            /// </summary>
            private void InitClass()
            {
                columnDomainElementTypeID = new DataColumn("DomainElementTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnDomainElementTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnDomainElementShapeType = new DataColumn("DomainElementShapeType", typeof(string), null, MappingType.Element);
                Columns.Add(columnDomainElementShapeType);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                columnParentID = new DataColumn("ParentID", typeof(int), null, MappingType.Element);
                Columns.Add(columnParentID);
                columnProductFiltering = new DataColumn("ProductFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnProductFiltering);
                columnOrderIndex = new DataColumn("OrderIndex", typeof(int), null, MappingType.Element);
                Columns.Add(columnOrderIndex);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnDomainElementTypeID }, true));
                columnDomainElementTypeID.AutoIncrement = true;
                columnDomainElementTypeID.AutoIncrementSeed = 1;
                columnDomainElementTypeID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnDomainElementShapeType.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
                columnParentID.DefaultValue = 0;
                columnProductFiltering.DefaultValue = "";
                columnOrderIndex.DefaultValue = 0;
            }

            public DomainElementTypeRow NewDomainElementTypeRow()
            {
                // Returns a detached row with defaults and the next domain element type ID.
                return (DomainElementTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a DomainElementTypeRow.
                return new DomainElementTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed, as the parent-row casts in
                // SupportedDomainElementTypeRow and DomainElementResultFieldTypeRow expect.
                return typeof(DomainElementTypeRow);
            }

            public void RemoveDomainElementTypeRow(DomainElementTypeRow row)
            {
                // Removes the row at once; its supported-field pairs and result-field pairs depend
                // on it through cascading foreign keys.
                Rows.Remove(row);
            }
        }

        public partial class SupportElementTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnSupportElementTypeID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;
            private DataColumn columnProductFiltering;
            private DataColumn columnActionFactoryClassMethod;

            public SupportElementTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "SupportElementType".
                TableName = "SupportElementType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SupportElementTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn SupportElementTypeIDColumn
            {
                get { return columnSupportElementTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public DataColumn ProductFilteringColumn
            {
                get { return columnProductFiltering; }
            }

            public DataColumn ActionFactoryClassMethodColumn
            {
                get { return columnActionFactoryClassMethod; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SupportElementTypeRow this[int index]
            {
                get { return (SupportElementTypeRow)Rows[index]; }
            }

            public void AddSupportElementTypeRow(SupportElementTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Builds and adds a support element type in one call; null strings become DBNull and
            /// the ID comes from auto-increment.
            /// </summary>
            public SupportElementTypeRow AddSupportElementTypeRow(string name, string label, string notes, bool isStandardType, string productFiltering, string actionFactoryClassMethod)
            {
                SupportElementTypeRow row = (SupportElementTypeRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[LabelColumn] = (object)label ?? DBNull.Value;
                row[NotesColumn] = (object)notes ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                row[ProductFilteringColumn] = (object)productFiltering ?? DBNull.Value;
                row[ActionFactoryClassMethodColumn] = (object)actionFactoryClassMethod ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public SupportElementTypeRow FindBySupportElementTypeID(int supportElementTypeID)
            {
                // Searches the primary key SupportElementTypeID and returns null when it is
                // absent.
                return (SupportElementTypeRow)Rows.Find(new object[] { supportElementTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SupportElementTypeDataTable cln = (SupportElementTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SupportElementTypeDataTable();
            }

            internal void InitVars()
            {
                columnSupportElementTypeID = Columns["SupportElementTypeID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
                columnProductFiltering = Columns["ProductFiltering"];
                columnActionFactoryClassMethod = Columns["ActionFactoryClassMethod"];
            }

            /// <summary>
            /// SupportElementTypeID is the auto-incremented primary key from 1; the text columns
            /// default to an empty string, and IsActionFactoryClassMethodNull tells a DBNull action
            /// apart.
            /// </summary>
            private void InitClass()
            {
                columnSupportElementTypeID = new DataColumn("SupportElementTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnSupportElementTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                columnProductFiltering = new DataColumn("ProductFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnProductFiltering);
                columnActionFactoryClassMethod = new DataColumn("ActionFactoryClassMethod", typeof(string), null, MappingType.Element);
                Columns.Add(columnActionFactoryClassMethod);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnSupportElementTypeID }, true));
                columnSupportElementTypeID.AutoIncrement = true;
                columnSupportElementTypeID.AutoIncrementSeed = 1;
                columnSupportElementTypeID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
                columnProductFiltering.DefaultValue = "";
                columnActionFactoryClassMethod.DefaultValue = "";
            }

            public SupportElementTypeRow NewSupportElementTypeRow()
            {
                // Returns a detached row with defaults and the next support element type ID.
                return (SupportElementTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SupportElementTypeRow.
                return new SupportElementTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the parent-row cast in
                // SupportElementFieldTypeRow.
                return typeof(SupportElementTypeRow);
            }

            public void RemoveSupportElementTypeRow(SupportElementTypeRow row)
            {
                // Removes the row at once; the names of its fields in SupportElementFieldType
                // depend on it through a cascading foreign key.
                Rows.Remove(row);
            }
        }

        public partial class NumericalEngineTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnNumericalEngineTypeID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;
            private DataColumn columnCalculationClassName;
            private DataColumn columnCalculationAssemblyName;
            private DataColumn columnProductFiltering;

            public NumericalEngineTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "NumericalEngineType".
                TableName = "NumericalEngineType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal NumericalEngineTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn NumericalEngineTypeIDColumn
            {
                get { return columnNumericalEngineTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public DataColumn CalculationClassNameColumn
            {
                get { return columnCalculationClassName; }
            }

            public DataColumn CalculationAssemblyNameColumn
            {
                get { return columnCalculationAssemblyName; }
            }

            public DataColumn ProductFilteringColumn
            {
                get { return columnProductFiltering; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public NumericalEngineTypeRow this[int index]
            {
                get { return (NumericalEngineTypeRow)Rows[index]; }
            }

            public void AddNumericalEngineTypeRow(NumericalEngineTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Unlike the other Add overloads this one takes the ID, because NumericalEngineTypeID
            /// is not auto-incremented; an ID already in the table breaks the primary key and
            /// Rows.Add throws.
            /// </summary>
            public NumericalEngineTypeRow AddNumericalEngineTypeRow(int numericalEngineTypeID, string name, string label, string notes, bool isStandardType, string calculationClassName, string calculationAssemblyName, string productFiltering)
            {
                NumericalEngineTypeRow row = (NumericalEngineTypeRow)NewRow();
                row[NumericalEngineTypeIDColumn] = (object)numericalEngineTypeID ?? DBNull.Value;
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[LabelColumn] = (object)label ?? DBNull.Value;
                row[NotesColumn] = (object)notes ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                row[CalculationClassNameColumn] = (object)calculationClassName ?? DBNull.Value;
                row[CalculationAssemblyNameColumn] = (object)calculationAssemblyName ?? DBNull.Value;
                row[ProductFilteringColumn] = (object)productFiltering ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public NumericalEngineTypeRow FindByNumericalEngineTypeID(int numericalEngineTypeID)
            {
                // Searches the caller-assigned primary key and returns null when it is absent.
                return (NumericalEngineTypeRow)Rows.Find(new object[] { numericalEngineTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                NumericalEngineTypeDataTable cln = (NumericalEngineTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new NumericalEngineTypeDataTable();
            }

            internal void InitVars()
            {
                columnNumericalEngineTypeID = Columns["NumericalEngineTypeID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
                columnCalculationClassName = Columns["CalculationClassName"];
                columnCalculationAssemblyName = Columns["CalculationAssemblyName"];
                columnProductFiltering = Columns["ProductFiltering"];
            }

            /// <summary>
            /// NumericalEngineTypeID is the primary key with no auto-increment and no default, so a
            /// row from NewNumericalEngineTypeRow must be given an ID before it is added, or the
            /// non-null rule rejects it.
            /// </summary>
            private void InitClass()
            {
                columnNumericalEngineTypeID = new DataColumn("NumericalEngineTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnNumericalEngineTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                columnCalculationClassName = new DataColumn("CalculationClassName", typeof(string), null, MappingType.Element);
                Columns.Add(columnCalculationClassName);
                columnCalculationAssemblyName = new DataColumn("CalculationAssemblyName", typeof(string), null, MappingType.Element);
                Columns.Add(columnCalculationAssemblyName);
                columnProductFiltering = new DataColumn("ProductFiltering", typeof(string), null, MappingType.Element);
                Columns.Add(columnProductFiltering);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnNumericalEngineTypeID }, true));
                columnNumericalEngineTypeID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
                columnCalculationClassName.DefaultValue = "";
                columnCalculationAssemblyName.DefaultValue = "";
                columnProductFiltering.DefaultValue = "";
            }

            public NumericalEngineTypeRow NewNumericalEngineTypeRow()
            {
                // The returned row has DBNull as its ID until the caller sets one.
                return (NumericalEngineTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a NumericalEngineTypeRow.
                return new NumericalEngineTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the parent-row cast in
                // SupportedNumericalEngineTypeRow.
                return typeof(NumericalEngineTypeRow);
            }

            public void RemoveNumericalEngineTypeRow(NumericalEngineTypeRow row)
            {
                // Removes the row at once; its supported-engine pairs depend on it through a
                // cascading foreign key.
                Rows.Remove(row);
            }
        }

        public partial class ResultRecordTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnResultRecordTypeID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;

            public ResultRecordTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "ResultRecordType".
                TableName = "ResultRecordType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal ResultRecordTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn ResultRecordTypeIDColumn
            {
                get { return columnResultRecordTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public ResultRecordTypeRow this[int index]
            {
                get { return (ResultRecordTypeRow)Rows[index]; }
            }

            public void AddResultRecordTypeRow(ResultRecordTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Builds and adds a result record type with a generated ID; null strings become
            /// DBNull.
            /// </summary>
            public ResultRecordTypeRow AddResultRecordTypeRow(string name, string label, string notes, bool isStandardType)
            {
                ResultRecordTypeRow row = (ResultRecordTypeRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[LabelColumn] = (object)label ?? DBNull.Value;
                row[NotesColumn] = (object)notes ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public ResultRecordTypeRow FindByResultRecordTypeID(int resultRecordTypeID)
            {
                // Searches the primary key ResultRecordTypeID and returns null when it is absent.
                return (ResultRecordTypeRow)Rows.Find(new object[] { resultRecordTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                ResultRecordTypeDataTable cln = (ResultRecordTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new ResultRecordTypeDataTable();
            }

            internal void InitVars()
            {
                columnResultRecordTypeID = Columns["ResultRecordTypeID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
            }

            /// <summary>
            /// ResultRecordTypeID is the auto-incremented primary key from 1; the text columns
            /// default to an empty string and IsStandardType to false.
            /// </summary>
            private void InitClass()
            {
                columnResultRecordTypeID = new DataColumn("ResultRecordTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnResultRecordTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnResultRecordTypeID }, true));
                columnResultRecordTypeID.AutoIncrement = true;
                columnResultRecordTypeID.AutoIncrementSeed = 1;
                columnResultRecordTypeID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
            }

            public ResultRecordTypeRow NewResultRecordTypeRow()
            {
                // Returns a detached row with defaults and the next result record type ID.
                return (ResultRecordTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a ResultRecordTypeRow.
                return new ResultRecordTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the parent-row cast in
                // ResultRecordFieldTypeRow.
                return typeof(ResultRecordTypeRow);
            }

            public void RemoveResultRecordTypeRow(ResultRecordTypeRow row)
            {
                // Removes the row at once; its result fields, and their pairs in turn, depend on
                // it through cascading foreign keys.
                Rows.Remove(row);
            }
        }

        public partial class NumericFormatterDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnNumericFormatterID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnIsStandardType;

            public NumericFormatterDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "NumericFormatter".
                TableName = "NumericFormatter";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal NumericFormatterDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn NumericFormatterIDColumn
            {
                get { return columnNumericFormatterID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public NumericFormatterRow this[int index]
            {
                get { return (NumericFormatterRow)Rows[index]; }
            }

            public void AddNumericFormatterRow(NumericFormatterRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Builds and adds a formatter with a generated ID; null strings become DBNull.
            /// </summary>
            public NumericFormatterRow AddNumericFormatterRow(string name, string label, string notes, bool isStandardType)
            {
                NumericFormatterRow row = (NumericFormatterRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[LabelColumn] = (object)label ?? DBNull.Value;
                row[NotesColumn] = (object)notes ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public NumericFormatterRow FindByNumericFormatterID(int numericFormatterID)
            {
                // Searches the primary key NumericFormatterID and returns null when it is absent.
                return (NumericFormatterRow)Rows.Find(new object[] { numericFormatterID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                NumericFormatterDataTable cln = (NumericFormatterDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new NumericFormatterDataTable();
            }

            internal void InitVars()
            {
                columnNumericFormatterID = Columns["NumericFormatterID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnIsStandardType = Columns["IsStandardType"];
            }

            /// <summary>
            /// NumericFormatterID is the auto-incremented primary key from 1 and the parent key of
            /// FieldType.NumericFormatterID, so the field types that use a formatter are deleted
            /// along with it.
            /// </summary>
            private void InitClass()
            {
                columnNumericFormatterID = new DataColumn("NumericFormatterID", typeof(int), null, MappingType.Element);
                Columns.Add(columnNumericFormatterID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnNumericFormatterID }, true));
                columnNumericFormatterID.AutoIncrement = true;
                columnNumericFormatterID.AutoIncrementSeed = 1;
                columnNumericFormatterID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnIsStandardType.DefaultValue = false;
            }

            public NumericFormatterRow NewNumericFormatterRow()
            {
                // Returns a detached row with defaults and the next formatter ID.
                return (NumericFormatterRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a NumericFormatterRow.
                return new NumericFormatterRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the parent-row cast in
                // FieldTypeRow.NumericFormatterRow.
                return typeof(NumericFormatterRow);
            }

            public void RemoveNumericFormatterRow(NumericFormatterRow row)
            {
                // Removes the formatter at once; the FieldType rows that point at it depend on it
                // through a cascading foreign key.
                Rows.Remove(row);
            }
        }

        public partial class StoredQueryDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnStoredQueryID;
            private DataColumn columnName;
            private DataColumn columnLabel;
            private DataColumn columnNotes;
            private DataColumn columnQueryText;
            private DataColumn columnQueryType;
            private DataColumn columnIsStandardType;

            public StoredQueryDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "StoredQuery".
                TableName = "StoredQuery";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal StoredQueryDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn StoredQueryIDColumn
            {
                get { return columnStoredQueryID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn LabelColumn
            {
                get { return columnLabel; }
            }

            public DataColumn NotesColumn
            {
                get { return columnNotes; }
            }

            public DataColumn QueryTextColumn
            {
                get { return columnQueryText; }
            }

            public DataColumn QueryTypeColumn
            {
                get { return columnQueryType; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public StoredQueryRow this[int index]
            {
                get { return (StoredQueryRow)Rows[index]; }
            }

            public void AddStoredQueryRow(StoredQueryRow row)
            {
                // This table has no column-value Add overload, so callers fill a row from
                // NewStoredQueryRow and pass it here.
                Rows.Add(row);
            }

            public StoredQueryRow FindByStoredQueryID(int storedQueryID)
            {
                // Searches the primary key StoredQueryID and returns null when it is absent.
                return (StoredQueryRow)Rows.Find(new object[] { storedQueryID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                StoredQueryDataTable cln = (StoredQueryDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new StoredQueryDataTable();
            }

            internal void InitVars()
            {
                columnStoredQueryID = Columns["StoredQueryID"];
                columnName = Columns["Name"];
                columnLabel = Columns["Label"];
                columnNotes = Columns["Notes"];
                columnQueryText = Columns["QueryText"];
                columnQueryType = Columns["QueryType"];
                columnIsStandardType = Columns["IsStandardType"];
            }

            /// <summary>
            /// StoredQueryID is the auto-incremented primary key from 1; QueryText defaults to an
            /// empty string and QueryType to 0, and no other table refers to this one.
            /// </summary>
            private void InitClass()
            {
                columnStoredQueryID = new DataColumn("StoredQueryID", typeof(int), null, MappingType.Element);
                Columns.Add(columnStoredQueryID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnLabel = new DataColumn("Label", typeof(string), null, MappingType.Element);
                Columns.Add(columnLabel);
                columnNotes = new DataColumn("Notes", typeof(string), null, MappingType.Element);
                Columns.Add(columnNotes);
                columnQueryText = new DataColumn("QueryText", typeof(string), null, MappingType.Element);
                Columns.Add(columnQueryText);
                columnQueryType = new DataColumn("QueryType", typeof(int), null, MappingType.Element);
                Columns.Add(columnQueryType);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnStoredQueryID }, true));
                columnStoredQueryID.AutoIncrement = true;
                columnStoredQueryID.AutoIncrementSeed = 1;
                columnStoredQueryID.AllowDBNull = false;
                columnName.DefaultValue = "";
                columnLabel.DefaultValue = "";
                columnNotes.DefaultValue = "";
                columnQueryText.DefaultValue = "";
                columnQueryType.DefaultValue = 0;
                columnIsStandardType.DefaultValue = false;
            }

            public StoredQueryRow NewStoredQueryRow()
            {
                // Returns a detached row with defaults and the next stored query ID.
                return (StoredQueryRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a StoredQueryRow.
                return new StoredQueryRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table StoredQueryRow arrays.
                return typeof(StoredQueryRow);
            }

            public void RemoveStoredQueryRow(StoredQueryRow row)
            {
                // Removes the row at once; no other table depends on it.
                Rows.Remove(row);
            }
        }

        public partial class ProductDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnName;
            private DataColumn columnIsStandardType;

            public ProductDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "Product".
                TableName = "Product";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal ProductDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn IsStandardTypeColumn
            {
                get { return columnIsStandardType; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public ProductRow this[int index]
            {
                get { return (ProductRow)Rows[index]; }
            }

            public void AddProductRow(ProductRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Name is the key, so adding a name already present throws, and a null name becomes
            /// DBNull, which the non-null rule rejects.
            /// </summary>
            public ProductRow AddProductRow(string name, bool isStandardType)
            {
                ProductRow row = (ProductRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[IsStandardTypeColumn] = (object)isStandardType ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public ProductRow FindByName(string name)
            {
                // Looks up by the Name key; whether case matters follows the table's CaseSensitive
                // setting.
                return (ProductRow)Rows.Find(new object[] { name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                ProductDataTable cln = (ProductDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new ProductDataTable();
            }

            internal void InitVars()
            {
                columnName = Columns["Name"];
                columnIsStandardType = Columns["IsStandardType"];
            }

            /// <summary>
            /// Name is the primary key and may not be null, and there is no generated ID: a product
            /// row is found only by its name.
            /// </summary>
            private void InitClass()
            {
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnIsStandardType = new DataColumn("IsStandardType", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsStandardType);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnName }, true));
                columnName.AllowDBNull = false;
                columnIsStandardType.DefaultValue = false;
            }

            public ProductRow NewProductRow()
            {
                // Returns a detached row whose Name is DBNull until set; it cannot be added before
                // that.
                return (ProductRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a ProductRow.
                return new ProductRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table ProductRow arrays.
                return typeof(ProductRow);
            }

            public void RemoveProductRow(ProductRow row)
            {
                // Removes the row at once; no other table depends on it.
                Rows.Remove(row);
            }
        }

        public partial class SchemaPropertiesDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnName;
            private DataColumn columnValue;

            public SchemaPropertiesDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "SchemaProperties".
                TableName = "SchemaProperties";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SchemaPropertiesDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn ValueColumn
            {
                get { return columnValue; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SchemaPropertiesRow this[int index]
            {
                get { return (SchemaPropertiesRow)Rows[index]; }
            }

            public void AddSchemaPropertiesRow(SchemaPropertiesRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Adds one name and value pair; a second pair with the same name breaks the Name key
            /// and throws.
            /// </summary>
            public SchemaPropertiesRow AddSchemaPropertiesRow(string name, string value)
            {
                SchemaPropertiesRow row = (SchemaPropertiesRow)NewRow();
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[ValueColumn] = (object)value ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public SchemaPropertiesRow FindByName(string name)
            {
                // Looks a property up by its name and returns null when it is absent.
                return (SchemaPropertiesRow)Rows.Find(new object[] { name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SchemaPropertiesDataTable cln = (SchemaPropertiesDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SchemaPropertiesDataTable();
            }

            internal void InitVars()
            {
                columnName = Columns["Name"];
                columnValue = Columns["Value"];
            }

            /// <summary>
            /// Name is the non-null primary key; Value defaults to an empty string but may hold
            /// DBNull, which IsValueNull detects.
            /// </summary>
            private void InitClass()
            {
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnValue = new DataColumn("Value", typeof(string), null, MappingType.Element);
                Columns.Add(columnValue);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnName }, true));
                columnName.AllowDBNull = false;
                columnValue.DefaultValue = "";
            }

            public SchemaPropertiesRow NewSchemaPropertiesRow()
            {
                // Returns a detached row whose Name is DBNull until set.
                return (SchemaPropertiesRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SchemaPropertiesRow.
                return new SchemaPropertiesRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table SchemaPropertiesRow arrays.
                return typeof(SchemaPropertiesRow);
            }

            public void RemoveSchemaPropertiesRow(SchemaPropertiesRow row)
            {
                // Removes the row at once; no other table depends on it.
                Rows.Remove(row);
            }
        }

        public partial class ModelingElementFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnModelingElementType;
            private DataColumn columnElementTypeID;
            private DataColumn columnName;
            private DataColumn columnShowInComputeCenter;

            public ModelingElementFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "ModelingElementFieldType".
                TableName = "ModelingElementFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal ModelingElementFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn ModelingElementTypeColumn
            {
                get { return columnModelingElementType; }
            }

            public DataColumn ElementTypeIDColumn
            {
                get { return columnElementTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn ShowInComputeCenterColumn
            {
                get { return columnShowInComputeCenter; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public ModelingElementFieldTypeRow this[int index]
            {
                get { return (ModelingElementFieldTypeRow)Rows[index]; }
            }

            public void AddModelingElementFieldTypeRow(ModelingElementFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// The field type ID is copied from the parent row; the three key columns must be
            /// non-null and unique together, and a null parentFieldTypeRow leaves FieldTypeID at 0,
            /// which the foreign key to FieldType rejects unless a field with ID 0 exists.
            /// </summary>
            public ModelingElementFieldTypeRow AddModelingElementFieldTypeRow(FieldTypeRow parentFieldTypeRow, string modelingElementType, int elementTypeID, string name, bool showInComputeCenter)
            {
                ModelingElementFieldTypeRow row = (ModelingElementFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                row[ModelingElementTypeColumn] = (object)modelingElementType ?? DBNull.Value;
                row[ElementTypeIDColumn] = (object)elementTypeID ?? DBNull.Value;
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[ShowInComputeCenterColumn] = (object)showInComputeCenter ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public ModelingElementFieldTypeRow FindByModelingElementTypeElementTypeIDName(string modelingElementType, int elementTypeID, string name)
            {
                // The key values must be given in the order ModelingElementType, ElementTypeID,
                // Name, the column order of the primary key.
                return (ModelingElementFieldTypeRow)Rows.Find(new object[] { modelingElementType, elementTypeID, name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                ModelingElementFieldTypeDataTable cln = (ModelingElementFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new ModelingElementFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnModelingElementType = Columns["ModelingElementType"];
                columnElementTypeID = Columns["ElementTypeID"];
                columnName = Columns["Name"];
                columnShowInComputeCenter = Columns["ShowInComputeCenter"];
            }

            /// <summary>
            /// Constraint1 is the primary key over ModelingElementType, ElementTypeID and Name;
            /// Constraint2 keeps FieldTypeID unique without being the key, so each field type has
            /// at most one row here. FieldTypeID defaults to 0, which matches no generated
            /// FieldType ID.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnModelingElementType = new DataColumn("ModelingElementType", typeof(string), null, MappingType.Element);
                Columns.Add(columnModelingElementType);
                columnElementTypeID = new DataColumn("ElementTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnElementTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnShowInComputeCenter = new DataColumn("ShowInComputeCenter", typeof(bool), null, MappingType.Element);
                Columns.Add(columnShowInComputeCenter);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnModelingElementType, columnElementTypeID, columnName }, true));
                Constraints.Add(new UniqueConstraint("Constraint2", new DataColumn[] { columnFieldTypeID }, false));
                columnFieldTypeID.DefaultValue = 0;
                columnModelingElementType.AllowDBNull = false;
                columnElementTypeID.AllowDBNull = false;
                columnName.AllowDBNull = false;
                columnShowInComputeCenter.DefaultValue = false;
            }

            public ModelingElementFieldTypeRow NewModelingElementFieldTypeRow()
            {
                // Returns a detached row whose three key columns are DBNull until set.
                return (ModelingElementFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a ModelingElementFieldTypeRow.
                return new ModelingElementFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for
                // FieldTypeRow.GetModelingElementFieldTypeRows.
                return typeof(ModelingElementFieldTypeRow);
            }

            public void RemoveModelingElementFieldTypeRow(ModelingElementFieldTypeRow row)
            {
                // Removes the row at once; the FieldType row it names stays.
                Rows.Remove(row);
            }
        }

        public partial class DomainElementFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnAlternativeTypeID;
            private DataColumn columnName;

            public DomainElementFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "DomainElementFieldType".
                TableName = "DomainElementFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal DomainElementFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn AlternativeTypeIDColumn
            {
                get { return columnAlternativeTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public DomainElementFieldTypeRow this[int index]
            {
                get { return (DomainElementFieldTypeRow)Rows[index]; }
            }

            public void AddDomainElementFieldTypeRow(DomainElementFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// A null parentAlternativeTypeRow leaves AlternativeTypeID DBNull, which the non-null
            /// rule rejects on add; a null parentFieldTypeRow leaves FieldTypeID at 0, which the
            /// foreign key to FieldType rejects unless a field with ID 0 exists.
            /// </summary>
            public DomainElementFieldTypeRow AddDomainElementFieldTypeRow(FieldTypeRow parentFieldTypeRow, AlternativeTypeRow parentAlternativeTypeRow, string name)
            {
                DomainElementFieldTypeRow row = (DomainElementFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                if (parentAlternativeTypeRow != null) row.AlternativeTypeID = parentAlternativeTypeRow.AlternativeTypeID;
                row[NameColumn] = (object)name ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public DomainElementFieldTypeRow FindByAlternativeTypeIDName(int alternativeTypeID, string name)
            {
                // The key is the pair of alternative type and name, so a name is found within one
                // alternative type.
                return (DomainElementFieldTypeRow)Rows.Find(new object[] { alternativeTypeID, name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                DomainElementFieldTypeDataTable cln = (DomainElementFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new DomainElementFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnAlternativeTypeID = Columns["AlternativeTypeID"];
                columnName = Columns["Name"];
            }

            /// <summary>
            /// The same name may appear under different alternative types but only once under each;
            /// Constraint2 gives each field type at most one name here and makes FieldTypeID usable
            /// as the parent key of SupportedDomainElementType.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnAlternativeTypeID = new DataColumn("AlternativeTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnAlternativeTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnAlternativeTypeID, columnName }, true));
                Constraints.Add(new UniqueConstraint("Constraint2", new DataColumn[] { columnFieldTypeID }, false));
                columnFieldTypeID.DefaultValue = 0;
                columnAlternativeTypeID.AllowDBNull = false;
                columnName.AllowDBNull = false;
            }

            public DomainElementFieldTypeRow NewDomainElementFieldTypeRow()
            {
                // Returns a detached row whose AlternativeTypeID and Name are DBNull until set.
                return (DomainElementFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a DomainElementFieldTypeRow.
                return new DomainElementFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on FieldTypeRow and
                // AlternativeTypeRow.
                return typeof(DomainElementFieldTypeRow);
            }

            public void RemoveDomainElementFieldTypeRow(DomainElementFieldTypeRow row)
            {
                // Removes the name row at once; the SupportedDomainElementType pairs that use it
                // depend on it through a cascading foreign key.
                Rows.Remove(row);
            }
        }

        public partial class SystemRecordFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnAlternativeTypeID;
            private DataColumn columnName;

            public SystemRecordFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "SystemRecordFieldType".
                TableName = "SystemRecordFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SystemRecordFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn AlternativeTypeIDColumn
            {
                get { return columnAlternativeTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SystemRecordFieldTypeRow this[int index]
            {
                get { return (SystemRecordFieldTypeRow)Rows[index]; }
            }

            public void AddSystemRecordFieldTypeRow(SystemRecordFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Like the DomainElementFieldType overload: both parent IDs are copied, and a missing
            /// alternative type leaves a DBNull that the non-null rule rejects.
            /// </summary>
            public SystemRecordFieldTypeRow AddSystemRecordFieldTypeRow(FieldTypeRow parentFieldTypeRow, AlternativeTypeRow parentAlternativeTypeRow, string name)
            {
                SystemRecordFieldTypeRow row = (SystemRecordFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                if (parentAlternativeTypeRow != null) row.AlternativeTypeID = parentAlternativeTypeRow.AlternativeTypeID;
                row[NameColumn] = (object)name ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public SystemRecordFieldTypeRow FindByAlternativeTypeIDName(int alternativeTypeID, string name)
            {
                // The key is the pair of alternative type and name.
                return (SystemRecordFieldTypeRow)Rows.Find(new object[] { alternativeTypeID, name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SystemRecordFieldTypeDataTable cln = (SystemRecordFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SystemRecordFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnAlternativeTypeID = Columns["AlternativeTypeID"];
                columnName = Columns["Name"];
            }

            /// <summary>
            /// Names are unique per alternative type, and Constraint2 gives each field type at most
            /// one row; no other table depends on these rows.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnAlternativeTypeID = new DataColumn("AlternativeTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnAlternativeTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnAlternativeTypeID, columnName }, true));
                Constraints.Add(new UniqueConstraint("Constraint2", new DataColumn[] { columnFieldTypeID }, false));
                columnFieldTypeID.DefaultValue = 0;
                columnAlternativeTypeID.AllowDBNull = false;
                columnName.AllowDBNull = false;
            }

            public SystemRecordFieldTypeRow NewSystemRecordFieldTypeRow()
            {
                // Returns a detached row whose AlternativeTypeID and Name are DBNull until set.
                return (SystemRecordFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SystemRecordFieldTypeRow.
                return new SystemRecordFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on FieldTypeRow and
                // AlternativeTypeRow.
                return typeof(SystemRecordFieldTypeRow);
            }

            public void RemoveSystemRecordFieldTypeRow(SystemRecordFieldTypeRow row)
            {
                // Removes the row at once; the FieldType row it names stays.
                Rows.Remove(row);
            }
        }

        public partial class SupportElementFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnSupportElementTypeID;
            private DataColumn columnName;

            public SupportElementFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "SupportElementFieldType".
                TableName = "SupportElementFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SupportElementFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn SupportElementTypeIDColumn
            {
                get { return columnSupportElementTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SupportElementFieldTypeRow this[int index]
            {
                get { return (SupportElementFieldTypeRow)Rows[index]; }
            }

            public void AddSupportElementFieldTypeRow(SupportElementFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Both parent IDs are copied; a null support element type leaves its key column
            /// DBNull, which the non-null rule rejects on add.
            /// </summary>
            public SupportElementFieldTypeRow AddSupportElementFieldTypeRow(FieldTypeRow parentFieldTypeRow, SupportElementTypeRow parentSupportElementTypeRow, string name)
            {
                SupportElementFieldTypeRow row = (SupportElementFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                if (parentSupportElementTypeRow != null) row.SupportElementTypeID = parentSupportElementTypeRow.SupportElementTypeID;
                row[NameColumn] = (object)name ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public SupportElementFieldTypeRow FindBySupportElementTypeIDName(int supportElementTypeID, string name)
            {
                // The key is the pair of support element type and name.
                return (SupportElementFieldTypeRow)Rows.Find(new object[] { supportElementTypeID, name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SupportElementFieldTypeDataTable cln = (SupportElementFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SupportElementFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnSupportElementTypeID = Columns["SupportElementTypeID"];
                columnName = Columns["Name"];
            }

            /// <summary>
            /// Names are unique per support element type, and Constraint2 gives each field type at
            /// most one row here.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnSupportElementTypeID = new DataColumn("SupportElementTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnSupportElementTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnSupportElementTypeID, columnName }, true));
                Constraints.Add(new UniqueConstraint("Constraint2", new DataColumn[] { columnFieldTypeID }, false));
                columnFieldTypeID.DefaultValue = 0;
                columnSupportElementTypeID.AllowDBNull = false;
                columnName.AllowDBNull = false;
            }

            public SupportElementFieldTypeRow NewSupportElementFieldTypeRow()
            {
                // Returns a detached row whose SupportElementTypeID and Name are DBNull until set.
                return (SupportElementFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SupportElementFieldTypeRow.
                return new SupportElementFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on FieldTypeRow and
                // SupportElementTypeRow.
                return typeof(SupportElementFieldTypeRow);
            }

            public void RemoveSupportElementFieldTypeRow(SupportElementFieldTypeRow row)
            {
                // Removes the row at once; the FieldType row it names stays.
                Rows.Remove(row);
            }
        }

        public partial class CollectionFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnCollectionFieldTypeID;
            private DataColumn columnName;

            public CollectionFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "CollectionFieldType".
                TableName = "CollectionFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal CollectionFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn CollectionFieldTypeIDColumn
            {
                get { return columnCollectionFieldTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public CollectionFieldTypeRow this[int index]
            {
                get { return (CollectionFieldTypeRow)Rows[index]; }
            }

            public void AddCollectionFieldTypeRow(CollectionFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// The collection's own ID is taken from the FieldType row passed in, so that row must
            /// already be in the table; with a null parent the ID stays DBNull and the non-null key
            /// rejects the row.
            /// </summary>
            public CollectionFieldTypeRow AddCollectionFieldTypeRow(FieldTypeRow parentFieldTypeRow, string name)
            {
                CollectionFieldTypeRow row = (CollectionFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.CollectionFieldTypeID = parentFieldTypeRow.FieldTypeID;
                row[NameColumn] = (object)name ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public CollectionFieldTypeRow FindByCollectionFieldTypeID(int collectionFieldTypeID)
            {
                // Looks a collection up by the FieldType ID that stands for it and returns null
                // when none exists.
                return (CollectionFieldTypeRow)Rows.Find(new object[] { collectionFieldTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                CollectionFieldTypeDataTable cln = (CollectionFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new CollectionFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnCollectionFieldTypeID = Columns["CollectionFieldTypeID"];
                columnName = Columns["Name"];
            }

            /// <summary>
            /// CollectionFieldTypeID is the primary key but not generated: it must equal an
            /// existing FieldTypeID, as the foreign key from FieldType requires. Name is not
            /// unique, so FieldTypeDataBrokerPriv.GetCollectionFieldTypeID may see several rows for
            /// one name.
            /// </summary>
            private void InitClass()
            {
                columnCollectionFieldTypeID = new DataColumn("CollectionFieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnCollectionFieldTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnCollectionFieldTypeID }, true));
                columnCollectionFieldTypeID.AllowDBNull = false;
                columnName.DefaultValue = "";
            }

            public CollectionFieldTypeRow NewCollectionFieldTypeRow()
            {
                // Returns a detached row whose ID is DBNull until set to a FieldType ID.
                return (CollectionFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a CollectionFieldTypeRow.
                return new CollectionFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for FieldTypeRow.GetCollectionFieldTypeRows
                // and the cast in GetCollectionFieldTypeID.
                return typeof(CollectionFieldTypeRow);
            }

            public void RemoveCollectionFieldTypeRow(CollectionFieldTypeRow row)
            {
                // Removes the collection row at once; the FieldType row with the same ID stays.
                Rows.Remove(row);
            }
        }

        public partial class DomainDataSetFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnName;

            public DomainDataSetFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "DomainDataSetFieldType".
                TableName = "DomainDataSetFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal DomainDataSetFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public DomainDataSetFieldTypeRow this[int index]
            {
                get { return (DomainDataSetFieldTypeRow)Rows[index]; }
            }

            public void AddDomainDataSetFieldTypeRow(DomainDataSetFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Copies the field type ID from the parent row; a null parent leaves it at 0, which
            /// the foreign key to FieldType rejects unless a field with ID 0 exists.
            /// </summary>
            public DomainDataSetFieldTypeRow AddDomainDataSetFieldTypeRow(FieldTypeRow parentFieldTypeRow, string name)
            {
                DomainDataSetFieldTypeRow row = (DomainDataSetFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                row[NameColumn] = (object)name ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public DomainDataSetFieldTypeRow FindByName(string name)
            {
                // Looks a name up across the whole table, since Name alone is the key.
                return (DomainDataSetFieldTypeRow)Rows.Find(new object[] { name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                DomainDataSetFieldTypeDataTable cln = (DomainDataSetFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new DomainDataSetFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnName = Columns["Name"];
            }

            /// <summary>
            /// Name alone is the primary key, so these names are unique across the table rather
            /// than per owner; Constraint2 gives each field type at most one name here.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnName }, true));
                Constraints.Add(new UniqueConstraint("Constraint2", new DataColumn[] { columnFieldTypeID }, false));
                columnFieldTypeID.DefaultValue = 0;
                columnName.AllowDBNull = false;
            }

            public DomainDataSetFieldTypeRow NewDomainDataSetFieldTypeRow()
            {
                // Returns a detached row whose Name is DBNull until set.
                return (DomainDataSetFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a DomainDataSetFieldTypeRow.
                return new DomainDataSetFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for
                // FieldTypeRow.GetDomainDataSetFieldTypeRows.
                return typeof(DomainDataSetFieldTypeRow);
            }

            public void RemoveDomainDataSetFieldTypeRow(DomainDataSetFieldTypeRow row)
            {
                // Removes the row at once; the FieldType row it names stays.
                Rows.Remove(row);
            }
        }

        public partial class ResultRecordFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnResultFieldTypeID;
            private DataColumn columnResultRecordTypeID;
            private DataColumn columnName;
            private DataColumn columnIsTimeVariant;
            private DataColumn columnExpression;
            private DataColumn columnExpressionType;

            public ResultRecordFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name "ResultRecordFieldType".
                TableName = "ResultRecordFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal ResultRecordFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn ResultFieldTypeIDColumn
            {
                get { return columnResultFieldTypeID; }
            }

            public DataColumn ResultRecordTypeIDColumn
            {
                get { return columnResultRecordTypeID; }
            }

            public DataColumn NameColumn
            {
                get { return columnName; }
            }

            public DataColumn IsTimeVariantColumn
            {
                get { return columnIsTimeVariant; }
            }

            public DataColumn ExpressionColumn
            {
                get { return columnExpression; }
            }

            public DataColumn ExpressionTypeColumn
            {
                get { return columnExpressionType; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public ResultRecordFieldTypeRow this[int index]
            {
                get { return (ResultRecordFieldTypeRow)Rows[index]; }
            }

            public void AddResultRecordFieldTypeRow(ResultRecordFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// The result field's ID is the FieldType ID of its parent row and its record type
            /// comes from the second parent; a null expression becomes DBNull, while the bool and
            /// int arguments are stored as given.
            /// </summary>
            public ResultRecordFieldTypeRow AddResultRecordFieldTypeRow(FieldTypeRow parentFieldTypeRow, ResultRecordTypeRow parentResultRecordTypeRow, string name, bool isTimeVariant, string expression, int expressionType)
            {
                ResultRecordFieldTypeRow row = (ResultRecordFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.ResultFieldTypeID = parentFieldTypeRow.FieldTypeID;
                if (parentResultRecordTypeRow != null) row.ResultRecordTypeID = parentResultRecordTypeRow.ResultRecordTypeID;
                row[NameColumn] = (object)name ?? DBNull.Value;
                row[IsTimeVariantColumn] = (object)isTimeVariant ?? DBNull.Value;
                row[ExpressionColumn] = (object)expression ?? DBNull.Value;
                row[ExpressionTypeColumn] = (object)expressionType ?? DBNull.Value;
                Rows.Add(row);
                return row;
            }

            public ResultRecordFieldTypeRow FindByResultRecordTypeIDName(int resultRecordTypeID, string name)
            {
                // The key is the pair of result record type and name.
                return (ResultRecordFieldTypeRow)Rows.Find(new object[] { resultRecordTypeID, name });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                ResultRecordFieldTypeDataTable cln = (ResultRecordFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new ResultRecordFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnResultFieldTypeID = Columns["ResultFieldTypeID"];
                columnResultRecordTypeID = Columns["ResultRecordTypeID"];
                columnName = Columns["Name"];
                columnIsTimeVariant = Columns["IsTimeVariant"];
                columnExpression = Columns["Expression"];
                columnExpressionType = Columns["ExpressionType"];
            }

            /// <summary>
            /// The key is the pair of record type and name; Constraint2 makes ResultFieldTypeID
            /// unique, which lets it serve as the parent key of SupportedNumericalEngineType and
            /// DomainElementResultFieldType rows. Expression defaults to an empty string and
            /// ExpressionType to 0.
            /// </summary>
            private void InitClass()
            {
                columnResultFieldTypeID = new DataColumn("ResultFieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnResultFieldTypeID);
                columnResultRecordTypeID = new DataColumn("ResultRecordTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnResultRecordTypeID);
                columnName = new DataColumn("Name", typeof(string), null, MappingType.Element);
                Columns.Add(columnName);
                columnIsTimeVariant = new DataColumn("IsTimeVariant", typeof(bool), null, MappingType.Element);
                Columns.Add(columnIsTimeVariant);
                columnExpression = new DataColumn("Expression", typeof(string), null, MappingType.Element);
                Columns.Add(columnExpression);
                columnExpressionType = new DataColumn("ExpressionType", typeof(int), null, MappingType.Element);
                Columns.Add(columnExpressionType);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnResultRecordTypeID, columnName }, true));
                Constraints.Add(new UniqueConstraint("Constraint2", new DataColumn[] { columnResultFieldTypeID }, false));
                columnResultFieldTypeID.DefaultValue = 0;
                columnResultRecordTypeID.AllowDBNull = false;
                columnName.AllowDBNull = false;
                columnIsTimeVariant.DefaultValue = false;
                columnExpression.DefaultValue = "";
                columnExpressionType.DefaultValue = 0;
            }

            public ResultRecordFieldTypeRow NewResultRecordFieldTypeRow()
            {
                // Returns a detached row whose ResultRecordTypeID and Name are DBNull until set.
                return (ResultRecordFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a ResultRecordFieldTypeRow.
                return new ResultRecordFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on FieldTypeRow and
                // ResultRecordTypeRow.
                return typeof(ResultRecordFieldTypeRow);
            }

            public void RemoveResultRecordFieldTypeRow(ResultRecordFieldTypeRow row)
            {
                // Removes the result field at once; its supported-engine and domain-element pairs
                // depend on it through cascading foreign keys.
                Rows.Remove(row);
            }
        }

        public partial class SharedEnumeratedMemberFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnFieldTypeID;
            private DataColumn columnEnumeratedTypeMemberID;

            public SharedEnumeratedMemberFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name
                // "SharedEnumeratedMemberFieldType".
                TableName = "SharedEnumeratedMemberFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SharedEnumeratedMemberFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn FieldTypeIDColumn
            {
                get { return columnFieldTypeID; }
            }

            public DataColumn EnumeratedTypeMemberIDColumn
            {
                get { return columnEnumeratedTypeMemberID; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SharedEnumeratedMemberFieldTypeRow this[int index]
            {
                get { return (SharedEnumeratedMemberFieldTypeRow)Rows[index]; }
            }

            public void AddSharedEnumeratedMemberFieldTypeRow(SharedEnumeratedMemberFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Both parent IDs are copied; with either parent null its column stays DBNull and the
            /// non-null rule rejects the row.
            /// </summary>
            public SharedEnumeratedMemberFieldTypeRow AddSharedEnumeratedMemberFieldTypeRow(FieldTypeRow parentFieldTypeRow, EnumeratedTypeMemberRow parentEnumeratedTypeMemberRow)
            {
                SharedEnumeratedMemberFieldTypeRow row = (SharedEnumeratedMemberFieldTypeRow)NewRow();
                if (parentFieldTypeRow != null) row.FieldTypeID = parentFieldTypeRow.FieldTypeID;
                if (parentEnumeratedTypeMemberRow != null) row.EnumeratedTypeMemberID = parentEnumeratedTypeMemberRow.EnumeratedTypeMemberID;
                Rows.Add(row);
                return row;
            }

            public SharedEnumeratedMemberFieldTypeRow FindByFieldTypeIDEnumeratedTypeMemberID(int fieldTypeID, int enumeratedTypeMemberID)
            {
                // The key values are the sharing field's ID first and the member's ID second.
                return (SharedEnumeratedMemberFieldTypeRow)Rows.Find(new object[] { fieldTypeID, enumeratedTypeMemberID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SharedEnumeratedMemberFieldTypeDataTable cln = (SharedEnumeratedMemberFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SharedEnumeratedMemberFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnFieldTypeID = Columns["FieldTypeID"];
                columnEnumeratedTypeMemberID = Columns["EnumeratedTypeMemberID"];
            }

            /// <summary>
            /// The pair of field and member is the primary key, so a field shares a given member at
            /// most once, while one member may be shared by many fields; neither column has a
            /// default.
            /// </summary>
            private void InitClass()
            {
                columnFieldTypeID = new DataColumn("FieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnFieldTypeID);
                columnEnumeratedTypeMemberID = new DataColumn("EnumeratedTypeMemberID", typeof(int), null, MappingType.Element);
                Columns.Add(columnEnumeratedTypeMemberID);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnFieldTypeID, columnEnumeratedTypeMemberID }, true));
                columnFieldTypeID.AllowDBNull = false;
                columnEnumeratedTypeMemberID.AllowDBNull = false;
            }

            public SharedEnumeratedMemberFieldTypeRow NewSharedEnumeratedMemberFieldTypeRow()
            {
                // Returns a detached row with both key columns DBNull until set.
                return (SharedEnumeratedMemberFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SharedEnumeratedMemberFieldTypeRow.
                return new SharedEnumeratedMemberFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on FieldTypeRow and
                // EnumeratedTypeMemberRow.
                return typeof(SharedEnumeratedMemberFieldTypeRow);
            }

            public void RemoveSharedEnumeratedMemberFieldTypeRow(SharedEnumeratedMemberFieldTypeRow row)
            {
                // Removes the sharing link at once; the field and the member stay.
                Rows.Remove(row);
            }
        }

        public partial class SupportedDomainElementTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnDomainElementTypeID;
            private DataColumn columnDomainElementFieldTypeID;

            public SupportedDomainElementTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name
                // "SupportedDomainElementType".
                TableName = "SupportedDomainElementType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SupportedDomainElementTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn DomainElementTypeIDColumn
            {
                get { return columnDomainElementTypeID; }
            }

            public DataColumn DomainElementFieldTypeIDColumn
            {
                get { return columnDomainElementFieldTypeID; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SupportedDomainElementTypeRow this[int index]
            {
                get { return (SupportedDomainElementTypeRow)Rows[index]; }
            }

            public void AddSupportedDomainElementTypeRow(SupportedDomainElementTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// The second ID comes from the domain element field row's FieldTypeID; a null parent
            /// leaves its column DBNull, which the non-null rule rejects.
            /// </summary>
            public SupportedDomainElementTypeRow AddSupportedDomainElementTypeRow(DomainElementTypeRow parentDomainElementTypeRow, DomainElementFieldTypeRow parentDomainElementFieldTypeRow)
            {
                SupportedDomainElementTypeRow row = (SupportedDomainElementTypeRow)NewRow();
                if (parentDomainElementTypeRow != null) row.DomainElementTypeID = parentDomainElementTypeRow.DomainElementTypeID;
                if (parentDomainElementFieldTypeRow != null) row.DomainElementFieldTypeID = parentDomainElementFieldTypeRow.FieldTypeID;
                Rows.Add(row);
                return row;
            }

            public SupportedDomainElementTypeRow FindByDomainElementTypeIDDomainElementFieldTypeID(int domainElementTypeID, int domainElementFieldTypeID)
            {
                // The key values are the domain element type ID first and the domain element
                // field's FieldTypeID second.
                return (SupportedDomainElementTypeRow)Rows.Find(new object[] { domainElementTypeID, domainElementFieldTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SupportedDomainElementTypeDataTable cln = (SupportedDomainElementTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SupportedDomainElementTypeDataTable();
            }

            internal void InitVars()
            {
                columnDomainElementTypeID = Columns["DomainElementTypeID"];
                columnDomainElementFieldTypeID = Columns["DomainElementFieldTypeID"];
            }

            /// <summary>
            /// The pair is the primary key and both columns are required, so a domain element type
            /// and field go together at most once.
            /// </summary>
            private void InitClass()
            {
                columnDomainElementTypeID = new DataColumn("DomainElementTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnDomainElementTypeID);
                columnDomainElementFieldTypeID = new DataColumn("DomainElementFieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnDomainElementFieldTypeID);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnDomainElementTypeID, columnDomainElementFieldTypeID }, true));
                columnDomainElementTypeID.AllowDBNull = false;
                columnDomainElementFieldTypeID.AllowDBNull = false;
            }

            public SupportedDomainElementTypeRow NewSupportedDomainElementTypeRow()
            {
                // Returns a detached row with both key columns DBNull until set.
                return (SupportedDomainElementTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SupportedDomainElementTypeRow.
                return new SupportedDomainElementTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on
                // DomainElementTypeRow and DomainElementFieldTypeRow.
                return typeof(SupportedDomainElementTypeRow);
            }

            public void RemoveSupportedDomainElementTypeRow(SupportedDomainElementTypeRow row)
            {
                // Removes the pair at once; neither parent is affected.
                Rows.Remove(row);
            }
        }

        public partial class SupportedNumericalEngineTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnNumericalEngineTypeID;
            private DataColumn columnNumericalEngineFieldTypeID;

            public SupportedNumericalEngineTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name
                // "SupportedNumericalEngineType".
                TableName = "SupportedNumericalEngineType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal SupportedNumericalEngineTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn NumericalEngineTypeIDColumn
            {
                get { return columnNumericalEngineTypeID; }
            }

            public DataColumn NumericalEngineFieldTypeIDColumn
            {
                get { return columnNumericalEngineFieldTypeID; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public SupportedNumericalEngineTypeRow this[int index]
            {
                get { return (SupportedNumericalEngineTypeRow)Rows[index]; }
            }

            public void AddSupportedNumericalEngineTypeRow(SupportedNumericalEngineTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// NumericalEngineFieldTypeID is taken from the result field's ResultFieldTypeID; a
            /// null parent leaves its column DBNull, which the non-null rule rejects.
            /// </summary>
            public SupportedNumericalEngineTypeRow AddSupportedNumericalEngineTypeRow(NumericalEngineTypeRow parentNumericalEngineTypeRow, ResultRecordFieldTypeRow parentResultRecordFieldTypeRow)
            {
                SupportedNumericalEngineTypeRow row = (SupportedNumericalEngineTypeRow)NewRow();
                if (parentNumericalEngineTypeRow != null) row.NumericalEngineTypeID = parentNumericalEngineTypeRow.NumericalEngineTypeID;
                if (parentResultRecordFieldTypeRow != null) row.NumericalEngineFieldTypeID = parentResultRecordFieldTypeRow.ResultFieldTypeID;
                Rows.Add(row);
                return row;
            }

            public SupportedNumericalEngineTypeRow FindByNumericalEngineTypeIDNumericalEngineFieldTypeID(int numericalEngineTypeID, int numericalEngineFieldTypeID)
            {
                // The key values are the numerical engine type ID first and the result field ID
                // second.
                return (SupportedNumericalEngineTypeRow)Rows.Find(new object[] { numericalEngineTypeID, numericalEngineFieldTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                SupportedNumericalEngineTypeDataTable cln = (SupportedNumericalEngineTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new SupportedNumericalEngineTypeDataTable();
            }

            internal void InitVars()
            {
                columnNumericalEngineTypeID = Columns["NumericalEngineTypeID"];
                columnNumericalEngineFieldTypeID = Columns["NumericalEngineFieldTypeID"];
            }

            /// <summary>
            /// The pair is the primary key and both columns are required, so an engine type and
            /// result field go together at most once.
            /// </summary>
            private void InitClass()
            {
                columnNumericalEngineTypeID = new DataColumn("NumericalEngineTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnNumericalEngineTypeID);
                columnNumericalEngineFieldTypeID = new DataColumn("NumericalEngineFieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnNumericalEngineFieldTypeID);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnNumericalEngineTypeID, columnNumericalEngineFieldTypeID }, true));
                columnNumericalEngineTypeID.AllowDBNull = false;
                columnNumericalEngineFieldTypeID.AllowDBNull = false;
            }

            public SupportedNumericalEngineTypeRow NewSupportedNumericalEngineTypeRow()
            {
                // Returns a detached row with both key columns DBNull until set.
                return (SupportedNumericalEngineTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a SupportedNumericalEngineTypeRow.
                return new SupportedNumericalEngineTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on
                // NumericalEngineTypeRow and ResultRecordFieldTypeRow.
                return typeof(SupportedNumericalEngineTypeRow);
            }

            public void RemoveSupportedNumericalEngineTypeRow(SupportedNumericalEngineTypeRow row)
            {
                // Removes the pair at once; neither parent is affected.
                Rows.Remove(row);
            }
        }

        public partial class DomainElementResultFieldTypeDataTable : DataTable, System.Collections.IEnumerable
        {
            /// <summary>
            /// Column fields, set by InitClass and rebound by InitVars after a clone.
            /// </summary>
            private DataColumn columnDomainElementTypeID;
            private DataColumn columnResultFieldTypeID;

            public DomainElementResultFieldTypeDataTable()
            {
                // MetaDataCache.InitVars finds this table by the name
                // "DomainElementResultFieldType".
                TableName = "DomainElementResultFieldType";
                BeginInit();
                InitClass();
                EndInit();
            }

            /// <summary>
            /// Copies only name, capacity and differing case sensitivity and locale; the source
            /// table must belong to a data set.
            /// </summary>
            internal DomainElementResultFieldTypeDataTable(DataTable table)
            {
                TableName = table.TableName;
                if (table.CaseSensitive != table.DataSet.CaseSensitive)
                    CaseSensitive = table.CaseSensitive;
                if (table.Locale.ToString() != table.DataSet.Locale.ToString())
                    Locale = table.Locale;
                MinimumCapacity = table.MinimumCapacity;
            }

            public DataColumn DomainElementTypeIDColumn
            {
                get { return columnDomainElementTypeID; }
            }

            public DataColumn ResultFieldTypeIDColumn
            {
                get { return columnResultFieldTypeID; }
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            public DomainElementResultFieldTypeRow this[int index]
            {
                get { return (DomainElementResultFieldTypeRow)Rows[index]; }
            }

            public void AddDomainElementResultFieldTypeRow(DomainElementResultFieldTypeRow row)
            {
                Rows.Add(row);
            }

            /// <summary>
            /// Both IDs are copied from the parent rows; a null parent leaves its column DBNull,
            /// which the non-null rule rejects.
            /// </summary>
            public DomainElementResultFieldTypeRow AddDomainElementResultFieldTypeRow(DomainElementTypeRow parentDomainElementTypeRow, ResultRecordFieldTypeRow parentResultRecordFieldTypeRow)
            {
                DomainElementResultFieldTypeRow row = (DomainElementResultFieldTypeRow)NewRow();
                if (parentDomainElementTypeRow != null) row.DomainElementTypeID = parentDomainElementTypeRow.DomainElementTypeID;
                if (parentResultRecordFieldTypeRow != null) row.ResultFieldTypeID = parentResultRecordFieldTypeRow.ResultFieldTypeID;
                Rows.Add(row);
                return row;
            }

            public DomainElementResultFieldTypeRow FindByDomainElementTypeIDResultFieldTypeID(int domainElementTypeID, int resultFieldTypeID)
            {
                // The key values are the domain element type ID first and the result field ID
                // second.
                return (DomainElementResultFieldTypeRow)Rows.Find(new object[] { domainElementTypeID, resultFieldTypeID });
            }

            public virtual System.Collections.IEnumerator GetEnumerator()
            {
                return Rows.GetEnumerator();
            }

            public override DataTable Clone()
            {
                // Rebinds the column fields to the clone's own columns by name.
                DomainElementResultFieldTypeDataTable cln = (DomainElementResultFieldTypeDataTable)base.Clone();
                cln.InitVars();
                return cln;
            }

            protected override DataTable CreateInstance()
            {
                return new DomainElementResultFieldTypeDataTable();
            }

            internal void InitVars()
            {
                columnDomainElementTypeID = Columns["DomainElementTypeID"];
                columnResultFieldTypeID = Columns["ResultFieldTypeID"];
            }

            /// <summary>
            /// The pair is the primary key and both columns are required, so a domain element type
            /// and result field go together at most once.
            /// </summary>
            private void InitClass()
            {
                columnDomainElementTypeID = new DataColumn("DomainElementTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnDomainElementTypeID);
                columnResultFieldTypeID = new DataColumn("ResultFieldTypeID", typeof(int), null, MappingType.Element);
                Columns.Add(columnResultFieldTypeID);
                Constraints.Add(new UniqueConstraint("Constraint1", new DataColumn[] { columnDomainElementTypeID, columnResultFieldTypeID }, true));
                columnDomainElementTypeID.AllowDBNull = false;
                columnResultFieldTypeID.AllowDBNull = false;
            }

            public DomainElementResultFieldTypeRow NewDomainElementResultFieldTypeRow()
            {
                // Returns a detached row with both key columns DBNull until set.
                return (DomainElementResultFieldTypeRow)NewRow();
            }

            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                // Makes every new row of this table a DomainElementResultFieldTypeRow.
                return new DomainElementResultFieldTypeRow(builder);
            }

            protected override Type GetRowType()
            {
                // Makes row arrays of this table typed for the child accessors on
                // DomainElementTypeRow and ResultRecordFieldTypeRow.
                return typeof(DomainElementResultFieldTypeRow);
            }

            public void RemoveDomainElementResultFieldTypeRow(DomainElementResultFieldTypeRow row)
            {
                // Removes the pair at once; neither parent is affected.
                Rows.Remove(row);
            }
        }

        public partial class FieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private FieldTypeDataTable tableFieldType;

            internal FieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                // The cast holds because only FieldTypeDataTable.NewRowFromBuilder builds these
                // rows.
                tableFieldType = (FieldTypeDataTable)Table;
            }

            /// <summary>
            /// Each getter casts the stored value straight to the property type, so a column
            /// holding DBNull throws InvalidCastException; the nullable columns have Is...Null
            /// methods to check first.
            /// </summary>
            public int FieldTypeID
            {
                get { return (int)this[tableFieldType.FieldTypeIDColumn]; }
                set { this[tableFieldType.FieldTypeIDColumn] = value; }
            }

            public int FieldDataType
            {
                get { return (int)this[tableFieldType.FieldDataTypeColumn]; }
                set { this[tableFieldType.FieldDataTypeColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableFieldType.LabelColumn]; }
                set { this[tableFieldType.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableFieldType.NotesColumn]; }
                set { this[tableFieldType.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableFieldType.IsStandardTypeColumn]; }
                set { this[tableFieldType.IsStandardTypeColumn] = value; }
            }

            public string Category
            {
                get { return (string)this[tableFieldType.CategoryColumn]; }
                set { this[tableFieldType.CategoryColumn] = value; }
            }

            public string Type
            {
                get { return (string)this[tableFieldType.TypeColumn]; }
                set { this[tableFieldType.TypeColumn] = value; }
            }

            public int StorageUnit
            {
                get { return (int)this[tableFieldType.StorageUnitColumn]; }
                set { this[tableFieldType.StorageUnitColumn] = value; }
            }

            public int TextLength
            {
                get { return (int)this[tableFieldType.TextLengthColumn]; }
                set { this[tableFieldType.TextLengthColumn] = value; }
            }

            public string ReferencedElementType
            {
                get { return (string)this[tableFieldType.ReferencedElementTypeColumn]; }
                set { this[tableFieldType.ReferencedElementTypeColumn] = value; }
            }

            public int ReferencedTypeId
            {
                get { return (int)this[tableFieldType.ReferencedTypeIdColumn]; }
                set { this[tableFieldType.ReferencedTypeIdColumn] = value; }
            }

            public int ReferencedDataSetTypeId
            {
                get { return (int)this[tableFieldType.ReferencedDataSetTypeIdColumn]; }
                set { this[tableFieldType.ReferencedDataSetTypeIdColumn] = value; }
            }

            public int ReferenceCardinality
            {
                get { return (int)this[tableFieldType.ReferenceCardinalityColumn]; }
                set { this[tableFieldType.ReferenceCardinalityColumn] = value; }
            }

            public string DefaultValue
            {
                get { return (string)this[tableFieldType.DefaultValueColumn]; }
                set { this[tableFieldType.DefaultValueColumn] = value; }
            }

            /// <summary>
            /// 0 means the field has no enumerated-member parent, as BasicAdd stores it and
            /// RemoveComplexFieldTypes tests it.
            /// </summary>
            public int EnumeratedTypeMemberParentID
            {
                get { return (int)this[tableFieldType.EnumeratedTypeMemberParentIDColumn]; }
                set { this[tableFieldType.EnumeratedTypeMemberParentIDColumn] = value; }
            }

            /// <summary>
            /// 0 means the field is not inside a collection; any other value is the ID of a
            /// CollectionFieldType row.
            /// </summary>
            public int CollectionFieldTypeID
            {
                get { return (int)this[tableFieldType.CollectionFieldTypeIDColumn]; }
                set { this[tableFieldType.CollectionFieldTypeIDColumn] = value; }
            }

            public bool IsSerializedAsBinary
            {
                get { return (bool)this[tableFieldType.IsSerializedAsBinaryColumn]; }
                set { this[tableFieldType.IsSerializedAsBinaryColumn] = value; }
            }

            public bool IsSharedEnumeratedMember
            {
                get { return (bool)this[tableFieldType.IsSharedEnumeratedMemberColumn]; }
                set { this[tableFieldType.IsSharedEnumeratedMemberColumn] = value; }
            }

            public double NumericalRangeMinValue
            {
                get { return (double)this[tableFieldType.NumericalRangeMinValueColumn]; }
                set { this[tableFieldType.NumericalRangeMinValueColumn] = value; }
            }

            public double NumericalRangeMaxValue
            {
                get { return (double)this[tableFieldType.NumericalRangeMaxValueColumn]; }
                set { this[tableFieldType.NumericalRangeMaxValueColumn] = value; }
            }

            public int OrderIndex
            {
                get { return (int)this[tableFieldType.OrderIndexColumn]; }
                set { this[tableFieldType.OrderIndexColumn] = value; }
            }

            /// <summary>
            /// NumericFormatterID has no default, so this getter meets DBNull on any field type
            /// without a formatter and turns the cast failure into StrongTypingException;
            /// IsNumericFormatterIDNull checks first.
            /// </summary>
            public int NumericFormatterID
            {
                get
                {
                    try
                    {
                        return (int)this[tableFieldType.NumericFormatterIDColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'NumericFormatterID' in table 'FieldType' is DBNull.", e);
                    }
                }
                set { this[tableFieldType.NumericFormatterIDColumn] = value; }
            }

            public bool IsReadOnly
            {
                get { return (bool)this[tableFieldType.IsReadOnlyColumn]; }
                set { this[tableFieldType.IsReadOnlyColumn] = value; }
            }

            /// <summary>
            /// A plain cast: after SetProductFilteringNull it throws InvalidCastException, which is
            /// why FieldTypeDataBrokerPriv calls IsProductFilteringNull before reading it.
            /// </summary>
            public string ProductFiltering
            {
                get { return (string)this[tableFieldType.ProductFilteringColumn]; }
                set { this[tableFieldType.ProductFilteringColumn] = value; }
            }

            /// <summary>
            /// Read and written by FieldTypeDataBrokerPriv as comma-separated numerical engine type
            /// names; DBNull makes the getter throw.
            /// </summary>
            public string NumericalEngineTypeFiltering
            {
                get { return (string)this[tableFieldType.NumericalEngineTypeFilteringColumn]; }
                set { this[tableFieldType.NumericalEngineTypeFilteringColumn] = value; }
            }

            /// <summary>
            /// Uuid also starts as DBNull, so the getter throws StrongTypingException until a value
            /// is set; IsUuidNull checks first.
            /// </summary>
            public global::System.Guid Uuid
            {
                get
                {
                    try
                    {
                        return (global::System.Guid)this[tableFieldType.UuidColumn];
                    }
                    catch (InvalidCastException e)
                    {
                        throw new StrongTypingException("The value for column 'Uuid' in table 'FieldType' is DBNull.", e);
                    }
                }
                set { this[tableFieldType.UuidColumn] = value; }
            }

            /// <summary>
            /// Holds the factory, method and parameter tokens that GetAssociatedAction splits;
            /// DBNull makes the getter throw.
            /// </summary>
            public string ActionFactoryClassMethod
            {
                get { return (string)this[tableFieldType.ActionFactoryClassMethodColumn]; }
                set { this[tableFieldType.ActionFactoryClassMethodColumn] = value; }
            }

            /// <summary>
            /// Holds the comma-separated element type ID pairs that GetAssociatedElementTypes
            /// parses; DBNull makes the getter throw.
            /// </summary>
            public string AssociatedElementTypes
            {
                get { return (string)this[tableFieldType.AssociatedElementTypesColumn]; }
                set { this[tableFieldType.AssociatedElementTypesColumn] = value; }
            }

            public bool BlankIfReadOnly
            {
                get { return (bool)this[tableFieldType.BlankIfReadOnlyColumn]; }
                set { this[tableFieldType.BlankIfReadOnlyColumn] = value; }
            }

            public bool RefreshDependentsOnChange
            {
                get { return (bool)this[tableFieldType.RefreshDependentsOnChangeColumn]; }
                set { this[tableFieldType.RefreshDependentsOnChangeColumn] = value; }
            }

            public bool HideInPrototypes
            {
                get { return (bool)this[tableFieldType.HideInPrototypesColumn]; }
                set { this[tableFieldType.HideInPrototypesColumn] = value; }
            }

            /// <summary>
            /// ReferencedTypeId defaults to 0, so it is DBNull here only after a null has been
            /// stored, such as by SetReferencedTypeIdNull.
            /// </summary>
            public bool IsReferencedTypeIdNull()
            {
                return IsNull(tableFieldType.ReferencedTypeIdColumn);
            }

            public void SetReferencedTypeIdNull()
            {
                this[tableFieldType.ReferencedTypeIdColumn] = Convert.DBNull;
            }

            /// <summary>
            /// EnumeratedTypeMemberParentID defaults to 0; DBNull here would make the getter throw.
            /// </summary>
            public bool IsEnumeratedTypeMemberParentIDNull()
            {
                return IsNull(tableFieldType.EnumeratedTypeMemberParentIDColumn);
            }

            public void SetEnumeratedTypeMemberParentIDNull()
            {
                this[tableFieldType.EnumeratedTypeMemberParentIDColumn] = Convert.DBNull;
            }

            public bool IsNumericFormatterIDNull()
            {
                return IsNull(tableFieldType.NumericFormatterIDColumn);
            }

            public void SetNumericFormatterIDNull()
            {
                this[tableFieldType.NumericFormatterIDColumn] = Convert.DBNull;
            }

            /// <summary>
            /// FieldTypeDataBrokerPriv checks this before reading ProductFiltering, and
            /// SetFilteringByProduct stores DBNull through SetProductFilteringNull.
            /// </summary>
            public bool IsProductFilteringNull()
            {
                return IsNull(tableFieldType.ProductFilteringColumn);
            }

            public void SetProductFilteringNull()
            {
                this[tableFieldType.ProductFilteringColumn] = Convert.DBNull;
            }

            public bool IsNumericalEngineTypeFilteringNull()
            {
                return IsNull(tableFieldType.NumericalEngineTypeFilteringColumn);
            }

            public void SetNumericalEngineTypeFilteringNull()
            {
                this[tableFieldType.NumericalEngineTypeFilteringColumn] = Convert.DBNull;
            }

            public bool IsUuidNull()
            {
                return IsNull(tableFieldType.UuidColumn);
            }

            public void SetUuidNull()
            {
                this[tableFieldType.UuidColumn] = Convert.DBNull;
            }

            /// <summary>
            /// GetAssociatedAction checks this before reading the action text.
            /// </summary>
            public bool IsActionFactoryClassMethodNull()
            {
                return IsNull(tableFieldType.ActionFactoryClassMethodColumn);
            }

            public void SetActionFactoryClassMethodNull()
            {
                this[tableFieldType.ActionFactoryClassMethodColumn] = Convert.DBNull;
            }

            public bool IsAssociatedElementTypesNull()
            {
                return IsNull(tableFieldType.AssociatedElementTypesColumn);
            }

            public void SetAssociatedElementTypesNull()
            {
                this[tableFieldType.AssociatedElementTypesColumn] = Convert.DBNull;
            }

            /// <summary>
            /// Looks the relation up by name on each access; returns null when NumericFormatterID
            /// is DBNull, and the setter rewrites NumericFormatterID to the given formatter's ID.
            /// </summary>
            public NumericFormatterRow NumericFormatterRow
            {
                get { return (NumericFormatterRow)GetParentRow(Table.ParentRelations["NumericFormatterFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["NumericFormatterFieldType"]); }
            }

            /// <summary>
            /// Returns an empty array when the relation is missing, otherwise the members in no set
            /// order, which GetEnumeratedTypeMemberIDs then sorts.
            /// </summary>
            public EnumeratedTypeMemberRow[] GetEnumeratedTypeMemberRows()
            {
                if (Table.ChildRelations["FieldTypeEnumeratedTypeMember"] == null)
                    return new EnumeratedTypeMemberRow[0];
                return (EnumeratedTypeMemberRow[])GetChildRows(Table.ChildRelations["FieldTypeEnumeratedTypeMember"]);
            }

            /// <summary>
            /// Rows naming this field under a modeling element; the unique FieldTypeID column keeps
            /// it to at most one.
            /// </summary>
            public ModelingElementFieldTypeRow[] GetModelingElementFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeModelingElementFieldType"] == null)
                    return new ModelingElementFieldTypeRow[0];
                return (ModelingElementFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeModelingElementFieldType"]);
            }

            public DomainElementFieldTypeRow[] GetDomainElementFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeDomainElementFieldType"] == null)
                    return new DomainElementFieldTypeRow[0];
                return (DomainElementFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeDomainElementFieldType"]);
            }

            public SystemRecordFieldTypeRow[] GetSystemRecordFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeSystemRecordFieldType"] == null)
                    return new SystemRecordFieldTypeRow[0];
                return (SystemRecordFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeSystemRecordFieldType"]);
            }

            public SupportElementFieldTypeRow[] GetSupportElementFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeSupportElementFieldType"] == null)
                    return new SupportElementFieldTypeRow[0];
                return (SupportElementFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeSupportElementFieldType"]);
            }

            /// <summary>
            /// The CollectionFieldType row whose ID equals this field's ID, when this field stands
            /// for a collection; an empty array otherwise.
            /// </summary>
            public CollectionFieldTypeRow[] GetCollectionFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeCollectionFieldType"] == null)
                    return new CollectionFieldTypeRow[0];
                return (CollectionFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeCollectionFieldType"]);
            }

            public DomainDataSetFieldTypeRow[] GetDomainDataSetFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeDomainDataSetFieldType"] == null)
                    return new DomainDataSetFieldTypeRow[0];
                return (DomainDataSetFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeDomainDataSetFieldType"]);
            }

            /// <summary>
            /// Rows whose ResultFieldTypeID is this field's ID; the unique constraint on that
            /// column keeps it to at most one.
            /// </summary>
            public ResultRecordFieldTypeRow[] GetResultRecordFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeResultRecordFieldType"] == null)
                    return new ResultRecordFieldTypeRow[0];
                return (ResultRecordFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeResultRecordFieldType"]);
            }

            /// <summary>
            /// The sharing links in which this field is the one that shares a member.
            /// </summary>
            public SharedEnumeratedMemberFieldTypeRow[] GetSharedEnumeratedMemberFieldTypeRows()
            {
                if (Table.ChildRelations["FieldTypeSharedEnumeratedMemberFieldType"] == null)
                    return new SharedEnumeratedMemberFieldTypeRow[0];
                return (SharedEnumeratedMemberFieldTypeRow[])GetChildRows(Table.ChildRelations["FieldTypeSharedEnumeratedMemberFieldType"]);
            }

        }

        public partial class EnumeratedTypeMemberRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private EnumeratedTypeMemberDataTable tableEnumeratedTypeMember;

            internal EnumeratedTypeMemberRow(DataRowBuilder rb)
                : base(rb)
            {
                tableEnumeratedTypeMember = (EnumeratedTypeMemberDataTable)Table;
            }

            public int EnumeratedTypeMemberID
            {
                get { return (int)this[tableEnumeratedTypeMember.EnumeratedTypeMemberIDColumn]; }
                set { this[tableEnumeratedTypeMember.EnumeratedTypeMemberIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableEnumeratedTypeMember.NameColumn]; }
                set { this[tableEnumeratedTypeMember.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableEnumeratedTypeMember.LabelColumn]; }
                set { this[tableEnumeratedTypeMember.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableEnumeratedTypeMember.NotesColumn]; }
                set { this[tableEnumeratedTypeMember.NotesColumn] = value; }
            }

            public int FieldTypeID
            {
                get { return (int)this[tableEnumeratedTypeMember.FieldTypeIDColumn]; }
                set { this[tableEnumeratedTypeMember.FieldTypeIDColumn] = value; }
            }

            /// <summary>
            /// The value members of one field are ordered by in GetEnumeratedTypeMemberIDs.
            /// </summary>
            public int MemberValue
            {
                get { return (int)this[tableEnumeratedTypeMember.MemberValueColumn]; }
                set { this[tableEnumeratedTypeMember.MemberValueColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableEnumeratedTypeMember.IsStandardTypeColumn]; }
                set { this[tableEnumeratedTypeMember.IsStandardTypeColumn] = value; }
            }

            public string ProductFiltering
            {
                get { return (string)this[tableEnumeratedTypeMember.ProductFilteringColumn]; }
                set { this[tableEnumeratedTypeMember.ProductFilteringColumn] = value; }
            }

            public string NumericalEngineTypeFiltering
            {
                get { return (string)this[tableEnumeratedTypeMember.NumericalEngineTypeFilteringColumn]; }
                set { this[tableEnumeratedTypeMember.NumericalEngineTypeFilteringColumn] = value; }
            }

            /// <summary>
            /// The filter columns default to an empty string, so they are DBNull only once a null
            /// has been stored.
            /// </summary>
            public bool IsProductFilteringNull()
            {
                return IsNull(tableEnumeratedTypeMember.ProductFilteringColumn);
            }

            public void SetProductFilteringNull()
            {
                this[tableEnumeratedTypeMember.ProductFilteringColumn] = Convert.DBNull;
            }

            public bool IsNumericalEngineTypeFilteringNull()
            {
                return IsNull(tableEnumeratedTypeMember.NumericalEngineTypeFilteringColumn);
            }

            public void SetNumericalEngineTypeFilteringNull()
            {
                this[tableEnumeratedTypeMember.NumericalEngineTypeFilteringColumn] = Convert.DBNull;
            }

            /// <summary>
            /// The field this member belongs to, found through its FieldTypeID; the setter rewrites
            /// FieldTypeID to the given row's ID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeEnumeratedTypeMember"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeEnumeratedTypeMember"]); }
            }

            /// <summary>
            /// The links of every field that shares this member;
            /// FieldTypeDataBrokerPriv.GetSharedEnumeratedMemberFieldTypeRows gathers these across
            /// all members of a field.
            /// </summary>
            public SharedEnumeratedMemberFieldTypeRow[] GetSharedEnumeratedMemberFieldTypeRows()
            {
                if (Table.ChildRelations["EnumeratedTypeMemberSharedEnumeratedMemberFieldType"] == null)
                    return new SharedEnumeratedMemberFieldTypeRow[0];
                return (SharedEnumeratedMemberFieldTypeRow[])GetChildRows(Table.ChildRelations["EnumeratedTypeMemberSharedEnumeratedMemberFieldType"]);
            }

        }

        public partial class AlternativeTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private AlternativeTypeDataTable tableAlternativeType;

            internal AlternativeTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableAlternativeType = (AlternativeTypeDataTable)Table;
            }

            public int AlternativeTypeID
            {
                get { return (int)this[tableAlternativeType.AlternativeTypeIDColumn]; }
                set { this[tableAlternativeType.AlternativeTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableAlternativeType.NameColumn]; }
                set { this[tableAlternativeType.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableAlternativeType.LabelColumn]; }
                set { this[tableAlternativeType.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableAlternativeType.NotesColumn]; }
                set { this[tableAlternativeType.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableAlternativeType.IsStandardTypeColumn]; }
                set { this[tableAlternativeType.IsStandardTypeColumn] = value; }
            }

            public string ProductFiltering
            {
                get { return (string)this[tableAlternativeType.ProductFilteringColumn]; }
                set { this[tableAlternativeType.ProductFilteringColumn] = value; }
            }

            public int OrderIndex
            {
                get { return (int)this[tableAlternativeType.OrderIndexColumn]; }
                set { this[tableAlternativeType.OrderIndexColumn] = value; }
            }

            public bool HideInUserInterface
            {
                get { return (bool)this[tableAlternativeType.HideInUserInterfaceColumn]; }
                set { this[tableAlternativeType.HideInUserInterfaceColumn] = value; }
            }

            public bool IsProductFilteringNull()
            {
                return IsNull(tableAlternativeType.ProductFilteringColumn);
            }

            public void SetProductFilteringNull()
            {
                this[tableAlternativeType.ProductFilteringColumn] = Convert.DBNull;
            }

            /// <summary>
            /// OrderIndex defaults to 0; once a null has been stored, as by SetOrderIndexNull, the
            /// getter throws and this check is needed.
            /// </summary>
            public bool IsOrderIndexNull()
            {
                return IsNull(tableAlternativeType.OrderIndexColumn);
            }

            public void SetOrderIndexNull()
            {
                this[tableAlternativeType.OrderIndexColumn] = Convert.DBNull;
            }

            /// <summary>
            /// Names of domain element fields under this alternative type; deleting the alternative
            /// type removes them.
            /// </summary>
            public DomainElementFieldTypeRow[] GetDomainElementFieldTypeRows()
            {
                if (Table.ChildRelations["AlternativeTypeDomainElementFieldType"] == null)
                    return new DomainElementFieldTypeRow[0];
                return (DomainElementFieldTypeRow[])GetChildRows(Table.ChildRelations["AlternativeTypeDomainElementFieldType"]);
            }

            /// <summary>
            /// Names of system record fields under this alternative type; deleting the alternative
            /// type removes them.
            /// </summary>
            public SystemRecordFieldTypeRow[] GetSystemRecordFieldTypeRows()
            {
                if (Table.ChildRelations["AlternativeTypeSystemRecordFieldType"] == null)
                    return new SystemRecordFieldTypeRow[0];
                return (SystemRecordFieldTypeRow[])GetChildRows(Table.ChildRelations["AlternativeTypeSystemRecordFieldType"]);
            }

        }

        public partial class DomainElementTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private DomainElementTypeDataTable tableDomainElementType;

            internal DomainElementTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableDomainElementType = (DomainElementTypeDataTable)Table;
            }

            public int DomainElementTypeID
            {
                get { return (int)this[tableDomainElementType.DomainElementTypeIDColumn]; }
                set { this[tableDomainElementType.DomainElementTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableDomainElementType.NameColumn]; }
                set { this[tableDomainElementType.NameColumn] = value; }
            }

            public string DomainElementShapeType
            {
                get { return (string)this[tableDomainElementType.DomainElementShapeTypeColumn]; }
                set { this[tableDomainElementType.DomainElementShapeTypeColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableDomainElementType.LabelColumn]; }
                set { this[tableDomainElementType.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableDomainElementType.NotesColumn]; }
                set { this[tableDomainElementType.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableDomainElementType.IsStandardTypeColumn]; }
                set { this[tableDomainElementType.IsStandardTypeColumn] = value; }
            }

            /// <summary>
            /// The parent type's ID in the same table; 0 stands for no parent, and no foreign key
            /// checks that the parent exists.
            /// </summary>
            public int ParentID
            {
                get { return (int)this[tableDomainElementType.ParentIDColumn]; }
                set { this[tableDomainElementType.ParentIDColumn] = value; }
            }

            public string ProductFiltering
            {
                get { return (string)this[tableDomainElementType.ProductFilteringColumn]; }
                set { this[tableDomainElementType.ProductFilteringColumn] = value; }
            }

            public int OrderIndex
            {
                get { return (int)this[tableDomainElementType.OrderIndexColumn]; }
                set { this[tableDomainElementType.OrderIndexColumn] = value; }
            }

            /// <summary>
            /// ParentID defaults to 0, so DBNull here means a null was stored, after which the
            /// getter throws.
            /// </summary>
            public bool IsParentIDNull()
            {
                return IsNull(tableDomainElementType.ParentIDColumn);
            }

            public void SetParentIDNull()
            {
                this[tableDomainElementType.ParentIDColumn] = Convert.DBNull;
            }

            public bool IsProductFilteringNull()
            {
                return IsNull(tableDomainElementType.ProductFilteringColumn);
            }

            public void SetProductFilteringNull()
            {
                this[tableDomainElementType.ProductFilteringColumn] = Convert.DBNull;
            }

            public bool IsOrderIndexNull()
            {
                return IsNull(tableDomainElementType.OrderIndexColumn);
            }

            public void SetOrderIndexNull()
            {
                this[tableDomainElementType.OrderIndexColumn] = Convert.DBNull;
            }

            /// <summary>
            /// The domain element fields this type goes with, one row per pair.
            /// </summary>
            public SupportedDomainElementTypeRow[] GetSupportedDomainElementTypeRows()
            {
                if (Table.ChildRelations["DomainElementTypeSupportedDomainElementType"] == null)
                    return new SupportedDomainElementTypeRow[0];
                return (SupportedDomainElementTypeRow[])GetChildRows(Table.ChildRelations["DomainElementTypeSupportedDomainElementType"]);
            }

            /// <summary>
            /// The result fields this type goes with, one row per pair.
            /// </summary>
            public DomainElementResultFieldTypeRow[] GetDomainElementResultFieldTypeRows()
            {
                if (Table.ChildRelations["DomainElementTypeDomainElementResultFieldType"] == null)
                    return new DomainElementResultFieldTypeRow[0];
                return (DomainElementResultFieldTypeRow[])GetChildRows(Table.ChildRelations["DomainElementTypeDomainElementResultFieldType"]);
            }

        }

        public partial class SupportElementTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SupportElementTypeDataTable tableSupportElementType;

            internal SupportElementTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSupportElementType = (SupportElementTypeDataTable)Table;
            }

            public int SupportElementTypeID
            {
                get { return (int)this[tableSupportElementType.SupportElementTypeIDColumn]; }
                set { this[tableSupportElementType.SupportElementTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableSupportElementType.NameColumn]; }
                set { this[tableSupportElementType.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableSupportElementType.LabelColumn]; }
                set { this[tableSupportElementType.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableSupportElementType.NotesColumn]; }
                set { this[tableSupportElementType.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableSupportElementType.IsStandardTypeColumn]; }
                set { this[tableSupportElementType.IsStandardTypeColumn] = value; }
            }

            public string ProductFiltering
            {
                get { return (string)this[tableSupportElementType.ProductFilteringColumn]; }
                set { this[tableSupportElementType.ProductFilteringColumn] = value; }
            }

            public string ActionFactoryClassMethod
            {
                get { return (string)this[tableSupportElementType.ActionFactoryClassMethodColumn]; }
                set { this[tableSupportElementType.ActionFactoryClassMethodColumn] = value; }
            }

            public bool IsProductFilteringNull()
            {
                return IsNull(tableSupportElementType.ProductFilteringColumn);
            }

            public void SetProductFilteringNull()
            {
                this[tableSupportElementType.ProductFilteringColumn] = Convert.DBNull;
            }

            /// <summary>
            /// The action column defaults to an empty string, so DBNull here means a null was
            /// stored, after which the getter throws.
            /// </summary>
            public bool IsActionFactoryClassMethodNull()
            {
                return IsNull(tableSupportElementType.ActionFactoryClassMethodColumn);
            }

            public void SetActionFactoryClassMethodNull()
            {
                this[tableSupportElementType.ActionFactoryClassMethodColumn] = Convert.DBNull;
            }

            /// <summary>
            /// Names of this support element type's fields; deleting the type removes them.
            /// </summary>
            public SupportElementFieldTypeRow[] GetSupportElementFieldTypeRows()
            {
                if (Table.ChildRelations["SupportElementTypeSupportElementFieldType"] == null)
                    return new SupportElementFieldTypeRow[0];
                return (SupportElementFieldTypeRow[])GetChildRows(Table.ChildRelations["SupportElementTypeSupportElementFieldType"]);
            }

        }

        public partial class NumericalEngineTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private NumericalEngineTypeDataTable tableNumericalEngineType;

            internal NumericalEngineTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableNumericalEngineType = (NumericalEngineTypeDataTable)Table;
            }

            /// <summary>
            /// A caller-assigned key, not generated, as AddNumericalEngineTypeRow shows.
            /// </summary>
            public int NumericalEngineTypeID
            {
                get { return (int)this[tableNumericalEngineType.NumericalEngineTypeIDColumn]; }
                set { this[tableNumericalEngineType.NumericalEngineTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableNumericalEngineType.NameColumn]; }
                set { this[tableNumericalEngineType.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableNumericalEngineType.LabelColumn]; }
                set { this[tableNumericalEngineType.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableNumericalEngineType.NotesColumn]; }
                set { this[tableNumericalEngineType.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableNumericalEngineType.IsStandardTypeColumn]; }
                set { this[tableNumericalEngineType.IsStandardTypeColumn] = value; }
            }

            public string CalculationClassName
            {
                get { return (string)this[tableNumericalEngineType.CalculationClassNameColumn]; }
                set { this[tableNumericalEngineType.CalculationClassNameColumn] = value; }
            }

            public string CalculationAssemblyName
            {
                get { return (string)this[tableNumericalEngineType.CalculationAssemblyNameColumn]; }
                set { this[tableNumericalEngineType.CalculationAssemblyNameColumn] = value; }
            }

            public string ProductFiltering
            {
                get { return (string)this[tableNumericalEngineType.ProductFilteringColumn]; }
                set { this[tableNumericalEngineType.ProductFilteringColumn] = value; }
            }

            public bool IsProductFilteringNull()
            {
                return IsNull(tableNumericalEngineType.ProductFilteringColumn);
            }

            public void SetProductFilteringNull()
            {
                this[tableNumericalEngineType.ProductFilteringColumn] = Convert.DBNull;
            }

            /// <summary>
            /// The result fields this engine type goes with, one row per pair.
            /// </summary>
            public SupportedNumericalEngineTypeRow[] GetSupportedNumericalEngineTypeRows()
            {
                if (Table.ChildRelations["NumericalEngineTypeSupportedNumericalEngineType"] == null)
                    return new SupportedNumericalEngineTypeRow[0];
                return (SupportedNumericalEngineTypeRow[])GetChildRows(Table.ChildRelations["NumericalEngineTypeSupportedNumericalEngineType"]);
            }

        }

        public partial class ResultRecordTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private ResultRecordTypeDataTable tableResultRecordType;

            internal ResultRecordTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableResultRecordType = (ResultRecordTypeDataTable)Table;
            }

            public int ResultRecordTypeID
            {
                get { return (int)this[tableResultRecordType.ResultRecordTypeIDColumn]; }
                set { this[tableResultRecordType.ResultRecordTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableResultRecordType.NameColumn]; }
                set { this[tableResultRecordType.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableResultRecordType.LabelColumn]; }
                set { this[tableResultRecordType.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableResultRecordType.NotesColumn]; }
                set { this[tableResultRecordType.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableResultRecordType.IsStandardTypeColumn]; }
                set { this[tableResultRecordType.IsStandardTypeColumn] = value; }
            }

            /// <summary>
            /// This record type's result fields; deleting the record type removes them.
            /// </summary>
            public ResultRecordFieldTypeRow[] GetResultRecordFieldTypeRows()
            {
                if (Table.ChildRelations["ResultRecordTypeResultRecordFieldType"] == null)
                    return new ResultRecordFieldTypeRow[0];
                return (ResultRecordFieldTypeRow[])GetChildRows(Table.ChildRelations["ResultRecordTypeResultRecordFieldType"]);
            }

        }

        public partial class NumericFormatterRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private NumericFormatterDataTable tableNumericFormatter;

            internal NumericFormatterRow(DataRowBuilder rb)
                : base(rb)
            {
                tableNumericFormatter = (NumericFormatterDataTable)Table;
            }

            public int NumericFormatterID
            {
                get { return (int)this[tableNumericFormatter.NumericFormatterIDColumn]; }
                set { this[tableNumericFormatter.NumericFormatterIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableNumericFormatter.NameColumn]; }
                set { this[tableNumericFormatter.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableNumericFormatter.LabelColumn]; }
                set { this[tableNumericFormatter.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableNumericFormatter.NotesColumn]; }
                set { this[tableNumericFormatter.NotesColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableNumericFormatter.IsStandardTypeColumn]; }
                set { this[tableNumericFormatter.IsStandardTypeColumn] = value; }
            }

            /// <summary>
            /// The field types that use this formatter; deleting the formatter deletes them by the
            /// cascading rule.
            /// </summary>
            public FieldTypeRow[] GetFieldTypeRows()
            {
                if (Table.ChildRelations["NumericFormatterFieldType"] == null)
                    return new FieldTypeRow[0];
                return (FieldTypeRow[])GetChildRows(Table.ChildRelations["NumericFormatterFieldType"]);
            }

        }

        public partial class StoredQueryRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private StoredQueryDataTable tableStoredQuery;

            internal StoredQueryRow(DataRowBuilder rb)
                : base(rb)
            {
                tableStoredQuery = (StoredQueryDataTable)Table;
            }

            public int StoredQueryID
            {
                get { return (int)this[tableStoredQuery.StoredQueryIDColumn]; }
                set { this[tableStoredQuery.StoredQueryIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableStoredQuery.NameColumn]; }
                set { this[tableStoredQuery.NameColumn] = value; }
            }

            public string Label
            {
                get { return (string)this[tableStoredQuery.LabelColumn]; }
                set { this[tableStoredQuery.LabelColumn] = value; }
            }

            public string Notes
            {
                get { return (string)this[tableStoredQuery.NotesColumn]; }
                set { this[tableStoredQuery.NotesColumn] = value; }
            }

            public string QueryText
            {
                get { return (string)this[tableStoredQuery.QueryTextColumn]; }
                set { this[tableStoredQuery.QueryTextColumn] = value; }
            }

            /// <summary>
            /// Defaults to 0; the table does not restrict its values.
            /// </summary>
            public int QueryType
            {
                get { return (int)this[tableStoredQuery.QueryTypeColumn]; }
                set { this[tableStoredQuery.QueryTypeColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableStoredQuery.IsStandardTypeColumn]; }
                set { this[tableStoredQuery.IsStandardTypeColumn] = value; }
            }

        }

        public partial class ProductRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private ProductDataTable tableProduct;

            internal ProductRow(DataRowBuilder rb)
                : base(rb)
            {
                tableProduct = (ProductDataTable)Table;
            }

            /// <summary>
            /// The row's key; a new value must stay non-null and unique in the table.
            /// </summary>
            public string Name
            {
                get { return (string)this[tableProduct.NameColumn]; }
                set { this[tableProduct.NameColumn] = value; }
            }

            public bool IsStandardType
            {
                get { return (bool)this[tableProduct.IsStandardTypeColumn]; }
                set { this[tableProduct.IsStandardTypeColumn] = value; }
            }

        }

        public partial class SchemaPropertiesRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SchemaPropertiesDataTable tableSchemaProperties;

            internal SchemaPropertiesRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSchemaProperties = (SchemaPropertiesDataTable)Table;
            }

            public string Name
            {
                get { return (string)this[tableSchemaProperties.NameColumn]; }
                set { this[tableSchemaProperties.NameColumn] = value; }
            }

            /// <summary>
            /// Throws InvalidCastException when Value holds DBNull; IsValueNull checks first.
            /// </summary>
            public string Value
            {
                get { return (string)this[tableSchemaProperties.ValueColumn]; }
                set { this[tableSchemaProperties.ValueColumn] = value; }
            }

            public bool IsValueNull()
            {
                return IsNull(tableSchemaProperties.ValueColumn);
            }

            public void SetValueNull()
            {
                this[tableSchemaProperties.ValueColumn] = Convert.DBNull;
            }

        }

        public partial class ModelingElementFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private ModelingElementFieldTypeDataTable tableModelingElementFieldType;

            internal ModelingElementFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableModelingElementFieldType = (ModelingElementFieldTypeDataTable)Table;
            }

            public int FieldTypeID
            {
                get { return (int)this[tableModelingElementFieldType.FieldTypeIDColumn]; }
                set { this[tableModelingElementFieldType.FieldTypeIDColumn] = value; }
            }

            public string ModelingElementType
            {
                get { return (string)this[tableModelingElementFieldType.ModelingElementTypeColumn]; }
                set { this[tableModelingElementFieldType.ModelingElementTypeColumn] = value; }
            }

            public int ElementTypeID
            {
                get { return (int)this[tableModelingElementFieldType.ElementTypeIDColumn]; }
                set { this[tableModelingElementFieldType.ElementTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableModelingElementFieldType.NameColumn]; }
                set { this[tableModelingElementFieldType.NameColumn] = value; }
            }

            /// <summary>
            /// Defaults to false; DBNull here means a null was stored, after which the getter
            /// throws.
            /// </summary>
            public bool ShowInComputeCenter
            {
                get { return (bool)this[tableModelingElementFieldType.ShowInComputeCenterColumn]; }
                set { this[tableModelingElementFieldType.ShowInComputeCenterColumn] = value; }
            }

            public bool IsShowInComputeCenterNull()
            {
                return IsNull(tableModelingElementFieldType.ShowInComputeCenterColumn);
            }

            public void SetShowInComputeCenterNull()
            {
                this[tableModelingElementFieldType.ShowInComputeCenterColumn] = Convert.DBNull;
            }

            /// <summary>
            /// The field type this name belongs to; the setter rewrites FieldTypeID to the given
            /// row's ID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeModelingElementFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeModelingElementFieldType"]); }
            }

        }

        public partial class DomainElementFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private DomainElementFieldTypeDataTable tableDomainElementFieldType;

            internal DomainElementFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableDomainElementFieldType = (DomainElementFieldTypeDataTable)Table;
            }

            public int FieldTypeID
            {
                get { return (int)this[tableDomainElementFieldType.FieldTypeIDColumn]; }
                set { this[tableDomainElementFieldType.FieldTypeIDColumn] = value; }
            }

            public int AlternativeTypeID
            {
                get { return (int)this[tableDomainElementFieldType.AlternativeTypeIDColumn]; }
                set { this[tableDomainElementFieldType.AlternativeTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableDomainElementFieldType.NameColumn]; }
                set { this[tableDomainElementFieldType.NameColumn] = value; }
            }

            /// <summary>
            /// The field type this name belongs to, through FieldTypeID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeDomainElementFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeDomainElementFieldType"]); }
            }

            /// <summary>
            /// The alternative type this name sits under, through AlternativeTypeID.
            /// </summary>
            public AlternativeTypeRow AlternativeTypeRow
            {
                get { return (AlternativeTypeRow)GetParentRow(Table.ParentRelations["AlternativeTypeDomainElementFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["AlternativeTypeDomainElementFieldType"]); }
            }

            /// <summary>
            /// Pairs that refer to this row by its FieldTypeID.
            /// </summary>
            public SupportedDomainElementTypeRow[] GetSupportedDomainElementTypeRows()
            {
                if (Table.ChildRelations["DomainElementFieldTypeSupportedDomainElementType"] == null)
                    return new SupportedDomainElementTypeRow[0];
                return (SupportedDomainElementTypeRow[])GetChildRows(Table.ChildRelations["DomainElementFieldTypeSupportedDomainElementType"]);
            }

        }

        public partial class SystemRecordFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SystemRecordFieldTypeDataTable tableSystemRecordFieldType;

            internal SystemRecordFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSystemRecordFieldType = (SystemRecordFieldTypeDataTable)Table;
            }

            public int FieldTypeID
            {
                get { return (int)this[tableSystemRecordFieldType.FieldTypeIDColumn]; }
                set { this[tableSystemRecordFieldType.FieldTypeIDColumn] = value; }
            }

            public int AlternativeTypeID
            {
                get { return (int)this[tableSystemRecordFieldType.AlternativeTypeIDColumn]; }
                set { this[tableSystemRecordFieldType.AlternativeTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableSystemRecordFieldType.NameColumn]; }
                set { this[tableSystemRecordFieldType.NameColumn] = value; }
            }

            /// <summary>
            /// The field type this name belongs to, through FieldTypeID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeSystemRecordFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeSystemRecordFieldType"]); }
            }

            /// <summary>
            /// The alternative type this name sits under, through AlternativeTypeID.
            /// </summary>
            public AlternativeTypeRow AlternativeTypeRow
            {
                get { return (AlternativeTypeRow)GetParentRow(Table.ParentRelations["AlternativeTypeSystemRecordFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["AlternativeTypeSystemRecordFieldType"]); }
            }

        }

        public partial class SupportElementFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SupportElementFieldTypeDataTable tableSupportElementFieldType;

            internal SupportElementFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSupportElementFieldType = (SupportElementFieldTypeDataTable)Table;
            }

            public int FieldTypeID
            {
                get { return (int)this[tableSupportElementFieldType.FieldTypeIDColumn]; }
                set { this[tableSupportElementFieldType.FieldTypeIDColumn] = value; }
            }

            public int SupportElementTypeID
            {
                get { return (int)this[tableSupportElementFieldType.SupportElementTypeIDColumn]; }
                set { this[tableSupportElementFieldType.SupportElementTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableSupportElementFieldType.NameColumn]; }
                set { this[tableSupportElementFieldType.NameColumn] = value; }
            }

            /// <summary>
            /// The field type this name belongs to, through FieldTypeID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeSupportElementFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeSupportElementFieldType"]); }
            }

            /// <summary>
            /// The support element type this name sits under, through SupportElementTypeID.
            /// </summary>
            public SupportElementTypeRow SupportElementTypeRow
            {
                get { return (SupportElementTypeRow)GetParentRow(Table.ParentRelations["SupportElementTypeSupportElementFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["SupportElementTypeSupportElementFieldType"]); }
            }

        }

        public partial class CollectionFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private CollectionFieldTypeDataTable tableCollectionFieldType;

            internal CollectionFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableCollectionFieldType = (CollectionFieldTypeDataTable)Table;
            }

            /// <summary>
            /// Equal to the FieldTypeID of the FieldType row that stands for the collection; the
            /// foreign key requires that row to exist.
            /// </summary>
            public int CollectionFieldTypeID
            {
                get { return (int)this[tableCollectionFieldType.CollectionFieldTypeIDColumn]; }
                set { this[tableCollectionFieldType.CollectionFieldTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableCollectionFieldType.NameColumn]; }
                set { this[tableCollectionFieldType.NameColumn] = value; }
            }

            /// <summary>
            /// The FieldType row that stands for this collection, found by the shared ID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeCollectionFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeCollectionFieldType"]); }
            }

        }

        public partial class DomainDataSetFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private DomainDataSetFieldTypeDataTable tableDomainDataSetFieldType;

            internal DomainDataSetFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableDomainDataSetFieldType = (DomainDataSetFieldTypeDataTable)Table;
            }

            public int FieldTypeID
            {
                get { return (int)this[tableDomainDataSetFieldType.FieldTypeIDColumn]; }
                set { this[tableDomainDataSetFieldType.FieldTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableDomainDataSetFieldType.NameColumn]; }
                set { this[tableDomainDataSetFieldType.NameColumn] = value; }
            }

            /// <summary>
            /// The field type this name belongs to, through FieldTypeID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeDomainDataSetFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeDomainDataSetFieldType"]); }
            }

        }

        public partial class ResultRecordFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private ResultRecordFieldTypeDataTable tableResultRecordFieldType;

            internal ResultRecordFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableResultRecordFieldType = (ResultRecordFieldTypeDataTable)Table;
            }

            /// <summary>
            /// The FieldType ID of this result field, unique in the table and the parent key of two
            /// pair tables.
            /// </summary>
            public int ResultFieldTypeID
            {
                get { return (int)this[tableResultRecordFieldType.ResultFieldTypeIDColumn]; }
                set { this[tableResultRecordFieldType.ResultFieldTypeIDColumn] = value; }
            }

            public int ResultRecordTypeID
            {
                get { return (int)this[tableResultRecordFieldType.ResultRecordTypeIDColumn]; }
                set { this[tableResultRecordFieldType.ResultRecordTypeIDColumn] = value; }
            }

            public string Name
            {
                get { return (string)this[tableResultRecordFieldType.NameColumn]; }
                set { this[tableResultRecordFieldType.NameColumn] = value; }
            }

            public bool IsTimeVariant
            {
                get { return (bool)this[tableResultRecordFieldType.IsTimeVariantColumn]; }
                set { this[tableResultRecordFieldType.IsTimeVariantColumn] = value; }
            }

            public string Expression
            {
                get { return (string)this[tableResultRecordFieldType.ExpressionColumn]; }
                set { this[tableResultRecordFieldType.ExpressionColumn] = value; }
            }

            public int ExpressionType
            {
                get { return (int)this[tableResultRecordFieldType.ExpressionTypeColumn]; }
                set { this[tableResultRecordFieldType.ExpressionTypeColumn] = value; }
            }

            /// <summary>
            /// Expression defaults to an empty string, so DBNull here means a null was stored or
            /// passed to the Add overload, after which the getter throws.
            /// </summary>
            public bool IsExpressionNull()
            {
                return IsNull(tableResultRecordFieldType.ExpressionColumn);
            }

            public void SetExpressionNull()
            {
                this[tableResultRecordFieldType.ExpressionColumn] = Convert.DBNull;
            }

            /// <summary>
            /// ExpressionType defaults to 0; DBNull here means a null was stored, after which the
            /// getter throws.
            /// </summary>
            public bool IsExpressionTypeNull()
            {
                return IsNull(tableResultRecordFieldType.ExpressionTypeColumn);
            }

            public void SetExpressionTypeNull()
            {
                this[tableResultRecordFieldType.ExpressionTypeColumn] = Convert.DBNull;
            }

            /// <summary>
            /// The FieldType row of this result field, found through ResultFieldTypeID.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeResultRecordFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeResultRecordFieldType"]); }
            }

            /// <summary>
            /// The result record type this field belongs to.
            /// </summary>
            public ResultRecordTypeRow ResultRecordTypeRow
            {
                get { return (ResultRecordTypeRow)GetParentRow(Table.ParentRelations["ResultRecordTypeResultRecordFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["ResultRecordTypeResultRecordFieldType"]); }
            }

            /// <summary>
            /// The engine types this result field goes with, one row per pair.
            /// </summary>
            public SupportedNumericalEngineTypeRow[] GetSupportedNumericalEngineTypeRows()
            {
                if (Table.ChildRelations["ResultRecordFieldTypeSupportedNumericalEngineType"] == null)
                    return new SupportedNumericalEngineTypeRow[0];
                return (SupportedNumericalEngineTypeRow[])GetChildRows(Table.ChildRelations["ResultRecordFieldTypeSupportedNumericalEngineType"]);
            }

            /// <summary>
            /// The domain element types this result field goes with, one row per pair.
            /// </summary>
            public DomainElementResultFieldTypeRow[] GetDomainElementResultFieldTypeRows()
            {
                if (Table.ChildRelations["ResultRecordFieldTypeDomainElementResultFieldType"] == null)
                    return new DomainElementResultFieldTypeRow[0];
                return (DomainElementResultFieldTypeRow[])GetChildRows(Table.ChildRelations["ResultRecordFieldTypeDomainElementResultFieldType"]);
            }

        }

        public partial class SharedEnumeratedMemberFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SharedEnumeratedMemberFieldTypeDataTable tableSharedEnumeratedMemberFieldType;

            internal SharedEnumeratedMemberFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSharedEnumeratedMemberFieldType = (SharedEnumeratedMemberFieldTypeDataTable)Table;
            }

            public int FieldTypeID
            {
                get { return (int)this[tableSharedEnumeratedMemberFieldType.FieldTypeIDColumn]; }
                set { this[tableSharedEnumeratedMemberFieldType.FieldTypeIDColumn] = value; }
            }

            public int EnumeratedTypeMemberID
            {
                get { return (int)this[tableSharedEnumeratedMemberFieldType.EnumeratedTypeMemberIDColumn]; }
                set { this[tableSharedEnumeratedMemberFieldType.EnumeratedTypeMemberIDColumn] = value; }
            }

            /// <summary>
            /// The field that does the sharing.
            /// </summary>
            public FieldTypeRow FieldTypeRow
            {
                get { return (FieldTypeRow)GetParentRow(Table.ParentRelations["FieldTypeSharedEnumeratedMemberFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["FieldTypeSharedEnumeratedMemberFieldType"]); }
            }

            /// <summary>
            /// The member being shared, whose own FieldTypeRow is the field that owns it.
            /// </summary>
            public EnumeratedTypeMemberRow EnumeratedTypeMemberRow
            {
                get { return (EnumeratedTypeMemberRow)GetParentRow(Table.ParentRelations["EnumeratedTypeMemberSharedEnumeratedMemberFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["EnumeratedTypeMemberSharedEnumeratedMemberFieldType"]); }
            }

        }

        public partial class SupportedDomainElementTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SupportedDomainElementTypeDataTable tableSupportedDomainElementType;

            internal SupportedDomainElementTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSupportedDomainElementType = (SupportedDomainElementTypeDataTable)Table;
            }

            public int DomainElementTypeID
            {
                get { return (int)this[tableSupportedDomainElementType.DomainElementTypeIDColumn]; }
                set { this[tableSupportedDomainElementType.DomainElementTypeIDColumn] = value; }
            }

            public int DomainElementFieldTypeID
            {
                get { return (int)this[tableSupportedDomainElementType.DomainElementFieldTypeIDColumn]; }
                set { this[tableSupportedDomainElementType.DomainElementFieldTypeIDColumn] = value; }
            }

            /// <summary>
            /// The domain element type half of the pair.
            /// </summary>
            public DomainElementTypeRow DomainElementTypeRow
            {
                get { return (DomainElementTypeRow)GetParentRow(Table.ParentRelations["DomainElementTypeSupportedDomainElementType"]); }
                set { SetParentRow(value, Table.ParentRelations["DomainElementTypeSupportedDomainElementType"]); }
            }

            /// <summary>
            /// The parent is a DomainElementFieldType row matched on its FieldTypeID, not a
            /// FieldType row.
            /// </summary>
            public DomainElementFieldTypeRow DomainElementFieldTypeRow
            {
                get { return (DomainElementFieldTypeRow)GetParentRow(Table.ParentRelations["DomainElementFieldTypeSupportedDomainElementType"]); }
                set { SetParentRow(value, Table.ParentRelations["DomainElementFieldTypeSupportedDomainElementType"]); }
            }

        }

        public partial class SupportedNumericalEngineTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private SupportedNumericalEngineTypeDataTable tableSupportedNumericalEngineType;

            internal SupportedNumericalEngineTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableSupportedNumericalEngineType = (SupportedNumericalEngineTypeDataTable)Table;
            }

            public int NumericalEngineTypeID
            {
                get { return (int)this[tableSupportedNumericalEngineType.NumericalEngineTypeIDColumn]; }
                set { this[tableSupportedNumericalEngineType.NumericalEngineTypeIDColumn] = value; }
            }

            public int NumericalEngineFieldTypeID
            {
                get { return (int)this[tableSupportedNumericalEngineType.NumericalEngineFieldTypeIDColumn]; }
                set { this[tableSupportedNumericalEngineType.NumericalEngineFieldTypeIDColumn] = value; }
            }

            /// <summary>
            /// The numerical engine type half of the pair.
            /// </summary>
            public NumericalEngineTypeRow NumericalEngineTypeRow
            {
                get { return (NumericalEngineTypeRow)GetParentRow(Table.ParentRelations["NumericalEngineTypeSupportedNumericalEngineType"]); }
                set { SetParentRow(value, Table.ParentRelations["NumericalEngineTypeSupportedNumericalEngineType"]); }
            }

            /// <summary>
            /// The parent is a ResultRecordFieldType row matched on its ResultFieldTypeID.
            /// </summary>
            public ResultRecordFieldTypeRow ResultRecordFieldTypeRow
            {
                get { return (ResultRecordFieldTypeRow)GetParentRow(Table.ParentRelations["ResultRecordFieldTypeSupportedNumericalEngineType"]); }
                set { SetParentRow(value, Table.ParentRelations["ResultRecordFieldTypeSupportedNumericalEngineType"]); }
            }

        }

        public partial class DomainElementResultFieldTypeRow : DataRow
        {
            /// <summary>
            /// The owning table, cast once at construction so each accessor reaches its column
            /// objects directly.
            /// </summary>
            private DomainElementResultFieldTypeDataTable tableDomainElementResultFieldType;

            internal DomainElementResultFieldTypeRow(DataRowBuilder rb)
                : base(rb)
            {
                tableDomainElementResultFieldType = (DomainElementResultFieldTypeDataTable)Table;
            }

            public int DomainElementTypeID
            {
                get { return (int)this[tableDomainElementResultFieldType.DomainElementTypeIDColumn]; }
                set { this[tableDomainElementResultFieldType.DomainElementTypeIDColumn] = value; }
            }

            public int ResultFieldTypeID
            {
                get { return (int)this[tableDomainElementResultFieldType.ResultFieldTypeIDColumn]; }
                set { this[tableDomainElementResultFieldType.ResultFieldTypeIDColumn] = value; }
            }

            /// <summary>
            /// The domain element type half of the pair.
            /// </summary>
            public DomainElementTypeRow DomainElementTypeRow
            {
                get { return (DomainElementTypeRow)GetParentRow(Table.ParentRelations["DomainElementTypeDomainElementResultFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["DomainElementTypeDomainElementResultFieldType"]); }
            }

            /// <summary>
            /// The parent is a ResultRecordFieldType row matched on its ResultFieldTypeID.
            /// </summary>
            public ResultRecordFieldTypeRow ResultRecordFieldTypeRow
            {
                get { return (ResultRecordFieldTypeRow)GetParentRow(Table.ParentRelations["ResultRecordFieldTypeDomainElementResultFieldType"]); }
                set { SetParentRow(value, Table.ParentRelations["ResultRecordFieldTypeDomainElementResultFieldType"]); }
            }

        }

    }
}
