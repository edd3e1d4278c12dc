/*
 * Runs a one-click pick of a point in the drawing while a helper form is shown, and hands the
 * result to a caller-supplied callback. The constructor shows the form. A mouse click ends the
 * pick through HandleInteractionCompletedCore, which closes the form, converts the click from
 * device to world coordinates and calls the callback. Closing the form instead goes through
 * AssistanceForm_Closing to CancelInteraction. Two flags keep these paths from triggering each
 * other, and when requested, EndDrawingSelection is sent at the end of either path even if it
 * throws.
 */
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Framework.Application;
using Syrofen.Mapping.Support;
using Syrofen.Mapping.Forms;
using Syrofen.Drawing.Resources;

namespace Syrofen.Drawing
{
    public class SelectLocationFromDrawingInteraction : DrawingInteractionBase
    {
        private GetWorldLocationDelegate m_resultCallback;
        private SelectLocationFromDrawingAssistanceForm m_assistanceForm;
        /// <summary>
        /// Set before any Close call, so the Closing event raised by that call does not start a
        /// cancel. The Closing handler also sets it, so neither completion nor cancel closes the
        /// form a second time.
        /// </summary>
        private bool m_assistanceFormClosing;
        private IApplicationModel m_applicationModel;
        private bool m_shouldUnlockAppWhenDone;
        /// <summary>
        /// Once true, HandleInteractionCancelledCore does nothing, so a cancel that arrives after a
        /// click neither reports a cancellation nor sends another EndDrawingSelection.
        /// </summary>
        private bool m_hasInteractionCompleted;

        public SelectLocationFromDrawingInteraction(IDrawingControl drawingControl, System.Drawing.Point startPoint, 
            IApplicationModel applicationModel, GetWorldLocationDelegate resultCallback,
            bool shouldUnlockAppWhenDone) : base (drawingControl, startPoint, false, true)
        {
            m_applicationModel = applicationModel;
            m_drawingControl = drawingControl;
            m_resultCallback = resultCallback;
            m_shouldUnlockAppWhenDone = shouldUnlockAppWhenDone;
            m_assistanceForm = new SelectLocationFromDrawingAssistanceForm();

            m_assistanceForm.ShowCloseButton(true);
            // Subscribed before Show, so any close of the form is seen and turned into a cancel
            // unless this class started it.
            m_assistanceForm.Closing += new System.ComponentModel.CancelEventHandler(AssistanceForm_Closing);
            m_assistanceForm.Show();
        }

        #region DrawingInteractionBase Members

        public override Cursor Cursor
        {
            get
            {
                return (new CursorFactory()).Cross;
            }
        }

        public override string Name
        {
            get
            {
                return "Select Location From Drawing Interaction";
            }
        }

        protected GetWorldLocationDelegate ResultCallback
        {
            get
            {
                return m_resultCallback;
            }
        }

        protected SelectLocationFromDrawingAssistanceForm AssistanceForm
        {
            get
            {
                return m_assistanceForm;
            }
        }

        protected IApplicationModel ApplicationModel
        {
            get
            {
                return m_applicationModel;
            }
        }

        protected override void DrawInteraction(IDrawingControl drawingControl, System.Drawing.Point startPoint,
            System.Drawing.Point stopPoint)
        {
            // do nothing
        }

        protected override void HandleInteractionCompletedCore(IDrawingControl drawingControl, MouseEventArgs e)
        {
            try
            {
                // Set first, so any cancel that arrives during the steps below, or later, is
                // ignored.
                HasInteractionCompleted = true;

                // Null check needed for mock drawing control use during unit tests.
                if (AssistanceForm != null && AssistanceFormClosing == false)
                {
                    AssistanceFormClosing = true;
                    AssistanceForm.Close();
                }

                if (drawingControl != null)
                {
                    // e.X and e.Y are pixel coordinates within the control. DeviceToWorld maps
                    // them to drawing coordinates, which is what the callback receives.
                    GeometryPoint physicalPoint = new GeometryPoint(e.X, e.Y);
                    GeometryPoint worldPoint = drawingControl.DeviceToWorld(physicalPoint);
                    // A null callback is allowed; the pick then only closes the form and ends.
                    if (ResultCallback != null)
                    {
                        ResultCallback(worldPoint);
                    }
                }
            }
            finally
            {
                // In finally so the application is released even if the callback throws.
                if (ShouldUnlockAppWhenDone == true)
                {
                    ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
                }
            }
        }

        protected override void HandleInteractionCancelledCore(IDrawingControl drawingControl)
        {
            // Skips everything after a completed pick, so a finished pick is not also reported as
            // cancelled.
            if (HasInteractionCompleted == false)
            {
                try
                {
                    // Null check needed for mock drawing control use during unit tests.
                    if (AssistanceForm != null && AssistanceFormClosing == false)
                    {
                        AssistanceFormClosing = true;
                        AssistanceForm.Close();
                    }

                    // Reports the cancel with the stored control rather than the parameter, and
                    // with no event data.
                    OnInteractionCancelled(DrawingControl, null);
                }
                finally
                {
                    if (ShouldUnlockAppWhenDone == true)
                    {
                        ApplicationModel.ApplicationEventChannel.NotifyApplicationChanged(this, ApplicationChangeType.EndDrawingSelection);
                    }
                }
            }
        }
        #endregion

        #region Protected Methods

        /// <summary>
        /// Lets a subclass supply its callback after construction, because instance methods cannot
        /// be referenced in the arguments passed to the base constructor.
        /// </summary>
        protected void SetResultCallback(GetWorldLocationDelegate resultCallback)
        {
            m_resultCallback = resultCallback;
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Runs for any close of the form. When this class closed the form, the flag is already set
        /// and nothing happens. Otherwise the close came from outside this class, so the flag is
        /// set and the pick is cancelled.
        /// </summary>
        protected virtual void AssistanceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (AssistanceFormClosing == false)
            {
                AssistanceFormClosing = true;
                CancelInteraction(DrawingControl);
            }
        }

        #endregion

        #region Private Properties

        private IDrawingControl DrawingControl
        {
            get
            {
                return m_drawingControl;
            }
        }

        private bool AssistanceFormClosing
        {
            get
            {
                return m_assistanceFormClosing;
            }
            set
            {
                m_assistanceFormClosing = value;
            }
        }

        private bool ShouldUnlockAppWhenDone
        {
            get
            {
                return m_shouldUnlockAppWhenDone;
            }
        }

        private bool HasInteractionCompleted
        {
            get
            {
                return m_hasInteractionCompleted;
            }
            set
            {
                m_hasInteractionCompleted = value;
            }
        }

        #endregion
    }
}
