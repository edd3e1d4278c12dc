/*
 * Pairs a climate adjustment type with a method that returns a double multiplier.
 */
using System;
using Syrofen.Calculations.HHSolver.Domain;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.HydrologyAndHydraulics.Loading {
    public interface IClimateMultiplierLoader {
        ClimateAdjustmentType ClimateAdjustmentType { get; }
        Double GetMultiplier();
    }
}
