namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.ECObjects.Instance;

    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.EngineeringContent.Utility;


    /// <summary>
    /// Event args for reading an instance.
    /// </summary>
    [Serializable]
    public class ECReadingObjectEventArgs:ECCancelableEventArgs
        {
        private IECInstance m_result;

        /// <summary>
        /// Initializes a new instance of the ECReadingObjectEventArgs class.
        /// </summary>
        public ECReadingObjectEventArgs ()
            {
            // Null until a handler sets it; the cursor returns this value only when Cancel is
            // true, and null then looks like the end of results.
            m_result = null;
            }

        /// <summary>
        /// Gets or sets the cancel result.  This is the result that is returned if Cancel is true.
        /// </summary>
        public IECInstance Result
            {
            get { return m_result; }
            // Setting Result alone does not cancel; Cancel must also be set for this value to be
            // returned.
            set { m_result = value; }
            }
        }
    }
