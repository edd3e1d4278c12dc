/*
 * Efficiency data is given as a table or as an equation.
 */
namespace Syrofen.StormSewer
{
    public enum EffDataTypeEnum
    {
        EffTableType = 0,
        EffEquationType = 1,
    }
}
