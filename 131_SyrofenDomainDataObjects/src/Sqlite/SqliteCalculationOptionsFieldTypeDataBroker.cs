/*
 * Keeps calculation-option field types in the SQLite metadata cache consistent. Relabeling a
 * Collection field also relabels its companion count field, whose name is the collection's name
 * plus "Count". CollectionSuperParentID walks the chain of collection and enumerated-member
 * parents to find out whether the field is at the top of that chain, and the answer decides how
 * the count field is looked up. The ShowInComputeCenter flag is read and written directly on the
 * cached ModelingElementFieldType row.
 */
using System;
using System.Linq;
using System.Data;
using System.Data.Common;
using Syrofen.SQLite;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects.Sqlite
{
    public class SqliteCalculationOptionsFieldTypeDataBroker : 
        SqliteModelingElementFieldTypeDataBrokerBase, 
        ICalculationOptionsFieldTypeDataBroker
    {
        public SqliteCalculationOptionsFieldTypeDataBroker(ISqliteDataConnection dataConnection)
            : base(dataConnection)
        {
        }

        public override void SetLabel(int id, string label)
        {
            // The base label is written first. The SetLabel call at the end is this same override,
            // so it only goes further if the count field is itself a Collection.
            base.SetLabel(id, label);
            FieldDataType fieldDataType = GetFieldDataType(id);

            if (fieldDataType == FieldDataType.Collection)
            {
                string name = GetName(id);
                string countAttributeName = name + "Count";

                int collFieldId;
                // The walk starts at id, so it returns id only when id has no collection ancestor.
                // In that case the count field is found by name, element type and modeling element
                // type; otherwise it is found through GetCollectionFieldTypeID with 0.
                if (CollectionSuperParentID(GetEnumeratedTypeMemberParentID(id), id) == id)
                {
                    collFieldId = GetId(countAttributeName, GetElementTypeID(id), this.ModelingElementType(id));
                }
                else
                {
                    collFieldId = GetCollectionFieldTypeID(countAttributeName, 0);
                }

                SetLabel(collFieldId, label);
            }
        }

        public bool GetShowInComputeCenter(int fieldTypeID)
        {
            DataRow[] rows = this.MetaDataCache.ModelingElementFieldType.Select("FieldTypeID = " + fieldTypeID);
            // Exactly one row must match the ID; no match or several matches raise
            // ArgumentException.
            if (rows.Length != 1)
            {
                throw new ArgumentException();
            }
            var row = (MetaDataCache.ModelingElementFieldTypeRow)rows[0];
            // A null column reads as false.
            return (!row.IsShowInComputeCenterNull() && row.ShowInComputeCenter);
        }

        public void SetShowInComputeCenter(int fieldTypeID, bool value)
        {
            DataRow[] rows = this.MetaDataCache.ModelingElementFieldType.Select("FieldTypeID = " + fieldTypeID);
            if (rows.Length != 1)
            {
                throw new ArgumentException();
            }
            var row = (MetaDataCache.ModelingElementFieldTypeRow)rows[0];
            // Only the cached row changes here.
            row.ShowInComputeCenter = value;
        }

        /// <summary>
        /// Follows parents until an ID of 0 is reached and returns the last non-zero ID seen, or
        /// the start value if that was already 0. Example with no enum member: start 7,
        /// parent(7)=3, parent(3)=0, so it returns 3.
        /// </summary>
        private int CollectionSuperParentID(int enumeratedTypeMemberID, int collectionAttributeParentID)
        {
            int iEnumTypeMemID = enumeratedTypeMemberID;
            int iCollectionAttPrnt = collectionAttributeParentID;
            int iSuperPrnt = iCollectionAttPrnt;

            IEnumeratedTypeMemberDataBroker supportElementEnumTypeMemberBroker =
                this.DataConnection.SupportElementEnumeratedTypeMemberDataBroker;

            while (iCollectionAttPrnt != 0)
            {
                iSuperPrnt = iCollectionAttPrnt;
                if (iEnumTypeMemID == 0)
                {
                    iCollectionAttPrnt = this.GetCollectionFieldTypeParentID(iCollectionAttPrnt);
                }
                else
                {
                    // With an enumerated type member, the step goes through the member's field
                    // type: that field's collection parent becomes the next ID, and its enum
                    // parent becomes the next member.
                    int enumCollectionID = supportElementEnumTypeMemberBroker.GetFieldTypeID(iEnumTypeMemID);
                    iCollectionAttPrnt = this.GetCollectionFieldTypeParentID(enumCollectionID);

                    iEnumTypeMemID = this.GetEnumeratedTypeMemberParentID(enumCollectionID);
                }
            }

            return iSuperPrnt;

        }
    }
}
