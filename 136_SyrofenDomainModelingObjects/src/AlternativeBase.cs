/*
 * Represents one alternative as a tree element. It answers questions about its type, fields,
 * referenced scenarios and per-domain-element-type records by handing them to its manager, the
 * data set's field manager and its data broker. Records are built on first request through the
 * abstract NewAlternativeRecord factory. They are then cached for the life of this object, keyed
 * by domain element type ID. Nothing caches the alternative type ID; it is read from the data
 * broker on each use and also serves as the tree element type ID.
 */
using System.Collections;
using System.Collections.Specialized;
using Syrofen.Domain.DataObjects;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	//*****************************************************************************
	//
	//	Class AlternativeBase
	//
	//*****************************************************************************
	public abstract class AlternativeBase : TreeElementBase, IAlternative
	{
		//=============================================================================
		//
		//	Class AlternativeBase - Implementation
		//
		//=============================================================================
		public AlternativeBase(int id, IAlternativeManager manager, IAlternativeManagerDataBroker dataBroker)
			: base(id, manager, dataBroker)
		{
		}


        //-----------------------------------------------------------------------------
        #region Public Methods

		public override string ToString()
		{
			return (Label);
		}

		//-----------------------------------------
		//	AlternativeTypeID() - BEGIN
		//-----------------------------------------
		//
		public virtual int AlternativeTypeID
		{
			get
			{
				// Fetched from the data broker by this alternative's Id on every access.
				// ElementTypeID, AlternativeType() and AlternativeFields() all go through it.
				return (AlternativeManagerDataBroker.GetAlternativeTypeID(this.Id));
			}
		}
		//
		//-----------------------------------------
		//	AlternativeTypeID() - END
		//-----------------------------------------


		//-----------------------------------------
		//	AlternativeType() - BEGIN
		//-----------------------------------------
		//
		public virtual IAlternativeType AlternativeType()
		{
			// Resolves the type object from the owning data set's type definition, so each call
			// costs one broker lookup for the ID.
			return (this.Manager.DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeID));
		}
		//
		//-----------------------------------------
		//	AlternativeType() - END
		//-----------------------------------------


		//-----------------------------------------
		//	AlternativeRecord() - BEGIN
		//-----------------------------------------
		//
		public virtual IAlternativeRecord AlternativeRecord(int domainElementTypeID)
		{
            // The dictionary returns null for a key it does not hold. A missing record and a
            // stored null therefore look the same, and either one triggers creation below.
            IAlternativeRecord alternativeRecord = (IAlternativeRecord)AlternativeRecords[domainElementTypeID];
            if (alternativeRecord == null)
            {
                // This may walk up to an ancestor domain element type. It returns null when no
                // type in the chain supports this alternative type.
                alternativeRecord = NewAlternativeRecordImpl(domainElementTypeID);
                // The record is cached under the requested type ID even when it was built for an
                // ancestor type. A null result is stored too, but the null check above makes the
                // next call try again.
                AlternativeRecords[domainElementTypeID] = alternativeRecord;
            }
			return (alternativeRecord);
		}
		//
		//-----------------------------------------
		//	AlternativeRecord() - END
		//-----------------------------------------


        //-----------------------------------------
        //	SystemRecordField() - BEGIN
        //-----------------------------------------
        //
        public ISystemRecordField SystemRecordField(string name)
        {
            return (this.AlternativeManager.SystemRecordField(name));
        }
        //
        //-----------------------------------------
        //	SystemRecordField() - END
        //-----------------------------------------


		//-----------------------------------------
		//	AlternativeField() - BEGIN
		//-----------------------------------------
		//
		public IField AlternativeField(string name, int domainElementTypeID)
		{
			return (AlternativeManager.AlternativeField(name, domainElementTypeID, this.Id));
		}
		//
		//-----------------------------------------
		//	AlternativeField() - END
		//-----------------------------------------


		//-----------------------------------------
		//	AlternativeFields() - BEGIN
		//-----------------------------------------
		//
		public FieldCollection AlternativeFields(int domainElementTypeID)
		{
			return (this.DomainDataSet.FieldManager.AlternativeFields(AlternativeTypeID, domainElementTypeID, this.Id));
		}
		//
		//-----------------------------------------
		//	AlternativeFields() - END
		//-----------------------------------------


		//-----------------------------------------
		//	ReferencedScenarios() - BEGIN
		//-----------------------------------------
		//
		public HmIDCollection ReferencedScenarios()
		{
			return (AlternativeManagerDataBroker.GetReferencedScenarioIDs(this.Id));
		}
		//
		//-----------------------------------------
		//	ReferencedScenarios() - END
		//-----------------------------------------
        
        #endregion



		protected override int ElementTypeID
		{
			get
			{
				// Alternatives use their alternative type ID as their tree element type ID.
				return (AlternativeTypeID);
			}
		}


		protected virtual IAlternativeManager AlternativeManager
		{
			get
			{
				return ((IAlternativeManager)Manager);
			}
		}


		protected virtual IAlternativeManagerDataBroker AlternativeManagerDataBroker
		{
			get
			{
				return ((IAlternativeManagerDataBroker)ModelingElementDataBroker);
			}
		}


        protected virtual IDictionary AlternativeRecords
        {
            get
            {
                // Created on first use. HybridDictionary keeps a small number of records in a list
                // and switches to a hashtable as the count grows.
                if (alternativeRecords == null)
                {
                    alternativeRecords = new HybridDictionary();
                }
                return alternativeRecords;
            }
        }


		protected override ITreeElement NewTreeElement(int id)
		{
			// Tree children made by this alternative are GenericAlternative instances that share
			// this alternative's manager and data broker.
			return (new GenericAlternative(id, AlternativeManager, AlternativeManagerDataBroker));
		}

		/// <summary>
		/// Subclasses build the concrete record. The ID passed in may be an ancestor of the type
		/// the caller asked for, because NewAlternativeRecordImpl climbs the parent chain.
		/// </summary>
		protected abstract IAlternativeRecord NewAlternativeRecord(int domainElementTypeID);



        //-----------------------------------------------------------------------------
        #region Implementation
        
		//-----------------------------------------
		//	NewAlternativeRecordImpl() - BEGIN
		//-----------------------------------------
		//
		private IAlternativeRecord NewAlternativeRecordImpl(int domainElementTypeID)
		{
			// Lists the alternative types that this domain element type supports.
			HmIDCollection supportedAlternativeTypeIDs = DataConnection.DomainElementTypeDataBroker.SupportedAlternativeTypeIDs(domainElementTypeID, true);
			for (int i = 0; i < supportedAlternativeTypeIDs.Count; i++)
			{
				//
				//	If this Alternative type supports the given Domain Element type, return a new
				//	Alternative Record object.
				//
				if (supportedAlternativeTypeIDs[i] == AlternativeTypeID)
				{
					// The record is built for the type that matched. On a recursive call, that
					// type is an ancestor of the one originally requested.
					return (NewAlternativeRecord(domainElementTypeID));
				}
			}

			// With no direct support, the search retries with the parent domain element type.
			// Example: if type 7 is unsupported but its parent 3 is supported, the record is built
			// for 3 and AlternativeRecord caches it under 7.
			int parentDomainElementTypeID = DataConnection.DomainElementTypeDataBroker.GetParentID(domainElementTypeID);
			// A parent ID of 0 ends the chain.
			if (parentDomainElementTypeID != 0)
			{
				return (NewAlternativeRecordImpl(parentDomainElementTypeID));
			}

			// No type in the ancestor chain supports this alternative type.
			return (null);
		}
		//
		//-----------------------------------------
		//	NewAlternativeRecordImpl() - END
		//-----------------------------------------
        
        #endregion Implementation


		private IDictionary alternativeRecords;
	}
}
