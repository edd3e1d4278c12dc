/*
 * Maps modeling-element field types held in the MetaDataCache to the database tables and columns
 * behind them. New field types go through AddEnumeratedMemberFieldTypeImpl, which every public Add
 * overload reaches. It records a ModelingElementFieldType row for top-level fields and a
 * CollectionFieldType row for collection members. Lookups of element type, element type ID and
 * name try the ModelingElementFieldType row first and otherwise fall back through the collection
 * row. Schema changes (default value, data type, rename) resolve a table name and then alter that
 * column, and names are memoised in nameCache, which Dispose clears.
 */
using System;
using System.Data;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.DataObjects.Dao
   {
   #region Class DaoModelingElementFieldTypeDataBrokerBase
   public abstract class DaoModelingElementFieldTypeDataBrokerBase : 
      DaoFieldTypeDataBrokerBase, IModelingElementFieldTypeDataBroker
      {
      #region Constructors
      public DaoModelingElementFieldTypeDataBrokerBase(IDaoDataConnection dataConnection)
         : base(dataConnection)
         { }
      #endregion

      #region overridden methods
      /// <summary>
      /// Changes the database default of the column behind a top-level field type, and collection
      /// members return early. Any modeling element type not listed throws IndexOutOfRangeException
      /// before the column is touched.
      /// </summary>
      protected override void ChangeDefaultValue(int id, object value)
         {
         //Ignore attributes that are in collections
         if (this.GetCollectionFieldTypeParentID(id) != 0)
            return;

         string attributeName = this.GetName(id);

         string tableName;
         string tableAttributeName;
         FieldDataType attributeDataType = this.GetFieldDataType(id);
         // Matching Label and Notes by name first sends them to their fixed tables whatever the
         // field's element type.
         switch (attributeName)
            {
            case "Label":
               tableName = "HMIModelingElement";
               tableAttributeName = "Label";
               break;
            // Notes is stored in its own table, not beside Label in HMIModelingElement.
            case "Notes":
               tableName = "HMIModelingElementNotes";
               tableAttributeName = "Notes";
               break;
            default:
               switch (this.ModelingElementType(id))
                  {
                  case Syrofen.Domain.ModelingElementType.All:
                  case Syrofen.Domain.ModelingElementType.SupportElement:
                     tableName = "HMIModelingElement";
                     tableAttributeName = attributeName;
                     break;
                  // Domain elements use a table named after their element type, found through the
                  // domain element type broker from this field's element type ID.
                  case Syrofen.Domain.ModelingElementType.DomainElement:
                     tableName = DataConnection.DomainElementTypeDataBroker.GetName(this.GetElementTypeID(id));
                     tableAttributeName = attributeName;
                     break;
                  case Syrofen.Domain.ModelingElementType.SelectionSet:
                     tableName = "HMISelectionSet";
                     tableAttributeName = attributeName;
                     break;
                  // the tables that AddEnumeratedMemberFieldTypeImpl adds these types' columns to
                  case Syrofen.Domain.ModelingElementType.Scenario:
                     tableName = "HMIScenario";
                     tableAttributeName = attributeName;
                     break;
                  case Syrofen.Domain.ModelingElementType.EmbeddedStickyObject:
                     tableName = "HMIEmbeddedStickyObject";
                     tableAttributeName = attributeName;
                     break;
                  // Any other modeling element type, for example Profile, has no table mapping
                  // here.
                  default:
                     throw new System.IndexOutOfRangeException();
                  }
               break;
            }
         // GetTextLength supplies the column width that goes with the new default.
         ChangeColumnDefaultValue(
            this.Database,
            tableName,
            tableAttributeName,
            attributeDataType,
            GetTextLength(id),
            value);
         }
      /// <summary>
      /// Only Label and Notes can change data type; any other name throws IndexOutOfRangeException
      /// with no schema change.
      /// </summary>
      protected override void ChangeFieldDataType(int id, FieldDataType attributeDataType)
         {
         string attributeName = this.GetName(id);
         string tableName;
         string tableAttributeName;
         switch (attributeName)
            {
            case "Label":
               tableName = "HMIModelingElement";
               tableAttributeName = "Label";
               break;
            case "Notes":
               tableName = "HMIModelingElementNotes";
               tableAttributeName = "Notes";
               break;
            default:
               throw new System.IndexOutOfRangeException();
            }
         ChangeColumnDataType(this.Database, tableName, tableAttributeName, attributeDataType, GetTextLength(id));
         }

      /// <summary>
      /// Creates the base field type row through BasicAdd and then links it into the cache. A
      /// collectionParentID of 0 makes a top-level field registered under its name, modeling
      /// element type and element type ID. Any other value puts the name on a CollectionFieldType
      /// row, whose element type is later reached through the parent. Returns the new field type
      /// ID.
      /// </summary>
      protected virtual int AddEnumeratedMemberFieldTypeImpl(
         string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, int enumeratedTypeMemberID, int collectionParentID, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
         {
         int fieldTypeId = this.BasicAdd(type, enumeratedTypeMemberID, collectionParentID, serializeAsBinary);
         // sharedEnumMembers must be non-null; the public overloads pass an empty collection when
         // none is given. When it is non-empty, the row is flagged and one
         // SharedEnumeratedMemberFieldType row is added per listed member ID.
         if (sharedEnumMembers.Count > 0)
            {
            MetaDataCache.FieldTypeRow parentFieldTypeRow = this.FieldTypeRowFor(fieldTypeId);
            parentFieldTypeRow.IsSharedEnumeratedMember = true;
            for (int index = 0; index < sharedEnumMembers.Count; ++index)
               {
               this.MetaDataCache.SharedEnumeratedMemberFieldType.AddSharedEnumeratedMemberFieldTypeRow(
                  parentFieldTypeRow, this.MetaDataCache.EnumeratedTypeMember.FindByEnumeratedTypeMemberID(sharedEnumMembers[index]));
               }
            }

         if (collectionParentID == 0)
            {
            MetaDataCache.ModelingElementFieldTypeRow meRow = this.MetaDataCache.ModelingElementFieldType.NewModelingElementFieldTypeRow();
            meRow.Name = name;
            meRow.FieldTypeID = fieldTypeId;
            meRow.ModelingElementType = modelingElementType.ToString();
            meRow.ElementTypeID = elementTypeID;
            this.MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(meRow);
            }
         else
            {
            MetaDataCache.FieldTypeRow fieldTypeRow = this.FieldTypeRowFor(fieldTypeId);
            this.MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(fieldTypeRow, name);
            }
         return fieldTypeId;
         }

      protected override void UpdateCollectionFieldTypeIntoBinary(int id)
         {
         //this not supported for model attributes
         return;
         }

      /// <summary>
      /// Clears cached names before base disposal so no ID-to-name entries outlive the broker.
      /// </summary>
      protected override void Dispose(bool disposing)
         {
         this.nameCache.Clear();
         base.Dispose(disposing);
         }

      #endregion

      #region IModelingElementFieldTypeDataBroker Members
      /// <summary>
      /// Top-level field types parse the stored string case-insensitively. A collection member has
      /// no such row, so the call recurses on its parent collection field type ID until it reaches
      /// one that has.
      /// </summary>
      public ModelingElementType ModelingElementType(int attributeTypeID)
         {
         MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = ModelingElementFieldTypeRowFor(attributeTypeID);
         if (fieldTypeRow != null)
            return (ModelingElementType)Enum.Parse(typeof(ModelingElementType), fieldTypeRow.ModelingElementType, true);

         return ModelingElementType(FieldTypeRowFor(attributeTypeID).CollectionFieldTypeID);
         }
      /// <summary>
      /// Returns false when the ID has no top-level row, so collection members never match.
      /// Otherwise both the parsed type and the element type ID must agree.
      /// </summary>
      public bool Exists(int attributeTypeID, ModelingElementType type, int elementTypeID)
         {
         MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = this.ModelingElementFieldTypeRowFor(attributeTypeID);
         if (fieldTypeRow == null)
            return false;
         return ((ModelingElementType)Enum.Parse(typeof(ModelingElementType), fieldTypeRow.ModelingElementType) == type &&
            fieldTypeRow.ElementTypeID == elementTypeID);
         }
      /// <summary>
      /// Single quotes in the name are doubled so the DataTable.Select filter stays a valid string
      /// literal, and a null name is matched as empty. For example, O'Ring becomes Name =
      /// 'O''Ring'.
      /// </summary>
      public bool Exists(string name, ModelingElementType type, int elementTypeID)
         {
         MetaDataCache.ModelingElementFieldTypeRow[] selectRows = (MetaDataCache.ModelingElementFieldTypeRow[])this.MetaDataCache.ModelingElementFieldType.Select(
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "Name = '{0}' AND ModelingElementType = '{1}' AND ElementTypeID = '{2}'", (name ?? string.Empty).Replace("'", "''"), type.ToString(), elementTypeID.ToString()));
         return selectRows.Length > 0;
         }
      /// <summary>
      /// Convenience overloads chain down to the six-argument Add with binary serialization off and
      /// no shared members.
      /// </summary>
      public int Add(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID)
         {
         return this.Add(name, type, modelingElementType, elementTypeID, false);
         }
      public int Add(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, bool serializeAsBinary)
         {
         return this.Add(name, type, modelingElementType, elementTypeID, serializeAsBinary, new HmIDCollection());
         }
      /// <summary>
      /// Adds a top-level field: the enumerated member is the support element broker's null member
      /// ID and the collection parent is 0.
      /// </summary>
      public int Add(string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
         {
         return AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, elementTypeID,
            DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID, 0, serializeAsBinary, sharedEnumMembers);
         }
      public int AddEnumeratedMemberFieldType(
         string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, int enumeratedTypeMemberID, int collectionAttributeParentID, bool serializeAsBinary)
         {
         return AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, elementTypeID,
            enumeratedTypeMemberID, collectionAttributeParentID, serializeAsBinary, new HmIDCollection());
         }
      /// <summary>
      /// Collection members take the binary-serialization setting of their parent collection and
      /// use no enumerated member (0).
      /// </summary>
      public int AddFieldTypeForCollection(string name, ModelingElementType elementType, int modelingElementTypeID, FieldDataType type, int collectionAttributeParentID)
         {
         return this.AddEnumeratedMemberFieldTypeImpl(name, type, elementType, modelingElementTypeID,
            0, collectionAttributeParentID, this.GetIsSerializedAsBinary(collectionAttributeParentID), new HmIDCollection());
         }
      /// <summary>
      /// Lists the top-level field type IDs of one element type. They are filtered by the active
      /// data set type's product filter when that filter is non-empty, and returned sorted
      /// ascending.
      /// </summary>
      public HmIDCollection FieldTypeIDs(ModelingElementType type, int elementTypeID)
         {
         string activeProductFilter = this.DataConnection.DomainDataSetTypeDataBroker.GetActiveProductFilter(this.DataConnection.ActiveDataSetTypeID);

         MetaDataCache.ModelingElementFieldTypeRow[] selectRows = (MetaDataCache.ModelingElementFieldTypeRow[])this.MetaDataCache.ModelingElementFieldType.Select(
            string.Format(System.Globalization.CultureInfo.InvariantCulture, "ModelingElementType = '{0}' AND ElementTypeID = {1}", type, elementTypeID));
         HmIDCollection ids = new HmIDCollection(selectRows.Length);
         for (int index = 0; index < selectRows.Length; index++)
            {
            // An empty filter keeps every row; otherwise each field's own product filtering
            // decides.
            if (String.IsNullOrEmpty(activeProductFilter) ||
               FieldLibrary.GetIsFieldIncludedByProduct(this.GetFilteringByProduct(selectRows[index].FieldTypeID), activeProductFilter))
               {
               ids.Add(selectRows[index].FieldTypeID);
               }
            }

         //Selection Set Element IDs is stored differently from the pure Selection Set Element IDs collection for graphical selection sets
         //So the collection is not shown by default, so always show it.
         if (type == Syrofen.Domain.ModelingElementType.Scenario ||
            (type == Syrofen.Domain.ModelingElementType.SelectionSet && elementTypeID != 0))
            {
            ids.Add(this.MetaDataCache.ModelingElementFieldType.FindByModelingElementTypeElementTypeIDName(Syrofen.Domain.ModelingElementType.SelectionSet.ToString(), 0, "SelectionSetElementIDs").FieldTypeID);
            }
         // Sorting after the extra ID is appended puts it in order with the rest.
         ids.Sort();
         return ids;
         }
      /// <summary>
      /// Same fallback as ModelingElementType: a collection member resolves through its parent
      /// collection field type.
      /// </summary>
      public int GetElementTypeID(int attributeTypeID)
         {
         MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = ModelingElementFieldTypeRowFor(attributeTypeID);
         if (fieldTypeRow != null)
            return fieldTypeRow.ElementTypeID;

         return GetElementTypeID(FieldTypeRowFor(attributeTypeID).CollectionFieldTypeID);
         }
      /// <summary>
      /// Looks up the top-level row first, then the collection row. An ID found in neither throws
      /// ApplicationException with a localized message.
      /// </summary>
      public override string GetName(int id)
         {
         string attributeName = (string)this.nameCache[id];
         if (attributeName == null)
            {
            //Try first to seach in the ModelingElementFieldTypes table
            MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = this.ModelingElementFieldTypeRowFor(id);
            if (fieldTypeRow != null)
               {
               attributeName = fieldTypeRow.Name;
               }
            //If we didnt find this field type in ModelingElementFieldTypes, perhaps it is with the collection components
            else
               {
               MetaDataCache.CollectionFieldTypeRow collectionFieldTypeRow =
                  this.MetaDataCache.CollectionFieldType.FindByCollectionFieldTypeID(id);
               if (collectionFieldTypeRow != null)
                  {
                  attributeName = collectionFieldTypeRow.Name;
                  }
               else //Attribute was not found
                  {
                  throw new ApplicationException(TextManager.Current["hdd.error.FieldTypeIdDoesNotExist"]);
                  }
               }

            //Only cache the result if we are disconnected.
            if ((this.DataConnection == null) ||
               (this.DataConnection.ConnectionMode == ConnectionMode.Default))
               {
               this.nameCache[id] = attributeName;
               }
            }
         return attributeName;
         }
      /// <summary>
      /// Resolves a name to an ID: the top-level row for this element type comes first, otherwise
      /// the collection field type of that name.
      /// </summary>
      public int GetId(string name, int elementTypeId, ModelingElementType modelingElementType)
         {
         MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = this.ModelingElementFieldTypeRowFor(name, elementTypeId, modelingElementType);
         if (fieldTypeRow != null)
            return fieldTypeRow.FieldTypeID;

         //Check for graphical selection sets
         if (modelingElementType == Syrofen.Domain.ModelingElementType.SelectionSet &&
            name == "SelectionSetElementIDs")
               {
               return GetId(name, elementTypeId, Syrofen.Domain.ModelingElementType.SelectionSet);
               }

         return GetCollectionFieldTypeID(name, elementTypeId);
         }
      /// <summary>
      /// Renames the cached row, and the cached entry only if that name was already cached. It then
      /// renames the column in the table that GetTableName resolves. It expects a top-level field
      /// type, since it reads the ModelingElementFieldType row directly.
      /// </summary>
      public override void SetName(int id, string name)
         {
         MetaDataCache.ModelingElementFieldTypeRow fieldTypeRow = this.ModelingElementFieldTypeRowFor(id);
         string oldName = fieldTypeRow.Name;
         fieldTypeRow.Name = name;
         if (this.nameCache[id] != null)
            this.nameCache[id] = name;

         string tableName = GetTableName(id);
         RenameField(this.Database, tableName, oldName, name);
         }
      #endregion

      #region Member methods
      public string GetTableName(int id)
         {
         return GetTableNameImpl(id, GetElementTypeID(id));
         }
      #endregion

      #region Private helper methods
      /// <summary>
      /// Picks the table from where the field sits. A collection member not under an enumerated
      /// member uses the collection attribute table built from the numerical engine type's name for
      /// refTypeId and the collection's name. A plain field uses that numerical engine type name
      /// itself. Anything under an enumerated member uses that member's name from the broker for
      /// its modeling element type.
      /// </summary>
      private string GetTableNameImpl(int id, int refTypeId)
         {
         string fullTableName;

         int enumId = GetEnumeratedTypeMemberParentID(id);
         int collectionAttributeId = GetCollectionFieldTypeParentID(id);
         int nullEnumID = DataConnection.SupportElementEnumeratedTypeMemberDataBroker.NullEnumeratedTypeMemberID;

         //The item is in a collection and not below an enum
         if (collectionAttributeId != 0 && enumId == nullEnumID)
            {
            fullTableName = DaoSupportElementFieldTypeDataBrokerBase.GetCollectionAttributeTableName(
               DataConnection.NumericalEngineTypeDataBroker.GetName(refTypeId), GetName(collectionAttributeId));
            }
         //The item is not below an enum
         else if (enumId == nullEnumID)
            {
            fullTableName = DataConnection.NumericalEngineTypeDataBroker.GetName(refTypeId);
            }
         else //(enumId != nullEnumID)
            {
            fullTableName = DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(ModelingElementType(id)).GetName(enumId);
            }
         return fullTableName;
         }
      #endregion

      #region Private member variables
      /// <summary>
      /// Both overloads delegate to MetaDataCacheLibrary and may return null, which callers treat
      /// as a field that is not top-level.
      /// </summary>
      private MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor(int id)
         {
         return MetaDataCacheLibrary.ModelingElementFieldTypeRowFor(this.MetaDataCache, id);
         }
      private MetaDataCache.ModelingElementFieldTypeRow ModelingElementFieldTypeRowFor(
         string name, int elementTypeId, ModelingElementType modelingElementType)
         {
         return MetaDataCacheLibrary.ModelingElementFieldTypeRowFor(this.MetaDataCache, name, elementTypeId, modelingElementType);
         }
      /// <summary>
      /// Maps field type ID to name: GetName fills it, SetName updates it and Dispose clears it.
      /// </summary>
      private IHmIDToObjectDictionary nameCache = new HmIDToObjectHashtable();
      #endregion
      }
   #endregion
   }
