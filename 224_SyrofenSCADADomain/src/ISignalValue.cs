/*
 * Defines a timestamped signal reading with quality, a numeric value and its raw form;
 * ITransformedSignalValue adds a transformed number.
 */
using System;

namespace Syrofen.SCADA.Domain
{
    public interface ISignalValue
    {
        bool GetIsGoodQuality();
        SignalValueQuality Quality { get; }
        DateTime TimeStamp { get; }
        double Value { get; }
        object RawValue { get; }
    }

    public interface ITransformedSignalValue : ISignalValue
    {
        double TransformedValue { get; }
    }
}
