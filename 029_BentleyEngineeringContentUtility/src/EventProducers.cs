using System;
using System.Collections.Generic;
using Bentley.EngineeringContent.Utility;

namespace Bentley.EngineeringContent.Utility
{
    // We have to wrap all presentation calls in try catch block 
    // because progress reporting shouldn't be used in the critical part of 
    // application.
    /// <summary>
    /// Container for collection of objects (event producers). This ensures that every instance of this
    /// class generates events that can be consumed by any present event consumer.
    /// <para>Before instantiating the event producers all event consumers have to be initialized. 
    /// Initialization is achieved if the Singleton object is created. If it's accessed before
    /// initialization, the call is ignored.</para>
    /// </summary>
    public sealed class EventProducers
    {
    #region Types (1)

        // Nested Classes (1)

        private enum Action
        {
            Register,
            Unregister
        }

    #endregion Types

    #region Data Members (2)

        // Private Data Members (2)
        private ICollection<IEventConsumerController> m_EventConsumers;
        /// <summary>
        /// Set once by Initialize and never cleared.
        /// </summary>
        private static EventProducers s_Singleton;

    #endregion Data Members

    #region Constructors (1)

        // Private Constructors (1)

        private EventProducers(IEnumerable<IEventConsumerController> consumers)
        {
            m_EventConsumers = new List<IEventConsumerController>();
            foreach (IEventConsumerController consumer in consumers)
            {
                // Null consumers are dropped here, so NotifyConsumers needs no null check.
                if (null != consumer)
                {
                    EventConsumers.Add(consumer);
                }
            }
        }

    #endregion Constructors

    #region Properties (3)
        // Private Properties (3)
        private static EventProducers Singleton
        {
            get { return s_Singleton; }
            set { s_Singleton = value; }
        }

        /// <summary>
        /// Shows if the EventProducer was initialized
        /// </summary>
        public static bool IsInitialized
        {
            get { return null != s_Singleton; }
        }

        private ICollection<IEventConsumerController> EventConsumers
        {
            get { return m_EventConsumers; }
        }

    #endregion Properties

    #region Methods (6)

        // Public Static Methods (3)
        /// <summary>
        /// Method that initializes the singleton to have the specified number of event consumers. Method
        /// can only be called once. Any subsequent call will be ignored. A null enumeration is ignored
        /// and null references in it are skipped.
        /// </summary>
        /// <param name="consumers">Collection of event consumers.</param>
        public static void Initialize(IEnumerable<IEventConsumerController> consumers)
        {
            // Only the first call with a non-null collection takes effect. Later calls, including
            // ones with different consumers, are ignored.
            if (IsInitialized || null == consumers)
            {
                return;
            }
            // Check and assignment are not atomic, so simultaneous first calls can each create a
            // singleton.
            Singleton = new EventProducers(consumers);
        }

        public static void Register(object eventProducer)
        {
            // Producers registered before Initialize are silently dropped, and they are not
            // replayed later.
            if (!IsInitialized || null == eventProducer)
            {
                return;
            }
            Singleton.NotifyConsumers(eventProducer, Action.Register);
        }

        /// <summary>
        /// Unregister event producer
        /// </summary>
        /// <param name="eventProducer"></param>
        public static void Unregister(object eventProducer)
        {
            if (!IsInitialized || null == eventProducer)
            {
                return;
            }
            Singleton.NotifyConsumers(eventProducer, Action.Unregister);
        }

        // Private Methods (3)
        private void NotifyConsumers(object eventProducer, Action action )
        {
            foreach (IEventConsumerController consumer in EventConsumers)
            {
                // Each consumer's failure is swallowed so that one bad consumer neither stops the
                // rest nor reaches the producer.
                try
                {
                    if ( Action.Register == action )
                    {
                    consumer.RegisterForEvents(eventProducer);
                }
                    else if ( Action.Unregister == action )
                    {
                        consumer.UnregisterForEvents(eventProducer);
                }
            }
                catch (Exception)
            {
            }
        }
    }
    #endregion Methods
}
}
