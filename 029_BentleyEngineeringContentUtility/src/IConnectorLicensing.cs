namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// Instances of this class is provided by a IConnectorLicensingFactory
    /// for connectors.
    /// This way connectors wishing to use this service does not need a reference
    /// to ConnectorService assembly - and no dependancy (and type issues) re 
    /// using different ConnectorService assemblies (Bentley.EngineeringContent.ConnectorService.DLL)
    /// or SDKS (Bentley.EngineeringContent.SDK.DLL ).
    /// </summary>
    public interface IConnectorLicensing
    {
        /// <summary>
        /// Returns if the connector has timed out and is no longer usable 
        /// or require reauthentication.
        /// </summary>
        bool IsTimedOut { get; }

        /// <summary>
        /// Returns the user Id of the user currently licensed. The user ID
        /// is the alphanumeric string used to login.
        /// </summary>
        string UserId { get; }   

        /// <summary>
        /// Returns true if the user is licensed to use the connector. Note
        /// a connector can still function (or partically function/magnified) even if
        /// not licensed.
        /// For other checks see IsTimedOut.
        /// </summary>
        bool IsLicensed { get; }

        /// <summary>
        /// Returns true if connector has been locked for demo mode.
        /// </summary>
        bool IsDemoMode { get; }
    }

    /// <summary>
    /// Use to create a IConnectorLicensing instance for connectors
    /// to use.
    /// This way connectors wishing to use this service does not need
    /// to have a reference to ConnectorService
    /// </summary>
    public interface IConnectorLicensingFactory
    {
        /// <summary>
        /// Creates a connector licensing instance.
        /// </summary>
        /// <returns>Returns an instance of licensing for connectors.</returns>
        IConnectorLicensing CreateConnectorLicense();        
    }  
}
