using System;
using Syrofen.Support.Support;
using Syrofen.Domain;
using Syrofen.Domain.StormSewer;

namespace Syrofen.Calculations.StormSewer
{
    /// <summary>
    /// Reads the calculation options record and exposes the structure loss mode and calculation
    /// type the engine runs with.
    /// </summary>
    public interface ICalculationOptionsDataReader : IElementDataReader, IDisposable
    {
        GVFStructureLossMode GetStructureLossMode();

        GVFCalculationType GetGVFCalculationType();

        /// <summary>
        /// Liquid kinematic viscosity.
        /// </summary>
        double LiquidKinematicViscosity
        { get; }

        /// <summary>
        /// Gets the calculation options record ID.
        /// </summary>
        /// <value>The record ID.</value>
        int CalculationOptionsID
        { get; }

    }
}
