/*
 * Contract for a progress display holding a list of tasks, each added by label, begun with a step
 * count, stepped and ended, plus abort, cancel and elapsed-time members.
 */
using System;
using System.Collections;

namespace Syrofen.Support.User
{
    public interface IProgressIndicator
    {
        ArrayList Tasks { get; set; }
        ProgressIndicatorTask Task { get; }
        ProgressIndicatorTask AddTask (string alabel);
        void IncrementTask ();
        void BeginTask (int anumsteps);
        void IncrementStep ();        
        void EndTask ();
        void Done ();

        bool IsAborted { get; set; }

        TimeSpan ElapsedTime { get; }

        /// <summary>
        /// CancelText and CanCancel are write-only, so callers can set them but cannot read them
        /// back.
        /// </summary>
        string CancelText { set; }

        bool CanCancel { set; }

        void Refresh();

    }
}
