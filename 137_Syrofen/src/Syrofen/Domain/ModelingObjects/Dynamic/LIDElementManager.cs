/*
 * Creates LIDElement objects for this manager and passes them its own data broker. AssignFields is
 * empty, so the manager resolves no fields of its own.
 */
namespace Syrofen.Domain.ModelingObjects.Dynamic
{
	using Syrofen.Domain.DataObjects;

	public class LIDElementManager : DomainElementManagerBase
	{
		public LIDElementManager(IDomainDataSet domainDataSet, int domainElementTypeID, IDomainElementManagerDataBroker domainElementManagerDataBroker) 
			: base(domainDataSet, domainElementTypeID, domainElementManagerDataBroker)		
		{
			AssignFields();
		}

		protected override IModelingElement NewModelingElement(int aid) 
		{
			return new LIDElement(aid, this, this.DomainElementManagerDataBroker);
		}

		void AssignFields() 
		{
		}
	}
}
