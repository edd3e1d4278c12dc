/*
 * A system alternative record with no behaviour of its own. The alternative type ID and record
 * broker go unchanged to SystemAlternativeRecordBase.
 */
namespace Syrofen.Domain.ModelingObjects
{
    #region ClassDeclarations

    class GenericSystemAlternativeRecord : SystemAlternativeRecordBase
    {

        #region Constructors

        public GenericSystemAlternativeRecord(int alternativeTypeID, Syrofen.Domain.DataObjects.ISystemAlternativeRecordDataBroker dataBroker)
            : base(alternativeTypeID, dataBroker)
        {
        }

        #endregion
    }
    #endregion
}
