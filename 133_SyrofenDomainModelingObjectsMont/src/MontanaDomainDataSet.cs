/*
 * Domain data set whose field manager is a MontanaFieldManager built over this data set and its
 * data broker's connection; all other behaviour comes from the base class.
 */
namespace Syrofen.Domain.ModelingObjects.Montana
{
    public class MontanaDomainDataSet : DomainDataSetBase
    {
        public MontanaDomainDataSet(int id, Syrofen.Domain.DataObjects.IDomainDataSetDataBroker dataBroker, Syrofen.Domain.IDomainDataSetManager domainDataSetManager)
            : base(id, dataBroker, domainDataSetManager)
        {
        }
        
        /// <summary>
        /// Builds a fresh manager on each call, sharing the broker's connection.
        /// </summary>
        protected override Syrofen.Domain.IFieldManager NewFieldManager()
        {
            return new Syrofen.Domain.ModelingObjects.Montana.MontanaFieldManager(this, this.DomainDataSetDataBroker.Connection);
        }
    }
}
