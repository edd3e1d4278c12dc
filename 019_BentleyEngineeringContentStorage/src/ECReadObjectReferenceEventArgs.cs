namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;


    /// <summary>
    /// Event args for after an instance reference has been read.
    /// </summary>
    [Serializable]
    public class ECReadObjectReferenceEventArgs:EventArgs
        {
        private IECInstanceReference m_result;

        /// <summary>
        /// Initializes a new instance of the ECReadObjectReferenceEventArgs class.
        /// </summary>
        /// <param name="result">The instance reference that has been read</param>
        public ECReadObjectReferenceEventArgs ( IECInstanceReference result )
            {
            // The parameterless constructor passes null; the cursors set Result right after
            // creating the args.
            m_result = result;
            }

        /// <summary>
        /// Initializes a new instance of the ECReadObjectReferenceEventArgs class.
        /// </summary>
        public ECReadObjectReferenceEventArgs () : this ( null )
            {
            }

        /// <summary>
        /// Gets or sets the instance reference that has been read.
        /// </summary>
        public IECInstanceReference Result
            {
            get { return m_result; }
            // Whatever a handler leaves here is what ReadReference returns, so setting null makes
            // the caller see the end of results.
            set { m_result = value; }
            }
        }
    }
