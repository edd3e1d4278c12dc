using System;

namespace Syrofen.Framework.Application
{
  /// <summary>Provides data for ApplicationLock and ApplicationUnlock events.</summary>
  public class ApplicationLockEventArgs : EventArgs
  {
    /// <summary>
    /// Fixed at construction; only OriginalSender can change afterwards.
    /// </summary>
    private ApplicationLockType m_applicationLockType;
    private object m_objectData;

    /// <summary>
    /// Initializes a new instance of the ApplicationLockEventArgs.
    /// </summary>
    /// <param name="aapplicationLockType">The type of Lock.</param>
    public ApplicationLockEventArgs( ApplicationLockType aapplicationLockType )
        : this( aapplicationLockType, null )
    {
    }

    /// <summary>
    /// Initializes a new instance of the ApplicationLockEventArgs.
    /// </summary>
    /// <param name="aapplicationLockType">The type of Lock.</param>
    /// <param name="aobjectData">data from ApplicationModels</param>
    public ApplicationLockEventArgs( ApplicationLockType aapplicationLockType, object aobjectData )
    {
      m_applicationLockType = aapplicationLockType;
      // May be null; only the file open/create unlock supplies data from the container model.
      m_objectData = aobjectData;
    }

    /// <summary>The type of lock.</summary>
    public ApplicationLockType ApplicationLockType
    {
      get
      {
        return m_applicationLockType;
      }
    }

    /// <summary>The data associated with this lock, not always set.</summary>
    public object Data
    {
      get
      {
        return m_objectData;
      }
    }

    /// <summary>The real event origin if the event got fired from a lower level of the application.</summary>
    public object OriginalSender
    {
      // Settable after construction so the raiser can attach the lower-level sender without a
      // separate constructor argument.
      set;
      get;
    }
  }
}
