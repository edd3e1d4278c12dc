/*
 * Extends the field-type data broker with access to a broker for enumerated type members.
 */
using Syrofen.Domain.DataObjects;

namespace Syrofen.Domain.LibraryObjects
{
    public interface IEngineeringLibraryFieldTypeDataBroker : IFieldTypeDataBroker, ITypeDataBroker, IMetaDataBroker, IDataBroker
    {
        IEnumeratedTypeMemberDataBroker EnumeratedTypeMemberDataBroker { get; }
    }
}
