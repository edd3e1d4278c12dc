/*
 * Manages support elements that are prototypes by storing them under the negated support element
 * type ID, which keeps them apart from ordinary support elements of the same type. Add, Delete,
 * Restore, Copy and CachedCount each negate the type ID before calling the base, so callers pass
 * the positive type ID. The active prototype for each support type is held in this instance's
 * Hashtable, and the prototype flag is read from the element's row. The Guid-based prototype
 * lookups throw NotSupportedException.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region DaoPrototypeSupportElementManagerDataBroker

	internal sealed class DaoPrototypeSupportElementManagerDataBroker : DaoSupportElementManagerDataBrokerBase, IPrototypeManagerDataBroker
	{
		private IDictionary activePrototypeID = new Hashtable();

		public DaoPrototypeSupportElementManagerDataBroker(IDaoDataConnection dataConnection, int domainElementTypeID)
			: base(dataConnection, domainElementTypeID)
		{ }

		#region Overridden Prototype Methods

		// negate the Support element type ID - this is how we specify that the Support is a Prototype
		public override int Add(string label, int domainDataSetID, int typeID)
		{
			// Example: support type 7 is stored as -7; a caller passing -7 here would be turned
			// back to 7 and reach the ordinary elements.
			return base.Add(label, domainDataSetID, -typeID);
		}

		public override bool Delete(int id, int typeID)
		{
			return base.Delete(id, -typeID);
		}

		public override bool Restore(int id, int typeID)
		{
			return base.Restore(id, -typeID);
		}

		public override int Copy(int id, int typeID)
		{
			return base.Copy(id, -typeID);
		}

		public override int CachedCount(int domainDataSetID, int elementTypeID)
		{
			// Counts under the same negated ID that Add stores, so the count matches the
			// prototypes of that type.
			return base.CachedCount(domainDataSetID, -elementTypeID);
		}

		#endregion

		public int GetActivePrototypeID(int supportTypeID)
		{
			object id = this.activePrototypeID[supportTypeID];
			// A missing key yields null, so the type test fails and 0 is returned for a type with
			// no active prototype.
			if (!(id is int))
			{
				return 0;
			}
			return (int)id;
		}

		public void SetActivePrototypeID(int supportTypeID, int activePrototypeID)
		{
			this.activePrototypeID[supportTypeID] = activePrototypeID;
		}

		public bool IsPrototype(int elementID)
		{
			// Seek places the table on the element's row; NoMatch means the ID is unknown, which
			// is reported as not a prototype.
			SupportElementTable.Seek(elementID);
			if (SupportElementTable.NoMatch)
			{
				return false;
			}
			return (bool)SupportElementTable.GetFieldValue("IsPrototype");
		}

		#region Required Methods Not Implemented

		public bool Exists(int typeID, Guid prototypeGuid)
        {
            throw new NotSupportedException();
        }

        public int ElementID(int typeID, Guid prototypeGuid)
        {
            throw new NotSupportedException();
        }

        public Guid GetPrototypeGuid(int elementID)
        {
            throw new NotSupportedException();
        }

        public void SetPrototypeGuid(int elementID, Guid prototypeGuid)
        {
            throw new NotSupportedException();
        }
		#endregion

		protected override bool PrototypeValue
		{
			get
			{
				return true;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}
    }
	#endregion
}
