using System.Xml.Serialization;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.DataObjects.Dao
   {
   #region Class DaoModelingElementFieldTypeDataBroker
   public sealed class DaoModelingElementFieldTypeDataBroker : DaoModelingElementFieldTypeDataBrokerBase
      {
      #region Constructors
      public DaoModelingElementFieldTypeDataBroker(IDaoDataConnection dataConnection)
         : base(dataConnection)
         { }
      #endregion

      #region overridden methods
      /// <summary>
      /// Registers the field type in the metadata cache, then makes the matching column or table so
      /// the stored schema follows the metadata.
      /// </summary>
      protected override int AddEnumeratedMemberFieldTypeImpl(
         string name, FieldDataType type, ModelingElementType modelingElementType, int elementTypeID, int enumeratedTypeMemberID, int collectionParentID, bool serializeAsBinary, HmIDCollection sharedEnumMembers)
         {
         int fieldTypeID = base.AddEnumeratedMemberFieldTypeImpl(name, type, modelingElementType, elementTypeID, enumeratedTypeMemberID, collectionParentID, serializeAsBinary, sharedEnumMembers);

         string baseTableName = null;
         string baseTableKey = null;

         // Supports not listed here, including SupportElementGraphical, leave the table name null,
         // so no base column is added for them and collection columns go to a null table.
         switch (modelingElementType)
            {
            case Syrofen.Domain.ModelingElementType.SupportElement:
               baseTableName = "HMIModelingElement";
               baseTableKey = "ElementID";
               break;
            case Syrofen.Domain.ModelingElementType.SelectionSet:
            case Syrofen.Domain.ModelingElementType.Profile:
               baseTableName = "HMISelectionSet";
               baseTableKey = "SelectionSetID";
               break;
            case Syrofen.Domain.ModelingElementType.Scenario:
               baseTableName = "HMIScenario";
               baseTableKey = "ScenarioID";
               break;
            case Syrofen.Domain.ModelingElementType.EmbeddedStickyObject:
               baseTableName = "HMIEmbeddedStickyObject";
               baseTableKey = "EmbeddedStickyObjectID";
               break;
               break;
            }


         // Zero means the field is not inside any collection, at any depth.
         int superCollectionParentID = CollectionSuperParentID(enumeratedTypeMemberID, collectionParentID, modelingElementType);
         if (superCollectionParentID == 0 && type != FieldDataType.Collection)
            {
            // Notes lives in its own table, so it gets no column in the base table.
            if ((name != "Notes") &&
                (baseTableName != null))
               {
               //The only fields that go in itemInfo are these base fields: Name, Notes, and Label, all of which already exist in the database
               //since they exist in the natural "meta" model, so just make sure this field isn't already added first.
               if (!DaoDataBrokerBase.FieldExists(this.Database, baseTableName, name))
                  {
                  // Brokers are disconnected before the table is changed.
                  DataConnection.DisconnectBrokers();
                  AddNewColumn(this.Database, baseTableName, name, type, 255, TypeLibrary.DefaultValueFor(type));
                  }
               }
            }
         else if (type == FieldDataType.Collection)
            {
            // The GIS ID collection keeps its own table and count handling, so nothing is created
            // for it here.
            if (name != "HMIModelingElementGISIDs")
               {
               //Create a new collection table for this collection.
               string collectionAttributeTableName = GetCollectionAttributeTableName(modelingElementType, name);
               if (!DaoDataBrokerBase.TableExists((this.Database), collectionAttributeTableName))
                  {
                  CreateCollectionAttributeTable(this.Database, collectionAttributeTableName, baseTableName, baseTableKey);
                  }
               //Keep track of the number of entries that each collection row has.
               AddCollectionCountFieldType(superCollectionParentID, name, enumeratedTypeMemberID, 0, modelingElementType);

               //Keep track count field in the base class.
               AddNewColumn(this.Database, baseTableName, name + "Count", FieldDataType.Integer, 255, 0);
               }
            }
         else if (name != "GISID")
            {
            //Add the field to the appropriate subtable.
            string collectionName = GetName(superCollectionParentID);
            // Nested fields go into the table of the outermost collection, not of their direct
            // parent.
            string tableName = GetCollectionAttributeTableName(modelingElementType, collectionName);
            AddNewColumn(this.Database, tableName, name, type, 255, TypeLibrary.DefaultValueFor(type));
            }
         return fieldTypeID;
         }
      #endregion

      #region Member methods
      /// <summary>
      /// Walks up the collection parents until a parent ID of 0 is reached and returns the last
      /// nonzero parent, or 0 when the field has no parent at all.
      /// </summary>
      private int CollectionSuperParentID(int enumeratedTypeMemberID, int collectionAttributeParentID, ModelingElementType modelingElementType)
         {
         int memberId = enumeratedTypeMemberID;
         int parentId = collectionAttributeParentID;
         int topLevelCollectionParentID = parentId;

         IEnumeratedTypeMemberDataBroker enumTypeDataBroker = base.DataConnection.ModelingElementEnumeratedTypeMemberDataBroker(modelingElementType);
         while (parentId != 0)
            {
            topLevelCollectionParentID = parentId;
            // Without an enum member the parent is looked up from the parent ID itself; with one,
            // the walk goes through the member's field type and moves to that type's own member
            // parent.
            if (memberId == 0)
               {
               parentId = this.GetCollectionFieldTypeParentID(parentId);
               }
            else
               {
               int typeId = enumTypeDataBroker.GetFieldTypeID(memberId);
               parentId = this.GetCollectionFieldTypeParentID(typeId);
               memberId = this.GetEnumeratedTypeMemberParentID(typeId);
               }
            }
         return topLevelCollectionParentID;
         }

      ///<summary>
      /// Multilple collections (ex: manning tables) are allowed on a single element (ex: machine items) 
      /// Each collection may have different counts.  To make our life easier on the C# side, alwys
      /// store the count of the collection next to the name.
      /// 
      /// So this code adds "SomeInt" as well as "Count" as a column for each
      /// </summary>
      private void AddCollectionCountFieldType(int collectionFieldTypeParentID, string name, int enumeratedTypeMemberID, int elementTypeID, ModelingElementType modelingElementType)
         {
         // The count field is read only and starts at 0, since it is derived from the number of
         // collection rows.
         int fieldTypeId = BasicAdd(FieldDataType.Integer, enumeratedTypeMemberID, collectionFieldTypeParentID, false);
         MetaDataCache.FieldTypeRow fieldTypeRow = this.FieldTypeRowFor(fieldTypeId);
         fieldTypeRow.DefaultValue = TypeLibrary.SerializeToString(FieldDataType.Integer, 0);
         fieldTypeRow.IsReadOnly = true;

         // A nested collection files its count under its parent collection; a top level one files
         // it as a modeling element field.
         if (collectionFieldTypeParentID != 0)
            {
            this.MetaDataCache.CollectionFieldType.AddCollectionFieldTypeRow(fieldTypeRow, name + "Count");
            }
         else
            {
            MetaDataCache.ModelingElementFieldTypeRow meRow = this.MetaDataCache.ModelingElementFieldType.NewModelingElementFieldTypeRow();
            meRow.Name = name + "Count";
            meRow.FieldTypeID = fieldTypeId;
            meRow.ElementTypeID = elementTypeID;
            meRow.ModelingElementType = modelingElementType.ToString();
            this.MetaDataCache.ModelingElementFieldType.AddModelingElementFieldTypeRow(meRow);
            }
         }

      #region Static Methods

      /// <summary>
      /// Table names take the form "&lt;ModelingElementType&gt;_&lt;collection&gt;", e.g. Scenario
      /// with "Costs" gives "Scenario_Costs", except for the GIS ID collection, which keeps its own
      /// name.
      /// </summary>
      public static string GetCollectionAttributeTableName(ModelingElementType modelingElementType, string collectionName)
         {
         //Keep these items within the main HMIModelingElementGISIDs collection.
         if (collectionName == "HMIModelingElementGISIDs")
            return collectionName;

         // Invariant culture keeps table names the same under every locale.
         return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}_{1}", modelingElementType.ToString(), collectionName);
         }
      #endregion

      #endregion
      }
   #endregion
   }
