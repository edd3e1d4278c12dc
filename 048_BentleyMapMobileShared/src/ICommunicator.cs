/*
 * WCF service contract with one operation each for info, warnings, errors with a root message, and
 * publish completion.
 */
using System.ServiceModel;

namespace Bentley.Map.Mobile.Shared
{
    [ServiceContract]
    public interface ICommunicator
    {
        [OperationContract]
        void ShowInfo(string info);

        [OperationContract]
        void ShowWarning(string warning);

        [OperationContract]
        void ReportError(string errorMessage, string rootErrorMessage);

        [OperationContract]
        void PublishComplete(string message);
    }
}
