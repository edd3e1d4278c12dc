/*
 * Manager for customer node elements. Its only specialization is building a CustomerNodeElement
 * whenever the base manager asks for a new element.
 */
using Syrofen.Domain;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
	public class CustomerNodeElementManager : DomainElementManagerBase
	{
		public CustomerNodeElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, 
			IDomainElementManagerDataBroker domainElementManagerDataBroker) :
			base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)
		{
			AssignFields();
		}

		/// <summary>
		/// Each new element is bound to this manager and to the manager's own data broker, so
		/// elements and manager share one broker.
		/// </summary>
		protected override IModelingElement NewModelingElement (int aid)
		{
			return new CustomerNodeElement(aid, this, DomainElementManagerDataBroker);
		}

		#region Fields

		private void AssignFields()
		{

		}
		#endregion
	}
}
