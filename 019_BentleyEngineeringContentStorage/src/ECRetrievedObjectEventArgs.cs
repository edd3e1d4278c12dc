namespace Bentley.EngineeringContent.Storage
    {
    using System;

    using Bentley.EngineeringContent.Storage;
    using Bentley.EngineeringContent.SelectionCriteria;
    using Bentley.ECObjects.Instance;
    using Bentley.EngineeringContent.Utility;


    /// <summary>
    /// Event args for after an instance has been populated for transmittal over the network.
    /// </summary>
    [Serializable]
    public class ECRetrievedObjectEventArgs:EventArgs
        {
        /// <summary>
        /// Settable, so a handler can replace the populated instance after the fact; there is no
        /// Cancel flag.
        /// </summary>
        private IECInstance m_result;

        /// <summary>
        /// Initializes a new instance of the ECRetrievedObjectEventArgs class.
        /// </summary>
        /// <param name="result">The instance that has been populated</param>
        public ECRetrievedObjectEventArgs ( IECInstance result )
            {
            // The parameterless constructor passes null here, so Result can be null until someone
            // sets it.
            this.m_result = result;
            }

        /// <summary>
        /// Initializes a new instance of the ECRetrievedObjectEventArgs class.
        /// </summary>
        public ECRetrievedObjectEventArgs () : this ( null )
            {
            }


        /// <summary>
        /// Gets or sets the instance that has been populated.
        /// </summary>
        public IECInstance Result
            {
            get { return m_result; }
            // A handler may substitute the result, or set it to null.
            set { m_result = value; }
            }
        }

    }
