/*
 * Defines the field base classes for domain element values: binary, collection, enumerated and
 * integer. Each kind comes with an alternative variant that pins reads and writes to one
 * alternative chosen through ActiveAlternativeID. Every constructor hands its arguments straight
 * to DomainElementFieldBase. Collection fields wrap stored data in list managers, built either
 * from a serialized byte array or from a table fetched from the alternative record broker. Integer
 * fields compute statistics through the broker first and fall back to in-memory calculation when
 * the broker throws.
 */
using System;
using System.Data;
using Syrofen.Domain.DataObjects;
using DataLibrary = Syrofen.Domain.DataObjects.DataLibrary;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    #region Binary

	public class DomainElementBinaryFieldBase : DomainElementFieldBase
	{
        public DomainElementBinaryFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}
	}

	/// <summary>
	/// ActiveAlternativeID starts at 0 and must be set before values are read or written, because
	/// AlternativeID() returns it instead of the base choice of alternative.
	/// </summary>
	public abstract class DomainElementBinaryAlternativeFieldBase : DomainElementBinaryFieldBase, IAlternativeField
	{
        private int alternativeID;
        public int ActiveAlternativeID { get { return alternativeID;  } set { alternativeID = value; } }
		
        /// <summary>
        /// Finds the alternative with ActiveAlternativeID in the manager for this field's
        /// alternative type, then returns that alternative's record for this field's element type;
        /// the cast assumes the element found is an IAlternative.
        /// </summary>
        public override IAlternativeRecord AlternativeRecord()
        {
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public DomainElementBinaryAlternativeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        /// <summary>
        /// Base value access asks this method which alternative to use, so every read and write
        /// goes to the pinned alternative.
        /// </summary>
        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }
	}

    #endregion
    #region Collection

	public abstract class DomainElementCollectionFieldBase : DomainElementFieldBase, ICollectionField
	{
        /// <summary>
        /// Cached id of the companion Count field; 0 means it has not been looked up yet.
        /// </summary>
        private int countFieldTypeId;
		
        /// <summary>
        /// Fields serialized as binary deserialize the stored bytes into a fresh empty collection
        /// table for this field; other fields get their table straight from the broker for this
        /// element and the current alternative. Either way a new list manager wraps the table on
        /// every call.
        /// </summary>
        public override object GetValue(int elementID)
		{
            if (FieldType.IsSerializedAsBinary)
            {
                return NewCollectionFieldListManager(DataLibrary.DeserializeCollectionValue((byte[])base.GetValue(elementID), AlternativeRecordDataBroker.GetEmptyCollectionTable(Id)));
            }
            return NewCollectionFieldListManager(AlternativeRecordDataBroker.GetCollectionValue(elementID, AlternativeID(), Id));
		}

        /// <summary>
        /// Subclasses may override this factory; the default casts FieldType to
        /// IDomainElementFieldType to get the alternative type it passes on.
        /// </summary>
        protected virtual ICollectionFieldListManager NewCollectionFieldListManager(DataTable dataTable)
        {
            return new DomainElementCollectionFieldListManager(DomainDataSet, FieldType, dataTable, AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker, ((IDomainElementFieldType)FieldType).AlternativeType);
        }
		
        /// <summary>
        /// The value must be an InMemoryCollectionFieldListManagerBase, otherwise the cast throws
        /// before anything is written.
        /// </summary>
        public override void SetValue(int elementID, bool makeLocal, object value)
		{
            LogSetValueContext(elementID);
            if (FieldType.IsSerializedAsBinary)
            {
                DataTable dataTable = ((InMemoryCollectionFieldListManagerBase)value).DataTable;                
                base.SetValue(elementID, makeLocal, DataLibrary.SerializeCollectionValue(dataTable));
                // Keeps the companion Count field in step with the stored table, so a table of 3
                // rows writes 3 for this element and alternative.
                AlternativeRecordDataBroker.SetValue(elementID, AlternativeID(), CountFieldTypeId, dataTable.Rows.Count);
            }
            else
            {
                // When no bulk operation is running and the element is a prototype, the table is
                // copied to every alternative in which this element has a local record;
                // alternatives without a local record are skipped. In every other case only the
                // current alternative is written.
                if (AlternativeRecordDataBroker.Connection.DomainDataSetDataBroker.CurrentBulkOperationState == BulkOperationType.None
                    && AlternativeRecordDataBroker.Connection.PrototypeDomainElementManagerDataBroker(DomainElementType.Id).IsPrototype(elementID))
                {
                    HmIDCollection alternativeIDs = DomainDataSet.AlternativeManager(AlternativeType.Id).ElementIDs();
                    for (int i = 0; i < alternativeIDs.Count; i++)
                    {
                        int alternativeID = alternativeIDs[i];
                        if (AlternativeRecordDataBroker.IsRecordLocal(elementID, alternativeID))
                        {
                            AlternativeRecordDataBroker.SetCollectionValue(elementID, alternativeID, Id, ((InMemoryCollectionFieldListManagerBase)value).DataTable);
                        }
                    }
                }
                else
                {
                    AlternativeRecordDataBroker.SetCollectionValue(elementID, AlternativeID(), Id, ((InMemoryCollectionFieldListManagerBase)value).DataTable);
                }
            }
		}
		
        /// <summary>
        /// Bulk reads work only for binary-serialized fields: each byte array in the base
        /// dictionary, keyed by element id, is deserialized into its own list manager.
        /// </summary>
        public override System.Collections.IDictionary GetValues()
		{
            if(FieldType.IsSerializedAsBinary)
            {                
                var tempStorage = (IHmIDToObjectDictionary)base.GetValues();
                IHmIDToObjectDictionary returnValue = DictionaryLibrary.NewHmIDToObjectDictionary(tempStorage.Count);
                IHmIDToObjectDictionaryEnumerator enumerator = tempStorage.GetEnumerator();
                while (enumerator.MoveNext())
                {
                    returnValue[enumerator.Int32Key] = NewCollectionFieldListManager(DataLibrary.DeserializeCollectionValue((byte[])enumerator.Value, AlternativeRecordDataBroker.GetEmptyCollectionTable(Id)));
                }
                return returnValue;
            }
            throw new NotSupportedException();
		}
		
        /// <summary>
        /// Bulk writes are not supported for collection fields in either storage mode.
        /// </summary>
        public override void SetValues(SetValuesOperation operation, object value)
		{
            throw new NotSupportedException();
        }

        /// <summary>
        /// Each get returns a new manager over an empty table, so callers never share one default
        /// instance.
        /// </summary>
        public override object DefaultValue
        {
            get
            {
                return NewCollectionFieldListManager(AlternativeRecordDataBroker.GetEmptyCollectionTable(FieldType.Id));
            }
        }

        public ICollectionFieldListManager GetEmptyCollectionFieldListManager()
        {
            return NewCollectionFieldListManager(AlternativeRecordDataBroker.GetEmptyCollectionTable(Id));
        }

        public DomainElementCollectionFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}

        /// <summary>
        /// The companion field is found by name, the field name plus "Count", so a field named
        /// "Items" looks up "ItemsCount" in the same alternative type. A nonzero id is cached; a
        /// zero result is not, so the lookup is repeated on the next access.
        /// </summary>
        protected int CountFieldTypeId
        {
            get
            {
                if (countFieldTypeId == 0)
                {
                    countFieldTypeId = AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker.GetId(Name + "Count", AlternativeType.Id);
                }
                return countFieldTypeId;
            }
        }
	}

	/// <summary>
	/// Pins the collection field to one alternative, so the GetValue and SetValue paths above use
	/// ActiveAlternativeID wherever they call AlternativeID().
	/// </summary>
	public abstract class DomainElementCollectionAlternativeFieldBase : DomainElementCollectionFieldBase, IAlternativeField
	{
        private int alternativeID;
        public int ActiveAlternativeID { get { return alternativeID;  } set { alternativeID = value; } }
		
        public override IAlternativeRecord AlternativeRecord()
        {
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public DomainElementCollectionAlternativeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }
	}

    #endregion
    #region Enumerated

	public abstract class DomainElementEnumeratedFieldBase : DomainElementFieldBase, IEnumeratedField
	{
        /// <summary>
        /// Wraps each member of the field type's enumeration in order, one wrapper per member; an
        /// enumeration with no members gives an empty array.
        /// </summary>
        public IEnumeratedMember[] GetEnumeratedMembers()
        {
            IEnumeratedTypeMember[] enumeratedTypeMembers = FieldType.GetEnumeratedTypeMembers();
            IEnumeratedMember[] returnValue = new IEnumeratedMember[enumeratedTypeMembers.Length];
            for (int i = 0; i < enumeratedTypeMembers.Length; i++)
            {
                returnValue[i] = new GenericDomainElementEnumeratedMember(enumeratedTypeMembers[i], this, DomainElementType.Id, AlternativeType.Id, DomainDataSet.FieldManager);
            }
            return returnValue;
        }
        
        public DomainElementEnumeratedFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
		{
		}
	}

	/// <summary>
	/// Pins the enumerated field to one alternative; ActiveAlternativeID must be set before use.
	/// </summary>
	public abstract class DomainElementEnumeratedAlternativeFieldBase : DomainElementEnumeratedFieldBase, IAlternativeField
	{
        private int alternativeID;
        public int ActiveAlternativeID { get { return alternativeID;  } set { alternativeID = value; } }
		
        public override IAlternativeRecord AlternativeRecord()
        {
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public DomainElementEnumeratedAlternativeFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }
	}

    #endregion
    #region Integer
    public abstract class DomainElementIntegerFieldBase : DomainElementFieldBase, ISelectableFieldStatistics
    {
        public DomainElementIntegerFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        /// <summary>
        /// Resolves the filters against the active scenario. When that gives resultsFlags 0 and
        /// there are no alternative filters, the broker is asked directly using the domain element
        /// filters. If that throws with no element filters either, the statistics are computed in
        /// memory over all values. Any other case, including a broker failure under element
        /// filters, selects the matching element ids with all filters. The statistics are then
        /// computed over those ids, trying the broker first and falling back to memory.
        /// </summary>
        public double[] GetStatistics(StatisticType[] statTypes, FilterContextCollection filterContexts)
        {
            int resultsFlags;
            FilterContextCollection domainElementFilterContexts;
            FilterContextCollection alternativeFilterContexts;
            IScenario scenario = (IScenario)DomainDataSet.ScenarioManager.Element(ActiveScenarioID());

            if (filterContexts == null)
            {
                // A null argument is treated as an empty filter collection, which allows the quick
                // broker path.
                filterContexts = new FilterContextCollection();
            }

            FilterContextLibrary.InitializeFilterContextCollections(filterContexts, 0, scenario,
                out domainElementFilterContexts, out alternativeFilterContexts, out resultsFlags);

            if (resultsFlags == 0)
            {
                if (alternativeFilterContexts == null || alternativeFilterContexts.Count == 0)
                {
                    try
                    {
                        return AlternativeRecordDataBroker.GetStatisticValues(AlternativeID(), Id, DomainElementType.Id, statTypes, domainElementFilterContexts);
                    }
                    catch
                    {
                        // GetValues returns every element, so the in-memory fallback here is only
                        // correct when no element filter applies; otherwise control falls through
                        // to the id selection below.
                        if (domainElementFilterContexts == null || domainElementFilterContexts.Count == 0)
                        {
                            var values = GetValues();
                            return StatisticsLibrary.GetStatisticValues(values, statTypes);
                        }
                    }
                }
            }

            // The delayed id collection is disposed when the block ends, after the statistics are
            // computed; both casts to HmIDCollection assume that concrete type.
            using (IHmIDDelayedCollection idsToConsider = ((ISelectableManager)DomainDataSet.DomainElementManager(DomainElementType.Id)).SelectElementIDs(new SortContextCollection(), filterContexts))
            {
                if (idsToConsider.Count > 0)
                {
                    var local = new FilterContextCollection { IdsToFilter = (HmIDCollection)idsToConsider };
                    try
                    {
                        return AlternativeRecordDataBroker.GetStatisticValues(AlternativeID(), Id, DomainElementType.Id, statTypes, local);
                    }
                    catch
                    {
                        var values = GetValues((HmIDCollection)idsToConsider);
                        return StatisticsLibrary.GetStatisticValues(values, statTypes);
                    }
                }
                // No matching elements gives zeros, one per requested statistic; asking for 3
                // types returns {0, 0, 0}.
                return new double[statTypes.Length];
            }

        }

        /// <summary>
        /// Computes the statistics over all elements with no filters, since null filters are
        /// replaced by an empty collection.
        /// </summary>
        public double[] GetStatistics(StatisticType[] statTypes)
        {
            return GetStatistics(statTypes, null);
        }
    }
    #endregion
    #region Element Alternative Integer
    /// <summary>
    /// Integer field pinned to one alternative; statistics and value access use
    /// ActiveAlternativeID.
    /// </summary>
    public abstract class DomainElementAlternativeIntegerFieldBase : DomainElementIntegerFieldBase, IAlternativeField
    {
        private int alternativeID;
        public int ActiveAlternativeID { get { return alternativeID;  } set { alternativeID = value; } }
        
        public override IAlternativeRecord AlternativeRecord()
        {
            IAlternative alternative = (IAlternative)DomainDataSet.AlternativeManager(AlternativeType.Id).Element(ActiveAlternativeID);
            return alternative.AlternativeRecord(DomainElementType.Id);
        }

        public DomainElementAlternativeIntegerFieldBase(IDomainDataSet domainDataSet, IFieldType fieldType, IDomainElementType domainElementType, IAlternativeRecordDataBroker alternativeRecordDataBroker)
            :
            base(domainDataSet, fieldType, domainElementType, alternativeRecordDataBroker)
        {
        }

        protected override int AlternativeID()
        {
            return ActiveAlternativeID;
        }
    }
    #endregion
}
