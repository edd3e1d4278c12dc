using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Text;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects.Dao;
using Syrofen.Domain.DataObjects;
using System.Globalization;

namespace Syrofen.ScenarioComparison.Domain.Engine
{
    /// <summary>
    /// Determines the elements that have differences in certain field data between two alternatives
    /// </summary>
    public class DaoAlternativeFieldComparer : IAlternativeFieldComparer
    {
        private IDomainDataSet domainDataSet;
        private DaoDatabase database;
        private IDataConnection dataConnection;

        /// <summary>
        /// Tolerance for unitized values: values that differ by 0.000001 or less count as equal.
        /// With "G" and the invariant culture this is written into the SQL as 1E-06.
        /// </summary>
        private const double FuzzyComparisonDiff = 0.000001;

        /// <summary>
        /// Initialize the comparer.
        /// </summary>
        /// <param name="domainDataSet">The domain data set of the alternatives we are to comapre.</param>
        public void Initialize(IDomainDataSet domainDataSet)
        {
            // Must run before either GetElementIDsWithDifferences overload, because they use the
            // connection and database set here.
            this.domainDataSet = domainDataSet;

            // Create a dataconnection
            dataConnection = ((DataSourceBase)DomainDataSet.DomainDataSetManager.DataSource).GetDataConnection();
            // The data source must be a DataSourceBase and its connection an IDaoDataConnection.
            // Otherwise the casts throw InvalidCastException.
            database = ((IDaoDataConnection)DataConnection).Database;
        }

        /// <summary>
        /// Returns a list of element ids where there are differences in the specified field between the two alternatives.
        /// </summary>
        /// <param name="fieldType">The type of field we are looking for differences in.</param>
        /// <param name="alternativeID1">The first product alternative id.</param>
        /// <param name="alternativeID2">The second product alternative id.</param>
        /// <returns>A list of element ids where there are differences in the specified field between the two alternatives.</returns>
        public ElementIdentifierCollection GetElementIDsWithDifferences(IDomainElementFieldType fieldType, int alternativeID1, int alternativeID2)
        {
            // Structured collections have their own overload; this one rejects them with
            // ArgumentException.
            if (fieldType.FieldDataType() == FieldDataType.Collection)
                throw new ArgumentException();

            ElementIdentifierCollection diffElements = new ElementIdentifierCollection();

            HmIDCollection supportedDomainElementTypeIDs = fieldType.SupportedDomainElementTypeIDs();
            IDictionary<int, int> parentIDs = new Dictionary<int, int>(supportedDomainElementTypeIDs.Count);

            foreach (int domainElementTypeID in supportedDomainElementTypeIDs)
            {
                int parentID = DataConnection.DomainElementTypeDataBroker.GetParentID(domainElementTypeID);

                // A type is recorded before its parent is checked. A type's query runs only if its
                // parent type was already seen in this enumeration, so the order of the supported
                // type IDs decides which queries run.
                parentIDs[domainElementTypeID] = domainElementTypeID;

                if (!parentIDs.ContainsKey(parentID))
                {
                    // Any failure for one element type is traced and swallowed. The caller then
                    // gets the differences found for the other types, not an exception.
                    try
                    {
                        using (DaoQueryDef daoQueryDef = Database.CreateQueryDef(NewFieldDiffQueryText(domainElementTypeID, fieldType)))
                        {
                            // These names must match the PARAMETERS clause written by
                            // AddOuterSQLHeader.
                            daoQueryDef.SetParameterValue("[@AlternativeID1]", alternativeID1);
                            daoQueryDef.SetParameterValue("[@AlternativeID2]", alternativeID2);
                            daoQueryDef.SetParameterValue("[@DomainDataSetID]", DomainDataSet.Id);

                            using (DaoRecordset recordset = daoQueryDef.OpenRecordset(RecordsetType.ForwardOnly))
                            {
                                while (!recordset.EOF)
                                {
                                    int tempDomainElementTypeID = recordset.GetInt32FieldValue(0);
                                    ElementIdentifier diffElementID = new ElementIdentifier(recordset.GetInt32FieldValue(1), tempDomainElementTypeID);

                                    diffElements.Add(diffElementID);

                                    recordset.MoveNext();
                                }
                            }
                        }
                    }
                    catch (Exception e)
                    {
                        TraceLibrary.WriteLine(HmTraceLevel.Error, e.Message);
                    }
                }
            }

            return diffElements;
        }


        /// <summary>
        /// Returns a list type of elements and possible differences and their corresponding item index(s) in the structured collection field data between the two alternative.
        /// </summary>
        /// <param name="collectionFieldType">The IDomainElementFieldType that corresponds to the structured collection being looked at for differences.
        /// This IDomainElementFieldType should have supported domain element types that match the types supported by the containing structured collection.</param>
        /// <param name="fieldType">The specific field type in the structured collection being looked at for differences.</param>
        /// <param name="alternativeID1">The first product alternative id.</param>
        /// <param name="alternativeID2">The second product alternative id.</param>
        /// <returns>A list type of elements and possible differences and their corresponding item index(s) in the structured collection field data between the two alternative.</returns>
        /// <remarks>This method will throw a System.ArgumentException if the collectionFieldType parameter is not a StructuredCollection.</remarks>
        /// <remarks>This method will throw a System.ArgumentException if the fieldType parameter does not belong to the StructuredCollection collectionFieldType.</remarks>
        public IList<KeyValuePair<ElementIdentifier, IList<int>>> GetElementIDsWithDifferences(IDomainElementFieldType collectionFieldType, IFieldType fieldType, int alternativeID1, int alternativeID2)
        {
            // The field must belong to this collection; its ParentCollectionFieldType Id must
            // equal the collection's Id.
            if (collectionFieldType.FieldDataType() != FieldDataType.Collection ||
                fieldType.ParentCollectionFieldType.Id != collectionFieldType.Id)
                throw new ArgumentException();

            IList<KeyValuePair<ElementIdentifier, IList<int>>> diffElementInfo = new List<KeyValuePair<ElementIdentifier, IList<int>>>();
            HmIDCollection supportedDomainElementTypeIDs = collectionFieldType.SupportedDomainElementTypeIDs();
            IDictionary<int, int> parentIDs = new Dictionary<int, int>(supportedDomainElementTypeIDs.Count);

            foreach (int domainElementTypeID in supportedDomainElementTypeIDs)
            {
                int parentID = DataConnection.DomainElementTypeDataBroker.GetParentID(domainElementTypeID);
                parentIDs[domainElementTypeID] = domainElementTypeID;

                if (!parentIDs.ContainsKey(parentID))
                {
                    try
                    {
                        using (DaoQueryDef daoQueryDef = Database.CreateQueryDef(NewCollectionFieldDiffQueryText(domainElementTypeID, collectionFieldType, fieldType)))
                        {
                            daoQueryDef.SetParameterValue("[@AlternativeID1]", alternativeID1);
                            daoQueryDef.SetParameterValue("[@AlternativeID2]", alternativeID2);
                            daoQueryDef.SetParameterValue("[@DomainDataSetID]", DomainDataSet.Id);

                            using (DaoRecordset recordSet = daoQueryDef.OpenRecordset(RecordsetType.ForwardOnly))
                            {
                                // Rows come ordered by DomainElementID, so a new list starts only
                                // when the ID changes, and all of an element's item indices go
                                // into one entry. The value 0 is the "no previous element" marker,
                                // and it is reset for each element type query.
                                int prevDomainElementID = 0;
                                IList<int> structuredCollectionItemIndices = null;

                                while (!recordSet.EOF)
                                {
                                    int domainElementID = recordSet.GetInt32FieldValue(0);
                                    int domainElementTypeIDFromQuery = recordSet.GetInt32FieldValue(1);
                                    int structuredCollectionItemIndex = recordSet.GetInt32FieldValue(2);

                                    if (prevDomainElementID != domainElementID)
                                    {
                                        ElementIdentifier elementId = new ElementIdentifier(domainElementTypeIDFromQuery, domainElementID);
                                        prevDomainElementID = domainElementID;
                                        structuredCollectionItemIndices = new List<int>();
                                        diffElementInfo.Add(new KeyValuePair<ElementIdentifier, IList<int>>(elementId, structuredCollectionItemIndices));
                                    }
                                    structuredCollectionItemIndices.Add(structuredCollectionItemIndex);
                                    recordSet.MoveNext();
                                }
                            }
                        }
                    }
                    catch (DAOException daoEx)
                    {
                        // Jet error 6 is a numeric overflow. It is reported with the field's
                        // label. Every other DAO error is rethrown, so unlike the other overload,
                        // one failing type stops the whole comparison.
                        if (daoEx.JetErrorCode == 6)
                        {
                            throw new ApplicationException(TextManager.Current["hscd_error_fieldoverlow", fieldType.Label]);
                        }
                        throw daoEx;

                    }
                }
            }
            return diffElementInfo;
        }

        /// <summary>
        /// Constructs the query statement that returns a list of elements and indices where there are differences in the specified collection field between the two alternatives.
        /// </summary>
        private string NewCollectionFieldDiffQueryText(int domainElementTypeID, IDomainElementFieldType collectionFieldType, IFieldType fieldType)
        {
            StringBuilder sb = new StringBuilder();
            AddOuterCollectionSQLHeader(sb);

            string recordPointerTable, collectionTableName;
            GetAlternativeCollectionFieldTables(collectionFieldType, domainElementTypeID, out recordPointerTable, out collectionTableName);

            if (!fieldType.IsEnumeratedMemberField)
            {
                AddInnerCollectionSQL(sb, fieldType.Name, recordPointerTable, collectionTableName, "1");
                sb.Append(", ");
                AddInnerCollectionSQL(sb, fieldType.Name, recordPointerTable, collectionTableName, "2");
            }
            AddOuterCollectionWhereStatement(sb, fieldType.Name, fieldType.FieldDataType());
            return sb.ToString();
        }

        /// <summary>
        /// Constructs the query statement that returns a list of elements where there are differences in the specified field between the two alternatives.
        /// </summary>
        private string NewFieldDiffQueryText(int domainElementTypeID, IDomainElementFieldType fieldType)
        {
            StringBuilder sb = new StringBuilder();
            AddOuterSQLHeader(sb);

            string recordPointerTable, dataTableName;
            GetAlternativeFieldTables(fieldType, domainElementTypeID, out recordPointerTable, out dataTableName);
            
            // For an enumerated member field, only records whose parent enumerated field equals
            // the member's value are compared. The field's own table replaces the alternative data
            // table.
            if (fieldType.IsEnumeratedMemberField)
            {
                IEnumeratedTypeMember member = fieldType.ParentEnumeratedTypeMember;
                string parentFieldTableName = ((IDomainElementFieldType)member.ParentFieldType).TableName(domainElementTypeID);
                dataTableName = fieldType.TableName(domainElementTypeID);

                AddInnerSQLForEnumField(sb, fieldType.Name, recordPointerTable, dataTableName, member.ParentFieldType.Name, parentFieldTableName, member.EnumerationValue, "1");
                sb.Append(", ");
                AddInnerSQLForEnumField(sb, fieldType.Name, recordPointerTable, dataTableName, member.ParentFieldType.Name, parentFieldTableName, member.EnumerationValue, "2");
            }
            else
            {
                AddInnerSQL(sb, fieldType.Name, recordPointerTable, dataTableName, "1");
                sb.Append(", ");
                AddInnerSQL(sb, fieldType.Name, recordPointerTable, dataTableName, "2");
            }

            // Only unitized fields use the tolerance; every other type uses a strict <>
            // comparison.
            AddOuterWhereStatement(sb, fieldType.Name, fieldType.FieldDataType() == FieldDataType.Unitized);
            return sb.ToString();
        }

        /// <summary>
        /// Calculates the table names that we need for the build query.
        /// </summary>
        private void GetAlternativeCollectionFieldTables(IDomainElementFieldType fieldType, int domainElementTypeID, out string recordPointerTable, out string collectionTableName)
        {
            int alternativeTypeID = fieldType.AlternativeType.Id;
            string alternativeTypeName = fieldType.AlternativeType.Name;

            // The record pointer table comes from the base element type that supports the field's
            // alternative type. Subtypes therefore share their base type's table.
            int baseCollectionFieldTableTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
            int baseFieldTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, fieldType.Id);

            string baseTypeTableName = DataConnection.DomainElementTypeDataBroker.GetName(baseCollectionFieldTableTypeID);

            recordPointerTable = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(baseTypeTableName, alternativeTypeName);
            collectionTableName = fieldType.TableName(domainElementTypeID);
        }

        /// <summary>
        /// Calculates the table names that we need for the build query.
        /// </summary>
        private void GetAlternativeFieldTables(IDomainElementFieldType fieldType, int domainElementTypeID, out string recordPointerTable, out string dataTableName)
        {
            int alternativeTypeID = fieldType.AlternativeType.Id;
            string alternativeTypeName = fieldType.AlternativeType.Name;

            int baseCollectionFieldTableTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingAlternativeTypeID(domainElementTypeID, alternativeTypeID);
            int baseFieldTypeID = DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, fieldType.Id);

            string baseTypeTableName = DataConnection.DomainElementTypeDataBroker.GetName(baseCollectionFieldTableTypeID);

            recordPointerTable = DaoGenericAlternativeRecordDataBroker.GetAlternativeRecordTableName(baseTypeTableName, alternativeTypeName);
            dataTableName = DaoGenericAlternativeRecordDataBroker.AlternativeDataTableName(DataConnection.DomainElementTypeDataBroker.GetName(baseFieldTypeID), alternativeTypeName);
        }

        private void AddOuterCollectionSQLHeader(System.Text.StringBuilder sb)
        {
            sb.Append("PARAMETERS [@AlternativeID1] Long, [@AlternativeID2] Long, [@DomainDataSetID] Long; ");

            // UnifiedItemIndex gives one index per differing item. Equal indices are kept as they
            // are. Otherwise the index is taken from the side with more items. Example:
            // alternative 1 has 4 items and alternative 2 has 2, so an unmatched pair reports
            // alternative 1's index.
            sb.Append("SELECT DomainElementiD, DomainElementTypeID, UnifiedItemIndex FROM (");
            // DISTINCT removes duplicate rows that come from pairing one item with several items
            // on the other side.
            sb.Append("SELECT DISTINCT Data1.DomainElementID, Data1.DomainElementTypeID, ");
            sb.Append("(IIf(Data1.ItemIndex = Data2.ItemIndex, Data1.ItemIndex, IIf(Data1.ItemIDCount >Data2.ItemIDCount, Data1.ItemIndex, Data2.ItemIndex))) AS UnifiedItemIndex FROM ");
        }

        private void AddOuterSQLHeader(System.Text.StringBuilder sb)
        {
            sb.Append("PARAMETERS [@AlternativeID1] Long, [@AlternativeID2] Long, [@DomainDataSetID] Long; ");
            sb.Append("SELECT Data1.DomainElementID, Data1.DomainElementTypeID FROM ");
        }

        /// <summary>
        /// Appends the inner query of the SQL string used to compare the collection field data for the elements
        /// </summary>
        /// <param name="sb">The SQL string builder that the resulting SQL text is appended into. </param>
        /// <param name="fieldTypeName">The field type input for the query; the returned value will be constructed
        /// to compare the alternative data for this field type.</param>
        /// <param name="recordPointerTable">The table that maps the elements to the alternative data RecordID values.</param>
        /// <param name="collectionTableName">The table that stores the collection items for the field.</param>
        /// <param name="suffix">The suffix that follows the parameter and table alias names; this appears as either a 1 or 2
        /// to disambiguate the two alternative data tables.</param>
        private void AddInnerCollectionSQL(System.Text.StringBuilder sb, string fieldTypeName, string recordPointerTable, string collectionTableName, string suffix)
        {
            // ItemIndex is zero-based within each element: ItemID minus the element's smallest
            // ItemID. Example: ItemIDs 40, 41 and 42 give indices 0, 1 and 2, and ItemIDCount is
            // 3. Both alternatives are assumed to number items contiguously.
            sb.Append(string.Format(CultureInfo.InvariantCulture, "(SELECT MinItemIDs.DomainElementID, MinItemIDs.DomainElementTypeID, ({0}.ItemID - MinItemIDs.MinItemID) AS ItemIndex, MinItemIDs.ItemIDCount, {0}.{1} ", collectionTableName, fieldTypeName));
            sb.Append(string.Format(CultureInfo.InvariantCulture, "FROM ({0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID) INNER JOIN HMIDomainElement ON HMIDomainElement.DomainElementID = {1}.DomainElementID, ", collectionTableName, recordPointerTable));

            // Per-element minimum ItemID and item count within one alternative. Deleted elements
            // and other data sets are excluded.
            sb.Append("(SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, MIN(ItemID) As MinItemID, COUNT(ItemID) As ItemIDCount FROM");
            sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID) INNER JOIN HMIDomainElement ON HMIDomainElement.DomainElementID = {1}.DomainElementID ", collectionTableName, recordPointerTable));
            sb.Append(string.Format(CultureInfo.InvariantCulture, "WHERE {0}.AlternativeID = [@AlternativeID{1}] AND HMIDomainElement.IsDeleted = False AND HMIDomainElement.DomainDataSetID = [@DomainDataSetID] ", recordPointerTable, suffix));
            sb.Append("GROUP BY HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID) AS MinItemIDs ");
            
            sb.Append(string.Format(CultureInfo.InvariantCulture, "WHERE HMIDomainElement.DomainElementID = MinItemIDs.DomainElementID AND {0}.AlternativeID = [@AlternativeID{1}] AND HMIDomainElement.IsDeleted = False AND HMIDomainElement.DomainDataSetID = [@DomainDataSetID] ", recordPointerTable, suffix));

            // The union adds elements that have no items in this alternative, with a NULL index, a
            // count of 0 and a NULL value. An emptied collection can then still match the other
            // side through the count checks.
            sb.Append("UNION SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, NULL, 0, NULL FROM ");
            sb.Append(string.Format(CultureInfo.InvariantCulture, "({0} RIGHT JOIN {1} ON {0}.RecordID = {1}.RecordID) INNER JOIN HMIDomainElement ON HMIDomainElement.DomainElementID = {1}.DomainElementID ", collectionTableName, recordPointerTable));
            sb.Append(string.Format(CultureInfo.InvariantCulture, "WHERE {0}.AlternativeID = [@AlternativeID{1}] AND HMIDomainElement.IsDeleted = False AND HMIDomainElement.DomainDataSetID = [@DomainDataSetID] ", recordPointerTable, suffix));
            sb.Append("GROUP BY HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID HAVING COUNT(ItemID) = 0");
            // The alias Data1 or Data2 is what the outer header and WHERE clause refer to.
            sb.Append(string.Format(CultureInfo.InvariantCulture, ") AS Data{0} ", suffix));
        }

        /// <summary>
        /// Appends the inner query of the SQL string used to compare the field data for the elements.
        /// The inner queries for the two alternatives are joined together and the outer query isolates the elements whose field values differ.
        /// </summary>
        /// <param name="sb">The SQL string builder that the resulting SQL text is appended into.</param>
        /// <param name="fieldTypeName">The field type input for the query. The returned value will be constructed
        /// to compare the alternative data for this field type.</param>
        /// <param name="recordPointerTable">The table that maps the elements to the alternative data RecordID values.</param>
        /// <param name="dataTableName">The table that stores the field data for the specified field type.</param>
        /// <param name="suffix">The suffix that follows the parameter and table alias names; this appears as either a 1 or 2
        /// to disambiguate the two alternative data tables.</param>
        private void AddInnerSQL(System.Text.StringBuilder sb, string fieldTypeName, string recordPointerTable, string dataTableName, string suffix)
        {
            sb.Append("(SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, ");
            sb.Append(fieldTypeName);
            sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM ({0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID) INNER JOIN HMIDomainElement ON HMIDomainElement.DomainElementID = {1}.DomainElementID ", dataTableName, recordPointerTable));
            // Deleted elements and prototype elements are left out of the field comparison.
            sb.Append("WHERE HMIDomainElement.IsDeleted = False AND HMIDomainElement.IsPrototype = False AND HMIDomainElement.DomainDataSetID = [@DomainDataSetID] ");
            sb.Append(string.Format(CultureInfo.InvariantCulture, "AND {0}.AlternativeID = [@AlternativeID{1}]) AS Data{1} ", recordPointerTable, suffix));
        }

        /// <summary>
        /// Appends the inner query of the SQL string used to compare the data of an enumerated member field for the elements,
        /// restricted to the records where the parent enumerated field has the member's value.
        /// </summary>
        /// <param name="sb">The SQL string builder that the resulting SQL text is appended into.</param>
        /// <param name="fieldTypeName">The field type input for the query. The returned value will be constructed
        /// to compare the alternative data for this field type.</param>
        /// <param name="recordPointerTable">The table that maps the elements to the alternative data RecordID values.</param>
        /// <param name="dataTableName">The table that stores the field data for the specified field type.</param>
        /// <param name="enumFieldTypeName">The name of the parent enumerated field</param>
        /// <param name="enumFieldTable">The table of the parent enumerated field</param>
        /// <param name="enumFieldValue">The value of the enumerated type member</param>
        /// <param name="suffix">The suffix that follows the parameter and table alias names; this appears as either a 1 or 2
        /// to disambiguate the two alternative data tables.</param>
        private void AddInnerSQLForEnumField(System.Text.StringBuilder sb, string fieldTypeName, string recordPointerTable, string dataTableName, string enumFieldTypeName, string enumFieldTable, int enumFieldValue, string suffix)
        {
            sb.Append("(SELECT HMIDomainElement.DomainElementID, HMIDomainElement.DomainElementTypeID, ");
            sb.Append(fieldTypeName);
            // The parent enumerated field's table is joined only when it differs from the data
            // table. Joining the same table twice would make its column references ambiguous.
            if (enumFieldTable == dataTableName)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM ({0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID) INNER JOIN HMIDomainElement ON HMIDomainElement.DomainElementID = {1}.DomainElementID ", dataTableName, recordPointerTable));
            }
            else
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, " FROM (({0} INNER JOIN {1} ON {0}.RecordID = {1}.RecordID) INNER JOIN {2} ON {0}.RecordID = {2}.RecordID) INNER JOIN HMIDomainElement ON HMIDomainElement.DomainElementID = {1}.DomainElementID ", dataTableName, recordPointerTable, enumFieldTable));
            }
            sb.Append("WHERE HMIDomainElement.IsDeleted = False AND HMIDomainElement.IsPrototype = False AND HMIDomainElement.DomainDataSetID = [@DomainDataSetID] ");
            // The member's enumeration value is written as a literal, so each query matches one
            // member only.
            sb.Append(string.Format(CultureInfo.InvariantCulture, "AND {0}.AlternativeID = [@AlternativeID{1}] AND {2}.{3} = {4}) AS Data{1} ", recordPointerTable, suffix, enumFieldTable, enumFieldTypeName, enumFieldValue.ToString()));
        }

        /// <summary>
        /// Appends the outer where clause of the SQL string used to compare the collection field data for the elements.
        /// </summary>
        /// <param name="sb">The SQL string builder that the resulting SQL text is appended into.</param>
        /// <param name="fieldTypeName">The field type input for the query. The returned value will be constructed
        /// to compare the alternative data for this field type.</param>
        /// <param name="fieldDataType">The data type of the field input.</param>
        private void AddOuterCollectionWhereStatement(System.Text.StringBuilder sb, string fieldTypeName, FieldDataType fieldDataType)
        {
            sb.Append("WHERE Data1.DomainElementID = Data2.DomainElementID AND ((Data1.ItemIndex = Data2.ItemIndex AND ");
            switch (fieldDataType)
            {
                case FieldDataType.Unitized:
                    {
                        // Unitized values are equal within the tolerance. A NULL on either side
                        // makes Abs return NULL, so such a row is not reported as a value
                        // difference.
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "Abs(Data1.{0} - Data2.{0}) > {1}", fieldTypeName, FuzzyComparisonDiff.ToString("G", CultureInfo.InvariantCulture)));
                        break;
                    }
                case FieldDataType.String:
                    {
                        // In SQL, <> with a NULL operand is not true. The explicit IS NULL checks
                        // make a value on only one side count as a difference, while NULL on both
                        // sides counts as equal.
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "(Data1.{0} <> Data2.{0} OR (Data1.{0} IS NULL AND NOT Data2.{0} IS NULL) OR (NOT Data1.{0} IS NULL AND Data2.{0} IS NULL))", fieldTypeName));
                        break;
                    }
                default:
                    {
                        sb.Append(string.Format(CultureInfo.InvariantCulture, "Data1.{0} <> Data2.{0}", fieldTypeName));
                        break;
                    }
            }
            // An item that exists on only one side is reported when its index is past the other
            // side's count. Example: Data1 has 4 items and Data2 has 2, so Data1.ItemIndex 2 gives
            // 3 > 2. Ordering by element keeps each element's rows together for the grouping loop
            // in the caller.
            sb.Append(") OR ((Data1.ItemIndex + 1) > Data2.ItemIDCount) OR ((Data2.ItemIndex + 1) > Data1.ItemIDCount))) ORDER BY DomainElementID, UnifiedItemIndex;");
        }

        /// <summary>
        /// Appends the outer where clause of the SQL string used to compare the field data for the elements
        /// </summary>
        /// <param name="sb">The SQL string builder that the resulting SQL text is appended into.</param>
        /// <param name="fieldTypeName">The field type input for the query. The returned value will be constructed
        /// to compare the alternative data for this field type.</param>
        /// <param name="isUnitized">Determines if the field should be compard in appropriate units; unitized value should be compared within
        /// the tolerance specified by FuzzyComparisonDiff.</param>
        private void AddOuterWhereStatement(System.Text.StringBuilder sb, string fieldTypeName, bool isUnitized)
        {
            // Only elements present in both alternatives are compared; an element missing from one
            // side is not reported.
            sb.Append("WHERE Data1.DomainElementID = Data2.DomainElementID AND ");
            if (isUnitized)
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, "Abs(Data1.{0} - Data2.{0}) > {1};", fieldTypeName, FuzzyComparisonDiff.ToString("G", CultureInfo.InvariantCulture)));
            }
            else
            {
                sb.Append(string.Format(CultureInfo.InvariantCulture, "Data1.{0} <> Data2.{0};", fieldTypeName));
            }
        }

        #region Private Properties

        /// <summary>
        /// Gets the database.
        /// </summary>
        private DaoDatabase Database
        {
            get { return database; }
        }

        /// <summary>
        /// Gets the data connection.
        /// </summary>
        private IDataConnection DataConnection
        {
            get { return dataConnection; }
        }

        private IDomainDataSet DomainDataSet
        {
            get { return domainDataSet; }
        }
        #endregion
    }
}
