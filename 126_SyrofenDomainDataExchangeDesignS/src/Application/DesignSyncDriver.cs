/*
 * Runs the external design synchronizer executable as a hidden child process and talks to it over
 * a named pipe. The caller's paths, data-set label, unit and update flags and owner window handle
 * go out as a fixed sequence of binary values. The child answers with one four-byte status code.
 * The UI thread keeps processing messages while it waits, then shows a message box chosen from
 * that code and waits for the process to exit.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using Syrofen.Domain.DataExchange.DesignSync.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Support.Support;
using System.Windows.Forms;

namespace Syrofen.Domain.DataExchange.DesignSync.Application
{
    public class DesignSyncDriver
    {
        public DesignSyncDriver()
        {
        }

        /// <summary>
        /// Returns true whenever it runs to the end, whatever status the child reports; the outcome
        /// reaches the user only through message boxes.
        /// </summary>
        public bool CreateOrUpdateConsensusRepository(IDomainApplicationModel applicationModel, IDomainProject project, string applicationIModelPath, string consensusRepoPath, bool useSIUnits, bool isUpdateOperation, string hashFilePath)
        {
            string processPath = Path.Combine(applicationModel.Description.AppFilesDirectory, "PWXDCS");
            // When PWXDCS is absent under the application files directory, the folder one level
            // above is used instead, without checking that it exists.
            if (false == Directory.Exists(processPath)) { processPath = Path.Combine(applicationModel.Description.AppFilesDirectory, @"..\PWXDCS"); }

            Process designSyncProcess = new Process();
            designSyncProcess.StartInfo.FileName = Path.Combine(processPath, "Syrofen.DesignSynchronizer.exe");
            designSyncProcess.StartInfo.WorkingDirectory = processPath;
            designSyncProcess.StartInfo.CreateNoWindow = true;
            designSyncProcess.StartInfo.WindowStyle = ProcessWindowStyle.Hidden;
            designSyncProcess.StartInfo.UseShellExecute = false;

            // The pipe server exists before the child starts, so the child has a pipe to connect
            // to; WaitForConnection blocks until it connects.
            using (NamedPipeServerStream pipeStream = new NamedPipeServerStream("DesignSynchronizerNamedPipe", PipeDirection.InOut))
            {
                designSyncProcess.Start();
                pipeStream.WaitForConnection();
                using (BinaryWriter writer = new BinaryWriter(pipeStream))
                {
                    try
                    {
                        // The child must read the values in exactly this order: strings carry a
                        // length prefix, each bool is one byte and the handle is one four-byte
                        // integer.
                        IDomainDataSetType dataType = project.DomainDataSet.DomainDataSetType();
                        System.Version dataTypeVersion = dataType.GetSchemaVersion();
                        // Example: a type named Water at schema version 1.2 gives "Water.1.2".
                        string dataSet = string.Format("{0}.{1}.{2}", dataType.Name, dataTypeVersion.Major, dataTypeVersion.Minor);

                        // application iModel file
                        writer.Write(applicationIModelPath);
                        // consensus repo file path
                        writer.Write(consensusRepoPath);
                        // data set
                        writer.Write(dataSet);
                        // use SI units
                        writer.Write(useSIUnits);
                        // update operation
                        writer.Write(isUpdateOperation);
                        // hash file path
                        writer.Write(hashFilePath);
                        // Zero is sent in place of a handle when the owner window is not an
                        // IWin32Window.
                        var applicationUserInterfaceOwnerWindow = applicationModel.UserInterface.OwnerWindow as IWin32Window;
                        // calling process window handle
                        if (applicationUserInterfaceOwnerWindow != null) { writer.Write(applicationUserInterfaceOwnerWindow.Handle.ToInt32()); }
                        else { writer.Write(0); }

                        // Flush pushes buffered bytes into the pipe before the reply is awaited,
                        // so the child is not left waiting for data still held in the writer.
                        writer.Flush();
                    }
                    catch (System.Exception ex)
                    {
                        // A failure while sending is traced and shown, and the method still goes
                        // on to wait for the child's reply.
                        Syrofen.Support.Library.TraceLibrary.WriteLine(Syrofen.Support.Library.HmTraceLevel.Release, this, "CreateOrUpdateConsensusRepository", ex);
                        MessageBoxLibrary.ShowException(null, ex, applicationModel.Description.Label, this);
                    }

                    var buffer = new byte[4];
                    // The callback is empty; completion is tracked by polling IsCompleted below.
                    var responseResult = pipeStream.BeginRead(
                        buffer, 0, 4, (IAsyncResult ar) =>
                            {
                            }, null);
                    while (!responseResult.IsCompleted)
                    {
                        // DoEvents keeps the window responsive during the wait by processing
                        // pending messages.
                        System.Windows.Forms.Application.DoEvents();
                    }
                    // The four bytes are read in the machine's byte order; on little-endian
                    // Windows, E9 03 00 00 gives 1001, which shows the
                    // consensus-repository-does-not-exist warning.
                    var results = System.BitConverter.ToInt32(buffer, 0);
                    var owner = applicationModel.UserInterface.OwnerWindow as IWin32Window;
                    var title = applicationModel.Description.LabelShort;
                    switch ((DesignSynchronizerErrorCodes)results)
                    {
                        case DesignSynchronizerErrorCodes.SUCCESS_DONE:
                            MessageBoxLibrary.ShowInfo(owner, TextManager.Current["designSynchronizerErrorCodeSuccessDone"], title);
                            break;
                        case DesignSynchronizerErrorCodes.ERROR_APPLICATION_REPOSITORY_HAS_NO_INSTANCES:
                            MessageBoxLibrary.ShowInfo(owner, TextManager.Current["designSynchronizerErrorCodeErrorApplicationRepositoryHasNoInstances"], title);
                            break;
                        case DesignSynchronizerErrorCodes.ERROR_CONSENSUS_REPOSITORY_DOES_NOT_EXIST:
                            MessageBoxLibrary.ShowWarning(owner, TextManager.Current["designSynchronizerErrorCodeErrorConsensusRepositoryDoesNotExist"], title);
                            break;
                        case DesignSynchronizerErrorCodes.ERROR_CONSENSUS_REPOSITORY_IS_READ_ONLY:
                            MessageBoxLibrary.ShowWarning(owner, TextManager.Current["designSynchronizerErrorCodeErrorConsensusRepositoryIsReadOnly"], title);
                            break;
                        case DesignSynchronizerErrorCodes.ERROR_COULD_NOT_GET_DGN_REPOSITORY_CONNECTION:
                            MessageBoxLibrary.ShowWarning(owner, TextManager.Current["designSynchronizerErrorCodeErrorCouldNotGetDgnRepositoryConnection"], title);
                            break;
                        case DesignSynchronizerErrorCodes.ERROR_COULD_NOT_OPEN_APPLICATION_REPOSITORY:
                            MessageBoxLibrary.ShowWarning(owner, TextManager.Current["designSynchronizerErrorCodeErrorCouldNotOpenApplicationRepository"], title);
                            break;
                        case DesignSynchronizerErrorCodes.ERROR_COULD_NOT_OPEN_CONSENSUS_REPOSITORY:
                            MessageBoxLibrary.ShowWarning(owner, TextManager.Current["designSynchronizerErrorCodeErrorCouldNotOpenConsensusRepository"], title);
                            break;
                        // A cancelled run shows nothing to the user.
                        case DesignSynchronizerErrorCodes.SUCCESS_CANCELLED:
                            break;
                        default:
                            // Codes outside the enum, such as 7, are passed as the format argument
                            // of the unknown-error text.
                            MessageBoxLibrary.ShowWarning(owner, string.Format(TextManager.Current["designSynchronizerErrorCodeErrorUnknown"], results), title);
                            break;
                    }
                    // Waiting for exit before Close makes sure the child has finished before its
                    // process resources are released.
                    designSyncProcess.WaitForExit();
                    designSyncProcess.Close();
                }
            }
            return true;
        }
    }
}
