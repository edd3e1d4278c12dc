namespace Syrofen.Support.OOP.Logging
  {
  using Syrofen;
  using Syrofen.Support;
  using Syrofen.Support.Support;
  using Syrofen.Support.OOP;
  using Syrofen.Support.OOP.Support;

  /// <summary>
  /// ImplementationDecides is 0, so an unset preference lets the logger choose how to format the
  /// time stamp.
  /// </summary>
  public enum WriteMessagePreference
    {
    /// <summary>
    /// Lets the Logger instance decide if and how it should output the time stamp with each message.
    /// </summary>
    ImplementationDecides  = 0,
    /// <summary>
    /// Doesn't display the time stamp in output.
    /// </summary>
    NoTimeStamp  = 1,
    /// <summary>
    /// Shows only the message and no time stamp or output level.
    /// </summary>
    MessageOnly  = 2,
    /// <summary>
    /// Prints a blank line in display.
    /// </summary>
    Blank  = 3
    }

  }
