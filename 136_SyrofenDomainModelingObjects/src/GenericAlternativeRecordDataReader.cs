/*
 * Sealed reader with no members of its own: its constructor passes the data broker and alternative
 * record unchanged to AlternativeRecordDataReaderBase, so every behavior is inherited.
 */
namespace Syrofen.Domain.ModelingObjects
{
    internal sealed class GenericAlternativeRecordDataReader : AlternativeRecordDataReaderBase
    {
        public GenericAlternativeRecordDataReader(Syrofen.Domain.DataObjects.IAlternativeRecordDataReaderBroker dataBroker, IAlternativeRecord alternativeRecord)
            : base(dataBroker, alternativeRecord)
        { }
    }
}
