namespace Bentley.EngineeringContent.Storage
    {
    using System;
    using Bentley.ECObjects.Instance;

    /// <summary>
    /// Event args for after an instance has been read.
    /// </summary>
    [Serializable]
    public class ECReadObjectEventArgs:EventArgs
        {
        private IECInstance m_result;

        /// <summary>
        /// Initializes a new instance of the ECReadObjectEventArgs class.
        /// </summary>
        /// <param name="result">The instance that has been read</param>
        public ECReadObjectEventArgs ( IECInstance result )
            {
            // The parameterless constructor passes null; the cursors set Result right after
            // creating the args.
            m_result = result;
            }

        /// <summary>
        /// Initializes a new instance of the ECReadObjectEventArgs class.
        /// </summary>
        public ECReadObjectEventArgs () : this ( null )
            {
            }

        /// <summary>
        /// Gets or sets the instance that has been read.
        /// </summary>
        public IECInstance Result
            {
            get { return m_result; }
            // Whatever a handler leaves here is what the cursor returns, so setting null ends
            // reading for that caller.
            set { m_result = value; }
            }
        }
    }
