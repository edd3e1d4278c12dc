namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    using Bentley.EngineeringContent.Schema;

    /// <summary>
    /// Handler for ExecutingSQL event
    /// </summary>
    public delegate void ExecutingSQLEventHandler(IECSQLStorageSession eventGenerator, ExecutingSQLEventArgs args);

    /// <summary>
    /// Extension of IECRelationalStorageSession
    /// </summary>
    public interface IECSQLStorageSession : IECRelationalStorageSession
    {
        /// <summary>
        /// This event raised after the engine creates the SQL, but before it executes it
        /// </summary>
        /// <remarks>Handlers can change the SQL, but should become familiar with the consquences of doing so.</remarks>
        event ExecutingSQLEventHandler ExecutingSQL;
    }
}
