/*
 * Provides the SQLite-backed metadata operations for domain element field types. Lookups,
 * existence checks and table-name resolution read the in-memory MetaDataCache, mostly by
 * delegating to DomainElementFieldTypeDataBrokerPriv, while additions write new rows into that
 * same cache. The Add overloads and the methods for adding enumerated-member and collection fields
 * all pass through InternalAddEnumeratedMemberAttribute. That method creates the field type and
 * attaches it either as a top-level domain element field or as a member of a collection. It then
 * extends support to element types that already support its enumerated or shared-enum parent,
 * through InternalAddSupportedDomainElementType, which recurses into count fields, shared members
 * and sub-type fields. Two lazily built caches, one for names and one for field type ID lists, are
 * filled only in default connection mode and are dropped on dispose.
 */
namespace Syrofen.Domain.DataObjects.Sqlite
{
   using Syrofen.Domain.DataObjects.Sqlite.SchemaUpdate;
   using Syrofen.Support.Support;
   using Syrofen.Support.Units;
   using System;
   using System.Collections.Generic;

   internal sealed class SqliteDomainElementFieldTypeDataBroker : SqliteFieldTypeDataBrokerBase, IDomainElementFieldTypeDataBroker
   {
      /// <summary>
      /// Maps a field type ID to its name and is built on the first GetName call. Entries are
      /// stored only in default connection mode, or when there is no connection, and Dispose
      /// releases the whole map.
      /// </summary>
      private Dictionary<int, string> m_nameCache;
      /// <summary>
      /// Two-level cache for FieldTypeIDs. The outer key is the alternative type ID, negated when
      /// product filtering is ignored, and the inner key is the domain element type ID.
      /// </summary>
      private Dictionary<int, Dictionary<int, HmIDCollection>> m_fieldTypeIDsByAltTypeIDCache;

      public int GetId(string name, int alternativeTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.GetId(this, name, alternativeTypeID);
      }

      public int GetNonAlternativeFieldTypeId(string name, int domainElementTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.GetNonAlternativeFieldTypeId(MetaDataCache, name, domainElementTypeID);
      }

      public int GetAlternativeTypeID(int fieldTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.GetAlternativeTypeID(this, fieldTypeID, 0);
      }

      public bool Exists(int fieldTypeID, int alternativeTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.Exists(MetaDataCache, fieldTypeID, alternativeTypeID);
      }

      public bool NonAlternativeFieldTypeExists(int fieldTypeID, int domainElementTypeID, bool includeHierarchy, out int baseDomainElementTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.NonAlternativeFieldTypeExists(MetaDataCache, fieldTypeID, domainElementTypeID,
                                                                                   includeHierarchy, out baseDomainElementTypeID);
      }

      public bool NonAlternativeFieldTypeExists(string name, int domainElementTypeID, bool includeHierarchy)
      {
         return DomainElementFieldTypeDataBrokerPriv.NonAlternativeFieldTypeExists(MetaDataCache, name, domainElementTypeID,
                                                                                   includeHierarchy);
      }

      public bool SupportsFieldType(int fieldTypeID, int domainElementTypeID)
      {
         return SupportsFieldType(fieldTypeID, domainElementTypeID, false);
      }

      public bool SupportsFieldType(int fieldTypeID, int domainElementTypeID, bool includeParentTypes)
      {
         return DomainElementFieldTypeDataBrokerPriv.SupportsFieldType(this, fieldTypeID, domainElementTypeID, includeParentTypes);
      }

      public int AddNonAlternativeFieldType(string name, int domainElementTypeID, FieldDataType type)
      {
         return DomainElementFieldTypeDataBrokerPriv.AddNonAlternativeFieldType(this, name, domainElementTypeID, type, 0);
      }

      public int Add(string name, int alternativeTypeID, FieldDataType type)
      {
         // The overloads chain with binary serialization off and an empty shared-member list, and
         // end in InternalAddEnumeratedMemberAttribute.
         return Add(name, alternativeTypeID, type, false);
      }

      public int Add(string name, int alternativeTypeID, FieldDataType type, bool serializeAsBinary)
      {
         return Add(name, alternativeTypeID, type, serializeAsBinary, new HmIDCollection());
      }

      public int Add(string name, int alternativeTypeID, FieldDataType type, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
      {
         // Passes the null enumerated member ID and 0 as the collection parent, so the new field
         // does not belong to any enumerated type member.
         return InternalAddEnumeratedMemberAttribute(name, alternativeTypeID, type,
                                                     DataConnection.DomainElementEnumeratedTypeMemberDataBroker.
                                                        NullEnumeratedTypeMemberID,
                                                     0, sharedEnumMembers, serializeAsBinary);
      }

      public int AddEnumeratedMemberFieldType(string name, int alternativeTypeID, FieldDataType type, int enumeratedTypeMemberID,
                                              int collectionAttributeParentID, bool serializeAsBinary)
      {
         return InternalAddEnumeratedMemberAttribute(name, alternativeTypeID, type, enumeratedTypeMemberID, collectionAttributeParentID,
                                                     new HmIDCollection(), serializeAsBinary);
      }

      public int AddFieldTypeForCollection(string name, int alternativeTypeID, FieldDataType type, int collectionAttributeParentID)
      {
         // The binary flag is copied from the collection parent, so members of a binary-serialized
         // collection are stored the same way. InternalAddEnumeratedMemberAttribute checks this
         // again.
         return InternalAddEnumeratedMemberAttribute(name,
                                      alternativeTypeID,
                                      type,
                                      DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID,
                                      collectionAttributeParentID,
                                      new HmIDCollection(0),
                                      GetIsSerializedAsBinary(collectionAttributeParentID)
                                      );
      }

      public HmIDCollection FieldTypeIDs(int alternativeTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.FieldTypeIDs(this, alternativeTypeID);
      }

      public HmIDCollection FieldTypeIDs(int alternativeTypeID, int domainElementTypeID)
      {
         return FieldTypeIDs(alternativeTypeID, domainElementTypeID, false);
      }

      public HmIDCollection FieldTypeIDs(int alternativeTypeID, int domainElementTypeID, bool ignoreProductFiltering)
      {
         HmIDCollection fieldTypeIDs;
         // Example: alternative type 5 is cached under key 5 normally and under -5 when product
         // filtering is ignored, which keeps the two result lists apart.
         int ignoreProductFiltMultiplier = ( ignoreProductFiltering ? -1 : 1 );
         Dictionary<int, HmIDCollection> innerCache = null;
         // The cache is read only in default connection mode. If the outer lookup misses,
         // TryGetValue sets innerCache to null. If it hits but the inner lookup misses, innerCache
         // holds the existing inner dictionary, and the fill step below reuses it.
         if ( (DataConnection.ConnectionMode == ConnectionMode.Default) &&
              (m_fieldTypeIDsByAltTypeIDCache != null) &&
              m_fieldTypeIDsByAltTypeIDCache.TryGetValue(ignoreProductFiltMultiplier * alternativeTypeID, out innerCache) &&
              innerCache.TryGetValue(domainElementTypeID, out fieldTypeIDs) )
         {
            return fieldTypeIDs;
         }
         else
         {
            // On a miss the list is computed by the helper. It is stored only in default mode; in
            // other modes every call recomputes it.
            fieldTypeIDs = DomainElementFieldTypeDataBrokerPriv.FieldTypeIDs(this, alternativeTypeID, domainElementTypeID, 
                                                                             ignoreProductFiltering);
            if ( DataConnection.ConnectionMode == ConnectionMode.Default)
            {
               // Create outer cache if it doesn't exist
               if ( m_fieldTypeIDsByAltTypeIDCache == null )
               {
                  m_fieldTypeIDsByAltTypeIDCache = new Dictionary<int, Dictionary<int, HmIDCollection>>();
               }

               // Create the inner cache if it doesn't exist
               if ( innerCache == null )
               {
                  // A null innerCache means the outer key just failed TryGetValue, so Add cannot
                  // hit a duplicate key here.
                  innerCache = new Dictionary<int, HmIDCollection>();
                  m_fieldTypeIDsByAltTypeIDCache.Add(ignoreProductFiltMultiplier * alternativeTypeID, innerCache);
               }

               // This domain element type ID just missed the inner lookup, so Add does not
               // collide. The next call with the same three arguments is served from the cache.
               innerCache.Add(domainElementTypeID, fieldTypeIDs);
            }

            return fieldTypeIDs;
         }
      }

      public HmIDCollection FieldTypeIDsForDomainElementType(int domainElementTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.FieldTypeIDsForDomainElementType(this, domainElementTypeID);
      }

      public HmIDCollection NonAlternativeFieldTypeIDs(int domainElementTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.NonAlternativeFieldTypeIDs(this, domainElementTypeID);
      }

      public bool IsNonAlternativeFieldType(int fieldTypeID)
      {
         // A field type counts as non-alternative when its row has at least one
         // ModelingElementFieldType child row. An unknown ID yields false.
         MetaDataCache.FieldTypeRow row = MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeID);
         return row != null && row.GetModelingElementFieldTypeRows().Length != 0;
      }

      /// <summary>
      /// SQLite tables change only through the schema updaters when the schema is saved, so a
      /// column is not dropped on its own here.
      /// </summary>
      public void DropNonAlternativeFieldType(int fieldTypeID)
      {
         throw new NotSupportedException();
      }

      public void AddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID)
      {
         // Field types that belong to an enumerated type member are refused. Only fields whose
         // parent is the null member can be linked to an element type directly.
         if (GetEnumeratedTypeMemberParentID(domainElementFieldTypeID) !=DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID )
         {
            throw new ApplicationException(TextManager.Current["ex_CannotAddSubTypedAttributeToDomainElementType"]);
         }
         // Adds the support row together with any count, shared-member and sub-type fields that
         // depend on it, and only then disconnects the brokers.
         InternalAddSupportedDomainElementType(domainElementTypeID, domainElementFieldTypeID);
         DataConnection.DisconnectBrokers();
      }

      public void DropSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID)
      {
         // A missing link is ignored, and DisconnectBrokers still runs either way.
         var dr = SupportedDomainElementTypeRowFor(domainElementTypeID, domainElementFieldTypeID);

         if ( dr != null )
         {
            dr.Delete();
         }
         DataConnection.DisconnectBrokers();
      }

      public HmIDCollection SupportedDomainElementTypeIDs(int domainElementFieldTypeID)
      {
         return DomainElementFieldTypeDataBrokerPriv.SupportedDomainElementTypeIDs(this, domainElementFieldTypeID);
      }

      public string GetTableName(int fieldTypeID, int domainElementTypeID)
      {
         // Always resolves through the type hierarchy, so an inherited field maps to the table of
         // the ancestor type returned as supporting it.
         return GetTableNameBasic(fieldTypeID, domainElementTypeID, true);
      }

      public void RefactorSubEnumFieldTypeToNonEnumerated(int fieldTypeID, int alternativeTypeID)
      {
         var ftr = MetaDataCacheLibrary.FieldTypeRowFor(MetaDataCache, fieldTypeID);
         // Setting the parent to 0 detaches the field type from its enumerated type member.
         ftr.EnumeratedTypeMemberParentID = 0;

         var tfcts = ftr.GetDomainElementFieldTypeRows();
         // Support rows are touched only when there is exactly one domain element field type row.
         // With none or several, clearing the parent is the only edit.
         if ( (tfcts == null) ||
              (tfcts.Length != 1) )
         {
            return;
         }

         foreach (var sfct in tfcts[0].GetSupportedDomainElementTypeRows())
         {
            // Flags each support row as modified even though its own values are unchanged, so
            // these rows are also treated as changed.
            sfct.SetModified();
         }
      }

      public override int GetCollectionFieldTypeID(string name, int typeId)
      {
         return DomainElementFieldTypeDataBrokerPriv.GetCollectionFieldTypeID(MetaDataCache, CollectionFieldTypeDataView, name, 0);
      }

      public override string GetName(int id)
      {
         // Created lazily, including again after Dispose has cleared it.
         if ( m_nameCache == null )
         {
            m_nameCache = new Dictionary<int, string>();
         }

         string name;
         if ( !m_nameCache.TryGetValue(id, out name) )
         {
            name = DomainElementFieldTypeDataBrokerPriv.GetName(MetaDataCache, id);
            // With no connection, caching is also allowed. In other modes the name is read from
            // the metadata on every call.
            if ((DataConnection == null) || (DataConnection.ConnectionMode == ConnectionMode.Default))
            {
               m_nameCache.Add(id, name);
            }
         }

         return name;
      }

      public override void SetLabel(int id, string label)
      {
         // The base label is set first, then the helper applies the same label for this broker.
         base.SetLabel(id, label);
         DomainElementFieldTypeDataBrokerPriv.SetLabel(this, id, label, 0);
      }

      public SqliteDomainElementFieldTypeDataBroker(ISqliteDataConnection dataConnection)
         : base(dataConnection)
      {
      }

      protected override void Dispose(bool disposing)
      {
         // Only the references are released. GetName rebuilds its cache if called later, and
         // FieldTypeIDs recreates the nested cache on its next miss.
         base.Dispose(disposing);
         m_nameCache = null;
         m_fieldTypeIDsByAltTypeIDCache = null;
      }

      /// <summary>
      /// Picks the SQLite table that holds a field's values for a domain element type.
      /// Non-alternative fields live in the element type's own table. Otherwise the table depends
      /// on the field's kind: a row-stored collection, a member of a collection, a plain
      /// alternative field, or a field under an enumerated type member.
      /// </summary>
      private string GetTableNameBasic(int fieldTypeID, int domainElementTypeID, bool includeHierarchy)
      {
         string tableName;
         if (
            DataConnection.ModelingElementFieldTypeDataBroker(ModelingElementType.DomainElement).
               Exists(fieldTypeID, ModelingElementType.DomainElement, domainElementTypeID))
         {
            // The field is registered as a modeling element field for this exact element type, so
            // the element type's own table is used.
            tableName = SqliteDomainElementTypeSchemaUpdater.GetDomainElementTableName(
               DataConnection.DomainElementTypeDataBroker.GetName(domainElementTypeID));
         }
         else
         {
            var enumeratedTypeMemberParentID = GetEnumeratedTypeMemberParentID(fieldTypeID);
            var collectionFieldTypeID = GetCollectionFieldTypeParentID(fieldTypeID);
            var NullEnumeratedTypeMemberID = DataConnection.DomainElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;

            // With includeHierarchy, the table belongs to the ancestor returned by
            // GetBaseParentIDSupportingFieldTypeID, and a result of 0 falls back to the requested
            // type. Example: if type 7 asks for field 40 and the call returns 3, the name is built
            // from type 3's name.
            int baseDomainElementTypeID = includeHierarchy
               ? DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID, fieldTypeID)
               : domainElementTypeID;
            string actualDETypeName = DataConnection.DomainElementTypeDataBroker.GetName(baseDomainElementTypeID == 0
                                                                                            ? domainElementTypeID
                                                                                            : baseDomainElementTypeID);

            string alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(GetAlternativeTypeID(fieldTypeID));
            FieldDataType fieldDataType = GetFieldDataType(fieldTypeID);

            // A collection that is not serialized as binary gets its own table, named from the
            // alternative, the element type and the collection field's name.
            if ( (fieldDataType == FieldDataType.Collection) &&
                 !GetIsSerializedAsBinary(fieldTypeID) )
            {
               tableName = SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(alternativeName, actualDETypeName,
                                                                                       GetName(fieldTypeID));
            }
            else if ( (collectionFieldTypeID != 0) && (enumeratedTypeMemberParentID == NullEnumeratedTypeMemberID) )
            {
               // A non-enumerated member of a collection lives in its parent collection's table.
               // The owning element type is resolved again for the collection field, always
               // through the hierarchy whatever includeHierarchy says.
               baseDomainElementTypeID =
                  DataConnection.DomainElementTypeDataBroker.GetBaseParentIDSupportingFieldTypeID(domainElementTypeID,
                                                                                                  collectionFieldTypeID);
               actualDETypeName = DataConnection.DomainElementTypeDataBroker.GetName(baseDomainElementTypeID == 0
                                                                                        ? domainElementTypeID
                                                                                        : baseDomainElementTypeID);
               tableName = SqliteDomainElementTypeSchemaUpdater.GetCollectionTableName(alternativeName, actualDETypeName,
                                                                                       GetName(collectionFieldTypeID));
            }
            else if (enumeratedTypeMemberParentID == NullEnumeratedTypeMemberID)
            {
               // A plain alternative field goes to the single data table for this alternative and
               // element type.
               tableName = SqliteDomainElementTypeSchemaUpdater.GetAlternativeDataTableName(alternativeName, actualDETypeName);
            }
            else
            {
               // In the remaining case the field sits under an enumerated type member, so the
               // table name also depends on that member, which is resolved through MetaDataCache.
               tableName = SqliteDomainElementTypeSchemaUpdater.GetEnumeratedMemberTableName(alternativeName, actualDETypeName,
                                                                                             MetaDataCache,
                                                                                             enumeratedTypeMemberParentID);
            }
         }

         return tableName;
      }

      private MetaDataCache.SupportedDomainElementTypeRow SupportedDomainElementTypeRowFor(int domainElementTypeID,
                                                                                           int domainElementFieldTypeID)
      {
         return MetaDataCacheLibrary.SupportedDomainElementTypeRowFor(MetaDataCache, domainElementTypeID,
                                                                      domainElementFieldTypeID);
      }

      private int InternalAddEnumeratedMemberAttribute(string name, int alternativeTypeID, FieldDataType type,
                                                       int enumeratedTypeMemberID, int collectionAttributeParentID,
                                                       HmIDCollection sharedEnumMembers, bool serializeAsBinary)
      {
         // A field inside a binary-serialized collection is forced to binary, even when the caller
         // passed false.
         if ((collectionAttributeParentID != 0) && GetIsSerializedAsBinary(collectionAttributeParentID))
         {
            serializeAsBinary = true;
         }

         // BasicAdd returns the new field type ID, and every later step attaches rows to it.
         var fieldTypeId = BasicAdd(type, enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary);

         // A shared-enum field is flagged, then linked to each listed enumerated type member by
         // one SharedEnumeratedMemberFieldType row per member.
         if (sharedEnumMembers.Count > 0)
         {
            MetaDataCache.FieldTypeRow ftr = FieldTypeRowFor(fieldTypeId);
            ftr.IsSharedEnumeratedMember = true;

            for (var i = 0; i < sharedEnumMembers.Count; i++)
            {
               MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(ftr,
                   MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(sharedEnumMembers[i]));
            }
         }

         // A super parent of 0 means the field is not nested in any collection. It then becomes a
         // top-level domain element field carrying its name and alternative type. Otherwise only a
         // collection field type row carrying the name is added.
         int collectionParentFieldTypeId =
            DomainElementFieldTypeDataBrokerPriv.CollectionSuperParentID(this, enumeratedTypeMemberID, collectionAttributeParentID, 0);

         if (collectionParentFieldTypeId == 0)
         {
            var dftr = MetaDataCache.DomainElementFieldType.NewDomainElementFieldTypeRow();
            dftr.FieldTypeID = fieldTypeId;
            dftr.AlternativeTypeID = alternativeTypeID;
            dftr.Name = name;
            MetaDataCache.DomainElementFieldType.AddDomainElementFieldTypeRow(dftr);

            if (type == FieldDataType.Collection)
            {
               // Collections get a companion count field. Code below and
               // InternalAddSupportedDomainElementType treat fieldTypeId + 1 as that count field.
               DomainElementFieldTypeDataBrokerPriv.AddCollectionCountFieldType(this, 0, name, enumeratedTypeMemberID, alternativeTypeID, 0);
            }
         }
         else
         {
            var cftr =
               MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(
                  MetaDataCache.FieldType.FindByFieldTypeID(fieldTypeId), name);

            if (type == FieldDataType.Collection)
            {
               DomainElementFieldTypeDataBrokerPriv.AddCollectionCountFieldType(this, collectionParentFieldTypeId, name,
                                                                                enumeratedTypeMemberID, alternativeTypeID, 0);
            }
         }

         // New field types start with no storage unit.
         SetStorageUnit(fieldTypeId, UnitConversionManager.UnitIndex.None);

         // A field under an enumerated member is linked to every element type that already
         // supports the member's owner or the collection parent. For a collection, the count field
         // at fieldTypeId + 1 is linked the same way.
         if (enumeratedTypeMemberID != 0)
         {
            AddEnumeratedMemberAttributeToExistingDomainElementTypes(enumeratedTypeMemberID, fieldTypeId, alternativeTypeID,
                                                                     collectionAttributeParentID);
            if (type == FieldDataType.Collection)
            {
               AddEnumeratedMemberAttributeToExistingDomainElementTypes(enumeratedTypeMemberID, fieldTypeId + 1, alternativeTypeID,
                                                                        collectionAttributeParentID);
            }
         }

         // Shared-enum fields are likewise linked to element types that already support the parent
         // field. That call reads sharedEnumMembers[0], so it must stay behind this Count check.
         if (sharedEnumMembers.Count > 0)
         {
            AddSharedEnumMemberAttributeToExistingDomainElementTypes(fieldTypeId, alternativeTypeID, sharedEnumMembers,
                                                                     collectionAttributeParentID);
         }

         return fieldTypeId;
      }

      private void AddEnumeratedMemberAttributeToExistingDomainElementTypes(int enumeratedTypeMemberID, int fieldTypeId,
                                                                            int alternativeTypeID, int collectionAttributeParentID)
      {
         // The super parent is the enumerated field at the top above the member. The element types
         // supporting it, or supporting the collection parent when there is one, receive the new
         // field.
         int superParentID = DomainElementFieldTypeDataBrokerPriv.EnumeratedFieldSuperParentID(this, enumeratedTypeMemberID, 0);
         HmIDCollection supportedDETypeIDs;

         if (collectionAttributeParentID == 0)
         {
            supportedDETypeIDs = SupportedDomainElementTypeIDs(superParentID);
         }
         else
         {
            supportedDETypeIDs = SupportedDomainElementTypeIDs(collectionAttributeParentID);
         }

         // bail if nothing supports this type
         if (supportedDETypeIDs.Count == 0)
         {
            return;
         }

         // apply the attribute to all the enumerations of the attribute's supported DE type.
         for (var i = 0; i < supportedDETypeIDs.Count; i++)
         {
            var tempDeTypeId = supportedDETypeIDs[i];
            // Each element type gets the full recursive support expansion, including any count,
            // shared or sub-type fields the new field brings.
            InternalAddEnumeratedFieldSupportedDomainElementType(fieldTypeId, tempDeTypeId);
         }
      }

      private void AddSharedEnumMemberAttributeToExistingDomainElementTypes(int fieldTypeId, int alternativeTypeID,
                                                                            HmIDCollection sharedEnumMembers, int collectionAttributeParentID)
      {
         var etmdb = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;
         // The parent field comes from the first shared member only. The caller runs this only
         // when at least one member was given.
         int parentFieldTypeID = etmdb.GetFieldTypeID(sharedEnumMembers[0]);

         HmIDCollection supportedDETypeIDs;

         if (collectionAttributeParentID == 0)
         {
            supportedDETypeIDs = SupportedDomainElementTypeIDs(parentFieldTypeID);
         }
         else
         {
            supportedDETypeIDs = SupportedDomainElementTypeIDs(collectionAttributeParentID);
         }

         // bail if no supported DE type is there
         if (supportedDETypeIDs.Count == 0)
         {
            return;
         }

         var alternativeName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);

         for (var i = 0; i < supportedDETypeIDs.Count; i++)
         {
            var tempDeTypeId = supportedDETypeIDs[i];
            // Links the new field to each element type that supports the parent field, using the
            // same recursive path as direct support additions.
            InternalAddEnumeratedFieldSupportedDomainElementType(fieldTypeId, tempDeTypeId);
         }
      }

      private void InternalAddSupportedDomainElementType(int domainElementTypeID, int domainElementFieldTypeID)
      {
         string tableName = null;
         var alternativeTypeID = GetAlternativeTypeID(domainElementFieldTypeID);
         var collectionFieldTypeParentID = GetCollectionFieldTypeParentID(domainElementFieldTypeID);
         var enumeratedTypeMemberParentID = GetEnumeratedTypeMemberParentID(domainElementFieldTypeID);
         // Fields nested in a collection get no support row of their own. The row is added only
         // when CollectionSuperParentID returns 0.
         int superCollectionParentID = DomainElementFieldTypeDataBrokerPriv.CollectionSuperParentID(this, 
                                                                                   enumeratedTypeMemberParentID,
                                                                                   collectionFieldTypeParentID, 0);

         if (superCollectionParentID == 0)
         {
            var sdetr = MetaDataCache.SupportedDomainElementType.NewSupportedDomainElementTypeRow();
            sdetr.DomainElementTypeID = domainElementTypeID;
            sdetr.DomainElementFieldTypeID = domainElementFieldTypeID;
            MetaDataCache.SupportedDomainElementType.AddSupportedDomainElementTypeRow(sdetr);

            if ( tableName == null )
            {
               tableName = DataConnection.AlternativeTypeDataBroker.GetName(alternativeTypeID);
            }

            // second field typeId for a collection is always a 'count' field
            if ((GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Collection) &&
                (enumeratedTypeMemberParentID == 0))
            {

               // Links the count field at ID + 1 to the same element type through the recursive
               // call. The enumerated-member check keeps member collections out, since their count
               // field is linked in InternalAddEnumeratedMemberAttribute.
               InternalAddEnumeratedFieldSupportedDomainElementType(domainElementFieldTypeID + 1, domainElementTypeID);
            }
         }

         // Enumerated fields also bring their shared-member field types and the fields supported
         // by each of their type members, each linked by the same recursive call. This runs even
         // when no support row was added above, and nested enumerations deepen the recursion.
         if ((GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Enumerated) ||
             (GetFieldDataType(domainElementFieldTypeID) == FieldDataType.Enumerated))
         {
            var fieldTypes = DataConnection.DomainElementFieldTypeDataBroker.GetSharedEnumeratedMemberFieldTypeIDs(domainElementFieldTypeID);
            for (var i = 0; i < fieldTypes.Count; i++)
            {
               InternalAddEnumeratedFieldSupportedDomainElementType(fieldTypes[i], domainElementTypeID);
            }

            // add any of the attributes for the sub-types
            var enumeratedTypeMembers =
               DataConnection.DomainElementFieldTypeDataBroker.GetEnumeratedTypeMemberIDs(domainElementFieldTypeID);
            var etmDb = DataConnection.DomainElementEnumeratedTypeMemberDataBroker;

            for (var i = 0; i < enumeratedTypeMembers.Count; i++)
            {
               string subTypeName = etmDb.GetName(enumeratedTypeMembers[i]);
               var supportedFieldTypeIDs = etmDb.SupportedFieldTypeIDs(enumeratedTypeMembers[i]);

               for (var j = 0; j < supportedFieldTypeIDs.Count; j++)
               {
                  InternalAddEnumeratedFieldSupportedDomainElementType(supportedFieldTypeIDs[j], domainElementTypeID);
               }
            }
         }
      }

      /// <summary>
      /// Takes the field type first and forwards to InternalAddSupportedDomainElementType. Calling
      /// through here is what makes the additions above recursive.
      /// </summary>
      private void InternalAddEnumeratedFieldSupportedDomainElementType(int subTypedFieldTypeID, int domainElementTypeID)
      {
         InternalAddSupportedDomainElementType(domainElementTypeID, subTypedFieldTypeID);
      }
   }
}
