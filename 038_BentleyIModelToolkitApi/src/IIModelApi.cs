/*
 * Calls that drive an engine process: messages, shutdown, UI, buffer size, file creation,
 * operation execution, exit and liveness checks. Option objects are passed by ref, so an
 * implementation may replace them, and the two create calls also return a path through idgnPath.
 */
using Bentley.Collections;

namespace Bentley.IModelToolkit.Api
{
    public interface IIModelApi
    {
        void DisplayMessageBoxInMicrostation(string message);

        void ShutDownMicrostation();

        void DisplayEngineUI();

        void SetBufferSize(int bufferSize);

        string CreateIDgn(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string identifier, ref CreateExtendedData extendedData, out string idgnPath);

        string CreateIDgnInternal(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string identifier, ref CreateExtendedData extendedData, out string idgnPath);

        string ExecuteOperation(string identifier, ref ExecuteExtendedData extendedData);

        string Exit();

        bool IsEngineResponsive();

        bool IsEngineProcessExisted();
    }
}
