namespace Syrofen.Support.OOP.Logging
  {
  using Syrofen;
  using Syrofen.Support;
  using Syrofen.Support.Support;
  using Syrofen.Support.OOP;
  using Syrofen.Support.OOP.Support;

  /// <summary>
  /// Levels are ordered by verbosity from None 0 to All 5, so level comparisons depend on these
  /// numbers staying in order.
  /// </summary>
  public enum OutputLevel
    {
    /// <summary>
    /// No outputs are generated.
    /// </summary>
    None  = 0,
    /// <summary>
    /// Only errors are output.
    /// </summary>
    Errors  = 1,
    /// <summary>
    /// Errors and warnings are output.
    /// </summary>
    Warnings  = 2,
    /// <summary>
    /// Major progress status messages are output.
    /// </summary>
    Info  = 3,
    /// <summary>
    /// Major progress status messages are output, plus additional debugging message if enabled.
    /// </summary>
    Debug  = 4,
    /// <summary>
    /// Same as Debug
    /// </summary>
    All  = 5
    }

  }
