namespace Syrofen.Framework.Adapting
{
    using Syrofen.Support.Support;
    using Syrofen.Framework.Application;

    /// <summary>
    /// Undoable change to display options that are not tied to the domain; when it succeeds it
    /// raises an application change event of the DisplayOptions kind.
    /// </summary>
    public class UndoableGlobalUserOptionsModifyAction : UndoableDisconnectedElementModifyAction
    {
        /// <summary>
        /// Event channel
        /// </summary>
        private ApplicationEventChannel m_ApplicationEventChannel;

        /// <summary>
        /// Initializes a new instance of the <see cref="UndoableGlobalUserOptionsModifyAction"/> class.
        /// </summary>
        /// <param name="aobject">A Disconnected object ... not tied to the domain layer.</param>
        /// <param name="apmBefore">A property map with the record state before the change</param>
        /// <param name="apmAfter">A property map with the record state after the change</param>
        /// <param name="achannel">The event channel</param>
        public UndoableGlobalUserOptionsModifyAction(object aobject, PropertyMap apmBefore, PropertyMap apmAfter, 
            ApplicationEventChannel achannel) : base(aobject, apmBefore, apmAfter)
        {
            this.m_ApplicationEventChannel = achannel;
        }

        /// <summary>
        /// Do succeeded.
        /// </summary>
        protected override void DoSucceeded()
        {
            // Notify the application changed event.
            this.m_ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.DisplayOptions);
            base.DoSucceeded();
        }
    }
}
