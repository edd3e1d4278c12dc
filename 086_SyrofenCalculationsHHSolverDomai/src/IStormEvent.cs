using System;
using Syrofen.Support.Support;

namespace Syrofen.Calculations.HHSolver.Domain {
  /// <summary>
  /// A rainfall event. It holds frequency both as the text Freq and as the number Frequency, and
  /// nothing here ties the two together. StartTime, StepTime, EndTime and DurationTime share one
  /// time unit, which this contract does not state. nRainPts is expected to match the point count
  /// of Rainfall. UseCoeff is an int, not a bool, so code should not assume it only takes the
  /// values 0 and 1.
  /// </summary>
  public interface IStormEvent : IHHElement, IEditLabeled, IDisposable {
    /// <summary>
    /// Gets the storm tag.
    /// </summary>
    /// <value>The storm tag.</value>
    string StormTag { get; }
    /// <summary>
    /// Gets the title.
    /// </summary>
    /// <value>The title.</value>
    string Title { get; }
    /// <summary>
    /// Gets the freq.
    /// </summary>
    /// <value>The freq.</value>
    string Freq { get; }
    /// <summary>
    /// Gets the frequency.
    /// </summary>
    /// <value>The frequency.</value>
    double Frequency { get; }
    /// <summary>
    /// Gets the min td.
    /// </summary>
    /// <value>The min td.</value>
    double MinTd { get; }
    /// <summary>
    /// Gets the use coeff.
    /// </summary>
    /// <value>The use coeff.</value>
    int UseCoeff { get; }
    /// <summary>
    /// Gets the e coefficient.
    /// </summary>
    /// <value>The e coefficient.</value>
    double eCoeff { get; }
    /// <summary>
    /// Gets the b coefficient.
    /// </summary>
    /// <value>The b coefficient.</value>
    double bCoeff { get; }
    /// <summary>
    /// Gets the d coefficient.
    /// </summary>
    /// <value>The d coefficient.</value>
    double dCoeff { get; }
    /// <summary>
    /// Gets the user tag.
    /// </summary>
    /// <value>The user tag.</value>
    string UserTag { get; }
    /// <summary>
    /// Gets the depth.
    /// </summary>
    /// <value>The depth.</value>
    double Depth { get; }
    /// <summary>
    /// Gets the total depth.
    /// </summary>
    /// <value>The total depth.</value>
    double TotalDepth { get; }
    /// <summary>
    /// Gets the n rain PTS.
    /// </summary>
    /// <value>The n rain PTS.</value>
    int nRainPts { get; }
    /// <summary>
    /// Gets the start time.
    /// </summary>
    /// <value>The start time.</value>
    double StartTime { get; }
    /// <summary>
    /// Gets the step time.
    /// </summary>
    /// <value>The step time.</value>
    double StepTime { get; }
    /// <summary>
    /// Gets the end time.
    /// </summary>
    /// <value>The end time.</value>
    double EndTime { get; }
    /// <summary>
    /// Gets the duration time.
    /// </summary>
    /// <value>The duration time.</value>
    double DurationTime { get; }
    /// <summary>
    /// Gets the duration multiplier.
    /// </summary>
    /// <value>The duration multiplier.</value>
    double DurationMultiplier { get; }
    /// <summary>
    /// Gets the rainfall.
    /// </summary>
    /// <value>The rainfall.</value>
    IRainfallCurve Rainfall { get; }
    /// <summary>
    /// Gets the rainfall header.
    /// </summary>
    /// <value>The rainfall header.</value>
    IDataHeader RainfallHeader { get; }
    /// <summary>
    /// Gets the storm event GUID.
    /// </summary>
    /// <value>The storm event GUID.</value>
    Guid StormEventGuid { get; }
  }
}
