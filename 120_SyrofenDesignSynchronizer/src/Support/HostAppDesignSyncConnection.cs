using System.Linq;
using Bentley.DesignSync;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Connection;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.ECExchange;
using System.IO;

namespace Syrofen.DesignSynchronizer.Support
{
  /// <summary>
  /// Tells the design sync library how this host behaves: no transaction log, optional commit
  /// messages, and a fixed working directory.
  /// </summary>
  public class HostAppDesignSyncConnection : IHostAppDesignSyncConnection
  {
    // Path pointing to the directory housing the application repositories
    string m_workingDirectory;
    
    // Utility class for generating hashes for given ECInstances
    HostAppInstanceHasher m_instanceHasher = new HostAppInstanceHasher();

    // Utility class for comparing ECInstances and their generated hashes
    HostAppInstanceComparer m_instanceComparer = new HostAppInstanceComparer();

    //  Constructor
    public HostAppDesignSyncConnection(string workingDirectory)
    {
      // The driver passes the application model path here, so that path is what
      // GetWorkingDirectory reports.
      m_workingDirectory = workingDirectory;      
    }

    /// <summary>
    /// Indicate whether or not transaction log entries should be generated
    /// </summary>
    public override bool CreateTransactionLogEntries
    {
      // No transaction log entries are generated for updates made through this connection.
      get { return false; }
    }

    /// <summary>
    /// Indicates whether or not commit messages are required from the user
    /// </summary>
    /// <returns>Whether commit messages are required or not</returns>
    public override bool MandateCommitMessages
    {
      // The library does not force a commit message. The driver still asks for one through its own
      // dialog.
      get { return false; }
    }

    /// <summary>
    /// Gets the working directory that the application uses when opening a repository.
    /// </summary>
    /// <returns>A string containing the application working directory.</returns>
    public override string GetWorkingDirectory()
    {
      return m_workingDirectory;
    }

    /// <summary>
    /// Gives the library this host's hasher, which matches instances by their ElementID.
    /// </summary>
    public override Bentley.ECExchange.Differencing.InstanceHasher GetInstanceHasher()
    {
      return m_instanceHasher;
    }

    /// <summary>
    /// Gives the library this host's comparer of matched instances.
    /// </summary>
    public override DesignSyncInstanceComparer GetInstanceComparer()
    {
      return m_instanceComparer;
    }
  }
}
