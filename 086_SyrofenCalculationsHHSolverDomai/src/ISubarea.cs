/*
 * Declares a disposable, labeled subarea element that exposes its time of concentration method.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain 
{
  /// <summary>
  /// Interface for Subareas
  /// </summary>
	public interface ISubarea : IHHElement, IEditLabeled, IDisposable
	{
    ITcMethod TcMethod { get; }
    /// <summary>
    /// Each getter returns a plain double in the unit its name states.
    /// </summary>
    double GetTimeOfConcentrationHours();
    double GetAreaSquareFeet();
    double GetDepressionStorageInches();
  }
}
