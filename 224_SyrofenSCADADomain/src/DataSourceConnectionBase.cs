using Syrofen.Support.User;
using Syrofen.Support.Support;

namespace Syrofen.SCADA.Domain
{
    /// <summary>
    /// Tracks ScadaConnectionState around the open/close template. Subclasses supply IsOpen,
    /// pre-validation and the real OpenImpl/CloseImpl, and should call BeforeOpenImpl/AfterOpenImpl
    /// around their own opening.
    /// </summary>
    public abstract class DataSourceConnectionBase : ErrorHandlingObjectBase, IDataSourceConnection
    {
        #region Public Properties

        /// <summary>
        /// Gets whether or not the data source is currently open.  
        /// Do not call this method outside of the constructor until OpenImpl has been called once.
        /// </summary>
        public abstract bool IsOpen
        {
            get;
        }

        #endregion
        
        #region Public Membear Methods

        /// <summary>
        /// Validates the connection settings before a connection is attempted.
        /// </summary>
        /// <param name="messageHandler">The message handler for warning and error events</param>
        protected abstract TestConnectionResult TestConnectionPreValidation(IMessageHandler messageHandler);
        #endregion Public Member Methods

        #region Base Implementation of Abstract Members

        /// <summary>
        /// Constructs a DataSourceConnectionBase.
        /// </summary>
        public DataSourceConnectionBase()
        {
            SetConnectionState(ScadaConnectionState.Unknown);
        }

        /// <summary>
        /// Confirm that this connection can connect to the data source.
        /// </summary>
        public TestConnectionResult ValidateConnection(IMessageHandler messageHandler)
        {
            // An already open connection counts as valid without running pre-validation again.
            if (IsOpen)
            {
                HandleMessage(TextManager.Current["TestConnection_TestConnectionSucceeded", new string[0]], messageHandler, false);

                return TestConnectionResult.ConnectionOK;
            }
            else
            {
                return TestConnectionPreValidation(messageHandler);
            }
        }

        /// <summary>
        /// Confirm that this connection can connect to the data source, closing the connection when done.
        /// </summary>
        public TestConnectionResult TestConnection(IMessageHandler messageHandler)
        {
            if (!IsOpen)
            {
                // Flush resets a previous Failed state to Unknown. Otherwise the base OpenImpl
                // would refuse to try again during the test.
                Flush();
            }

            TestConnectionResult connectionValidationResult = ValidateConnection(messageHandler);

            // If the connection was already open, it is reported without being reopened or closed,
            // so a test never closes a connection in use.
            if (connectionValidationResult != TestConnectionResult.ConnectionOK || IsOpen)
            {
                return connectionValidationResult;
            }

            try
            {
                bool wasOpened = false;

                if (OpenImpl(messageHandler, out wasOpened))
                {
                    HandleMessage(TextManager.Current["TestConnection_TestConnectionSucceeded", new string[0]], messageHandler, false);

                    return TestConnectionResult.ConnectionOK;
                }
                else
                {
                    return TestConnectionResult.ConnectionNotAvailable;
                }
            }
            finally
            {
                // Runs on success, on failure and on exceptions. Close does nothing when IsOpen is
                // false.
                Close();
            }
        }

        /// <summary>
        /// Opens the data source after validating the appropriate settings.
        /// </summary>
        /// <returns>true if the connection was successfully open. false otherwise.</returns>
        /// <remarks>Open does not log and calls OpenImpl only if IsOpen is false</remarks>
        public bool Open()
        {
            bool wasOpened = false;

            // A null handler means failures are not reported to a caller's message handler.
            bool openedSuccessfully = OpenImpl(null, out wasOpened);

            if (openedSuccessfully)
            {
                SetConnectionState(ScadaConnectionState.Open);
            }
            else
            {
                SetConnectionState(ScadaConnectionState.Failed);
            }

            // Called whether the open succeeded or failed; wasOpened lets overrides tell the two
            // apart.
            AfterOpen(wasOpened);

            return openedSuccessfully;
        }
                         
        /// <summary>
        /// Close the data source
        /// </summary>
        public void Close()
        {
            if (!IsOpen)
            {
                return;
            }

            // Closing and closed messages are logged only when something was open.
            HandleMessage(TextManager.Current["DataSourceConnectionBase_ConnectionClosing", new string[] { LogLabel }], null, true);

            CloseImpl();
            AfterClose();

            HandleMessage(TextManager.Current["DataSourceConnectionBase_ConnectionClosed", new string[] { LogLabel }], null, true);
        }

        /// <summary>
        /// Gets the connection state of the connection.
        /// </summary>
        public ScadaConnectionState ScadaConnectionState
        {
            get;
            private set;
        }

        /// <summary>
        /// Close the data source and set the state to Unknown
        /// </summary>
        /// <remarks>Use to reset the connection state</remarks>
        public void Flush()
        {
            Close();

            SetConnectionState(ScadaConnectionState.Unknown);
        }

        #endregion Base Implementation of Abstract Members

        #region Abstract/Overridable Methods

        /// <summary>
        /// Opens the data source.
        /// </summary>
        /// <param name="messageHandler">The message handler for warning and error events</param>
        /// <param name="wasOpened">defines whether or not the connection was opened, even if it failed from being open</param>
        /// <returns>true if the connection was successfully open. false otherwise.</returns>
        /// ///<remarks>Do not call this method unless IsOpen is false</remarks>
        protected virtual bool OpenImpl(IMessageHandler messageHandler, out bool wasOpened)
        {
            wasOpened = false;

            // Once Failed, opening is refused until Flush resets the state to Unknown.
            if (this.ScadaConnectionState == ScadaConnectionState.Failed)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Closes the connection, if open.
        /// </summary>
        /// <remarks>Do not call this method unless IsOpen is true</remarks>
        protected virtual void CloseImpl()
        {
            // Only an Open state moves to Closed; Failed and Unknown are left as they are.
            if (this.ScadaConnectionState == ScadaConnectionState.Open)
            {
                SetConnectionState(ScadaConnectionState.Closed);
            }
        }

        /// <summary>
        /// Override for additional logic to be called after opening
        /// This method is meant only for base class implementation.
        /// </summary>
        /// <param name="wasOpened">defines whether or not the connection was opened, even if it failed from being open</param>
        protected virtual void AfterOpen(bool wasOpened)
        {
        }

        /// <summary>
        /// Override for additional logic to be called after closing
        /// </summary>
        protected virtual void AfterClose()
        {
        }
        #endregion Abstract/Overridable Methods

        #region Protected Implementation members

        /// <summary>
        /// BeforeOpenimpl handles pre connection check
        /// </summary>
        protected bool BeforeOpenImpl()
        {
            // Returning false here means "do not attempt an open". The caller cannot tell "already
            // open" from "validation failed" by this value alone.
            if (IsOpen)
            {
                return false;
            }

            if (TestConnectionResult.ConnectionOK != TestConnectionPreValidation(null))
            {
                return false;
            }

            HandleMessage(TextManager.Current["DataSourceConnectionBase_AttemptingToOpenConnection", new string[] { LogLabel }], null, true);
            // The state stays Connecting until Open sets Open or Failed from the OpenImpl result.
            SetConnectionState(ScadaConnectionState.Connecting);
            
            return true;
        }

        /// <summary>
        /// AfterOpenimpl handles post connection logging.
        /// </summary>
        protected void AfterOpenImpl()
        {
            HandleMessage(TextManager.Current["DataSourceConnectionBase_ConnectionOpened", new string[] { LogLabel }], null, true);
        }

        /// <summary>
        /// Retrieves the connection name for the type of connection
        /// </summary>
        internal virtual string LogLabel
        {
            get { return GetType().Name; }
        }

        private void SetConnectionState(ScadaConnectionState scadaConnectionState)
        {
            ScadaConnectionState = scadaConnectionState;
        }
        #endregion protected Implementation members       
    }
}
