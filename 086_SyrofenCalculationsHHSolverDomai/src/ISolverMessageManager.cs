using System.Collections.Generic;
using Syrofen.Support.User;

namespace Syrofen.Calculations.HHSolver.Domain
{
  /// <summary>
  /// Interface for the Solver Message Manager.
  /// </summary>
  public interface ISolverMessageManager
  {
    /// <summary>
    /// Adds the fatal error message.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="args">The args.</param>
    void AddFatalErrorMessage(FatalErrorMessageKeys message, params object[] args);

    /// <summary>
    /// Adds the warning message.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="args">The args.</param>
    void AddWarningMessage(WarningMessageKeys message, params object[] args);

    /// <summary>
    /// Adds the info message.
    /// </summary>
    /// <param name="message">The message.</param>
    /// <param name="args">The args.</param>
    void AddInfoMessage(InfoMessageKeys message, params object[] args);

    /// <summary>
    /// Checks for fatal errors.
    /// </summary>
    void CheckForFatalErrors();

    /// <summary>
    /// Checks for warnings.
    /// </summary>
    void CheckForWarnings();

    /// <summary>
    /// Checks the messages.
    /// </summary>
    /// <param name="data">The data.</param>
    void CheckMessages(IHHDataLoader data);

    /// <summary>
    /// Gets the fatal error messages.
    /// </summary>
    /// <value>The fatal error messages.</value>
    IList<IUserNotification> FatalErrorMessages { get; }

    /// <summary>
    /// Gets the warning messages.
    /// </summary>
    /// <value>The warning messages.</value>
    IList<IUserNotification> WarningMessages { get; }
    /// <summary>
    /// Gets the info messages.
    /// </summary>
    /// <value>The info messages.</value>
    IList<IUserNotification> InfoMessages { get; }
  }
}
