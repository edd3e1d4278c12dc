namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects.Instance;
    using Bentley.EngineeringContent.Utility;


    /// <summary>
    /// Event args for when an instance is being populated to be transmitted over the network.
    /// </summary>
    [Serializable]
    public class ECPopulatingInstanceEventArgs:ECCancelableEventArgs
        {
        /// <summary>
        /// A handler can read and replace this instance through the setter; the Cancel flag comes
        /// from the base class.
        /// </summary>
        private IECInstance m_instance;

        /// <summary>
        /// Initializes a new instance of the ECPopulatingInstanceEventArgs class.
        /// </summary>
        /// <param name="instance">The instance that is being populated</param>
        public ECPopulatingInstanceEventArgs ( IECInstance instance )
            {
            // The parameterless constructor passes null here, so Instance can be null until
            // someone sets it.
            this.m_instance = instance;
            }

        /// <summary>
        /// Initializes a new instance of the ECPopulatingInstanceEventArgs class.
        /// </summary>
        public ECPopulatingInstanceEventArgs ()
            : this ( null )
            {
            }


        /// <summary>
        /// Gets or sets the instance that is being populated.
        /// </summary>
        public IECInstance Instance
            {
            get { return this.m_instance; }
            // A handler may substitute the instance, or set it to null.
            set { this.m_instance = value; }
            }
        }
    }
