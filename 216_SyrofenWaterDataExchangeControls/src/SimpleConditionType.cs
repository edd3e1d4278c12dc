/*
 * Declares four internal enum values, implicitly numbered 0 to 3 in declaration order.
 */
namespace Syrofen.Water.DataExchange.Controls
{
    internal enum SimpleConditionType
    {
        Element,
        Demand,
        ClockTime,
        Time,
    }
}
