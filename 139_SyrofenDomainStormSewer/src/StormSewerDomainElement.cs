using Syrofen.Domain.DataObjects;
using Syrofen.Domain.ModelingObjects;

namespace Syrofen.Domain.StormSewer
{
    /// <summary>
    /// Implements <see cref="DomainElementBase"/> for internal access to Storm Sewer Model SV Domain.  
    /// Manages the properties of each "Storm Sewer Model object," AKA Generic Element. 
    /// </summary>
    public class StormSewerDomainElement : DomainElementBase
    {
        // See DomainElementBase for comments.
        public StormSewerDomainElement(int id, IDomainElementManager manager,
                                       IDomainElementManagerDataBroker domainElementDataBroker)
            : base(id, manager, domainElementDataBroker)
        {
        }
    }
}
