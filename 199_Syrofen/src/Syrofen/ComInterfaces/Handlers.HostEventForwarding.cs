// The rest of the pick, select and mouse-move handlers (their first parts are in
// IdahoAcadNoOpFeatureManager.cs, MultiSelectExHandler.cs and MouseMoveHandler.cs): the event
// handlers their InitializeEvents wire to the product's pick and select objects. Each passes the
// event on to the native object the host talks to (psRefClass, set through SetReferenceByComponent;
// stubs/AcadInterop here), which fires it to the host.
using System;
using AcadInterop;
using Syrofen.Mapping.Support;

namespace Syrofen.ComInterfaces
{
    internal partial class SinglePickHandler
    {
        public unsafe void HandleSelectionEnded(object pSender, SelectionEndedEventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionEnded(pArgs.Id, pArgs.Cancelled);
        }
    }

    internal partial class MultiPickHandler
    {
        /// <summary>The host sees the mode as getSelectionMode gives it: None is 0, any other mode 1.</summary>
        public unsafe void HandleSelectionModeChanged(object pSender, MultiPickSelectionModeChangedEventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionModeChanged(pArgs.MultiPickSelectionMode != MultiPickSelectionMode.None ? 1 : 0);
        }

        public unsafe void HandleSelectionEnded(object pSender, MultiPickSelectionEndedEventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionEnded(pArgs.Cancelled);
        }
    }

    internal partial class MultiSelectHandler
    {
        public unsafe void HandleSelectionModeChanged(object pSender, MultiPickSelectionModeChangedEventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionModeChanged(pArgs.MultiPickSelectionMode != MultiPickSelectionMode.None ? 1 : 0);
        }

        public unsafe void HandleSelectionEnded(object pSender, MultiPickSelectionEndedEventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionEnded(pArgs.Cancelled);
        }
    }

    partial class MultiSelectExHandler
    {
        public unsafe void HandleSelectionModeChanged(object pSender, MultiPickSelectionModeChangedEventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionModeChanged(pArgs.MultiPickSelectionMode != MultiPickSelectionMode.AnyElementType ? 1 : 0);
        }

        /// <summary>
        /// The product ended (or cancelled) the selection itself: the host is told, and the flags keep
        /// the host's own EndSelection/CancelSelection from ending it a second time.
        /// </summary>
        public unsafe void HandleSelectionEnded(object pSender, MultiSelectExSelectionEndedEventArgs pArgs)
        {
            if (pArgs.Cancelled)
                cancelSent = true;
            else
                doneSent = true;
            if (psRefClass != null)
                psRefClass->OnSelectionEnded(pArgs.Cancelled);
        }

        public unsafe void HandleSelectionCleared(object pSender, EventArgs pArgs)
        {
            if (psRefClass != null)
                psRefClass->OnSelectionCleared();
        }
    }

    partial class MouseMoveHandler
    {
        public unsafe void HandleMouseMoveEnded(object pSender, EventArgs pArgs)
        {
            mouseMoveEnded = true;
            if (psRefClass != null)
                psRefClass->OnMouseMoveEnded();
        }
    }
}
