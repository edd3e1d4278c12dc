using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.CanvasLibrary.Framework.Windows.Forms.Support.UndoableActions
{
    /// <summary>
    /// Undo step whose behaviour comes entirely from caller-supplied callbacks that all receive the
    /// same Data value, for operations that have no dedicated action class.
    /// </summary>
    public class GenericCallbackBasedUndoableAction<TData> : UndoableActionBase
    {
        #region Properties

        public override string Label
        {
            // The label is computed on every read, so it can change if Data is mutable.
            get { return LabelDelegate(Data); }
        }

        /// <summary>
        /// The do, undo and redo handlers are called without a null check and must be supplied;
        /// only the succeeded handler and the label delegate are optional in how they are used.
        /// </summary>
        protected GenericOneParameterEventHandler<TData> DoActionHandler
        {
            get { return m_doActionHandler; }
        }

        protected GenericOneParameterEventHandler<TData> UndoActionHandler
        {
            get { return m_undoActionHandler; }
        }

        protected GenericOneParameterEventHandler<TData> RedoActionHandler
        {
            get { return m_redoActionHandler; }
        }

        protected GenericOneParameterEventHandler<TData> DoSucceededHandler
        {
            get { return m_doSucceededHandler; }
        }

        protected GenericGetOneObjectWithOneParameterEventHandler<TData, string> LabelDelegate
        {
            get { return m_labelDelegate; }
        }

        protected TData Data
        {
            get { return m_data; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// The constructor for this class.
        /// </summary>
        public GenericCallbackBasedUndoableAction(GenericOneParameterEventHandler<TData> doActionHandler, GenericOneParameterEventHandler<TData> undoActionHandler, 
            GenericOneParameterEventHandler<TData> redoActionHandler, GenericOneParameterEventHandler<TData> doSucceededHandler, 
            GenericGetOneObjectWithOneParameterEventHandler<TData, string> labelDelegate, TData data)
        {
            m_doActionHandler = doActionHandler;
            m_undoActionHandler = undoActionHandler;
            m_redoActionHandler = redoActionHandler;
            m_doSucceededHandler = doSucceededHandler;
            m_labelDelegate = labelDelegate;
            // Data is passed unchanged to every callback; for a reference type all callbacks share
            // one instance.
            m_data = data;
        }

        #endregion

        #region Methods

        /// <summary>
        /// The methods DoActionBasic, UndoActionBasic, RedoActionBasic and DoSucceeded need informatin relevant only 
        /// in their derived classes to execute properly. To communicate the required information, the callback pattern is used. The previous actions
        /// are executed or are repeated with callbacks passed in through the argument list in the constructor. In result the
        /// callback methods are called here.
        /// </summary>
        protected override void DoActionBasic()
        {
            DoActionHandler(Data);
        }

        /// <summary>
        /// <see cref="DoActionBasic"/>
        /// </summary>
        protected override void UndoActionBasic()
        {
            UndoActionHandler(Data);
        }

        /// <summary>
        /// <see cref="DoActionBasic"/>
        /// </summary>
        protected override void RedoActionBasic()
        {
            RedoActionHandler(Data);
        }

        /// <summary>
        /// <see cref="DoActionBasic"/>
        /// </summary>
        protected override void DoSucceeded()
        {
            // Base behaviour runs before the optional caller handler.
            base.DoSucceeded();
            // The succeeded handler is optional, unlike the other three handlers.
            if (DoSucceededHandler != null)
            {
                DoSucceededHandler(Data);
            }
        }

        #endregion

        #region Fields

        private readonly GenericOneParameterEventHandler<TData> m_doActionHandler;
        private readonly GenericOneParameterEventHandler<TData> m_undoActionHandler;
        private readonly GenericOneParameterEventHandler<TData> m_redoActionHandler;
        private readonly GenericOneParameterEventHandler<TData> m_doSucceededHandler;
        private readonly GenericGetOneObjectWithOneParameterEventHandler<TData, string> m_labelDelegate;
        private readonly TData m_data;

        #endregion
    }
}
