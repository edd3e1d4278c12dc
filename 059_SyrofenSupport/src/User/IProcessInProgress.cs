/*
 * Describes a long-running, nameable and labeled process that reports progress as a number and
 * text, can be cancelled when allowed, and raises events as it starts, updates, finishes or fails,
 * with failures carrying ExceptionEventArgs.
 */
using System;
using Syrofen.Support.Support;

namespace Syrofen.Support.User
{
    public delegate void ExceptionEventHandler(object sender, ExceptionEventArgs e);

    public interface IProcessInProgress : INamable, ILabeled
    {
        int ProgressValue { get; set; }
        string ProgressDescription { get; set; }

        bool AllowCancel { get; }
        /// <summary>
        /// Its (object, EventArgs) signature matches EventHandler, so it can be subscribed directly
        /// to any EventHandler event.
        /// </summary>
        void CancelProcess(object sender, EventArgs e);

        event EventHandler ProcessStarted;
        event EventHandler ProcessFinished;
        event ExceptionEventHandler ProcessFailed;
        event EventHandler ProcessUpdated;

    }

    public interface IProcessInProgressEx : IProcessInProgress
    {
        bool IsAborted { get; }

        void UpdateProcess(string description, int progress);

    }


}
