/*
 * Tracks which prototype domain element is active for each domain type and checks whether a domain
 * element is a prototype. The active choice is held only in this instance's Hashtable, while the
 * prototype flag is read from the element's row in the domain element table. The Guid-based
 * prototype lookups all throw NotSupportedException. The parent manager is resolved through the
 * connection as another prototype domain element broker, so walking up the type hierarchy stays
 * among prototype brokers.
 */
using System;
using System.Collections;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.DaoInterop;

namespace Syrofen.Domain.DataObjects.Dao
{
	#region DaoPrototypeDomainElementManagerDataBroker

	internal sealed class DaoPrototypeDomainElementManagerDataBroker : DaoDomainElementManagerDataBrokerBase, IPrototypeManagerDataBroker
	{
		/// <summary>
		/// Maps a domain type ID to its active prototype element ID; types never set read back as
		/// 0.
		/// </summary>
		private IDictionary activePrototypeID = new Hashtable();

		public DaoPrototypeDomainElementManagerDataBroker(IDaoDataConnection dataConnection, int domainElementTypeID)
			: base(dataConnection, domainElementTypeID)
		{ }

		public int GetActivePrototypeID(int domainTypeID)
		{
			object id = this.activePrototypeID[domainTypeID];
			// A missing key yields null from the Hashtable, so the type test fails and 0 means no
			// active prototype.
			if (!(id is int))
			{
				return 0;
			}
			return (int)id;
		}

		public void SetActivePrototypeID(int domainTypeID, int activePrototypeID)
		{
			this.activePrototypeID[domainTypeID] = activePrototypeID;
		}

		public bool IsPrototype(int elementID)
		{
			// Seek moves the table to the element's row, and NoMatch reports that no row has that
			// ID, so an unknown element counts as not a prototype.
			DomainElementTable.Seek(elementID);
			if (DomainElementTable.NoMatch)
			{
				return false;
			}
			return (bool)DomainElementTable.GetFieldValue("IsPrototype");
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

		protected override ModelingElementType ModelingElementTypeImpl
		{
			get
			{
				return Syrofen.Domain.ModelingElementType.SupportElement;
			}
		}

		protected override void Dispose(bool disposing)
		{
			base.Dispose(disposing);
		}

		/// <summary>
		/// Asks the connection for the prototype broker of the parent domain element type, not the
		/// ordinary manager.
		/// </summary>
		protected override IModelingElementManagerDataBroker ParentManagerDataBroker
		{
			get
			{
				return DataConnection.PrototypeDomainElementManagerDataBroker(DomainElementTypeParentID);
			}
		}
	}
	#endregion
}
