using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Text;

namespace Syrofen.SCADA.Domain.Citect
{
  public abstract class CitectDataSourceConnectionBase : DataSourceConnectionBase
  {
    private bool m_isRemoteServer;
    private string m_remoteServerName;
    private bool m_authenticationRequired;
    private string m_userName;
    private string m_password;
    private int m_samplePeriodInSeconds;
    private int m_ctAPIHandle;

    protected const string LOCAL_HOST = "localhost";

    //The Citect connection will not support 64bit apps.
    //http://www.ctsupport.com/forums/forums/thread/236.aspx
    //CTAPI routines return 0 if an error has occurred. Call ctGetLastError to get extended error information.
    //****************************************************************************
    //  Class methods
    //****************************************************************************
    public CitectDataSourceConnectionBase(bool isRemoteServer, string remoteServerName, bool authenticationRequired, string userName, string password, int samplePeriodInSeconds)
    {
      m_isRemoteServer = isRemoteServer;
      m_remoteServerName = remoteServerName;
      m_authenticationRequired = authenticationRequired;
      m_userName = userName;
      m_password = password;
      m_samplePeriodInSeconds = samplePeriodInSeconds;
      m_ctAPIHandle = 0;
    }

    internal abstract IEnumerable<ISignalValue> ReadSignalValues(string signalName, DateTime fromDateTime, DateTime toDateTime);

    //http://www.ctsupport.com/forums/forums/thread/389.aspx
    internal IEnumerable<ScadaSignal> ReadSignalsPresentInSource(string tableName)
    {
      byte[] bufferPropertyValue = null;
      int numBytesReturnedFromCtGetProperty = 0;
      int tagFindResultsHandle = 0;
      int currentTagRefHandle = 0;
      var asciiEncoding = new ASCIIEncoding();

      CitectAPI.CtFindMode findMode = 0;
      // A zero result means no matching tag or a CTAPI failure; the error is reported and the
      // sequence ends empty, with no find handle to close.
      tagFindResultsHandle = CitectAPI.ctFindFirst(ctAPIHandle, asciiEncoding.GetBytes(tableName), null, ref currentTagRefHandle, findMode);
      if (tagFindResultsHandle == 0)
      {
        HandleCitectError(string.Empty, null);
        yield break;
      }

      // The finally runs when the caller stops enumerating early or disposes the enumerator, so
      // the find handle is closed even if not every tag is read.
      try
      {
        do
        {
          // A fresh 32-byte buffer per tag keeps bytes from a longer previous name out of the
          // decoded string; names longer than the buffer come back cut to what ctGetProperty
          // wrote.
          bufferPropertyValue = new byte[32];
          const int propertyValueType = 129;
          CitectAPI.ctGetProperty(currentTagRefHandle, asciiEncoding.GetBytes("TAG"), bufferPropertyValue, bufferPropertyValue.Length, ref numBytesReturnedFromCtGetProperty, propertyValueType);
          // Only the byte count the call reports is decoded, so trailing unused buffer bytes never
          // reach the tag name.
          string tagName = asciiEncoding.GetString(bufferPropertyValue, 0, numBytesReturnedFromCtGetProperty);
          // Blank names are skipped rather than yielded, so callers only see tags with a usable
          // name.
          if (!tagName.IsBlank())
          {
            yield return ScadaFactory.NewScadaSignal(tableName, tagName);
          }
        }
        while (CitectAPI.ctFindNext(tagFindResultsHandle, ref currentTagRefHandle) != 0);
      }
      finally
      {
        CitectAPI.ctFindClose(tagFindResultsHandle);
      }
    }

    /// <summary>
    /// Each lookup falls back to the next key when the returned text still contains the key itself,
    /// which is taken as a failed lookup; "Program" is the last fallback and is returned as is.
    /// </summary>
    internal static string GetActiveApplicationName()
    {
      string activeAppName = TextManager.Current["WaterCAD_LabelShort"];

      // Did the text manager will fail to retrieve a text?
      if (activeAppName.Contains(@"WaterCAD_LabelShort"))
      {
        activeAppName = TextManager.Current["HAMMER_LabelShort"];

        if (activeAppName.Contains(@"HAMMER_LabelShort"))
        {
          activeAppName = TextManager.Current["WaterGEMS_LabelShort"];
          if (activeAppName.Contains(@"WaterGEMS_LabelShort"))
          {
            activeAppName = TextManager.Current["Program"];
          }
        }
      }

      return activeAppName;
    }

    protected override bool OpenImpl(IMessageHandler messageHandler, out bool wasOpened)
    {
      wasOpened = false;

      bool baseOpenSuccessful = base.OpenImpl(messageHandler, out wasOpened);
      if (!baseOpenSuccessful)
      {
        // A failed base or pre-open step returns the current IsOpen state, so an already open
        // session is reported as open instead of as a failure.
        return IsOpen;
      }

      bool beforeOpenSuccessful = BeforeOpenImpl();
      if (!beforeOpenSuccessful)
      {
        return IsOpen;
      }

      var asciiEncoding = new ASCIIEncoding();
      byte[] remoteServerNameBytes = null;
      byte[] userNameBytes = null;
      byte[] passwordBytes = null;

      // A remote server with a blank name passes null to ctOpen, while a local connection always
      // sends LOCAL_HOST.
      if (IsRemoteServer)
      {
        if (!RemoteServerName.IsBlank())
        {
          remoteServerNameBytes = asciiEncoding.GetBytes(RemoteServerName);
        }
      }
      else
      {
        remoteServerNameBytes = asciiEncoding.GetBytes(LOCAL_HOST);
      }
      // Credentials are sent only when authentication is required; a blank user name or password
      // is passed as null rather than as an empty byte array.
      if (AuthenticationRequired)
      {
        if (!UserName.IsBlank())
        {
          userNameBytes = asciiEncoding.GetBytes(UserName);
        }
        if (!Password.IsBlank())
        {
          passwordBytes = asciiEncoding.GetBytes(Password);
        }
      }

      const int numOpenArgument = 0x4;

      try
      {
        // A zero handle means the open failed; IsOpen and CloseImpl both treat zero as "no
        // session", so the handle must stay zero on every failure path.
        m_ctAPIHandle = CitectAPI.ctOpen(remoteServerNameBytes, userNameBytes, passwordBytes, numOpenArgument);
        //The CTAPI NT module ensures that, if you log in using ctOpen, you will be logged out when ctClose is called or the CTAPI application exits.
        //You do not have to call ctLogout before calling ctClose.

        //The function fails if the server name is invalid or if the server name or the user name and password combination is invalid.

        //When the function returns, the Bin 0x4 argument has been removed.
        //There might be at least 5 seconds or more between the return from ctOpen and the connection to the server.
        //http://www.ctsupport.com/forums/forums/thread/5056.aspx
        if (ctAPIHandle == 0)
        {
          //MiBPlugIn0010 - Get error message from server
          //        Citect Error/message strings are stored in aaaEN_LANGA.dbf, It contains hundreds of messages and it is a extensibleTA messages database.
          //        http://www.ctsupport.com/forums/forums/thread/310.aspx
          HandleError(TextManager.Current["CitectFailedToOpenConnection"], messageHandler);
          HandleCitectMessage(string.Empty);
          return false;
        }

        // wasOpened is set only after ctOpen returns a nonzero handle, and AfterOpenImpl runs only
        // on that path.
        wasOpened = true;
        AfterOpenImpl();
        return true;
      }
      catch (DllNotFoundException)
      {
        //Sample: the C dll assembly files do not exist.
        HandleError(TextManager.Current["CitectDllsNotFound"], messageHandler);
        return false;
      }
      catch (Exception exception)
      {
        //MiBPlugIn0010
        HandleError(exception, messageHandler);
        return false;
      }
    }

    protected override TestConnectionResult TestConnectionPreValidation(IMessageHandler messageHandler)
    {
      // The 64-bit check comes first, so a 64-bit process gets that result even when the settings
      // are also incomplete.
      if (ProcessLibrary.IsRunningAs64Bit)
      {
        string activeAppName = GetActiveApplicationName();
        string message = TextManager.Current["TestConnection_CitectConnectionDoesntSupport64bit", activeAppName];
        HandleError(message, messageHandler);
        return TestConnectionResult.ConnectionDoesNotSupport64Bit;
      }

      //Forums say that the Citect source can be set to be the local host, however experience has shown us that the process can go on for HOURS and not respond to the initial ctOpen, while timing out.
      //Another can of worms that nobody is talking about is that no cancellation feature can be added to the CTAPI calls.
      if ((IsRemoteServer && RemoteServerName.IsBlank()) || (AuthenticationRequired && UserName.IsBlank()))
      {
        string message = TextManager.Current["TestConnection_ConnectionPropertiesIncomplete"];
        HandleInformation(message, messageHandler);
        return TestConnectionResult.ConnectionPropertiesIncomplete;
      }

      return TestConnectionResult.ConnectionOK;
    }

    protected override void CloseImpl()
    {
      try
      {
        if (ctAPIHandle != 0)
        {
          // The inner finally clears the handle even when ctClose fails or throws, so a second
          // close never reuses a stale handle.
          try
          {
            //MiBPlugIn0009 - Close Citect
            if (CitectAPI.ctClose(ctAPIHandle) == 0)
            {
              HandleError(TextManager.Current["CitecFailedToCloseConnection"], null);
              HandleCitectMessage(string.Empty);
            }
          }
          finally
          {
            m_ctAPIHandle = 0;
          }
        }
      }
      catch (Exception exception)
      {
        //MiBPlugIn0009
        HandleError(exception, null);
      }
      finally
      {
        // The base close always runs, including when there was no handle or the Citect close
        // threw.
        base.CloseImpl();
      }
    }

    protected override void Dispose(bool disposing)
    {
      // Close runs whether or not disposing is true, and the base Dispose is not called.
      CloseImpl();
    }

    protected void HandleCitectError(string occurredWhenMessage, IMessageHandler messageHandler = null)
    {
      string lastErrorMessage = CitectSupportLibrary.GetLastErrorMessage();

      // A blank last-error text reports nothing, so a failing call with no CTAPI error text stays
      // silent.
      if (lastErrorMessage.IsBlank())
      {
        return;
      }

      // The occurred-when text is joined straight onto the error with no separator.
      HandleError(lastErrorMessage + occurredWhenMessage, messageHandler);
    }

    protected void HandleCitectMessage(string occurredWhenMessage)
    {
      string lastErrorMessage = CitectSupportLibrary.GetLastErrorMessage();

      if (lastErrorMessage.IsBlank())
      {
        return;
      }

      HandleMessage(lastErrorMessage + occurredWhenMessage, null, true);
    }

    public override bool IsOpen
    {
      get
      {
        // Open state depends only on a nonzero CTAPI handle, not on any state kept by the base
        // class.
        return ctAPIHandle != 0;
      }
    }

    protected bool IsRemoteServer
    {
      get
      {
        return m_isRemoteServer;
      }
    }

    protected string RemoteServerName
    {
      get
      {
        return m_remoteServerName;
      }
    }

    protected bool AuthenticationRequired
    {
      get
      {
        return m_authenticationRequired;
      }
    }

    protected string UserName
    {
      get
      {
        return m_userName;
      }
    }

    protected string Password
    {
      get
      {
        return m_password;
      }
    }

    protected int SamplePeriodInSeconds
    {
      get
      {
        return m_samplePeriodInSeconds;
      }
    }

    protected int ctAPIHandle
    {
      get
      {
        return m_ctAPIHandle;
      }
    }
  }
}
