namespace Bentley.EngineeringContent.Storage
    {
    using System;

    ///<summary>
    ///Represents an exception that occurred while reading a given cursor (IECInstanceCursor) that
    ///may or may not halt the cursor if thrown.
    ///</summary>
    public class ECInstanceCursorException : ApplicationException
        {
        /// <summary>
        /// Set only by the constructor and false by default, so the one-argument constructor
        /// produces an exception that asks the reader to stop.
        /// </summary>
        bool m_continueReading;

        ///<summary>
        ///Gets a value indicating whether the cursor should continue reading after this exception.
        ///</summary>
        public bool ContinueReading
            {
            get
                {
                return m_continueReading;
                }
            }

        ///<summary>
        ///Constructor with halt attribute set to false.
        ///</summary>
        ///<param name="innerException">The exception that was thrown while reading from the cursor.</param>
        public ECInstanceCursorException (Exception innerException) : this( innerException, false )
            {
            }

        ///<summary>
        ///Constructor.
        ///</summary>
        ///<param name="innerException">The exception that was thrown while reading from the cursor.</param>
        ///<param name="continueReading">A value indicating whether the cursor should continue reading after this exception.</param>
        public ECInstanceCursorException (Exception innerException, bool continueReading) : base( innerException.Message, innerException )
            {
            // innerException must not be null; its Message is read for the base constructor before
            // this body runs, so a null argument throws NullReferenceException.
            m_continueReading = continueReading;
            }
        }
    }
