namespace Bentley.EngineeringContent.Storage
    {
    using Bentley.EngineeringContent.Storage;
    using Bentley.ECObjects.Instance;
    using Bentley.EngineeringContent.Utility;


    /// <summary>
    /// Encapsulates the event arguments for ECInsertingObject.
    /// </summary>
    public class ECInsertingObjectEventArgs:ECCancelableEventArgs
        {
        /// <summary>
        /// A handler can replace the instance through the setter; the Cancel flag comes from
        /// ECCancelableEventArgs.
        /// </summary>
        private IECInstance m_instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECInsertingObjectEventArgs"/> class.
        /// </summary>
        /// <param name="instance">Instance that is being inserted</param>
        public ECInsertingObjectEventArgs (IECInstance instance)
            {
            this.m_instance = instance;
            }


        /// <summary>
        /// Gets or sets the instance that is being inserted.
        /// </summary>
        public IECInstance Instance
            {
            get { return this.m_instance; }
            // A handler may substitute a different instance, or null, before the insert happens.
            set { this.m_instance = value; }
            }
        }
    }
