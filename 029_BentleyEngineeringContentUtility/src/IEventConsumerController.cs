namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// This allows a object to provide a callback on the creation
    /// of a object within the EC SDKS so that the can register 
    /// for events.
    /// </summary>
    public interface IEventConsumerController
    {
        /// <summary>
        /// Ask the controller to register interal event handlers of the
        /// created object with the controller's internal event handlers.
        /// </summary>
        /// <param name="eventProducer">The object that is producing the events.</param>
        void RegisterForEvents(object eventProducer);

        /// <summary>
        /// Ask the controller stop registering the internal event handlers
        /// of the created object with the controller's internal event handlers.
        /// </summary>
        /// <param name="eventProducer">The object that is producing the events.</param>
        void UnregisterForEvents(object eventProducer);
    }
}
