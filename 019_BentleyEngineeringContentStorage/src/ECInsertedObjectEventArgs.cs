namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.EngineeringContent.Storage;
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// Encapsulates the event arguments for ECInsertedObject.
    /// </summary>
    public class ECInsertedObjectEventArgs:EventArgs
        {
        /// <summary>
        /// Read-only: after the insert, handlers can inspect the instance but not replace it, and
        /// there is no Cancel flag.
        /// </summary>
        private IECInstance m_instance;

        /// <summary>
        /// Initializes a new instance of the <see cref="ECInsertedObjectEventArgs"/> class.
        /// </summary>
        /// <param name="instance">Instance that was inserted</param>
        public ECInsertedObjectEventArgs (IECInstance instance)
            {
            this.m_instance = instance;
            }

        /// <summary>
        /// Gets the instance that was inserted.
        /// </summary>
        public IECInstance Instance
            {
            get { return m_instance; }
            }
        }
    }
