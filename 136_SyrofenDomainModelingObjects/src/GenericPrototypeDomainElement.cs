/*
 * Represents a prototype element for a given domain element type. Field lookups go to the owning
 * manager, which must implement IPrototypeDomainElementManager. The prototype's Guid is read from
 * and written to the prototype manager broker by this element's id.
 */
using System;

using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects
{
	/// <summary>
	/// Summary description for GenericPrototypeDomainElement.
	/// </summary>
	/// <exclude />
	internal sealed class GenericPrototypeDomainElement : PrototypeElementBase, IPrototypeDomainElement
	{
		#region Constructors

		public GenericPrototypeDomainElement( int id, IPrototypeManager manager, IPrototypeManagerDataBroker
			prototypeDataBroker, int domainElementTypeID ) : base( id, manager, prototypeDataBroker )
		{
			this.domainElementTypeID = domainElementTypeID;
		}

		#endregion

		#region Protected Members

		/// <summary>
		/// Reports the domain element type fixed at construction; DomainElementTypeID simply
		/// exposes this value.
		/// </summary>
		protected override int ElementTypeID
		{
			get { return domainElementTypeID; }
		}

		#endregion

		#region IPrototypeDomainElement Members

		public int DomainElementTypeID
		{
			get { return ElementTypeID; }
		}

		public IField PrototypeDomainElementField( string fieldName )
		{
			// Casts Manager to IPrototypeDomainElementManager on each call; a manager of any other
			// type throws InvalidCastException.
			return ( ( IPrototypeDomainElementManager ) Manager ).PrototypeDomainElementField( fieldName );
		}

		public IField PrototypeDomainElementField( string fieldName, string alternativeTypeName )
		{
			return ( ( IPrototypeDomainElementManager ) Manager ).PrototypeDomainElementField( fieldName, alternativeTypeName );
		}

		public Guid PrototypeGuid
		{
			// Queried from the broker on every read, so it reflects the latest SetPrototypeGuid
			// without local caching.
			get { return PrototypeManagerDataBroker.GetPrototypeGuid( Id ); }
		}
		
		public void SetPrototypeGuid( Guid prototypeGuid )
		{
			PrototypeManagerDataBroker.SetPrototypeGuid( Id, prototypeGuid );
		}

		#endregion

		#region Private Members

		int domainElementTypeID;

		#endregion
	}
}
