/*
 * Lets callers look up a field by a primary and an alternative name, and exposes the pond source
 * it serves.
 */
using Syrofen.Domain;
using Syrofen.Domain.ModelingObjects;
using Syrofen.Support.Support;
using Syrofen.Calculations.Support;
using Syrofen.Calculations.HydrologyAndHydraulics.Loading;


namespace Syrofen.Calculations.HandH
{
    public interface IStormSewerPondFieldAccessor
    {
        IField GetField(string fieldName, string alternativeName);
        HHPondSource PondSource { get; }
    }
}
