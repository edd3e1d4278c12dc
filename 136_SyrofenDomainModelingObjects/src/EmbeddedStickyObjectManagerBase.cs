/*
 * Manages embedded sticky objects as modeling elements of type
 * ModelingElementType.EmbeddedStickyObject. It resolves fields by name through the domain data
 * set's field manager. It answers element ID queries by forwarding them to its data broker. That
 * broker is handed to the base class at construction, and the protected property casts it back to
 * IEmbeddedStickyObjectManagerDataBroker for the ID lookups.
 */
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.Domain.DataObjects;
namespace Syrofen.Domain.ModelingObjects
{
	public abstract class EmbeddedStickyObjectManagerBase : ModelingElementManagerBase, IEmbeddedStickyObjectManager
	{
		#region Public methods and properties
		/// <summary>
		/// Returns the field of the specified field name for the domain element represented by the manager.
		/// </summary>
		public IField EmbeddedStickyObjectField(string name)
		{
			// The lookup passes this manager's element type together with 0, the same value that
			// ElementTypeID returns.
			return DomainDataSet.FieldManager.ModelingElementField(name, ModelingElementType, 0);
		}

		#region Constructors
		public EmbeddedStickyObjectManagerBase(IDomainDataSet domainDataSet, IEmbeddedStickyObjectManagerDataBroker modelingElementManagerDataBroker)
			: base(domainDataSet, ModelingElementType.EmbeddedStickyObject, modelingElementManagerDataBroker)
		{
		}
		#endregion

		public HmIDCollection ElementIDs(int domainElementID)
		{
			return EmbeddedStickyObjectManagerDataBroker.ElementIDsForDomainElementID(domainElementID);
		}

		public HmIDCollection ElementIDsForDomainElementType(int domainElementTypeID)
		{
			// Unlike ElementIDs, this query also passes DomainDataSetID to the broker alongside
			// the type id.
			return EmbeddedStickyObjectManagerDataBroker.ElementIDsForDomainElementType(domainElementTypeID, DomainDataSetID);
		}

		#endregion //properties and methods

		#region Private methods and properties
		#region Protected/Private Properties
		protected override int ElementTypeID
		{
			get
			{
				return 0;
			}
		}

		protected IEmbeddedStickyObjectManagerDataBroker EmbeddedStickyObjectManagerDataBroker
		{
			get
			{
				// The constructor accepts only an IEmbeddedStickyObjectManagerDataBroker and
				// passes it to the base, so this cast expects the base to hand that same broker
				// back.
				return (IEmbeddedStickyObjectManagerDataBroker)ModelingElementManagerDataBroker;
			}
		}
		#endregion
		#endregion //protected and private members
	}
}
