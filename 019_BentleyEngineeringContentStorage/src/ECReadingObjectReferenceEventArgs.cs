namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.ECObjects.Instance;

    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Utility;

    /// <summary>
    /// Event args for before an instance reference has been read.
    /// </summary>
    [Serializable]
    public class ECReadingObjectReferenceEventArgs:ECCancelableEventArgs
        {
        private IECInstanceReference m_result;

        /// <summary>
        /// Initializes a new instance of the ECReadingObjectReferenceEventArgs class.
        /// </summary>
        public ECReadingObjectReferenceEventArgs ()
            {
            // Null until a handler sets it; the cursor returns this value only when Cancel is
            // true, and null then looks like the end of results.
            m_result = null;
            }

        /// <summary>
        /// Gets or sets the cancel result.  This is the result that is returned if Cancel is true.
        /// </summary>
        public IECInstanceReference Result
            {
            get { return m_result; }
            // Setting Result alone does not cancel; Cancel must also be set for this value to be
            // returned.
            set { m_result = value; }
            }
        }
    }
