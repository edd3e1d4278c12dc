/*
 * Tells whether each database row holds one signal value or several.
 */
namespace Syrofen.SCADA.Domain
{
    public enum DatabaseDataSourceFormat
    {
        OneValuePerRow,
        MultipleValuesPerRow
    }
}
