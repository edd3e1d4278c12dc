/*
 * A data transformation that also reports the unit its values are shown in.
 */
using Syrofen.Support.Units;

namespace Syrofen.Domain.DataExchange
{
    public interface IUnitizedDataTransformation : IDataTransformation
    {
        Unit GetDisplayUnit();
    }
}
