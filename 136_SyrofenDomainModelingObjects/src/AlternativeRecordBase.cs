/*
 * Gives access to the values one alternative holds for one domain element type. It translates
 * field names to field type IDs and passes reads, writes, local/inherited switches and reader
 * creation to an alternative record data broker, keyed by the alternative's ID. The alternative,
 * broker and domain element type are fixed at construction, while the alternative's ID and type
 * are read through the alternative on each call. Data readers are built by resolving the requested
 * field names into a broker-side reader broker that the abstract NewAlternativeRecordDataReader
 * wraps. When no names are given, every non-LongBinary field of the type is used.
 */
using System;
using System.Collections;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.Library;

namespace Syrofen.Domain.ModelingObjects
{
    //*****************************************************************************
    //
    //	Class AlternativeRecordBase
    //
    //*****************************************************************************
	public abstract class AlternativeRecordBase : IAlternativeRecord, IAlternativeRecordEx
    {
        //=============================================================================
        //
        //	Class AlternativeRecordBase - Implementation
        //
        //=============================================================================
        public AlternativeRecordBase(IAlternative alternative, IAlternativeRecordDataBroker dataBroker, int domainElementTypeID)
        {
            // The three values are held for the record's lifetime. The domain element type scopes
            // GetValues and the readers, and the alternative supplies the ID and type on each
            // call.
            this.alternative = alternative;
            this.alternativeRecordDataBroker = dataBroker;
            this.domainElementTypeID = domainElementTypeID;
        }


		//-----------------------------------------------------------------------------
		#region Public Methods
		//-----------------------------------------
		//	Alternative() - BEGIN
		//-----------------------------------------
		//
        public virtual IAlternative Alternative
        {
            get
            {
                return (alternative);
            }
        }
		//
		//-----------------------------------------
		//	Alternative() - END
		//-----------------------------------------


		//-----------------------------------------
		//	IsLocal() - BEGIN
		//-----------------------------------------
		//
		public virtual bool IsLocal(int elementID)
		{
			// Asks the broker about the element's record in this alternative. MakeLocal and
			// MakeInherited below switch the same record state through the same broker and
			// alternative ID.
			return (this.AlternativeRecordDataBroker.IsRecordLocal(elementID, AlternativeID));
		}
		//
		//-----------------------------------------
		//	IsLocal() - / END
		//-----------------------------------------


		//-----------------------------------------
		//	MakeLocal() - BEGIN
		//-----------------------------------------
		//
		public virtual void MakeLocal(int elementID)
		{
			this.AlternativeRecordDataBroker.MakeRecordLocal(elementID, this.AlternativeID);
		}
		//
		//-----------------------------------------
		//	MakeLocal() - END
		//-----------------------------------------


		//-----------------------------------------
		//	MakeInherited() - BEGIN
		//-----------------------------------------
		//
		public virtual void MakeInherited(int elementID)
		{
			this.AlternativeRecordDataBroker.MakeRecordInherited(elementID, this.AlternativeID);
		}
		//
		//-----------------------------------------
		//	MakeInherited() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetValue() - BEGIN
		//-----------------------------------------
		//
		public virtual object GetValue(int elementID, int fieldTypeID, UnitConversionManager.UnitIndex unit)
		{
            return (this.AlternativeRecordDataBroker.GetValue(elementID, this.AlternativeID, fieldTypeID));
		}
		//
		//-----------------------------------------
		//	GetValue() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetValue() - BEGIN
		//-----------------------------------------
		//
		public virtual object GetValue(int elementID, string fieldName, UnitConversionManager.UnitIndex unit)
		{
			// Resolves the name to a field type ID through the alternative's type on every call,
			// then calls the virtual ID overload. A subclass that overrides the ID overload
			// therefore changes this one too.
			return (GetValue(elementID, FieldTypeID(fieldName), unit));
		}
		//
		//-----------------------------------------
		//	GetValue() - END
		//-----------------------------------------


		//-----------------------------------------
		//	SetValue() - BEGIN
		//-----------------------------------------
		//
		public virtual void SetValue(int elementID, int fieldTypeID, UnitConversionManager.UnitIndex unit, object newVal)
		{
            this.AlternativeRecordDataBroker.SetValue(elementID, this.AlternativeID, fieldTypeID, false, newVal);
		}
		//
		//-----------------------------------------
		//	SetValue() - END
		//-----------------------------------------


		//-----------------------------------------
		//	SetValue() - BEGIN
		//-----------------------------------------
		//
		public virtual void SetValue(int elementID, string fieldName, UnitConversionManager.UnitIndex unit, object newVal)
		{
			// Resolves the name first, then goes through the virtual ID overload, like the
			// name-based GetValue.
			SetValue(elementID, FieldTypeID(fieldName), unit, newVal);
		}
		//
		//-----------------------------------------
		//	SetValue() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetValues() - BEGIN
		//-----------------------------------------
		//
		public virtual IDictionary GetValues(int fieldTypeID, UnitConversionManager.UnitIndex unit)
		{
			// Returns one field's values for the elements of this record's domain element type in
			// this alternative, as a dictionary built by the broker.
			return (AlternativeRecordDataBroker.GetValues(AlternativeID, fieldTypeID, DomainElementTypeID));
		}
		//
		//-----------------------------------------
		//	GetValues() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetValues() - BEGIN
		//-----------------------------------------
		//
		public virtual IDictionary GetValues(string fieldName, UnitConversionManager.UnitIndex unit)
		{
			return (GetValues(FieldTypeID(fieldName), unit));
		}
		//
		//-----------------------------------------
		//	GetValues() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetDataReader() - BEGIN
		//-----------------------------------------
		//
		public IAlternativeRecordDataReader GetDataReader()
		{
			// A null name list selects every field type of the alternative and domain element type
			// except LongBinary ones; GetFieldTypeIDs applies this rule.
			return (GetDataReader(null));
		}
		//
		//-----------------------------------------
		//	GetDataReader() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetDataReader() - BEGIN
		//-----------------------------------------
		//
		public IAlternativeRecordDataReader GetDataReader(string[] fieldTypeNames)
        {
            // Field names are resolved first. The broker then creates a reader broker scoped to
            // this alternative, this record's domain element type and the alternative type, and
            // the subclass wraps it.
            HmIDCollection fieldTypeIDs = GetFieldTypeIDs(fieldTypeNames);

			IAlternativeRecordDataReaderBroker broker = this.AlternativeRecordDataBroker.NewAlternativeRecordDataReaderBroker(AlternativeID, DomainElementTypeID, Alternative.AlternativeTypeID, fieldTypeIDs);
			return (NewAlternativeRecordDataReader(broker));
		}
		//
		//-----------------------------------------
		//	GetDataReader() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetDataReader() - BEGIN
		//-----------------------------------------
		//
		public IDisposableEnumerable<IEnumeratorDataAccessor> GetDataReader(string[] fieldTypeNames, FilterContextCollection filterContexts, SortContextCollection sortContexts)
		{
			// This overload needs the extended broker interface. A broker without it makes the
			// call throw NotSupportedException before any work is done.
			if (!(AlternativeRecordDataBroker is IAlternativeRecordDataBrokerEx))
			{
				throw new NotSupportedException();
			}

			// fieldTypeNames must not be null here, because its Length is read directly; the other
			// overloads treat null as all fields. Each name is resolved through the alternative
			// type to a field type object.
			IFieldType[] fieldTypes = new IFieldType[fieldTypeNames.Length];
			for (int i = 0; i < fieldTypeNames.Length; i++)
			{
				fieldTypes[i] = this.Alternative.AlternativeType().FieldType(fieldTypeNames[i]);
			}

			// Unlike the other readers, this one is not scoped to the record's domain element
			// type. Filters and sorts are handed to the broker as given.
			return ((IAlternativeRecordDataBrokerEx)AlternativeRecordDataBroker).NewAlternativeRecordDataReaderEnumerable(AlternativeID, Alternative.AlternativeTypeID, fieldTypes, filterContexts, sortContexts);
		}
		//
		//-----------------------------------------
		//	GetDataReader() - END
		//-----------------------------------------


		//-----------------------------------------
		//	GetDataReader() - BEGIN
		//-----------------------------------------
		//
		public IAlternativeRecordDataReader GetDataReader(string[] fieldTypeNames, int domainElementTypeID)
        {
            // Only the reader broker uses the caller's domain element type. When fieldTypeNames is
            // null, the field list still comes from this record's own domain element type.
            HmIDCollection fieldTypeIDs = GetFieldTypeIDs(fieldTypeNames);

			IAlternativeRecordDataReaderBroker broker = this.AlternativeRecordDataBroker.NewAlternativeRecordDataReaderBroker(AlternativeID, domainElementTypeID, Alternative.AlternativeTypeID, fieldTypeIDs);
			return (NewAlternativeRecordDataReader(broker));
		}
		//
		//-----------------------------------------
		//	GetDataReader() - END
		//-----------------------------------------
        
        #endregion




        #region Protected Members

		//-----------------------------------------
		//	AlternativeRecordDataBroker() - BEGIN
		//-----------------------------------------
		//
		protected virtual IAlternativeRecordDataBroker AlternativeRecordDataBroker
		{
			get
			{
				return (this.alternativeRecordDataBroker);
			}
		}
		//
		//-----------------------------------------
		//	AlternativeRecordDataBroker() - END
		//-----------------------------------------


		//-----------------------------------------
		//	AlternativeID() - BEGIN
		//-----------------------------------------
		//
		protected virtual int AlternativeID
		{
			get
			{
				return (Alternative.Id);
			}
		}
		//
		//-----------------------------------------
		//	AlternativeID() - END
		//-----------------------------------------


		//-----------------------------------------
		//	DomainElementTypeID() - BEGIN
		//-----------------------------------------
		//
		protected virtual int DomainElementTypeID
		{
			get
			{
				return (this.domainElementTypeID);
			}
		}
		//
		//-----------------------------------------
		//	DomainElementTypeID() - END
		//-----------------------------------------


		//-----------------------------------------
		//	NewAlternativeRecordDataReader() - BEGIN
		//-----------------------------------------
		//
        protected abstract IAlternativeRecordDataReader NewAlternativeRecordDataReader(IAlternativeRecordDataReaderBroker dataReaderBroker);
		//
		//-----------------------------------------
		//	NewAlternativeRecordDataReader() - END
		//-----------------------------------------
        
        #endregion Protected Members

		#region Private Members


        //-----------------------------------------
        //	FieldTypeID() - BEGIN
        //-----------------------------------------
        //
        protected int FieldTypeID(string fieldName)
        {
		    // Resolves a name against the alternative's type; every name-based GetValue, SetValue
		    // and GetValues overload relies on it.
		    return (Alternative.AlternativeType().FieldType(fieldName).Id);
        }
        //
        //-----------------------------------------
        //	FieldTypeID() - END
        //-----------------------------------------


        //-----------------------------------------
        //	GetFieldTypeIDs() - BEGIN
        //-----------------------------------------
        //
        private HmIDCollection GetFieldTypeIDs(string[] fieldTypeNames)
        {
            HmIDCollection fieldTypeIDs;

			// Both branches use the domain element field type broker reached through the record
			// broker's connection.
			IDomainElementFieldTypeDataBroker dataBroker = AlternativeRecordDataBroker.Connection.DomainElementFieldTypeDataBroker;
			int alternativeTypeID = Alternative.AlternativeTypeID;
			if (fieldTypeNames == null)
			{
                // A copy: the broker hands on the list it caches, which the removal below must not change.
                fieldTypeIDs = new HmIDCollection();
                fieldTypeIDs.AddRange(dataBroker.FieldTypeIDs(alternativeTypeID, DomainElementTypeID));
                // Walks backwards so that removing an entry never shifts one not yet visited.
                // LongBinary fields are left out of readers built with no name list.
                for (int i = fieldTypeIDs.Count - 1; i >= 0; i--)
				{
                    if (dataBroker.GetFieldDataType(fieldTypeIDs[i]) == FieldDataType.LongBinary)
					{
                        // Remove works by value and takes out the first matching ID.
                        fieldTypeIDs.Remove(fieldTypeIDs[i]);
					}
				}
			}
			else
			{
                // Capacity matches the name count. The IDs keep the order of the given names, and
                // each is resolved within the alternative type.
                fieldTypeIDs = new HmIDCollection(fieldTypeNames.Length);
				for (int i = 0; i < fieldTypeNames.Length; i++)
				{
                    fieldTypeIDs.Add(dataBroker.GetId(fieldTypeNames[i], alternativeTypeID));
				}
			}

            return (fieldTypeIDs);
        }
        //
        //-----------------------------------------
        //	GetFieldTypeIDs() - END
        //-----------------------------------------
        
        #endregion Private Members


		private readonly IAlternative alternative;
		private readonly IAlternativeRecordDataBroker alternativeRecordDataBroker;
		private readonly int domainElementTypeID;
    }
}
