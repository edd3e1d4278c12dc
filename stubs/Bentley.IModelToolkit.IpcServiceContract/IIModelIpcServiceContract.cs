// Stand-in for the maker's Bentley.IModelToolkit.IpcServiceContract (outside code): the WCF service
// contract that the publishing engine serves on net.pipe://localhost/<pipe>/IIModelIpcServiceContract,
// written from the calls of 039's IModelIpcApplicationSide.
using System.ServiceModel;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.IpcServiceContract
{
    [ServiceContract]
    public interface IIModelIpcServiceContract
    {
        [OperationContract]
        void StillAliveAndKicking();

        [OperationContract]
        void Exit();

        [OperationContract]
        string DoMessageBox(string message);

        [OperationContract]
        string DoEngineUI();

        [OperationContract]
        string CreateIDgn(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion,
                          string productName, string productDisplayVersion, string identifier,
                          ref CreateExtendedData extendedData, out string idgnPath);

        [OperationContract]
        string CreateIDgnInternal(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion,
                                  string productName, string productDisplayVersion, string identifier,
                                  ref CreateExtendedData extendedData, out string idgnPath);

        [OperationContract]
        string ExecuteOperation(string productName, string productDisplayVersion, string identifier,
                                ref ExecuteExtendedData extendedData);
    }
}
