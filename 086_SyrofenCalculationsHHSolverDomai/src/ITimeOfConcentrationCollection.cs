using System.Collections.Generic;
using Syrofen.Domain.StormSewer;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// a genericcollection for storing TimeOfConcentration data.
  /// </summary>
  public interface ITimeOfConcentrationCollection : IList<ITcMethod>, IWriteable, IReadable, ICloneable<ITimeOfConcentrationCollection>
  {
    /// <summary>
    /// Adds the T c method.
    /// </summary>
    /// <param name="tcMethod">The T c method.</param>
    /// <returns></returns>
    ITcMethod AddTcMethod(TcMethodTypeEnum tcMethod);
    /// <summary>
    /// Computes the specified minimum.
    /// </summary>
    /// <param name="minimum">The minimum.</param>
    void Compute(double minimum);
    /// <summary>
    /// Validates the specified element type id.
    /// </summary>
    /// <param name="elementTypeId">The element type id.</param>
    /// <param name="id">The id.</param>
    /// <param name="scenarioId">The scenario id.</param>
    /// <returns></returns>
    IList<IUserNotification> Validate(int elementTypeId, int id, int scenarioId);
    /// <summary>
    /// Gets the composite Tc.
    /// </summary>
    /// <value>The composite Tc.</value>
    double CompositeTc { get; }
  }
}
