using System.Collections.Generic;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain 
{
  /// <summary>
  /// interface for the SCS Curve Number Soil Loss Method
  /// </summary>  
  public interface IScsCn : ICloneable<IScsCn>
  {
    /// <summary>
    /// Gets or sets the description.
    /// </summary>
    /// <value>The description.</value>
    string Description{ get; set;}
    /// <summary>
    /// Gets or sets the CN.
    /// </summary>
    /// <value>The CN.</value>
    double CN{ get; set;}
    /// <summary>
    /// Gets or sets the area.
    /// </summary>
    /// <value>The area.</value>
    double Area{ get; set;}
    /// <summary>
    /// Gets or sets the percent connected.
    /// </summary>
    /// <value>The percent connected.</value>
    double PercentConnected{ get; set;}
    /// <summary>
    /// Gets or sets the percent unconnected.
    /// </summary>
    /// <value>The percent unconnected.</value>
    double PercentUnconnected{ get; set;}
    /// <summary>
    /// Computes the weighted CN.
    /// </summary>
    /// <returns></returns>
    double ComputeWeightedCN();
    /// <summary>
    /// Validates the specified element type ID.
    /// </summary>
    /// <param name="elementTypeID">The element type ID.</param>
    /// <param name="elementID">The element ID.</param>
    /// <param name="scenarioID">The scenario ID.</param>
    /// <returns></returns>
    IList<IUserNotification> Validate(int elementTypeID, int elementID, int scenarioID);
  }
}
