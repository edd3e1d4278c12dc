using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Bentley.DesignSync;
using Bentley.DesignSync.Differencing;
using Bentley.DesignSync.Interfaces;
using Bentley.DesignSync.Support;
using Bentley.DgnECPlugin;
using Bentley.EC.Persistence;
using Bentley.EC.Persistence.Connection;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECSystem;
using Bentley.ECSystem.Operations;
using Bentley.ECSystem.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Syrofen.DesignSynchronizer.Support;
using Bentley.ECExchange;
using Bentley.ECExchange.Differencing;
using System.Collections;
using System.Runtime.Serialization;

namespace Syrofen.DesignSynchronizer.Application
{
  /// <summary>
  /// Opens the application and consensus repositories and either seeds a new consensus repository
  /// or merges the user-accepted differences into it. Exactly one result code is written per normal
  /// return.
  /// </summary>
  public class DesignSyncDriver
  {
    #region Constants and P/Invoke Elements

    /// <summary>
    /// The ECPlugin ID for debugging scenarios
    /// </summary>
    private const string DGNECPLUGIN_ID = "Bentley.DgnECPlugin3";

    /// <summary>
    /// Support for WIN32 API call to altert Windows that the Dialog form's parent is something other than the application's main window.
    /// </summary>
    private const int GWL_HWNDPARENT = -8;

    // Non-exception exit codes
    private const int SUCCESS_DONE = 0;
    /// <summary>
    /// Codes 0 and 1 mean the process ended normally. Codes 1000 and above report the failing step.
    /// </summary>
    private const int SUCCESS_CANCELLED = 1;

    // Exception exit codes
    private const int ERROR_COULD_NOT_OPEN_APPLICATION_REPOSITORY = 1000;
    private const int ERROR_CONSENSUS_REPOSITORY_DOES_NOT_EXIST = 1001;
    private const int ERROR_COULD_NOT_OPEN_CONSENSUS_REPOSITORY = 1002;
    private const int ERROR_COULD_NOT_GET_DGN_REPOSITORY_CONNECTION = 1003;
    private const int ERROR_CONSENSUS_REPOSITORY_IS_READ_ONLY = 1004;
    private const int ERROR_APPLICATION_REPOSITORY_HAS_NO_INSTANCES = 1005;

    /// <summary>
    /// WIN32 API call to alert Windows that the Dialog form's parent is something other than the application's main window.
    /// </summary>
    [DllImport("user32.dll")]
    private static extern int SetWindowLong(IntPtr hWnd, int nIndex, int dwNewLong);

    #endregion Constants and P/Invoke Elements

    #region Constructors

    public DesignSyncDriver()
    {
    }

    #endregion Constructors

    #region Methods

    /// <summary>
    /// The returned bool only says whether an error code was written. A cancel still returns true.
    /// </summary>
    public bool CreateOrUpdateConsensusRepository(string applicationIModelPath, string consensusRepoPath, 
      string primarySchemaName, bool useSIUnits, bool isUpdateOperation, string hashFilePath, IntPtr parentWindowHandle,
      BinaryWriter parentProcessPipeWriter)
    {
      // Create a class to interact with the host application during the differencing process,
      // as well as to indicate certain specific behaviors of the differencing tool.
      HostAppDesignSyncConnection hostAppDesignSyncConnection = new HostAppDesignSyncConnection(applicationIModelPath);

      // Create the design sync session
      var session = SessionManager.CreateSession();

      // Create a batch controlller for use with the ECPlugin object methods required by the differencing tool
      BatchExecutionController<IECInstance> batchExecutionController = new BatchExecutionController<IECInstance>(false);
      // The handler is empty; it is attached only so the controller has a subscriber.
      batchExecutionController.ExecutionResultAvailable += batchExecutionController_ExecutionResultAvailable;

      #region Loading the Host Application's ElementID -> Geometric Hash Map

      Dictionary<int, string> elementIdToHashStringMap = null;
      // FileMode.Open throws if the hash file is missing. This happens before any code has been
      // written to the pipe.
      using (var dataStream = System.IO.File.Open(hashFilePath, System.IO.FileMode.Open))
      {
        BinaryFormatter binFormatter = new BinaryFormatter();
        // The binder limits deserialization to the types of an int -> string dictionary and fails
        // on anything else.
        binFormatter.Binder = new HashMapSerializationBinder();
        // "as" yields null when the file holds some other top-level type.
        elementIdToHashStringMap = binFormatter.Deserialize(dataStream) as Dictionary<int, string>;
      }

      #endregion Loading the Host Application's ElementID -> Geometric Hash Map

      // Open the new application repository, which may either be:
      // 1) A repository that will contain a copy of the application's current data store, and become the new consensus repository, or
      // 2) A repository that will contain a copy of the application's current data store, and will selectively update an existing consensus repository.
      RepositoryConnection applicationRepositoryConnection = null;
      if (!OpenApplicationRepository(applicationIModelPath, session, out applicationRepositoryConnection))
      {
        parentProcessPipeWriter.Write(ERROR_COULD_NOT_OPEN_APPLICATION_REPOSITORY);
        return false;
      }

      DesignSyncConnection consensusRepositoryConnection = null;

      try
      {
        // An update needs an existing consensus file; only a create makes one.
        if ((isUpdateOperation) && (!File.Exists(consensusRepoPath)))
        {
          parentProcessPipeWriter.Write(ERROR_CONSENSUS_REPOSITORY_DOES_NOT_EXIST);
          return false;
        }

        // On create, any existing file is replaced by a fresh seed copy, so its previous history
        // is discarded.
        if (!isUpdateOperation)
        {
          // You want to create a new consensus repository, and you should get rid
          // of any existing file before starting.
          if (File.Exists(consensusRepoPath))
          {
            File.Delete(consensusRepoPath);
          }

          // Make sure that seed file for .dgn repositories has been copied into the specified directory.
          string filenameOfCopiedSourceFile = ExtractSeedFile(useSIUnits);
          try
          {
            File.Copy(filenameOfCopiedSourceFile, consensusRepoPath);
          }
          finally
          {
            // The temporary seed copy is removed even when the copy to the target fails.
            File.Delete(filenameOfCopiedSourceFile);
          }
        }

        // Open the consensus repository
        if (!OpenConsensusRepository(consensusRepoPath, session, hostAppDesignSyncConnection, out consensusRepositoryConnection))
        {
          parentProcessPipeWriter.Write(ERROR_COULD_NOT_OPEN_CONSENSUS_REPOSITORY);
          return false;
        }

        // Get the DgnConnection
        DgnRepositoryConnection dgnRepositoryConnection = null;
        if (!DgnRepositoryConnectionAccessor.TryGetFrom(consensusRepositoryConnection.Connection.ExtendedData, out dgnRepositoryConnection))
        {
          parentProcessPipeWriter.Write(ERROR_COULD_NOT_GET_DGN_REPOSITORY_CONNECTION);
          return false;
        }

        // Fails early rather than letting the later write into a read-only model fail.
        if (dgnRepositoryConnection.DgnModel.GetDgnModel().IsReadOnly)
        {
          parentProcessPipeWriter.Write(ERROR_CONSENSUS_REPOSITORY_IS_READ_ONLY);
          return false;
        }

        if (!isUpdateOperation)
        {
          bool initialUpdateResult = PerformInitialUpdateOfConsensusRepository(primarySchemaName,
            applicationRepositoryConnection, consensusRepositoryConnection, batchExecutionController,
            parentProcessPipeWriter, elementIdToHashStringMap);

          if (initialUpdateResult)
          {
            // The initial update worked as expected. Inform the host that it is safe to exit with Success = 0.
            parentProcessPipeWriter.Write(SUCCESS_DONE);
          }
          return initialUpdateResult;
        }
        else
        {
          try
          {
            // Grab all of the instances from the application and consensus repositories to be compared.
            ISourceObjectSet sourceObjectSet = CreateSourceObjectSet(primarySchemaName,
              applicationRepositoryConnection, consensusRepositoryConnection, elementIdToHashStringMap);

            // Create a new model in support of this dialog. It will be disposed when we're finished with it, but could be used
            // during the UpdateRepository process if additional interaction is needed.
            DifferencingFormModel model = new DifferencingFormModel(new HostAppDifferencingControl(), sourceObjectSet, DifferencingControlDisplayMode.ShowDesignData);
            try
            {
              using (var differencingForm = new Forms.DifferencingForm(model))
              {
                // Setting the owner window keeps the modal dialog above the host window. The
                // handle is truncated to 32 bits.
                SetWindowLong(differencingForm.Handle, GWL_HWNDPARENT, parentWindowHandle.ToInt32());
                differencingForm.ShowDialog();

                // A null change set after the form closes means the user left without accepting
                // changes.
                if (model.AcceptedChangeSet != null)
                {
                  // Get a commit message from the user. Disables the Host move.
                  CommitMessage commitMessage = new CommitMessage();
                  commitMessage.ShowIcon = false;
                  commitMessage.ShowInTaskbar = false;
                  // Same owner setup for the commit dialog, so it also stays above the host.
                  SetWindowLong(commitMessage.Handle, GWL_HWNDPARENT, parentWindowHandle.ToInt32());
                  if (commitMessage.ShowDialog() == DialogResult.OK)
                  {
                    string commitMessageText = commitMessage.CommitMessageText;
                    bool isMajorChange = commitMessage.IsMajorChange;

                    // Update the repository.
                    consensusRepositoryConnection.UpdateRepository(
                      model.AcceptedChangeSet,
                      commitMessageText,
                      WriteModifiers.None,
                      null,
                      null,
                      batchExecutionController, 
                      null,
                      null,
                      isMajorChange);
                  }
                  else
                  {
                    // Cancelled from the commit message form.
                    parentProcessPipeWriter.Write(SUCCESS_CANCELLED);
                    return true;
                  }
                }
                else
                {
                  // Cancelled from the difference form.
                  parentProcessPipeWriter.Write(SUCCESS_CANCELLED);
                  return true;
                }
              }
            }
            finally
            {
              // Dispose of the model data used by the UI.
              model.Dispose();
            }
          }
          finally
          {
            // Closing the consensus repository happens before the application repository closes in
            // the outer finally.
            CloseConsensusRepository(ref consensusRepositoryConnection);
          }
        }
      }
      finally
      {
        CloseConsensusRepository(ref consensusRepositoryConnection);
        CloseApplicationRepository(ref applicationRepositoryConnection);
      }

      // We did some updating on the consensus repository, and can exit with Success = 0.
      parentProcessPipeWriter.Write(SUCCESS_DONE);
      return true;
    }

    private bool OpenApplicationRepository(string applicationIModelPath, ECSession ecSession, out RepositoryConnection applicationRepositoryConnection)
    {
      applicationRepositoryConnection = null;

      try
      {
        // Exceptions are swallowed so the caller can report a single error code instead.
        applicationRepositoryConnection = DesignSyncHelper.Open(ecSession, DGNECPLUGIN_ID, applicationIModelPath, new ConnectionInfo(ConnectionStringOption.Reuse), true);
      }
      catch (Exception)
      {
        return false;
      }

      return (applicationRepositoryConnection != null);
    }

    private void CloseApplicationRepository(ref RepositoryConnection applicationRepositoryConnection)
    {
      if (applicationRepositoryConnection != null)
      {
        DesignSyncHelper.Close(applicationRepositoryConnection);
        applicationRepositoryConnection = null;
      }
    }

    private bool OpenConsensusRepository(string consensusRepositoryPath, ECSession ecSession, HostAppDesignSyncConnection hostAppDesignSyncConnection, out DesignSyncConnection consensusRepositoryConnection)
    {
      consensusRepositoryConnection = null;

      try
      {
        // We signal a typical Open() call by passing true, which specifies that we want
        // the system to create a temporary working directory.  Although we're not
        // reading or writing schemas directly in this application, it's standard
        // procedure to use the working directory whenever you perform any
        // repository manipulations.
        RepositoryConnection repositoryConnection = DesignSyncHelper.Open(ecSession, DGNECPLUGIN_ID, 
          consensusRepositoryPath, new ConnectionInfo(ConnectionStringOption.Reuse), true);

        // Wraps the raw connection with the host callbacks, so library behaviour follows
        // HostAppDesignSyncConnection.
        consensusRepositoryConnection = DesignSyncConnectionServiceFactory.CreateInstance(hostAppDesignSyncConnection, repositoryConnection);
      }
      catch (Exception)
      {
        return false;
      }

      return (consensusRepositoryConnection != null);
    }

    private void CloseConsensusRepository(ref DesignSyncConnection consensusRepositoryConnection)
    {
      if (consensusRepositoryConnection != null)
      {
        DesignSyncHelper.Close(consensusRepositoryConnection.Connection);
        consensusRepositoryConnection = null;
      }
    }

    /// <summary>
    /// Performs the initial update, where the Application repo's contents are copied
    /// into the Consensus repo.
    /// </summary>
    /// <returns>
    /// Whether the initial update worked or not.
    /// </returns>
    private bool PerformInitialUpdateOfConsensusRepository(string primarySchemaName,
      RepositoryConnection applicationRepositoryConnection,
      DesignSyncConnection consensusRepositoryConnection,
      BatchExecutionController<IECInstance> batchExecutionController,
      BinaryWriter parentProcessPipeWriter,
      Dictionary<int, string> elementIdToHashStringMap)
    {
      // Grab all of the Application Instances of the primary schema.
      IList<IECInstance> iECInstances = GetApplicationInstances(new string[] { primarySchemaName }, 
        applicationRepositoryConnection, elementIdToHashStringMap);

      // Check to see if the repository we opened has anything.
      if (iECInstances == null || iECInstances.Count == 0)
      {
        // This is an error - the repo has no instances.
        parentProcessPipeWriter.Write(ERROR_APPLICATION_REPOSITORY_HAS_NO_INSTANCES);
        // The error code is written here, so the caller must not write another one.
        return false;
      }

      // Import the schemas from the list query result and put them in the destination repository.
      DesignSyncHelper.TryImport(iECInstances[0].ClassDefinition.Schema, consensusRepositoryConnection.Connection);

      // Safe to call, even if the repo already has had an Initialize() call before
      consensusRepositoryConnection.Initialize("Initialize Design History");

      // Add something the ChangeTracking conventions can handle.
      foreach (var iECInstance in iECInstances)
      {
        // Every instance gets a fresh GUID, replacing the IDs it had in the application
        // repository.
        iECInstance.InstanceId = Guid.NewGuid().ToString();
      }

      // The change set is disposed once the update returns.
      using (var changeSet = new ChangeSet(true))
      {
        changeSet.Add(iECInstances, ChangeSetElementState.InsertNew);

        consensusRepositoryConnection.UpdateRepository(
          changeSet,
          "Populate repository with initial dataset",
          WriteModifiers.None,
          null,
          null,
          batchExecutionController,
          null,
          null,
          false);
      }

      return true;
    }

    /// <summary>
    /// Create an ISourceObjectSet comparing the application instances with the consensus instances of the primary schema.
    /// </summary>
    /// <returns>An ISourceObjectSet holding the comparison.</returns>
    private ISourceObjectSet CreateSourceObjectSet(String primarySchemaName, RepositoryConnection applicationRepositoryConnection,
      DesignSyncConnection consensusRepositoryConnection, Dictionary<int, string> elementIdToHashStringMap)
    {
      string[] primarySchemaNameAsArray = new string[] { primarySchemaName };

      IList<IECInstance> fromInstanceCollection = GetApplicationInstances(primarySchemaNameAsArray,
        applicationRepositoryConnection, elementIdToHashStringMap);

      IList<IECInstance> toInstanceCollection = GetConsensusInstances(primarySchemaNameAsArray, consensusRepositoryConnection);

      // Doing a Push, so compare the application (Changed) set to the consensus (Original) set.
      ObjectSetComparer objectSetComparer = consensusRepositoryConnection.CompareModels(fromInstanceCollection, toInstanceCollection);

      ChangeSetPreprocessor changeSetPreprocessor = consensusRepositoryConnection.GetChangeSetPreprocessorCallback() as ChangeSetPreprocessor;

      ISourceObjectSet sourceObjectSet = DifferencingSourceServiceFactory.CreateInstance(objectSetComparer, null);
      sourceObjectSet.ChangeSetPreprocessHandler = changeSetPreprocessor;
      // Null values are not ignored by default when differences are computed.
      sourceObjectSet.IgnoreNullValuesDefault = false;
      // Instances inserted through the differencing step receive GUID IDs, matching the initial
      // population.
      sourceObjectSet.SetGuidForNewInstanceIds = true;

      return sourceObjectSet;
    }

    private IList<IECInstance> GetApplicationInstances(string[] schemaNamesList, RepositoryConnection applicationRepositoryConnection,
      Dictionary<int, string> elementIdToHashStringMap)
    {
      var allInstances = DesignSyncHelper.QueryAll(applicationRepositoryConnection, schemaNamesList, null);

      // Set each instance's GeometryHash property from the host application's map
      // when its ElementID is found there.
      if (allInstances != null)
      {
        foreach (IECInstance instance in allInstances)
        {
          var elementIDValue = instance.GetPropertyValue("ElementID");
          int elementID;
          if ((elementIDValue != null) && elementIDValue.TryGetIntValue(out elementID))
          {
            // Instances without an integer ElementID, or absent from the map, keep their existing
            // GeometryHash.
            if (elementIdToHashStringMap.ContainsKey(elementID))
            {
              instance.SetAsString("GeometryHash", elementIdToHashStringMap[elementID]);
            }
          }
        }
      }

      return allInstances;
    }

    private IList<IECInstance> GetConsensusInstances(string[] schemaNamesList, DesignSyncConnection consensusRepositoryConnection)
    {
      return consensusRepositoryConnection.QueryAll(schemaNamesList, null);
    }

    private string ExtractSeedFile(bool useSIUnits)
    {
      int bufferSize = 16384; // 16 * 1024 = 16 KB
      string seedFilename = "hmimodelseed3d";
      string seedFileUSEnd = "us.dgn";
      string seedFileSIEnd = "si.dgn";

      string appendedSeedFilename;

      if (useSIUnits)
        appendedSeedFilename = seedFilename + seedFileSIEnd;
      else
        appendedSeedFilename = seedFilename + seedFileUSEnd;


      // Turns a name like C:\Temp\tmp1A2.tmp into C:\Temp\tmp1A2.dgn.
      string localTempfile = GetTempFileName(path => String.Format(CultureInfo.InvariantCulture,
                                                           "{0}.dgn", Path.Combine(Path.GetDirectoryName(path),
                                                                                   Path.GetFileNameWithoutExtension(path))));

      string executingAssemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
      string extractedSeedFilePath = Path.Combine(executingAssemblyPath, appendedSeedFilename);

      // Use the seed file next to the executing assembly if there is one, copying it to the local temporary file.
      if (File.Exists(extractedSeedFilePath))
      {
        // A seed file next to the executable takes precedence over the embedded resource, and it
        // overwrites the temporary file.
        File.Copy(extractedSeedFilePath, localTempfile, true);
        return localTempfile;
      }

      // Embedded resource names are prefixed with the default namespace.
      appendedSeedFilename = "Syrofen.DesignSynchronizer." + appendedSeedFilename;
      // Load the seed file from this executing assembly.
      // Grab the stream for reading.
      using (Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(appendedSeedFilename))
      {
        BinaryReader reader = new BinaryReader(stream);
        using (FileStream fileStream = new FileStream(localTempfile, FileMode.OpenOrCreate, FileAccess.ReadWrite))
        {
          BinaryWriter writer = new BinaryWriter(fileStream);

          // Iterate and write, bufferSize # of bytes at a time.
          byte[] tempBuffer;
          do
          {
            tempBuffer = reader.ReadBytes(bufferSize);
            writer.Write(tempBuffer);
          } while (bufferSize == tempBuffer.Length);

          writer.Flush();
        }
      }

      return localTempfile;
    }

    /// <summary>
    /// Path.GetTempFileName creates a zero-byte file. It is deleted and a derived name is tried,
    /// retrying while that derived file already exists.
    /// </summary>
    private string GetTempFileName(GetTempFileNameDelegate callback)
    {
      string intermediateTempFile = null;

      // Apparently the Temp File name generator always seems to match the first time, but we need to provide an extension.
      do
      {
        if (intermediateTempFile != null)
          File.Delete(intermediateTempFile);
        intermediateTempFile = Path.GetTempFileName();
        File.Delete(intermediateTempFile);
        intermediateTempFile = callback(intermediateTempFile);
      } while (File.Exists(intermediateTempFile));

      return intermediateTempFile;
    }

    #endregion Methods

    private void batchExecutionController_ExecutionResultAvailable(object sender, ExecutionResultAvailableEventArgs<IECInstance> e)
    {
    }

    /// <summary>
    /// Restricts deserialization of the hash file to the types of an ElementID -> hash string map.
    /// </summary>
    private sealed class HashMapSerializationBinder : SerializationBinder
    {
      /// <summary>
      /// Keyed by full type name with ordinal matching. The assembly name is ignored when binding.
      /// </summary>
      private static readonly Dictionary<string, Type> AllowedTypes = CreateAllowedTypes();

      private static Dictionary<string, Type> CreateAllowedTypes()
      {
        Type[] types = new Type[]
        {
          typeof(Dictionary<int, string>),
          typeof(KeyValuePair<int, string>),
          typeof(KeyValuePair<int, string>[]),
          EqualityComparer<int>.Default.GetType(),
          typeof(int),
          typeof(string)
        };

        var map = new Dictionary<string, Type>(StringComparer.Ordinal);
        foreach (Type type in types)
          map[type.FullName] = type;
        return map;
      }

      public override Type BindToType(string assemblyName, string typeName)
      {
        Type allowedType;
        if (typeName != null && AllowedTypes.TryGetValue(typeName, out allowedType))
          return allowedType;

        // Any other type stops deserialization with this exception, which is not caught in the
        // driver.
        throw new SerializationException(String.Format(CultureInfo.InvariantCulture,
          "Unexpected type '{0}' in hash file.", typeName));
      }
    }
  }
}
