/*
 * Connects to the host application's named pipe, reads the sync inputs it sends, and runs the
 * design sync driver, which reports its outcome by writing an integer status code back over the
 * same pipe.
 */
using System;
using System.IO;
using System.IO.Pipes;
using System.Windows.Forms;

namespace Syrofen.DesignSynchronizer
{
  class Program
  {
    [STAThread]
    static void Main(string[] args)
    {
      // Connect() with no timeout blocks until the host's pipe server accepts the connection.
      using (NamedPipeClientStream parentProcessPipeStream = new NamedPipeClientStream("DesignSynchronizerNamedPipe"))
      {
        // Attempt to connect with the host application
        parentProcessPipeStream.Connect();

        using (var parentProcessPipeReader = new BinaryReader(parentProcessPipeStream))
        using (var parentProcessPipeWriter = new BinaryWriter(parentProcessPipeStream))
        {
          // Read the inputs provided by the host application
          string applicationIModelPath = parentProcessPipeReader.ReadString();
          // These reads must follow the exact order and types the host writes, or every later
          // value is misread.
          string consensusRepoPath = parentProcessPipeReader.ReadString();
          string primarySchemaName = parentProcessPipeReader.ReadString();
          bool useSIUnits = parentProcessPipeReader.ReadBoolean();
          bool isUpdateOperation = parentProcessPipeReader.ReadBoolean();
          string hashFilePath = parentProcessPipeReader.ReadString();
          // The parent window handle arrives as a 32-bit integer.
          IntPtr parentWindowHandle = new IntPtr(parentProcessPipeReader.ReadInt32());

          var mainWorker = new Application.DesignSyncDriver();
          // The returned bool is not used here; the host learns the result only from the status
          // code written to the pipe.
          mainWorker.CreateOrUpdateConsensusRepository(applicationIModelPath, consensusRepoPath, primarySchemaName, useSIUnits,
            isUpdateOperation, hashFilePath, parentWindowHandle, parentProcessPipeWriter);
        }
      }
    }
  }
}
