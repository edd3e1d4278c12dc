/*
 * Reads and edits domain element type definitions held in the shared MetaDataCache tables, keyed
 * by domain element type ID, and walks their parent hierarchy through each row's ParentID. Which
 * alternative types a type supports is derived from its SupportedDomainElementType rows and their
 * DomainElementFieldType parent rows. That set is cached per type in an instance dictionary that
 * lives until Dispose. SetParentID ties the pieces together: it compares field types between a
 * type and its new base. It then hands shared ones to the subclass's RefactorFieldTypesUp, or
 * fills in alternative records through other brokers, before writing the new parent. Several
 * lookups re-sort the tables' shared DefaultView before searching it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Syrofen.Support.Library;
using Syrofen.Support.OOP;
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public abstract class DomainElementTypeDataBrokerBase : ElementTypeDataBrokerBase,
        IDomainElementTypeDataBroker, IDomainElementTypeDataBrokerUpdatable
    {
        #region Private Members

        #endregion

        #region Protected Members

        #region Refactor Field Types

        /// <summary>
        /// Subclasses implement this; in this class it is called from SetParentID with the field
        /// types shared by a type and one of its bases, and from RefactorFieldTypeUp with a single
        /// ID.
        /// </summary>
        protected abstract void RefactorFieldTypesUp(HmIDCollection commonFieldTypeIDs, int elementTypeID,
            int parentElementTypeID, int alternativeTypeID);

        /// <summary>
        /// Subclasses implement this; in this class only RefactorFieldTypeDown calls it.
        /// </summary>
        protected abstract void RefactorFieldTypesDown(HmIDCollection commonFieldTypeIDs, int elementTypeID,
            int parentElementTypeID, int alternativeTypeID);

        #endregion

        #region DomainElementTypeRowFor

        /// <summary>
        /// The typed-table find returns null for an unknown ID, which Exists relies on; every other
        /// caller here reads a column straight away and so needs an existing ID.
        /// </summary>
        protected MetaDataCache.DomainElementTypeRow DomainElementTypeRowFor(int id)
        {
            return MetaDataCache.DomainElementType.FindByDomainElementTypeID(id);
        }

        #endregion

        #region RefactorAdd...

        /// <summary>
        /// For each domain data set of the active data set type, orders the alternatives and then
        /// creates a record for every element of this domain element type and every alternative
        /// that lacks one.
        /// </summary>
        protected virtual void RefactorAddAlternativeRecords(int domainElementTypeID, int alternativeTypeID)
        {
            IAlternativeRecordDataBroker rb =
                DataConnection.AlternativeRecordDataBroker(alternativeTypeID, domainElementTypeID);
            IAlternativeManagerDataBroker ab = DataConnection.AlternativeManagerDataBroker(alternativeTypeID);
            IDomainElementManagerDataBroker feb =
                DataConnection.DomainElementManagerDataBroker(domainElementTypeID);

            HmIDCollection domainDataSetIDs =
                DataConnection.DomainDataSetDataBroker.DomainDataSetIDs(DataConnection.ActiveDataSetTypeID);
            for (int domainDataSetIndex = 0; domainDataSetIndex < domainDataSetIDs.Count; domainDataSetIndex++)
            {
                int domainDataSetID = domainDataSetIDs[domainDataSetIndex];
                HmIDCollection alternativeIDs = ab.ElementIDs(domainDataSetID);
                // Sorting by ID first gives a stable starting order before parents are swapped
                // ahead of their children.
                alternativeIDs.Sort();
                for (int alternativeIndex = 0; alternativeIndex < alternativeIDs.Count; alternativeIndex++)
                {
                    int alternativeID = alternativeIDs[alternativeIndex];
                    int parentAlternativeID = ab.GetParentID(alternativeID);
                    if (parentAlternativeID != 0)
                    {
                        // Single pass with one swap per item: for IDs [3,5,7] where 7 is the
                        // parent of 3, index 0 finds the parent at index 2 and the list becomes
                        // [7,5,3]; later items see their parent earlier and are left alone.
                        if (alternativeIDs.IndexOf(parentAlternativeID) > alternativeIndex)
                        {
                            // We need to flip around parent alts so they always come before 
                            // their children

                            // Get the position of their parent
                            int originalIndexOfParent = alternativeIDs.IndexOf(parentAlternativeID);
                            // This item is where the parent was -- move it to its new index
                            alternativeIDs[originalIndexOfParent] = alternativeID;
                            // This is the parent, move it to its proper location
                            alternativeIDs[alternativeIndex] = parentAlternativeID;
                        }
                    }
                }
                // The element list is read once per data set and reused for every alternative in
                // it.
                HmIDCollection elementIDs = feb.ElementIDs(domainDataSetID);

                for (int alternativeIndex = 0; alternativeIndex < alternativeIDs.Count; alternativeIndex++)
                {
                    int alternativeID = alternativeIDs[alternativeIndex];
                    // An alternative with parent 0 gets a base record, any other a child record.
                    bool alternativeIsUncalculated = ab.GetParentID(alternativeID) == 0;
                    for (int elementIndex = 0; elementIndex < elementIDs.Count; elementIndex++)
                    {
                        int elementID = elementIDs[elementIndex];
                        // Only missing records are inserted, so running this again over the same
                        // data adds nothing already initialized.
                        if (rb.IsRecordInitialized(elementID, alternativeID) == false)
                        {
                            try
                            {
                                if (alternativeIsUncalculated)
                                {
                                    rb.InsertBaseRecord(elementID, alternativeID);
                                }
                                else
                                {
                                    rb.InsertChildRecord(elementID, alternativeID);
                                }
                            }
                            catch (Exception e)
                            {
                                // An insert failure is traced at Release level and the loop goes
                                // on with the next element.
                                TraceLibrary.WriteLine(HmTraceLevel.Release, GetType(), "RefactorAddAlternativeRecords",
                                    e);
                            }
                        }
                    }
                }
            }
        }

        #endregion

        #region Private Dictionaries
        /// <summary>
        /// Maps a domain element type ID to the set of alternative type IDs it supports directly,
        /// not through a parent; the bool values are always true. It is created on first use and
        /// dropped on Dispose.
        /// </summary>
        private Dictionary<int, IDictionary<int,bool>> supportedAlternativeTypeIDsCache;
    
        /// <summary>
        /// On a cache miss, collects the AlternativeTypeID of each field type row linked to this
        /// type's SupportedDomainElementType rows. It stores the result and returns the cached
        /// dictionary itself, so callers must copy it before changing it.
        /// </summary>
        protected IDictionary<int,bool> SupportedAlternativeTypeIDsDic(int domainElementTypeID)
        {
            if (supportedAlternativeTypeIDsCache == null)
            {
                supportedAlternativeTypeIDsCache = new Dictionary<int, IDictionary<int, bool>>();
            }
            IDictionary<int,bool> retVal;
            if (!supportedAlternativeTypeIDsCache.TryGetValue(domainElementTypeID, out retVal))
            {
                retVal = new Dictionary<int,bool>();
                DataView deftView = MetaDataCache.SupportedDomainElementType.DefaultView;
                // FindRows searches on the view's sort key, so the shared view is sorted by type
                // ID before every lookup.
                deftView.Sort = "DomainElementTypeID";
                foreach (DataRowView sdetRow in deftView.FindRows(domainElementTypeID))
                {
                    object firdRow =
                       sdetRow.Row.GetParentRow("DomainElementFieldTypeSupportedDomainElementType");
                    // Rows without a DomainElementFieldTypeRow parent contribute nothing.
                    if (firdRow is MetaDataCache.DomainElementFieldTypeRow)
                    {
                        MetaDataCache.DomainElementFieldTypeRow fieldRow =
                            (MetaDataCache.DomainElementFieldTypeRow)firdRow;
                        // Indexer assignment lets several field types of the same alternative type
                        // collapse to one key.
                        retVal[fieldRow.AlternativeTypeID] = true;

                    }
                }
                supportedAlternativeTypeIDsCache.Add(domainElementTypeID, retVal);
            }
            return retVal;
        }
        #endregion
        #endregion

        #region IDomainElementTypeDataBroker
        public string GetName(int id)
        {
            return DomainElementTypeRowFor(id).Name;
        }

        public virtual void SetName(int id, string name)
        {
            MetaDataCache.DomainElementTypeRow d = DomainElementTypeRowFor(id);

            string oldName = d.Name;

            d.Name = name;
        }

        public string GetLabel(int id)
        {
            return DomainElementTypeRowFor(id).Label;
        }

        public void SetLabel(int id, string name)
        {
            DomainElementTypeRowFor(id).Label = name;
        }

        public string GetNotes(int id)
        {
            return DomainElementTypeRowFor(id).Notes;
        }

        public void SetNotes(int id, string notes)
        {
            DomainElementTypeRowFor(id).Notes = notes;
        }

        /// <summary>
        /// Sorts the shared DefaultView by Name and finds an exact match; an unknown name throws an
        /// InvalidOperationException with a localized message rather than returning a sentinel.
        /// </summary>
        public int GetId(string name)
        {
            DataView elementTypeView = MetaDataCache.DomainElementType.DefaultView;
            elementTypeView.Sort = "Name";

            int index = elementTypeView.Find(name);

            if (index < 0)
            {
                throw new InvalidOperationException(TextManager.Current["ex_NameNotFound", name]);
            }

            MetaDataCache.DomainElementTypeRow row =
                (MetaDataCache.DomainElementTypeRow) elementTypeView[index].Row;
            return row.DomainElementTypeID;
        }

        public bool IsValidName(string name)
        {
            // Any name, null or empty included, is reported valid.
            return true;
        }

        public bool IsStandardType(int id)
        {
            return DomainElementTypeRowFor(id).IsStandardType;
        }

        public virtual void Delete(int id)
        {
            MetaDataCache.DomainElementType.RemoveDomainElementTypeRow(DomainElementTypeRowFor(id));
        }

        public int GetOrderIndex(int domainElementTypeID)
        {
            MetaDataCache.DomainElementTypeRow row = DomainElementTypeRowFor(domainElementTypeID);
            if (row.IsOrderIndexNull())
            {
                // A row whose OrderIndex is null reads as 0.
                return 0;
            }
            return row.OrderIndex;
        }

        public void SetOrderIndex(int domainElementTypeID, int orderIndex)
        {
            DomainElementTypeRowFor(domainElementTypeID).OrderIndex = orderIndex;
        }

        /// <summary>
        /// Changes the row's key, then repoints FieldType rows that reference this domain element
        /// type; e.g. oldId 12 selects rows with ReferencedElementType equal to the DomainElement
        /// name and ReferencedTypeId 12, and sets them to newId.
        /// </summary>
        public virtual void SetID(int oldId, int newId)
        {
            DomainElementTypeRowFor(oldId).DomainElementTypeID = newId;
            DataRow[] referencingRows = MetaDataCache.FieldType.Select(
                string.Format(CultureInfo.InvariantCulture, @"ReferencedElementType = '{0}' AND ReferencedTypeId = {1}",
                    ReferencedElementType.DomainElement,
                    oldId));
            foreach (DataRow row in referencingRows)
            {
                row[@"ReferencedTypeId"] = newId;
            }
        }

        public void RefactorFieldTypeUp(int commonFieldTypeID, int elementTypeID, int parentElementTypeID,
            int alternativeTypeID)
        {
            // Wraps the single ID in a collection so one refactoring path serves both single and
            // batch calls.
            RefactorFieldTypesUp(new HmIDCollection(new[] {commonFieldTypeID}), elementTypeID, parentElementTypeID,
                alternativeTypeID);
        }


        public void RefactorFieldTypeDown(int commonFieldTypeID, int elementTypeID, int parentElementTypeID,
            int alternativeTypeID)
        {
            RefactorFieldTypesDown(new HmIDCollection(new[] {commonFieldTypeID}), elementTypeID, parentElementTypeID,
                alternativeTypeID);
        }

        public int Add(string name, DomainElementShapeType shapeType)
        {
            // A parent ID of 0 adds the type at the top of the hierarchy.
            return Add(name, shapeType, 0);
        }


        public virtual int Add(string name, DomainElementShapeType shapeType, int parentDomainElementTypeID)
        {
            // The row is added with empty text fields, the standard-type flag from DataLibrary and
            // the ParentID column's default value, and the requested parent is assigned
            // afterwards.
            MetaDataCache.DomainElementTypeRow newRow = MetaDataCache.DomainElementType.AddDomainElementTypeRow(
                name,
                shapeType.ToString(),
                string.Empty,
                string.Empty,
                DataLibrary.IsStandardElementType(),
                (int) MetaDataCache.DomainElementType.ParentIDColumn.DefaultValue,
                string.Empty, -1);
            newRow.ParentID = parentDomainElementTypeID;

            return newRow.DomainElementTypeID;
        }

        public bool Exists(int domainElementTypeID)
        {
            // True only when a row with this ID is in the cached table.
            return DomainElementTypeRowFor(domainElementTypeID) != null;
        }

        public bool Exists(string domainElementTypeName)
        {
            // Re-sorts the shared view by Name; Find returns -1 when no row has that name.
            MetaDataCache.DomainElementType.DefaultView.Sort = "Name";
            return MetaDataCache.DomainElementType.DefaultView.Find(domainElementTypeName) > -1;
        }

        public HmIDCollection DomainElementTypeIDs()
        {
            return DomainElementTypeIDs(false);
        }

        /// <summary>
        /// Without base types, only types with no child types are returned; each row runs a
        /// ChildIDs select to decide that.
        /// </summary>
        public HmIDCollection DomainElementTypeIDs(bool includeBaseTypes)
        {
            DataRowCollection rowCollection = MetaDataCache.DomainElementType.Rows;
            HmIDCollection retVal = new HmIDCollection(rowCollection.Count);
            for (int i = 0; i < rowCollection.Count; i++)
            {
                int id = ((MetaDataCache.DomainElementTypeRow) rowCollection[i]).DomainElementTypeID;
                if (includeBaseTypes || ChildIDs(id, false).Count == 0)
                {
                    retVal.Add(id);
                }
            }
            return retVal;
        }

        /// <summary>
        /// Walks from the type up to the root and keeps the highest type that directly supports the
        /// alternative type. For a chain 5→3→1 where 3 and 1 support it, the result is 1; if none
        /// does, the type itself is returned.
        /// </summary>
        public int GetBaseParentIDSupportingAlternativeTypeID(int domainElementTypeID, int alternativeTypeID)
        {
            int retVal = domainElementTypeID;
            int loopInt = domainElementTypeID;
            while (loopInt != ElementTypeDataBrokerBase.Null)
            {
                if (SupportedAlternativeTypeIDsDic(loopInt).ContainsKey(alternativeTypeID))
                {
                    retVal = loopInt;
                }
                loopInt = GetParentID(loopInt);
            }
            return retVal;
        }

        /// <summary>
        /// Unlike the method above, stops at the nearest type, starting with itself, that has a
        /// supported row for the field type. It returns 0 if the walk passes the root without a
        /// match.
        /// </summary>
        public int GetBaseParentIDSupportingFieldTypeID(int domainElementTypeID, int fieldTypeID)
        {
            int retVal = domainElementTypeID;
            while (retVal != 0)
            {
                if (MetaDataCache.SupportedDomainElementType.FindByDomainElementTypeIDDomainElementFieldTypeID(retVal,
                    fieldTypeID) != null)
                {
                    break;
                }
                retVal = GetParentID(retVal);
            }
            return retVal;
        }

        public DomainElementShapeType DomainElementShapeType(int domainElementTypeID)
        {
            // The shape is stored as the enum member's name; a stored string that is not a member
            // name makes Enum.Parse throw.
            return (DomainElementShapeType) Enum.Parse(typeof (DomainElementShapeType),
                DomainElementTypeRowFor(domainElementTypeID).DomainElementShapeType);
        }

        public void DomainElementShapeType(int domainElementTypeID, DomainElementShapeType domainElementShapeType)
        {
            DomainElementTypeRowFor(domainElementTypeID).DomainElementShapeType = domainElementShapeType.ToString();
        }

        /// <summary>
        /// Checks direct support first and, unless inherited support is excluded, recurses through
        /// the parents until a parent ID equal to Null ends with false.
        /// </summary>
        public bool SupportsAlternativeType(int domainElementTypeID, int alternativeTypeID, bool excludeInherited)
        {
            if (SupportedAlternativeTypeIDsDic(domainElementTypeID).ContainsKey(alternativeTypeID))
            {
                return true;
            }

            if (excludeInherited == false)
            {
                int parentId = GetParentID(domainElementTypeID);
                if (parentId == ElementTypeDataBrokerBase.Null)
                {
                    return false;
                }
                return SupportsAlternativeType(parentId, alternativeTypeID, excludeInherited);
            }

            return false;
        }


        /// <summary>
        /// Gathers the distinct result record type IDs behind this type's own result field types,
        /// not its parents'. Hashtable keys remove duplicates, so the output order follows the
        /// Hashtable, not the rows.
        /// </summary>
        public HmIDCollection SupportedResultRecordTypeIDs(int domainElementTypeID)
        {
            MetaDataCache.DomainElementTypeRow typeRow = DomainElementTypeRowFor(domainElementTypeID);
            MetaDataCache.DomainElementResultFieldTypeRow[] fieldRows =
                typeRow.GetDomainElementResultFieldTypeRows();
            Hashtable ht = new Hashtable();
            for (int c = 0; c < fieldRows.Length; c++)
            {
                ht[fieldRows[c].ResultRecordFieldTypeRow.ResultRecordTypeID] = true;
            }
            IDictionaryEnumerator ide = ht.GetEnumerator();
            HmIDCollection retVal = new HmIDCollection(ht.Count);
            while (ide.MoveNext())
            {
                retVal.Add((int) ide.Key);
            }
            return retVal;
        }

        public int GetParentID(int elementTypeID)
        {
            return DomainElementTypeRowFor(elementTypeID).ParentID;
        }

        /// <summary>
        /// Returns the topmost ancestor, or the type itself when it has no parent.
        /// </summary>
        public int GetBaseParentID(int elementTypeID)
        {
            // Climbs until the parent is Null; for 9→4→2 with 2 having no parent, lastID ends as
            // 2.
            int hierarchyParentID = GetParentID(elementTypeID);
            if (hierarchyParentID == ElementTypeDataBrokerBase.Null)
            {
                return elementTypeID;
            }
            int lastID;
            do
            {
                lastID = hierarchyParentID;
                hierarchyParentID = GetParentID(lastID);
            } while (hierarchyParentID != ElementTypeDataBrokerBase.Null);
            return lastID;
        }

        public virtual void SetParentID(int elementTypeID, int parentID)
        {
            // First, we need to check the element for any presupplied 
            // alternative types for which it needs to add missing records 
            // from the new base
            HmIDCollection baseCollection = new HmIDCollection();

            if (DomainElementTypeRowFor(elementTypeID).ParentID != 0)
            {
                baseCollection.Add(parentID);
            }
            else
            {
                int parentTemp = parentID;
                do
                {
                    baseCollection.Insert(0, parentTemp);
                    parentTemp = DomainElementTypeRowFor(parentTemp).ParentID;
                } while (parentTemp != 0);
            }
            // Makes sure records for a given alternative type are added at most once, even when
            // several bases support it.
            Dictionary<int, bool> refactoredAlternativeTypes = new Dictionary<int, bool>();
            foreach (int baseID in baseCollection)
            {
                // Includes alternative types the base inherits from its own parents.
                HmIDCollection alternativeIDs = SupportedAlternativeTypeIDs(baseID);
                for (int alternativeIndex = 0; alternativeIndex < alternativeIDs.Count; alternativeIndex++)
                {
                    int alternativeTypeID = alternativeIDs[alternativeIndex];
                    HmIDCollection oldFieldTypeIDs =
                        DataConnection.DomainElementFieldTypeDataBroker.FieldTypeIDs(alternativeTypeID, baseID);
                    HmIDCollection newFieldTypeIDs =
                        DataConnection.DomainElementFieldTypeDataBroker.FieldTypeIDs(alternativeTypeID, elementTypeID);
                    // A hash of the element's field types lets the intersection keep the base's
                    // order while checking each ID in constant time.
                    IDictionary newFieldTypeHashtable = new Hashtable(newFieldTypeIDs.Count);
                    for (int i = 0; i < newFieldTypeIDs.Count; i++)
                    {
                        newFieldTypeHashtable.Add(newFieldTypeIDs[i], true);
                    }

                    HmIDCollection commonIDs = new HmIDCollection(oldFieldTypeIDs.Count);
                    for (int i = 0; i < oldFieldTypeIDs.Count; i++)
                    {
                        if (newFieldTypeHashtable.Contains(oldFieldTypeIDs[i]))
                        {
                            commonIDs.Add(oldFieldTypeIDs[i]);
                        }
                    }
                    // The element supports the alternative type directly, so the shared field
                    // types go to the refactoring step with the base as parent.
                    if (SupportsAlternativeType(elementTypeID, alternativeTypeID, true))
                    {
                        // If the element type supports the type itself, then 
                        // we just need to refactor the common fields to the child
                        if (commonIDs.Count > 0)
                        {
                            RefactorFieldTypesUp(commonIDs, elementTypeID, baseID, alternativeIDs[alternativeIndex]);
                        }
                    }
                    else if (SupportsAlternativeType(baseID, alternativeTypeID, true))
                    {
                        // If the element doesn't support that type, just copy the records if
                        // they're available in the base
                        bool refactored = false;
                        refactoredAlternativeTypes.TryGetValue(alternativeTypeID, out refactored);
                        if (!refactored)
                        {
                            RefactorAddAlternativeRecords(elementTypeID, alternativeTypeID);
                            refactoredAlternativeTypes[alternativeTypeID] = true;
                        }
                    }
                    // In every branch, including when the alternative type is only inherited, the
                    // element's support rows for the shared field types are dropped.
                    for (int c = 0; c < commonIDs.Count; c++)
                    {
                        DataConnection.DomainElementFieldTypeDataBroker.DropSupportedDomainElementType(elementTypeID,
                            commonIDs[c]);
                    }
                }
            }
            // The new parent is written only after all the moves above.
            DomainElementTypeRowFor(elementTypeID).ParentID = parentID;
        }

        /// <summary>
        /// Selects direct children by ParentID; when recursive, each child is followed by its own
        /// descendants, e.g. 1 with children 2 and 3, and 2 with child 4, gives [2,4,3].
        /// </summary>
        public HmIDCollection ChildIDs(int elementTypeID, bool recursive)
        {
            MetaDataCache.DomainElementTypeRow[] childRows =
                (MetaDataCache.DomainElementTypeRow[])
                    MetaDataCache.DomainElementType.Select(string.Format(CultureInfo.InvariantCulture,
                        "ParentID = {0}", elementTypeID));
            HmIDCollection retVal = new HmIDCollection(childRows.Length);
            for (int i = 0; i < childRows.Length; i++)
            {
                retVal.Add(childRows[i].DomainElementTypeID);
                if (recursive)
                {
                    retVal.AddRange(ChildIDs(childRows[i].DomainElementTypeID, recursive));
                }
            }
            return retVal;
        }

        public DomainElementTypeDataBrokerBase(IDataConnection dataConnection) : base(dataConnection)
        {
        }
        #endregion

        #region IDomainElementTypeDataBrokerUpdateable


        public Syrofen.Support.Support.HmIDCollection SupportedAlternativeTypeIDs(int domainElementTypeID)
        {
            return SupportedAlternativeTypeIDs(domainElementTypeID, false);
        }

        /// <summary>
        /// A type without a parent, or a call that excludes inherited types, gets the direct set as
        /// is. Otherwise the cached set is copied before the parent's full set, found recursively,
        /// is merged in, so the cache stays direct-only.
        /// </summary>
        public Syrofen.Support.Support.HmIDCollection SupportedAlternativeTypeIDs(int domainElementTypeID,
            bool excludeInherited)
        {
            IDictionary<int,bool> dic = SupportedAlternativeTypeIDsDic(domainElementTypeID);

            IDictionary<int,bool> retVal = dic;

            if (excludeInherited == false && GetParentID(domainElementTypeID) != 0)
            {
                retVal = new Dictionary<int, bool>(dic.Count);
                foreach (KeyValuePair<int,bool> item in dic) {
                    retVal.Add(item.Key, item.Value);
                }
                HmIDCollection alternativeIDs = SupportedAlternativeTypeIDs(GetParentID(domainElementTypeID));

                for (int i = 0; i < alternativeIDs.Count; i++)
                {
                    retVal[alternativeIDs[i]] = true;
                }
            }
            HmIDCollection retIDs = new HmIDCollection(retVal.Count);
            foreach (KeyValuePair<int,bool> key in retVal) {
                retIDs.Add(key.Key);
            }
            return retIDs;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            // The cache is dropped after the base has disposed.
            supportedAlternativeTypeIDsCache = null;
        }
    }
}
