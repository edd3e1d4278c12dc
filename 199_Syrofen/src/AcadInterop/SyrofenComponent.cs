/*
 * Connects a native component pointer to the managed application. Three classes each keep their
 * own static CSyrofenComponent pointer, set through SetValueByComponent, and look up the
 * application or feature manager from it through Module1 each time they need one.
 * SyrofenFrameworkUIEvents attaches and detaches project handlers on the project event channel.
 * CSyrofenComComponentData exposes the managers and a command-line pass-through as static members.
 * SyrofenUndoableActionEvents does nothing when an action completes. The pointer must be set
 * before any member that looks up a manager runs.
 */
using System;
using AcadInterop;
using Syrofen.Melrevik.AutoCAD;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Application;
using Syrofen.Mapping;
using Syrofen.Framework.Support;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using Syrofen.ComInterfaces;

namespace AcadInterop
{
    partial class SyrofenFrameworkUIEvents : FrameworkUIEventsBase, IDisposable
    {
        /// <summary>
        /// Static, so every instance of this class shares it; it is separate from the same-named
        /// fields of the other classes here, which each need their own SetValueByComponent call.
        /// </summary>
        protected unsafe static CSyrofenComponent* pixdaNixComponent;

        public SyrofenFrameworkUIEvents()
            : base()
        {
        }


        /// <summary>
        /// Each of the four lines looks up the application manager again. Calling this twice
        /// subscribes each handler twice, so each event reaches it twice until
        /// EndProjectEventChannel has also run twice.
        /// </summary>
        public unsafe override void StartProjectEventChannel()
        {
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectOpened +=
                new ProjectEventHandler(this.HandleProjectOpened);
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectOpening +=
                new ProjectEventHandler(this.HandleProjectOpening);
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectRenamed +=
                new ProjectEventHandler(this.HandleProjectRenamed);
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectClosed +=
                new ProjectEventHandler(this.HandleProjectClosed);
        }

        /// <summary>
        /// Detaching with a newly built delegate works because delegate equality compares target
        /// and method, so each line removes one subscription made by StartProjectEventChannel.
        /// Removing a handler that is not attached leaves the event unchanged.
        /// </summary>
        public unsafe override void EndProjectEventChannel()
        {
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectOpened -=
                new ProjectEventHandler(this.HandleProjectOpened);
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectOpening -=
                new ProjectEventHandler(this.HandleProjectOpening);
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectRenamed -=
                new ProjectEventHandler(this.HandleProjectRenamed);
            Module1.GetApplicationManager(pixdaNixComponent).ProductParentFormModel.ProjectEventChannel.ProjectClosed -=
                new ProjectEventHandler(this.HandleProjectClosed);
        }

        /// <summary>
        /// Only detaches the undo-history handler from the closing project's undo manager; when the
        /// arguments carry no project, nothing happens.
        /// </summary>
        public void HandleProjectClosed(object pManager, ProjectEventArgs pArgs)
        {
            IProject project = pArgs.Project;
            if (project != null)
            {
                project.UndoManager.UndoHistoryReset -= new EventHandler(this.HandleUndoHistoryReset);
            }
        }

        /// <summary>
        /// Forwards an undo-history reset to the base class's UI notification, passing code 12
        /// unchanged.
        /// </summary>
        public override void HandleUndoHistoryReset(object pObject, EventArgs pArgs)
        {
            this.OnNotifyUI(12);
        }

        /// <summary>
        /// One call sets the pointer for every instance of this class, but not for the other
        /// classes in this file.
        /// </summary>
        public unsafe static void SetValueByComponent(CSyrofenComponent* value)
        {
            pixdaNixComponent = value;
        }


        protected void Dispose(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        /// <summary>
        /// Only suppresses finalization and detaches no handler, so EndProjectEventChannel must be
        /// called separately for the project events to stop reaching this object.
        /// </summary>
        public override void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        public void FinalizeFrameworkEvents()
        {
            GC.SuppressFinalize(this);
        }

    };
}

namespace Syrofen.ComInterfaces
{
    public class CSyrofenComComponentData : IDisposable
    {
        protected unsafe static CSyrofenComponent* pixdaNixComponent;

        /// <summary>
        /// Looked up through Module1 on every read rather than cached, so it follows whatever
        /// pointer SetValueByComponent last stored.
        /// </summary>
        public unsafe static ApplicationManager Value
        {
            get
            {
                return Module1.GetApplicationManager(pixdaNixComponent);
            }
        }

        /// <summary>
        /// Uses the same per-read lookup as Value, but returns the feature manager.
        /// </summary>
        public unsafe static SyrofenComFeatureManager FMValue
        {
            get
            {
                return Module1.GetFeatureManager(pixdaNixComponent);
            }
        }

        public unsafe static void SetValueByComponent(CSyrofenComponent* value)
        {
            pixdaNixComponent = value;
        }

        /// <summary>
        /// Sends one entry to the host's command line (a command name or a point, each ending in a
        /// space); it goes through the shared application manager, which passes it to the host.
        /// 198's AutoCADTestingControl calls it.
        /// </summary>
        public static void SendCommandString(string command)
        {
            // Reads Value at call time, so the component pointer must already be set.
            Value.SendCommandString(command);
        }

        public CSyrofenComComponentData()
        {
        }


        protected void Dispose(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        public virtual void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        public void FinalizeComComponentData()
        {
            GC.SuppressFinalize(this);
        }
    }
}

namespace AcadInterop
{

    /// <summary>
    /// Keeps its own static component pointer; OnActionCompleted is empty, so a completed undoable
    /// action causes no work here.
    /// </summary>
    class SyrofenUndoableActionEvents : UndoableActionEventsBase, IDisposable
    {
        protected unsafe static CSyrofenComponent* pixdaNixComponent;

        public SyrofenUndoableActionEvents()
            : base()
        {
        }

        public override void OnActionCompleted()
        {
        }

        public unsafe static void SetValueByComponent(CSyrofenComponent* value)
        {
            pixdaNixComponent = value;
        }


        protected void Dispose(
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.U1)] bool disposing)
        {
        }

        public override void Dispose()
        {
            GC.SuppressFinalize(this);
        }
        public void FinalizeUndoableEvents()
        {
            GC.SuppressFinalize(this);
        }

    };
}
