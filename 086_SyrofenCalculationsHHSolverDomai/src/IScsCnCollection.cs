using System;
using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Collection interface of ScsCn Soil Loss Method Instances.
  /// </summary>
  public interface IScsCnCollection : IHHElement, IList<IScsCn>, ICloneable<IScsCnCollection>, IDisposable, IEditLabeled
  {
    /// <summary>
    /// Adds the SCS data.
    /// </summary>
    /// <param name="CN">The CN.</param>
    /// <param name="area">The area.</param>
    /// <param name="uc">The uc.</param>
    /// <param name="c">The c.</param>
    void AddScsData(double CN, double area, double uc, double c);
    /// <summary>
    /// Computes the specified round.
    /// </summary>
    /// <param name="round">if set to <c>true</c> [round].</param>
    void Compute(bool round);
    /// <summary>
    /// Gets the composite CN.
    /// </summary>
    /// <value>The composite CN.</value>
    double CompositeCN { get; }
    /// <summary>
    /// Gets the composite area.
    /// </summary>
    /// <value>The composite area.</value>
    double CompositeArea { get; }
    /// <summary>
    /// Gets the total area.
    /// </summary>
    /// <value>The total area.</value>
    double TotalArea { get; }
    /// <summary>
    /// Computes the maximum retention.
    /// </summary>
    /// <returns></returns>
    double ComputeMaximumRetention();
    /// <summary>
    /// Computes the impervious maximum retention.
    /// </summary>
    /// <param name="cn">The cn.</param>
    /// <returns></returns>
    double ComputeImperviousMaximumRetention(double cn);
    /// <summary>
    /// Validates the specified element type ID.
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <param name="scenarioID">The scenario ID.</param>
    /// <returns></returns>
    IList<IUserNotification> Validate(int elementTypeID, int scenarioID);
  }
}
