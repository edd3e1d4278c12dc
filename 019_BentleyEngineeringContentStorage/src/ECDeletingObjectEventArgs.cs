namespace Bentley.EngineeringContent.Storage
    {
    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Utility;


    /// <summary>
    /// Encapsulates the event arguments for ECDeletingObject.
    /// </summary>
    public class ECDeletingObjectEventArgs:ECCancelableEventArgs
        {
        /// <summary>
        /// Settable, unlike ECDeletedObjectEventArgs, so a handler can redirect the deletion to
        /// another reference; the Cancel flag comes from the base class.
        /// </summary>
        private IECInstanceReference m_instanceReference;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECDeletingObjectEventArgs"/> class.
        /// </summary>
        /// <param name="instanceReference">The instance reference of the instance that is being deleted</param>
        public ECDeletingObjectEventArgs (IECInstanceReference instanceReference)
            {
            m_instanceReference = instanceReference;
            }

        /// <summary>
        /// Gets or sets the instance reference of the instance that is being deleted.
        /// </summary>
        public IECInstanceReference InstanceReference
            {
            get { return m_instanceReference; }
            // A handler may substitute the reference, or set it to null.
            set { m_instanceReference = value; }
            }
        }
    }
