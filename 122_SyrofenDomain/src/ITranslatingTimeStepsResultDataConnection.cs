using Syrofen.Support.User;
using System;

namespace Syrofen.Domain
{
    public interface ITranslatingTimeStepsResultDataConnection : IResultDataConnection, IDisposable
    {
        /// <summary>
        /// Translates uberTimeStepIndex into the time-step index for one scenario and element;
        /// gravity result fields are flagged separately.
        /// </summary>
        int GetTranslatedTimeStepIndex( int scenarioID, int elementID, int uberTimeStepIndex, bool isGravityResultField );
        /// <summary>
        /// Time steps are listed per scenario and subnetwork.
        /// </summary>
        double[] GetTimeStepsForSubnetworkID( int scenarioID, int subnetworkIndex );
        IUserNotification[] GetTimeStepUserNotificationsSummary( int scenarioID, int timeStepIndex, int pressureSubnetworkID );
        void PrepareResultDataConnectionForTimeStepsRequest( int factor );

        //we need to be able to tell the result connection what kind of time step stuff we intend to do with it.
        bool UseHydrologicTimeSteps { get; set; }
        bool UseReportingHydraulicTimeSteps { get; set; }
        int ActiveSubnetworkID { get; set; }
    }
}
