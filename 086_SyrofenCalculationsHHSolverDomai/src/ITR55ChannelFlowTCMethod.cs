namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// TR55 Channel Flow Method interface.
  /// </summary>
  public interface ITR55ChannelFlowTcMethod : ITcMethod
  {
    /// <summary>
    /// Gets or sets the flow area.
    /// </summary>
    /// <value>The flow area.</value>
    double FlowArea { get; set; }
    /// <summary>
    /// Gets or sets the wetted perimeter.
    /// </summary>
    /// <value>The wetted perimeter.</value>
    double WettedPerimeter { get; set; }
    /// <summary>
    /// Gets or sets the slope.
    /// </summary>
    /// <value>The slope.</value>
    double Slope { get; set; }
    /// <summary>
    /// Gets or sets the manning's N.
    /// </summary>
    /// <value>The N.</value>
    double ManningsN { get; set; }
    /// <summary>
    /// Gets or sets the hydraulic length.
    /// </summary>
    /// <value>The hydraulic length.</value>
    double HydraulicLength { get; set; }
    /// <summary>
    /// Gets the hydraulic radius.
    /// </summary>
    /// <value>The hydraulic radius.</value>
    double HydraulicRadius { get; }

  }
}
