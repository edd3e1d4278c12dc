/*
 * Defines the unit of work that WCF calls hand to the engine's main thread, and the service that
 * creates one task per call. IModelIpcService turns each contract method into an IModelIpcTask
 * subclass and blocks in DoTaskInMainThread until the polling loop has called DoTask; the task's
 * FinalStatus becomes the reply. The create and execute tasks copy their arguments into fields,
 * set CloseServerImmediately from the request's policy, and call IModelEngineUtilities on the main
 * thread. Results such as the created path are read back from the task after it finishes.
 */
using System;
using System.Linq;
using System.ServiceModel;
using Bentley.IModelToolkit.IpcServiceContract;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnApi;
using Bentley.MicroStation;
using Bentley.MicroStation.InteropServices;
using Bentley.Interop.MicroStationDGN;
using IModelEngineAddIn;

namespace Bentley.IModelToolkit.Engine
{
    public abstract class IModelIpcTask
    {
        /// <summary>
        /// Volatile because these fields are written on the main thread and read by the waiting WCF
        /// thread.
        /// </summary>
        volatile private bool m_finished = false;
        volatile private String m_finalStatus = null;

        public bool IsFinished { get { return m_finished; } }
        public String FinalStatus { get { return m_finalStatus; } }

        /// <summary>
        /// Exceptions from InternalDoTask do not escape: each one becomes the status text, its
        /// message followed by its full ToString, and m_finished is set in every case.
        /// </summary>
        public void DoTask()
        {
            try
            {
                m_finalStatus = InternalDoTask();
            }
            catch (Exception ex)
            {
                m_finalStatus = ex.Message + "(" + ex.ToString() + ")";
            }
            finally
            {
                m_finished = true;
            }
        }
        /// <summary>
        /// Returns the status text that is sent back to the client. The tasks here return either
        /// null or the string from IModelEngineUtilities.
        /// </summary>
        protected abstract String InternalDoTask();
    }

    /// <summary>
    /// Single instance mode matches CreateServiceHost, which passes one service object to the
    /// ServiceHost constructor, so every call shares this instance.
    /// </summary>
    [ServiceBehavior(InstanceContextMode = InstanceContextMode.Single)]  
    public class IModelIpcService : IIModelIpcServiceContract
    {
        public String DoMessageBox(String message)
        {
            IModelIpcMessageBoxTask task = new IModelIpcMessageBoxTask(message);
            return IModelIpcMicrostationSide.DoTaskInMainThread(task);
        }

        public String DoEngineUI()
        {
            IModelIpcEngineUITask task = new IModelIpcEngineUITask();
            return IModelIpcMicrostationSide.DoTaskInMainThread(task);
        }

        /// <summary>
        /// The reply is void, but the call still waits until the main loop has run the task. Run
        /// then waits for this reply to be written before it closes the host.
        /// </summary>
        public void Exit()
        {
            IModelIpcExitTask task = new IModelIpcExitTask();
            IModelIpcMicrostationSide.DoTaskInMainThread(task);
        }

        /// <summary>
        /// A round trip through the main thread with no effect. Unless another call is in progress,
        /// it returns only once the polling loop has taken the task.
        /// </summary>
        public void StillAliveAndKicking()
        {
            IModelIpcNoOpTask task = new IModelIpcNoOpTask();
            IModelIpcMicrostationSide.DoTaskInMainThread(task);
        }

        /// <summary>
        /// idgnPath is read from the task after the wait. If the call was rejected because another
        /// call was in progress, the task never ran and the path stays empty.
        /// </summary>
        public String CreateIDgn(String fileNamePath, String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, String productName, String productVersion, String identifier, ref CreateExtendedData extendedData, out String idgnPath)
        {
            idgnPath = string.Empty;
            IModelIpcCreateIDgn task = new IModelIpcCreateIDgn(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, identifier, extendedData);
            String retVal = IModelIpcMicrostationSide.DoTaskInMainThread(task);
            idgnPath = task.IDgnPath;
            return retVal;
        }

        /// <summary>
        /// Same flow as CreateIDgn, except that the task calls CreateIDgnInternal on the services.
        /// </summary>
        public String CreateIDgnInternal(String fileNamePath, String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, String productName, String productVersion, String identifier, ref CreateExtendedData extendedData, out String idgnPath)
        {
            idgnPath = string.Empty;
            IModelIpcCreateIDgnInternal task = new IModelIpcCreateIDgnInternal(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, identifier, extendedData);
            String retVal = IModelIpcMicrostationSide.DoTaskInMainThread(task);
            idgnPath = task.IDgnPath;
            return retVal;
        }

        public String ExecuteOperation(String productName, String productVersion, String identifier, ref ExecuteExtendedData extendedData)
        {
            // The status string is the reply; when the operation succeeds, IModelEngineUtilities
            // returns null.
            IModelIpcExecuteOperation task = new IModelIpcExecuteOperation(productName, productVersion, identifier, extendedData);
            String retVal = IModelIpcMicrostationSide.DoTaskInMainThread(task);
            return retVal;
        }

    }

    public class IModelIpcMessageBoxTask : IModelIpcTask
    {
        String m_message;
        public IModelIpcMessageBoxTask(string message)
        {
            m_message = message;
        }

        protected override string InternalDoTask()
        {
            return null;
        }
    }

    public class IModelIpcEngineUITask : IModelIpcTask
    {
        public IModelIpcEngineUITask()
        {

        }

        protected override string InternalDoTask()
        {
            try
            {
                return null;
            }
            catch (System.Exception ex)
            {
                return ex.Message;
            }
        }
    }

    public class IModelIpcExitTask : IModelIpcTask
    {
        public IModelIpcExitTask()
        {
        }

        protected override string InternalDoTask()
        {
            // Only sets the flag. Run sees it after TaskFinished, waits for this reply to be
            // written, and then leaves the loop.
            IModelIpcMicrostationSide.CloseServerImmediately = true;
            return null;
        }
    }

    /// <summary>
    /// Used by StillAliveAndKicking. It does nothing, so its reply only shows that the main loop is
    /// still taking tasks.
    /// </summary>
    public class IModelIpcNoOpTask : IModelIpcTask
    {
        public IModelIpcNoOpTask()
        {
        }

        protected override string InternalDoTask()
        {
            return null;
        }
    }

    /// <summary>
    /// Holds the create arguments until the main thread runs the task. m_idgnPath is filled through
    /// the out parameter and is exposed by IDgnPath afterwards.
    /// </summary>
    public class IModelIpcCreateIDgn : IModelIpcTask
    {
        String m_fileNamePath;
        String m_schemaFullPath;
        int    m_schemaMajorVersion;
        int    m_schemaMinorVersion;
        String m_productName;
        String m_productVersion;
        String m_identifier;
        CreateExtendedData m_extendedData;
        String m_idgnPath;

        public String IDgnPath { get { return m_idgnPath; } }

        public IModelIpcCreateIDgn(String fileNamePath, String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, String productName, String productVersion, String identifier, CreateExtendedData extendedData)
        {
            m_fileNamePath = fileNamePath;
            m_schemaFullPath = schemaFullPath;
            m_schemaMajorVersion = schemaMajorVersion;
            m_schemaMinorVersion = schemaMinorVersion;
            m_productName = productName;
            m_productVersion = productVersion;
            m_identifier = identifier;
            m_extendedData = extendedData;
            m_idgnPath = String.Empty;
        }

        protected override string InternalDoTask()
        {
            String strRetVal = String.Empty;

            // This is just to show logging.
            String logMessage = String.Format("CreateIDgn: {0}", m_fileNamePath);
            IModelEngineAddIn.IModelEngineAddIn.Log.info(logMessage);

            // The engine closes after this task unless the policy has the KeepIModelEngineRunning
            // bit. For a policy without the bit, Policy & flag is 0, which differs from the flag,
            // so the value is true. The flag is set before the create call, so the decision stands
            // even if creation fails.
            IModelIpcMicrostationSide.CloseServerImmediately = !((m_extendedData.Policy & CreateExtendedData.PolicyOptions.KeepIModelEngineRunning) == CreateExtendedData.PolicyOptions.KeepIModelEngineRunning);
            // Exceptions are caught inside IModelEngineUtilities, so the returned string, empty on
            // success, becomes the status rather than DoTask's exception text.
            strRetVal = IModelEngineUtilities.CreateIDgn(m_fileNamePath, m_schemaFullPath, m_schemaMajorVersion, m_schemaMinorVersion, m_productName, m_productVersion, m_identifier, m_extendedData, out m_idgnPath);
            return strRetVal;
        }
    }

    public class IModelIpcCreateIDgnInternal : IModelIpcTask
    {
        String m_fileNamePath;
        String m_schemaFullPath;
        int m_schemaMajorVersion;
        int m_schemaMinorVersion;
        String m_productName;
        String m_productVersion;
        String m_identifier;
        CreateExtendedData m_extendedData;
        String m_idgnPath;

        public String IDgnPath { get { return m_idgnPath; } }

        public IModelIpcCreateIDgnInternal(String fileNamePath, String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, String productName, String productVersion, String identifier, CreateExtendedData extendedData)
        {
            m_fileNamePath = fileNamePath;
            m_schemaFullPath = schemaFullPath;
            m_schemaMajorVersion = schemaMajorVersion;
            m_schemaMinorVersion = schemaMinorVersion;
            m_productName = productName;
            m_productVersion = productVersion;
            m_identifier = identifier;
            m_extendedData = extendedData;
            m_idgnPath = String.Empty;
        }

        protected override string InternalDoTask()
        {
            String strRetVal = String.Empty;

            // This is just to show logging.
            String logMessage = String.Format("CreateIDgnInternal: {0}", m_fileNamePath);
            IModelEngineAddIn.IModelEngineAddIn.Log.info(logMessage);

            // Same close rule as IModelIpcCreateIDgn, but here a successful create returns null.
            IModelIpcMicrostationSide.CloseServerImmediately = !((m_extendedData.Policy & CreateExtendedData.PolicyOptions.KeepIModelEngineRunning) == CreateExtendedData.PolicyOptions.KeepIModelEngineRunning);
            strRetVal = IModelEngineUtilities.CreateIDgnInternal(m_fileNamePath, m_schemaFullPath, m_schemaMajorVersion, m_schemaMinorVersion, m_productName, m_productVersion, m_identifier, m_extendedData, out m_idgnPath);
            return strRetVal;
        }
    }

    /// <summary>
    /// Like the create tasks, but it takes ExecuteExtendedData and has no result path; only the
    /// status string goes back.
    /// </summary>
    public class IModelIpcExecuteOperation : IModelIpcTask
    {
        String m_productName;
        String m_productVersion;
        String m_identifier;
                ExecuteExtendedData m_extendedData;

        public IModelIpcExecuteOperation(String productName, String productVersion, String identifier, ExecuteExtendedData extendedData)
        {
            m_productName = productName;
            m_productVersion = productVersion;
            m_identifier = identifier;
            m_extendedData = extendedData;
        }

        protected override string InternalDoTask()
        {
            String strRetVal = String.Empty;

            // This is just to show logging.
            String logMessage = String.Format("ExecuteOperation: {0}::{1}::{2}", m_productName, m_productVersion, m_identifier);
            IModelEngineAddIn.IModelEngineAddIn.Log.info(logMessage);

            // Closes after this task unless the ExecuteExtendedData policy carries its own
            // KeepIModelEngineRunning bit.
            IModelIpcMicrostationSide.CloseServerImmediately = !((m_extendedData.Policy & ExecuteExtendedData.PolicyOptions.KeepIModelEngineRunning) == ExecuteExtendedData.PolicyOptions.KeepIModelEngineRunning);
            strRetVal = IModelEngineUtilities.ExecuteOperation(m_productName, m_productVersion, m_identifier, m_extendedData);
            return strRetVal;

        }
    }

}
