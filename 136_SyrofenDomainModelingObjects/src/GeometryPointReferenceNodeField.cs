/*
 * Sealed reference-node point field that adds nothing of its own. Its constructor only forwards
 * its four arguments, so reads, writes, unit conversion and reference-node refresh all come from
 * GeometryPointReferenceNodeFieldBase.
 */
using Syrofen.Domain.DataObjects;
using Syrofen.Support.User;
using Syrofen.Support.Library;
using Syrofen.Support.Support;

namespace Syrofen.Domain.ModelingObjects
{
    sealed class GeometryPointReferenceNodeField : GeometryPointReferenceNodeFieldBase
    {
        public GeometryPointReferenceNodeField(IDomainDataSet domainDataSet,
                                  IFieldType fieldType,
                                  IDomainElementType domainElementType,
                                  IAlternativeRecordDataBroker alternativeRecordDataBroker)
                             :base(domainDataSet, 
                                 fieldType, 
                                 domainElementType,
                                 alternativeRecordDataBroker)
        {}
    }
}
