/*
 * Manages the alternatives of one alternative type within one domain data set. The type ID given
 * to the constructor is fixed and scopes every field, record broker and system record lookup. The
 * manager adds alternatives through its data broker and exposes the type's system record and
 * alternative fields through the data set's field manager. It can also merge an alternative away:
 * Merge refuses an alternative still referenced by scenarios, merges element records for the
 * type's topmost supported domain element types, then merges the system record, logs the merge and
 * finally deletes the source.
 */
using System;
using System.Collections;
using Syrofen.Domain.DataObjects;
using Syrofen.Domain.DataObjects.Log;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Domain.ModelingObjects
{
	//*****************************************************************************
	//
	//	Class AlternativeManagerBase
	//
	//*****************************************************************************
	public abstract class AlternativeManagerBase : TreeElementManagerBase, IAlternativeManager
	{
		//=============================================================================
		//
		//	Class AlternativeManagerBase - Implementation
		//
		//=============================================================================
		public AlternativeManagerBase(IDomainDataSet domainDataSet, int alternativeTypeID, IAlternativeManagerDataBroker dataBroker)
			: base(domainDataSet, ModelingElementType.Alternative, dataBroker)
		{
			alternativeTypeID_ = alternativeTypeID;
		}


		//-----------------------------------------------------------------------------
		#region Public Methods
		//-----------------------------------------
		//	Add() - BEGIN
		//-----------------------------------------
		//
		public int Add(int alternativeParentId)
		{
			// Creates the row with an empty label under the given parent in this data set and
			// returns the new alternative's ID as the broker reports it.
			return AlternativeManagerDataBroker.Add(string.Empty, DomainDataSetID, AlternativeTypeID, alternativeParentId);
		}
		//
		//-----------------------------------------
		//	Add() - END
		//-----------------------------------------


		//-----------------------------------------
		//	AlternativeType() - BEGIN
		//-----------------------------------------
		//
		public virtual IAlternativeType AlternativeType()
		{
			return (DomainDataSet.DomainDataSetType().AlternativeType(AlternativeTypeID));
		}
		//
		//-----------------------------------------
		//	AlternativeType() - END
		//-----------------------------------------


        //-----------------------------------------
        //	SystemAlternativeRecord() - BEGIN
        //-----------------------------------------
        //
        public virtual ISystemAlternativeRecord SystemAlternativeRecord()
        {
            // Builds a fresh system record object through the subclass factory on each call;
            // nothing is cached.
            return (NewSystemAlternativeRecord(AlternativeTypeID));
        }
        //
        //-----------------------------------------
        //	SystemAlternativeRecord() - END
        //-----------------------------------------


        //-----------------------------------------
        //	SystemRecordField() - BEGIN
        //-----------------------------------------
        //
        public ISystemRecordField SystemRecordField(string name)
        {
            return ((ISystemRecordField)(DomainDataSet.FieldManager.SystemRecordField(name, AlternativeTypeID)));
        }
        //
        //-----------------------------------------
        //	SystemRecordField() - END
        //-----------------------------------------


		//-----------------------------------------
		//	AlternativeField() - BEGIN
		//-----------------------------------------
		//
		public IField AlternativeField(string name, int domainElementTypeID, int initialAlternativeID)
		{
			return (DomainDataSet.FieldManager.AlternativeField(name, AlternativeTypeID, domainElementTypeID, initialAlternativeID));
		}
		//
		//-----------------------------------------
		//	AlternativeField() - END
		//-----------------------------------------


		//-----------------------------------------
		//	Merge() - BEGIN
		//-----------------------------------------
		//
		public void Merge(int sourceAlternativeID)
		{
			// An alternative that any scenario still uses cannot be merged. This check runs before
			// any data is touched.
			if (AlternativeManagerDataBroker.GetReferencedScenarioIDs(sourceAlternativeID).Count > 0)
			{
				throw (new ApplicationException(TextManager.Current["hdm.error.AlternativeBeingReferencedByScenario"]));
			}

			//------------------------------------
			//  Descendant domain element types
			//------------------------------------
			HmIDCollection alternativeDomainElementTypeIDs = DataConnection.AlternativeTypeDataBroker.SupportedDomainElementTypeIDs(AlternativeTypeID);
			{
				//------------------------------------
				//  Remove child domain element types
				//------------------------------------
				Stack supportedDomainElementTypeStack = new Stack();
				// Collects every descendant domain element type of the supported types, one layer
				// at a time. Each pass peeks at the last layer and pushes the children of its
				// types as the next layer, stopping once a layer comes back empty.
				supportedDomainElementTypeStack.Push(alternativeDomainElementTypeIDs);
				HmIDCollection childIDs;
				do
				{
					HmIDCollection supportedDomainElementTypeIDs = (HmIDCollection)supportedDomainElementTypeStack.Peek();
					childIDs = new HmIDCollection();
					supportedDomainElementTypeStack.Push(childIDs);
					for (int i = 0; i < supportedDomainElementTypeIDs.Count; i++)
					{
						HmIDCollection ids = DataConnection.DomainElementTypeDataBroker.ChildIDs(supportedDomainElementTypeIDs[i], false);
						if (ids.Count > 0)
						{
							childIDs.AddRange(ids);
						}
					}
				}
				while (childIDs.Count > 0);
				// Drops the final empty layer, then gathers every remaining layer except the
				// bottom one, which holds the supported types themselves, into one list of
				// descendants.
				childIDs = (HmIDCollection)supportedDomainElementTypeStack.Pop();
				while (supportedDomainElementTypeStack.Count > 1)
				{
					childIDs.AddRange((HmIDCollection)supportedDomainElementTypeStack.Pop());
				}
				// Supported types that descend from another supported type are removed, so records
				// are merged only for topmost supported types. Example: supported [A, B, C], with
				// B a child of A and D a child of B, gives layers [B, D], [D], [] and leaves [A,
				// C].
				for (int i = 0; i < childIDs.Count; i++)
				{
					int index = alternativeDomainElementTypeIDs.IndexOf(childIDs[i]);
					if (index >= 0)
					{
						alternativeDomainElementTypeIDs.RemoveAt(index);
					}
				}
			}

			// For each remaining type, the type's record broker merges the source alternative's
			// record for every element of that type in this data set.
			for (int i = 0; i < alternativeDomainElementTypeIDs.Count; i++)
			{
				IAlternativeRecordDataBroker alternativeRecordDataBroker = DataConnection.AlternativeRecordDataBroker(AlternativeTypeID, alternativeDomainElementTypeIDs[i]);
				HmIDCollection domainElementIDs = DataConnection.DomainElementManagerDataBroker(alternativeDomainElementTypeIDs[i]).ElementIDs(DomainDataSetID);
				for (int j = 0; j < domainElementIDs.Count; j++)
				{
					//----------------------------------------------
					//  Merge child element data with this Alternative
					//
					alternativeRecordDataBroker.MergeRecord(domainElementIDs[j], sourceAlternativeID);
				}
			}
			// The system record is merged only when this alternative type defines system record
			// field types.
			if (DataConnection.SystemRecordFieldTypeDataBroker.GetSystemRecordFieldTypeIDs(AlternativeTypeID).Count > 0)
			{
				DataConnection.SystemAlternativeRecordDataBroker(AlternativeTypeID).MergeRecord(sourceAlternativeID);
			}

			// The source is looked up before Delete because the log entry needs its parent ID. The
			// logger's context is then reset to Guid.Empty.
			IAlternative alternative = this.Element(sourceAlternativeID) as IAlternative;
            DomainElementChangeLogger.WriteAlternativeMerge(sourceAlternativeID, AlternativeTypeID, alternative.ParentID);
            DomainElementChangeLogger.CurrentContext = Guid.Empty;

			// The source alternative is deleted last, after all its data has been merged and the
			// merge logged.
			Delete(sourceAlternativeID);
		}
		//
		//-----------------------------------------
		//	Merge() - END
		//-----------------------------------------
        
        #endregion Public Methods

        public override FieldCollection SupportedFields()
        {
            FieldCollection fields = base.SupportedFields();
            // Adds this alternative type's system record fields to the fields the base manager
            // supports.
            fields.AddRange(FieldManager.SystemRecordFields(AlternativeTypeID)); 
            return fields;
        }

		protected override int ElementTypeID
		{
			get
			{
				return (AlternativeTypeID);
			}
		}


		protected virtual IAlternativeManagerDataBroker AlternativeManagerDataBroker
		{
			get
			{
				return ((IAlternativeManagerDataBroker)ModelingElementManagerDataBroker);
			}
		}


		protected virtual int AlternativeTypeID
		{
			get
			{
				return (alternativeTypeID_);
			}
		}

        protected abstract ISystemAlternativeRecord NewSystemAlternativeRecord(int alternativeTypeID);


		private readonly int alternativeTypeID_;
	}
}
