using System.Collections;
using System.ServiceModel;
using Syrofen.Domain.DataExchange.IModel.MapMobile.DgnDbCommunications;
using Syrofen.Support.Library;

namespace Syrofen.Domain.DataExchange.IModel.MapMobile
{
  /// <summary>
  /// WCF contract the external tool calls back on to report progress, warnings, errors and
  /// completion.
  /// </summary>
  [ServiceContract]
  public interface ICommunicator
  {
    [OperationContract]
    void ShowInfo(string info);

    [OperationContract]
    void ShowWarning(string warning);

    [OperationContract]
    void ReportError(string errorMessage, string rootErrorMessage);

    /// <summary>
    /// Completion is signalled separately from the status messages, so callers can end hosting
    /// without waiting for a queued message.
    /// </summary>
    [OperationContract]
    void PublishComplete(string message);
  }
}

namespace Syrofen.Domain.DataExchange.IModel.MapMobile.DgnDbCommunications
{
  /// <summary>
  /// Class to be used for communications between MapMobile publish utility and this application
  /// </summary>
  [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]
  internal class PublishingCommunicator : ICommunicator
  {
    #region Subclasses

    /// <summary>
    /// Subclass for wrapping a message for storage in the queue 
    /// </summary>
    private class MessageStatus
    {
      #region Enums
      /// <summary>
      /// Message types
      /// </summary>
      public enum MessageType
      {
        INFO,
        WARNING,
        ERROR
      }
      #endregion

      #region Fields

      /// <summary>
      /// Type of the message we have
      /// </summary>
      private MessageType m_type;

      /// <summary>
      /// Text of the message
      /// </summary>
      private string m_message;

      /// <summary>
      /// Extended or detailed message
      /// </summary>
      private string m_detailedMessage;

      #endregion

      #region Constructors

      /// <summary>
      /// Constructor for message info to display status on
      /// </summary>
      /// <param name="messageType"></param>
      /// <param name="message"></param>
      /// <param name="detailedMessage"></param>
      public MessageStatus(MessageType messageType, string message, string detailedMessage)
      {
        m_type = messageType;
        m_message = message;
        m_detailedMessage = detailedMessage;
      }

      #endregion

      #region Methods

      /// <summary>
      /// Displays a message wrapped in this MessageStatus object
      /// </summary>
      public void ShowMessage()
      {
        switch (m_type)
        {
          case MessageType.INFO:
            break;

          case MessageType.WARNING:
            break;

          case MessageType.ERROR:
            break;
        }
      }
      #endregion
    }

    #endregion
    #region Fields

    /// <summary>
    /// Guards the queue across compound steps such as enumerate-then-clear, which
    /// Queue.Synchronized alone does not make atomic.
    /// </summary>
    private object m_lock = new object();

    /// <summary>
    /// Queue to hold messages from external conversion tool
    /// </summary>
    private Queue m_messageStatuses;

    private IModelToDgnDbPublisherLauncher m_launcher;

    #endregion
    #region Constructors

    /// <summary>
    /// Constructor.
    /// </summary>
    public PublishingCommunicator(IModelToDgnDbPublisherLauncher launcher)
    {
      m_launcher = launcher;
      // WCF calls and the listener thread both reach this queue, so it is wrapped as synchronized
      // as well as locked.
      m_messageStatuses = Queue.Synchronized(new Queue());
    }

    #endregion

    #region Methods
    /// <summary>
    /// Called by an external publisher to indicate that the publish is complete
    /// </summary>
    /// <param name="message">informational message</param>
    public void PublishComplete(string message)
    {
      // Closes the shared service host from inside one of its own operations, so no further
      // callbacks are accepted after this.
      m_launcher.CloseServiceHost();
    }

    public void LogWarning(string message)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Informational, message);
    }

    public void LogDebug(string message)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Informational, message);
    }

    public void LogError(string message)
    {
      TraceLibrary.WriteLine(HmTraceLevel.Informational, message);
    }

    /// <summary>
    /// Called by conversion tool to display a generic error.
    /// </summary>
    /// <param name="errorMessage">message to display to the user</param>
    public void ReportError(string errorMessage, string rootErrorMessage)
    {
      lock (m_lock)
      {
        // The conditional yields rootErrorMessage in both cases, so a null root message is stored
        // as null.
        m_messageStatuses.Enqueue(new MessageStatus(MessageStatus.MessageType.ERROR, errorMessage,
                                                    rootErrorMessage != null ? rootErrorMessage : null));
      }
    }

    /// <summary>
    /// Called by conversion tool to display information.
    /// </summary>
    /// <param name="info">info to display</param>
    public void ShowInfo(string info)
    {
      lock (m_lock)
      {
        m_messageStatuses.Enqueue(new MessageStatus(MessageStatus.MessageType.INFO, info, null));
      }
    }

    /// <summary>
    /// Called by conversion tool to record a warning.
    /// </summary>
    /// <param name="warning">warning text to display</param>
    public void ShowWarning(string warning)
    {
      lock (m_lock)
      {
        // Warnings store the same text as both the message and the detailed message.
        m_messageStatuses.Enqueue(new MessageStatus(MessageStatus.MessageType.WARNING, warning, warning));
      }
    }

    /// <summary>
    /// indicates whether there's status to display
    /// </summary>
    public bool IsStatusPending()
    {
      lock (m_lock)
      {
        // Reading the count under the lock keeps it consistent with DisplayPending, which clears
        // under the same lock.
        return (m_messageStatuses.Count > 0);
      }
    }

    /// <summary>
    /// shows status that is pending
    /// </summary>
    public void DisplayPending()
    {
      lock (m_lock)
      {
        // The queue is enumerated in place and then cleared under the lock, so a message enqueued
        // mid-display cannot be dropped by Clear without being shown.
        foreach (MessageStatus status in m_messageStatuses)
        {
          status.ShowMessage();
        }

        m_messageStatuses.Clear();
      }
    }

    #endregion
  }
}
