/*
 * Implements the status-manager contract while keeping only the most recent message of any type.
 * Each Add call replaces the held item and returns it, statistics calls are ignored, and Message
 * exposes the text of the last item added, or an empty string before any message arrives.
 */
using System;
using Syrofen.Support.User;


namespace Syrofen.ModelBuilder
{
  public class SingleStatusManager : IStatusManager
  {
    /// <summary>
    /// Holds only the most recently added item, whatever its type; each Add method overwrites it.
    /// </summary>
    StatusMessageItem m_Message;

    public StatusMessageItem AddErrorMessage(int id, string message)
    {
      m_Message = new StatusMessageItem(id, StatusMessageTypes.Error, message);
      return m_Message;
    }

    public void IncrementStatistics(string alabel)
    {
      //do nothing!
    }

    public void IncrementStatistics(string alabel, int incrementAmount)
    {
      //do nothing!
    }

    public StatusMessageItem AddWarningMessage(int id, string message)
    {
      m_Message = new StatusMessageItem(id, StatusMessageTypes.Warning, message);
      return m_Message;
    }

    public StatusMessageItem AddMessage(int id, string message)
    {
      m_Message = new StatusMessageItem(id, StatusMessageTypes.Message, message);
      return m_Message;
    }

    public StatusMessageItem AddInfoMessage(int id, string message)
    {
      m_Message = new StatusMessageItem(id, StatusMessageTypes.Info, message);
      return m_Message;
    }

    public string Message
    {
      get
      {
        // Before any Add call the field is still null, so callers get an empty string rather than
        // null.
        if (m_Message == null)
        {
          return String.Empty;
        }
        else
        { 
          return m_Message.Message;
        }
      }
    }

  }

}
