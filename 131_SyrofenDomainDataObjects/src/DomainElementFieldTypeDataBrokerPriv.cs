/*
 * Static helpers that read and update field type metadata held in a MetaDataCache, which is passed
 * in directly or reached through a broker. Lookups find field type rows by name, ID or alternative
 * type and walk parent links until they reach zero or the caller's nullValue marker. The parent
 * links are collection parents, enumerated member parents and domain element type parents. Most
 * list queries also drop IDs that the active data set's product filter excludes. Several methods
 * set Sort on a cache table's shared DefaultView before FindRows, so they change that view's sort
 * for every later user of the table.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.OOP;
using Syrofen.Support.OOP.Data;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public static class DomainElementFieldTypeDataBrokerPriv
    {
        /// <summary>
        /// Looks the name up among domain element field type rows of the given alternative type.
        /// When no row matches, it falls back to the broker's collection field type lookup, passing
        /// the alternative type ID as the last argument.
        /// </summary>
        public static int GetId(IDomainElementFieldTypeDataBroker broker, string name, int alternativeTypeId)
        {
            var row = broker.MetaDataCache.DomainElementFieldTypeRowFor(name,alternativeTypeId);
            return row == null ? broker.GetCollectionFieldTypeID(name, alternativeTypeId) : row.FieldTypeID;
        }

        /// <summary>
        /// Returns true only when the ID has a domain element field type row and that row belongs
        /// to the given alternative type. An ID with no such row returns false rather than
        /// throwing.
        /// </summary>
        public static bool Exists(MetaDataCache metaDataCache, int attributeTypeID, int alternativeTypeID)
        {
            MetaDataCache.DomainElementFieldTypeRow domainElementFieldTypeRow = metaDataCache.DomainElementFieldTypeRowFor(attributeTypeID);
            if (domainElementFieldTypeRow == null) { return false; }

            return domainElementFieldTypeRow.AlternativeTypeID == alternativeTypeID;
        }
        
        /// <summary>
        /// Collects the field type IDs of one alternative type that pass the active product filter,
        /// then hands them to RemoveComplexFieldTypes before building the result.
        /// </summary>
        public static HmIDCollection FieldTypeIDs(IFieldTypeDataBroker broker, int alternativeTypeID)
        {
            // FindRows only searches on the view's sort key, so the shared view must be sorted on
            // AlternativeTypeID first.
            broker.MetaDataCache.DomainElementFieldType.DefaultView.Sort = "AlternativeTypeID";
            DataRowView[] rows = broker.MetaDataCache.DomainElementFieldType.DefaultView.FindRows(alternativeTypeID);
            
            // A null or empty filter turns product filtering off, so every row of the alternative
            // type is kept.
            string productFilter = broker.Connection.DomainDataSetTypeDataBroker.GetActiveProductFilter(broker.Connection.ActiveDataSetTypeID);

            HmIDCollection ids = new HmIDCollection(rows.Length);
            // The dictionary serves as a set keyed by field type ID; ids and activeIds are filled
            // together and both go to RemoveComplexFieldTypes.
            IDictionary<int, bool> activeIds = new Dictionary<int, bool>();

            for (int i = 0; i < rows.Length; i++)
            {
                
                int productFilteredFieldTypeId = ((MetaDataCache.DomainElementFieldTypeRow)rows[i].Row).FieldTypeID;
                if (String.IsNullOrEmpty(productFilter) || FieldLibrary.GetIsFieldIncludedByProduct(broker.GetFilteringByProduct(productFilteredFieldTypeId), productFilter))
                {
                    activeIds[productFilteredFieldTypeId] = true;
                    ids.Add(productFilteredFieldTypeId);
                }
            }

            FieldTypeDataBrokerPriv.RemoveComplexFieldTypes(broker, ids, activeIds, false);

            // The result is built from activeIds as it stands after RemoveComplexFieldTypes, not
            // from ids. Its order is the dictionary's enumeration order, which is unspecified.
            var activeIdArray = new HmIDCollection(activeIds.Count);
            foreach (KeyValuePair<int, bool> idAndBool in activeIds)
            {
                activeIdArray.Add(idAndBool.Key); 
            }

            return activeIdArray; 
        }

        /// <summary>
        /// Returns the IDs from SupportedDomainElementType child rows of the alternative type's
        /// field rows that name the given domain element type. Product filtering is skipped when
        /// ignoreProductFiltering is true.
        /// </summary>
        public static HmIDCollection FieldTypeIDs(IDomainElementFieldTypeDataBroker broker, int alternativeTypeID, int domainElementTypeID, bool ignoreProductFiltering)
        {
            // Leaving the filter null makes the IsNullOrEmpty test below accept every ID, and it
            // also skips the filter lookup altogether.
            string productFilter = ignoreProductFiltering ? null : broker.Connection.DomainDataSetTypeDataBroker.GetActiveProductFilter(broker.Connection.ActiveDataSetTypeID);

            broker.MetaDataCache.DomainElementFieldType.DefaultView.Sort = "AlternativeTypeID";
            DataRowView[] rows = broker.MetaDataCache.DomainElementFieldType.DefaultView.FindRows(alternativeTypeID);

            IDictionary<int, bool> activeIds = new Dictionary<int, bool>();

            for (int i = 0; i < rows.Length; i++)
            {
                // Follows the named DataRelation from the field type row to its supported domain
                // element type rows.
                DataRow[] supportDescendentTypeRows = rows[i].Row.GetChildRows("DomainElementFieldTypeSupportedDomainElementType");

                if (supportDescendentTypeRows.Length != 0)
                {
                    foreach(MetaDataCache.SupportedDomainElementTypeRow type in supportDescendentTypeRows)
                    {
                        if (type.DomainElementTypeID == domainElementTypeID)
                        {
                            if (String.IsNullOrEmpty(productFilter) || FieldLibrary.GetIsFieldIncludedByProduct(broker.GetFilteringByProduct(type.DomainElementFieldTypeID), productFilter))
                            {
                                // Assigning by key rather than calling Add stores an ID reached
                                // through several rows only once, without throwing.
                                activeIds[type.DomainElementFieldTypeID] = true;
                            }                            
                        }
                    }
                }
            }

            HmIDCollection result = new HmIDCollection(activeIds.Count);
            foreach (KeyValuePair<int, bool> idAndBool in activeIds)
            {
                result.Add(idAndBool.Key);
            }


            return result;
        }

        /// <summary>
        /// Lists the field type IDs whose supported domain element type rows point at this domain
        /// element type, in child row order, minus any the product filter excludes. The type ID
        /// must exist, because the row is used without a null check.
        /// </summary>
        public static HmIDCollection FieldTypeIDsForDomainElementType(IDomainElementFieldTypeDataBroker broker, int domainElementTypeID)
        {
            MetaDataCache.DomainElementTypeRow parentFieldTypeRow = broker.MetaDataCache.DomainElementTypeRowFor(domainElementTypeID);
            MetaDataCache.SupportedDomainElementTypeRow[] supportedDomainElementTypeRows =
                (MetaDataCache.SupportedDomainElementTypeRow[])parentFieldTypeRow.GetChildRows("DomainElementTypeSupportedDomainElementType");
            HmIDCollection fieldTypeIds = new HmIDCollection(supportedDomainElementTypeRows.Length);

            //Apply product filtering.
            string productFilter = broker.Connection.DomainDataSetTypeDataBroker.GetActiveProductFilter(broker.Connection.ActiveDataSetTypeID);
            // The filter is tested once, outside the loops, so the unfiltered path never calls
            // GetFilteringByProduct.
            if (String.IsNullOrEmpty(productFilter))
            {
                for (int i = 0; i < supportedDomainElementTypeRows.Length; i++) 
                { 
                    fieldTypeIds.Add(supportedDomainElementTypeRows[i].DomainElementFieldTypeID); 
                }
            }
            else
            {
                for (int i = 0; i < supportedDomainElementTypeRows.Length; i++)
                {
                    if (FieldLibrary.GetIsFieldIncludedByProduct(broker.GetFilteringByProduct(supportedDomainElementTypeRows[i].DomainElementFieldTypeID), productFilter)) 
                    { 
                        fieldTypeIds.Add(supportedDomainElementTypeRows[i].DomainElementFieldTypeID); 
                    }
                }
            }

            return fieldTypeIds;
        }

        /// <summary>
        /// Searches three name tables in a fixed order: domain element field types, then collection
        /// field types, then modeling element field types. The first hit wins. An ID found in none
        /// of them throws ApplicationException with a localized message.
        /// </summary>
        public static string GetName(MetaDataCache metaDataCache, int id)
        {
            var domainFieldTypeRow = metaDataCache.DomainElementFieldTypeRowFor(id);
            if (domainFieldTypeRow != null) { return domainFieldTypeRow.Name; }

            var collectionFieldTypeRow = metaDataCache.CollectionFieldTypeRowFor(id);
            if (collectionFieldTypeRow != null) { return collectionFieldTypeRow.Name; }

            var modelingElementFieldTypeRow = metaDataCache.ModelingElementFieldTypeRowFor(id);
            if (modelingElementFieldTypeRow == null)
            { throw new ApplicationException(TextManager.Current["hdd.error.FieldTypeIdDoesNotExist"]); }

            return modelingElementFieldTypeRow.Name;
        }

        /// <summary>
        /// Passes the name search over the collection field type view to FieldTypeDataBrokerPriv
        /// and supplies the predicate that accepts or rejects each candidate row. The predicate
        /// climbs to the top field type above the candidate and accepts it only if that top type
        /// has exactly one domain element field type row.
        /// </summary>
        public static int GetCollectionFieldTypeID(MetaDataCache metaDataCache, DataView collectionFieldTypeDataView, string name, int nullValue)
        {
            return FieldTypeDataBrokerPriv.GetCollectionFieldTypeID(collectionFieldTypeDataView, name, nullValue, delegate(MetaDataCache.CollectionFieldTypeRow candidateRow) 
                {
                    MetaDataCache.FieldTypeRow row = candidateRow.FieldTypeRow;

                    // Each pass moves up to the collection parent before anything is tested, so
                    // every candidate is expected to have a collection parent. Example: candidate
                    // C sits in B, and B sits in A, which has no parent. The first pass gives row
                    // B, B's parent A is not null, so the second pass gives row A. A's parent is
                    // null, so the loop stops at A.
                    do 
                    {
                        row = metaDataCache.FieldTypeRowFor(row.CollectionFieldTypeID);
                        // When the field reached is an enumerated member's field, the walk
                        // continues from the field type that owns the member.
                        if (row.EnumeratedTypeMemberParentID != nullValue)
                        {
                            MetaDataCache.EnumeratedTypeMemberRow enumeratedTypeMember = metaDataCache.EnumeratedTypeMemberRowFor(row.EnumeratedTypeMemberParentID);
                            row = enumeratedTypeMember.FieldTypeRow;
                        }
                    } while (row.CollectionFieldTypeID != nullValue);

                    // A top field type with zero domain element rows, or with more than one,
                    // rejects the candidate.
                    return row.GetDomainElementFieldTypeRows().Length == 1;
                });
        }

        /// <summary>
        /// Returns the domain element type IDs listed for the field in SupportedDomainElementType.
        /// </summary>
        public static HmIDCollection SupportedDomainElementTypeIDs(IDomainElementFieldTypeDataBroker broker, int domainElementFieldTypeID)
        {
            int parentCollectionID = broker.GetCollectionFieldTypeParentID(domainElementFieldTypeID);
            // A nonzero collection parent replaces the ID, so a field inside a collection reports
            // its direct parent's support. Only one level is climbed.
            if (parentCollectionID != 0) { domainElementFieldTypeID = parentCollectionID; }

            // The shared view must be sorted on the searched column before FindRows.
            broker.MetaDataCache.SupportedDomainElementType.DefaultView.Sort = "DomainElementFieldTypeID";
            DataRowView[] rows = broker.MetaDataCache.SupportedDomainElementType.DefaultView.FindRows(domainElementFieldTypeID);
            HmIDCollection ids = new HmIDCollection(rows.Length);

            for (int i = 0; i < rows.Length; i++)
            {
                MetaDataCache.SupportedDomainElementTypeRow row = (MetaDataCache.SupportedDomainElementTypeRow)rows[i].Row;
                ids.Add(row.DomainElementTypeID);
            }

            return ids;
        }

        /// <summary>
        /// A field is supported when an explicit SupportedDomainElementType row exists for the
        /// pair. Failing that, it is supported when its first modeling element row names this
        /// element type. With includeParentTypes the check recurses up the type's parents until one
        /// matches or the parent ID is 0. Example: the field is supported on type 3, and type 7's
        /// parent is 3. The direct check on 7 fails, so the call recurses to 3 and returns true.
        /// </summary>
        public static bool SupportsFieldType(IDomainElementFieldTypeDataBroker broker, int fieldTypeID, int domainElementTypeID, bool includeParentTypes)
        {
            bool result = false;
            if (broker.MetaDataCache.SupportedDomainElementType.FindByDomainElementTypeIDDomainElementFieldTypeID(domainElementTypeID, fieldTypeID) != null)
            {
                result = true;
            }
            else
            {
                // When no supported row exists, the field type ID must be in the FieldType table,
                // because fieldRow is used without a null check.
                MetaDataCache.FieldTypeRow fieldRow = broker.MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeID);
                MetaDataCache.ModelingElementFieldTypeRow[] modelingElementRows =
                    fieldRow.GetModelingElementFieldTypeRows();

                if (modelingElementRows.Length == 0)
                {
                    result = false;
                }
                else
                {
                    // Only the first modeling element row is compared; any further rows are
                    // ignored.
                    result = modelingElementRows[0].ElementTypeID == domainElementTypeID;
                }
            }

            if (!result && includeParentTypes)
            {
                int parentTypeID = broker.Connection.DomainElementTypeDataBroker.GetParentID(domainElementTypeID);
                if (parentTypeID != 0)
                { result = SupportsFieldType(broker, fieldTypeID, parentTypeID, includeParentTypes); }
            }

            return result;
        }

        /// <summary>
        /// Climbs from a starting collection to the outermost collection and returns the last ID
        /// reached that is not nullValue. A starting collection equal to nullValue returns
        /// nullValue. Example: no member, start at 40, 40's parent is 25, and 25's parent is
        /// nullValue. The loop sets result to 40 and then to 25, so it returns 25.
        /// </summary>
        public static int CollectionSuperParentID(IDomainElementFieldTypeDataBroker domainElementFieldTypeBroker, int enumeratedTypeMemberID, int collectionAttributeParentID, int nullValue)
        {
            int memberID = enumeratedTypeMemberID;

            int collectionID = collectionAttributeParentID;
            int result = collectionID;
            IEnumeratedTypeMemberDataBroker memberBroker = domainElementFieldTypeBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker;

            while (collectionID != nullValue)
            {
                result = collectionID;
                // Once memberID is nullValue it stays so, because only the other branch changes
                // it.
                if (memberID == nullValue) 
                { collectionID = domainElementFieldTypeBroker.GetCollectionFieldTypeParentID(collectionID); }
                else
                {
                    // While a member is set, the next step comes from the member's owning field
                    // type rather than from collectionID. That field type supplies both the next
                    // collection and the next member.
                    int fieldTypeID = memberBroker.GetFieldTypeID(memberID);
                    collectionID = domainElementFieldTypeBroker.GetCollectionFieldTypeParentID(fieldTypeID);
                    memberID = domainElementFieldTypeBroker.GetEnumeratedTypeMemberParentID(fieldTypeID);
                }
            }

            return result;
        }

        /// <summary>
        /// Reads the alternative type from the domain element field type row of the outermost
        /// enclosing collection, or from the field's own row when it is in no collection. That row
        /// must exist, because it is read without a null check.
        /// </summary>
        public static int GetAlternativeTypeID(IDomainElementFieldTypeDataBroker broker, int fieldTypeID, int nullValue)
        {
            MetaDataCache.DomainElementFieldTypeRow domainElementRow;

            int enumeratedMemberID = broker.GetEnumeratedTypeMemberParentID(fieldTypeID);
            int parentCollectionID = broker.GetCollectionFieldTypeParentID(fieldTypeID);
            parentCollectionID = CollectionSuperParentID(broker, enumeratedMemberID, parentCollectionID, nullValue);

            if (parentCollectionID == nullValue) 
            { domainElementRow = broker.MetaDataCache.DomainElementFieldTypeRowFor(fieldTypeID); }
            else 
            { domainElementRow = broker.MetaDataCache.DomainElementFieldTypeRowFor(parentCollectionID); }
            
            return domainElementRow.AlternativeTypeID;
        }

        /// <summary>
        /// Creates a base field type with zero member and collection parents. It then adds a
        /// modeling element field type row marking it as a DomainElement field of the given type,
        /// and returns the new ID.
        /// </summary>
        public static int AddNonAlternativeFieldType(IDomainElementFieldTypeDataBroker broker, string name, int domainElementTypeID, FieldDataType type, int nullValue)
        {
            IEnumeratedTypeMemberDataBroker memberBroker = broker.Connection.SupportElementEnumeratedTypeMemberDataBroker;
            // BasicAdd must run first because the modeling element row refers to the ID it
            // returns.
            int fieldTypeID = FieldTypeDataBrokerPriv.BasicAdd(broker, type, 0, 0, false, nullValue);
            MetaDataCache.ModelingElementFieldTypeRow modelingElementFieldType =
                broker.MetaDataCache.ModelingElementFieldType.NewModelingElementFieldTypeRow();
            modelingElementFieldType.FieldTypeID = fieldTypeID;
            modelingElementFieldType.Name = name;
            modelingElementFieldType.ModelingElementType = ModelingElementType.DomainElement.ToString();
            modelingElementFieldType.ElementTypeID = domainElementTypeID;

            broker.MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(modelingElementFieldType);
            return fieldTypeID;
        }

        /// <summary>
        /// Adds a read-only integer field named name plus "Count", whose default is the serialized
        /// value 0. SetLabel finds this field again by that suffix.
        /// </summary>
        public static void AddCollectionCountFieldType(IDomainElementFieldTypeDataBroker broker, int collectionFieldTypeParentID, string name, int enumeratedTypeMemberID, int alternativeTypeID, int nullValue)
        {
            int countID = FieldTypeDataBrokerPriv.BasicAdd(broker, FieldDataType.Integer, enumeratedTypeMemberID, collectionFieldTypeParentID, false, nullValue);
            MetaDataCache.FieldTypeRow fieldType = broker.MetaDataCache.FieldTypeRowFor(countID);

            fieldType.DefaultValue = TypeLibrary.SerializeToString(FieldDataType.Integer, 0);
            fieldType.IsReadOnly = true;

            // A nonzero collection parent stores the count as a collection field type; otherwise
            // it becomes a domain element field type row under the alternative type.
            if (collectionFieldTypeParentID != 0)
                broker.MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(fieldType, name + "Count");
            else
            {     
                MetaDataCache.DomainElementFieldTypeRow domainFieldTypeRow = broker.MetaDataCache.DomainElementFieldType.NewDomainElementFieldTypeRow();
                domainFieldTypeRow.Name = name + "Count";
                domainFieldTypeRow.FieldTypeID = countID;
                domainFieldTypeRow.AlternativeTypeID = alternativeTypeID;
                broker.MetaDataCache.DomainElementFieldType.AddDomainElementFieldTypeRow(domainFieldTypeRow);
            }
        }

        /// <summary>
        /// Returns the non-alternative field type IDs declared directly on this domain element
        /// type, not on its parents, that pass the product filter.
        /// </summary>
        public static HmIDCollection NonAlternativeFieldTypeIDs(IDomainElementFieldTypeDataBroker broker, int domainElementTypeID)
        {
            // Product filtering is applied here.
            string productFilter = broker.Connection.DomainDataSetTypeDataBroker.GetActiveProductFilter(broker.Connection.ActiveDataSetTypeID);

            MetaDataCache.ModelingElementFieldTypeRow[] rows = (MetaDataCache.ModelingElementFieldTypeRow[])broker.MetaDataCache.ModelingElementFieldType.Select(
                String.Format(CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}", ModelingElementType.DomainElement.ToString(), domainElementTypeID));

            HmIDCollection ids = new HmIDCollection(rows.Length);

            for (int i = 0; i < rows.Length; i++) 
            {
                int fieldTypeId = rows[i].FieldTypeID;
                if (String.IsNullOrEmpty(productFilter) || FieldLibrary.GetIsFieldIncludedByProduct(broker.GetFilteringByProduct(fieldTypeId), productFilter))
                { ids.Add(fieldTypeId); }
            }

            return ids;
        }

        /// <summary>
        /// Returns true only when the field has exactly one modeling element row, that row is of
        /// the DomainElement kind, and its element type is this type or, with includeHierarchy, one
        /// of its ancestors. The out value holds the type where the match was found, or 0. Example:
        /// field on type 3, query type 7 whose parent is 3. The first pass sets base to 7 with no
        /// match, then moves to 3 and matches, returning true with base 3.
        /// </summary>
        public static bool NonAlternativeFieldTypeExists(MetaDataCache metaDataCache, int fieldTypeID, int domainElementTypeID, bool includeHierarchy, out int baseDomainElementTypeID)
        {
            baseDomainElementTypeID = 0;
            // The field type ID must exist, because the row is used without a null check.
            MetaDataCache.FieldTypeRow fieldTypeRow = metaDataCache.FieldType.FindByFieldTypeID(fieldTypeID);
            MetaDataCache.ModelingElementFieldTypeRow[] modelingElementFieldRows = fieldTypeRow.GetModelingElementFieldTypeRows();

            if (modelingElementFieldRows == null || modelingElementFieldRows.Length != 1)
            { return false; }

            if (modelingElementFieldRows[0].ModelingElementType != ModelingElementType.DomainElement.ToString())
            { return false; }

            do
            {
                baseDomainElementTypeID = domainElementTypeID;
                if (domainElementTypeID == modelingElementFieldRows[0].ElementTypeID)
                { return true; }

                if (!includeHierarchy)
                { break; }

                // A ParentID of 0 marks the root and ends the climb.
                domainElementTypeID = metaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementTypeID).ParentID;
            } while (domainElementTypeID != 0);

            // Resets the out value, which still holds the last type visited when the search fails.
            baseDomainElementTypeID = 0;
            return false;
        }

        public static bool NonAlternativeFieldTypeExists(MetaDataCache metaDataCache, string name, int domainElementTypeID, bool includeHierarchy) //Looks for the attribute in the hierarchy in addition to the attributeTypeID.
        {
            do
            {
                // Without includeHierarchy, the first lookup decides the result.
                bool fieldExists = metaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(ModelingElementType.DomainElement.ToString(), domainElementTypeID, name) != null;

                if (fieldExists || !includeHierarchy)
                { return fieldExists; }
                else
                { domainElementTypeID = metaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementTypeID).ParentID; }
            } while (domainElementTypeID != 0);

            return false;
        }

        /// <summary>
        /// Follows the enumerated member chain and returns the last field type reached. At each
        /// step a member gives its field type, and that field's member parent becomes the next
        /// member. The loop body runs before the test, so the starting member must not be
        /// nullValue. Example: member 12 belongs to field 50, field 50's member parent 9 belongs to
        /// field 20, and field 20 has no member parent, so the result is 20.
        /// </summary>
        public static int EnumeratedFieldSuperParentID(IDomainElementFieldTypeDataBroker domainFieldTypeDataBroker, int enumeratedTypeMemberID, int nullValue)
        {
            int memberID = enumeratedTypeMemberID;
            IEnumeratedTypeMemberDataBroker memberBroker = domainFieldTypeDataBroker.Connection.DomainElementEnumeratedTypeMemberDataBroker;
            int fieldTypeID;

            do
            {
                fieldTypeID = memberBroker.GetFieldTypeID(memberID);
                memberID = domainFieldTypeDataBroker.GetEnumeratedTypeMemberParentID(fieldTypeID);
            } while (memberID != nullValue);

            return fieldTypeID;
        }

        /// <summary>
        /// Always searches up the type hierarchy and returns the first field type ID declared under
        /// the name. It throws ArgumentException when no type up to the root declares it.
        /// </summary>
        public static int GetNonAlternativeFieldTypeId(MetaDataCache metaDataCache, string name, int domainElementTypeID)
        {
            do
            {
                var domainFieldTypeRow = metaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(ModelingElementType.DomainElement.ToString(), domainElementTypeID, name);
                if (domainFieldTypeRow != null) { return domainFieldTypeRow.FieldTypeID; }

                domainElementTypeID = metaDataCache.DomainElementType.FindByDomainElementTypeID(domainElementTypeID).ParentID;
            } while (domainElementTypeID != 0);

            throw new ArgumentException();
        }

        /// <summary>
        /// Acts only on collections, setting the label of the collection's companion count field.
        /// Other data types are left unchanged.
        /// </summary>
        public static void SetLabel(IDomainElementFieldTypeDataBroker broker, int id, string label, int nullValue)
        {
            FieldDataType dataType = broker.GetFieldDataType(id);

            if (dataType == FieldDataType.Collection)
            {
                string name = broker.GetName(id);
                string countName = name + "Count";
                int countID;

                // CollectionSuperParentID returns id only when the collection has no enclosing
                // collection, which is the case where its count was stored as a domain element
                // field type. Nested collections keep their count among the collection field
                // types.
                if (CollectionSuperParentID(broker, broker.GetEnumeratedTypeMemberParentID(id), id, nullValue) == id)
                { countID = broker.GetId(countName, broker.GetAlternativeTypeID(id)); }
                else
                { countID = broker.GetCollectionFieldTypeID(countName, nullValue); }

                broker.SetLabel(countID, label);
            }
        }
    }
}
