using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Defines the interface for all time of concentration methods.
  /// </summary>  
  public interface ITcMethod : IWriteable, IReadable, ICloneable<ITcMethod>
  {
    /// <summary>
    /// Gets the T c method.
    /// </summary>
    /// <value>The T c method.</value>
    TcMethodTypeEnum TcMethod { get; }
    /// <summary>
    /// Computes this instance.
    /// </summary>
    void Compute();
    /// <summary>
    /// Validates the specified element type id.
    /// </summary>
    /// <param name="elementTypeID">The element type id.</param>
    /// <param name="id">The id.</param>
    /// <param name="scenarioID">The scenario id.</param>
    /// <returns></returns>
    IList<IUserNotification> Validate(int elementTypeID, int id, int scenarioID);
    /// <summary>
    /// Gets the TC segment.
    /// </summary>
    /// <value>The TC segment.</value>
    double TcSegment { get; }
    /// <summary>
    /// Gets the TC segment velocity.
    /// </summary>
    /// <value>The TC segment velocity.</value>
    double TcSegmentVelocity { get; }
    /// <summary>
    /// Read from ITRResult
    /// </summary>
    /// <param name="result"></param>
    void Read(ITcMethodResult result);
  }
}
