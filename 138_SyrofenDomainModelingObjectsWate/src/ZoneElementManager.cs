/*
 * Manages zone support elements with the base manager's behavior unchanged, and passes the
 * creation of each modeling element straight to the base implementation.
 */
using Syrofen.Support.Support;
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.ModelingObjects.Water
{
    public class ZoneElementManager : SupportElementManagerBase
    {

        public ZoneElementManager(IDomainDataSet domainDataSet, ISupportElementManagerDataBroker supportElementManagerDataBroker)
            : base(domainDataSet, supportElementManagerDataBroker)
        {
            AssignFields();
        }

        protected override IModelingElement NewModelingElement(int aid)
        {

            // The base version builds and returns the element for this id.
            return base.NewModelingElement(aid);
        }
        
        private void AssignFields()
        {
        }
    }
}
