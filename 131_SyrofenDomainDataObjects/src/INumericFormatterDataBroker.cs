/*
 * Declares numeric formatters as named types that are added, looked up by name and listed by ID.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataObjects
{
    public interface INumericFormatterDataBroker : ITypeDataBroker
    {
        int Add(string name);

        int GetId(string name);
        HmIDCollection NumericFormatterIDs();
    }
}
