using Syrofen.Drawing.Domain;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.UI.Integration;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.Library
{
  /// <summary>
  /// Holds the process-wide command library and decides which command names may run under each
  /// application lock type.
  /// </summary>
  public class CommandLibrary
  {
    #region Fields

    /// <summary>
    /// Stays null until SetCommandLibrary is called, so Current returns null before then.
    /// </summary>
    private static CommandLibrary m_library;

    #endregion

    #region Routines for setting and getting the current command library

    /// <summary>
    /// Sets the current command library.
    /// </summary>
    /// <param name="library">The command library to set as the current command 
    /// library.</param>
    public static void SetCommandLibrary(CommandLibrary library)
    {
      // Replaces any library set earlier; callers of Current see the new one from then on.
      m_library = library;
    }

    /// <summary>
    /// Singleton referenced to the current <see cref="CommandLibrary"/>.
    /// </summary>
    public static CommandLibrary Current
    {
      get
      { return m_library; }
    }

    #endregion

    #region Lock Type Management

    /// <summary>
    /// Is a Command allowed to execute for the specified Command name and
    /// application lock type.
    /// </summary>
    /// <param name="name">The name of the command to check for locking.</param>
    /// <param name="applicationLockType">The <see cref="ApplicationLockType"/>
    /// to check the Command against.</param>
    /// <returns>Returns true if the command is allowed to execute, otherwise
    /// returns false.</returns>
    public virtual bool CanExecuteForLockState(string name,
        ApplicationLockType applicationLockType)
    {
      bool returnBool = false;

      switch (applicationLockType)
      {
        case ApplicationLockType.ComputeModel:
        case ApplicationLockType.LockDown:
        case ApplicationLockType.CannotInteractWithUI: break; // returnBool defaults to false.
        case ApplicationLockType.DrawingSelection:
        case ApplicationLockType.ScenarioAnimation:

          // Names are matched exactly and with case; a name not listed here, such as "FileSave",
          // stays false during a drawing selection or a scenario animation.
          switch (name)
          {
            #region Zoom Commands

            case "ViewZoomCenter":
            case "ViewZoomExtents":
            case "ViewZoomIn":
            case "ViewZoomOut":
            case "ViewZoomInOut":
            case "ViewZoomNext":
            case "ViewZoomNextPrevious":
            case "ViewZoomPrevious":
            case "ViewZoomRealtime":
            case "ViewZoomSelection":
            case "ViewZoomWindow":
            case "ViewPan": returnBool = true; break;

              #endregion
          }

          break;
        // Any lock type not named above falls through to allowed, so a new enum value is
        // permissive until it is added to a case.
        default: returnBool = true; break;
      }

      return returnBool;
    }
    #endregion
  }
}
