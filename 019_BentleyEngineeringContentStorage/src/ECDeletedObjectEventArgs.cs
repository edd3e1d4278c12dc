namespace Bentley.EngineeringContent.Storage
    {
    using System;

    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;

    /// <summary>
    /// Encapsulates event arguments for a deleted object event.
    /// </summary>
    public class ECDeletedObjectEventArgs:EventArgs
        {
        /// <summary>
        /// Fixed at construction; handlers can inspect the deleted reference but not change it, and
        /// there is no Cancel flag.
        /// </summary>
        private IECInstanceReference m_instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECDeletedObjectEventArgs"/> class.
        /// </summary>
        /// <param name="instance">Instance that has been deleted</param>
        public ECDeletedObjectEventArgs (IECInstanceReference instance)
            {
            m_instance = instance;
            }

        /// <summary>
        /// Gets the instance that has been deleted.
        /// </summary>
        public IECInstanceReference Instance
            {
            get { return m_instance; }
            }
        }
    }
