using System;
using System.ServiceModel;

namespace Bentley.Connect.Advisor.ServiceContract;

/// <summary>
/// Service contract
/// </summary>
[ServiceContract(SessionMode = SessionMode.Required)]
public interface ICAServiceContract
{
    /// <summary>
    /// Checks if the service is alive
    /// </summary>
    [OperationContract]
    bool IsServiceAlive();

    /// <summary>
    /// Requests service to exit.
    /// </summary>
    [OperationContract(IsOneWay = true)]
    void ExitService();

    /// <summary>
    /// Begin initialize Connect Advisor. This marks the start of the initialization call.
    /// Once done, followed by FinalizeInitialization call.
    /// </summary>
    [OperationContract]
    int BeginInitialize(CAApiDataContract data);

    /// <summary>
    /// Finalizes the initialization. To be invoked after BeginInitialize call.
    /// </summary>
    [OperationContract]
    int FinishInitialize();

    /// <summary>
    /// Invokes the advisor dialog display after performing a query using the 'searchString'
    /// </summary>
    [OperationContract]
    int Show(string searchString);

    /// <summary>
    /// Interface method to invoke live recommendations 
    /// </summary>
    [OperationContract]
    int DisplayLiveRecommendations(string FTGuids, string HelpTopics);



    /// <summary>
    /// Serializes and saves the user settings
    /// </summary>
    [OperationContract()]
    int SaveUserSettings();


    /// <summary>
    /// Gets the advisor dialog window handle
    /// </summary>
    [OperationContract()]
    IntPtr GetAdvisorWindowHandle();

    /// <summary>
    /// Gets a flag indicting if the dialog is open
    /// </summary>
    [OperationContract]
    bool IsAdvisorDialogOpen();

    /// <summary>
    /// To support old and new ways of advisor invoke, use this method
    ///
    /// if (advisor is not opened earlier)
    ///   show the advisor, if needed
    /// else if (advisor is opened earlier but not in this session)
    ///   close earlier instance, show the advisor, if needed
    /// else if (advisor is opened before) and (active for this session)
    ///   void effect, show the advisor, if needed
    /// else
    ///   NOP!
    /// </summary>
    [OperationContract]
    int ShowIfNeeded();

    /// <summary>
    /// Close advisor dialog
    /// </summary>
    [OperationContract]
    int CloseAdvisorDialog();


    /// <summary>
    /// Gets a list of valid guids for the set connected project
    /// </summary>
    [OperationContract]
    string GetValidGuidsList();

    /// <summary>
    /// Gets a list of invalid guids for the set connected project
    /// </summary>
    [OperationContract]
    string GetInvalidGuidsList();


    /// <summary>
    /// Sets a flag that marks the current connect project guid
    /// </summary>
    [OperationContract]
    int SetConnectedProjectGuid(string ProjectGuid);

  

}
