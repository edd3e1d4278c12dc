/*
 * Declares an element input type that adds nothing of its own and passes the domain data set
 * straight to the DomainNetworkElementInput base constructor.
 */
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;
using Syrofen.Domain.ModelingObjects.Water;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Domain.ModelingObjects.Dynamic;

namespace Syrofen.Domain.ModelingObjects.Dynamic
{
    public class GarvivikDomainNetworkElementInput : DomainNetworkElementInput
    {
        public GarvivikDomainNetworkElementInput(IDomainDataSet dataset)
            : base(dataset)
        {
        }
    }
}
