/*
 * Shows the detail notifications of one user notification in a list that fills the window. The
 * constructor builds the list control and, when given a model, hands it to SetFormModel.
 * InitializeBindings loads the list from the model's control model, and DisposeEvents unloads it
 * again. Without a model the list stays empty.
 */
namespace Syrofen.Framework.Windows.Forms.Forms
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Syrofen.Framework.Application;
    using Syrofen.Framework.Windows.Forms.Components;

    /// <summary>
    /// Modeless window that lists the detail notifications of one user notification. The list is a
    /// <see cref="UserNotificationDockingListViewControl"/> bound to the model's
    /// UserNotificationControlModel.
    /// </summary>
    public class UserNotificationDetailEditorForm : SyrofenForm
    {
        private readonly UserNotificationDockingListViewControl m_listControl;

        public UserNotificationDetailEditorForm() : this(null)
        {
        }

        public UserNotificationDetailEditorForm(UserNotificationDetailEditorFormModel formModel)
        {
            Text = "User Notification Details";
            ClientSize = new Size(700, 360);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;
            m_listControl = new UserNotificationDockingListViewControl();
            m_listControl.Dock = DockStyle.Fill;
            Controls.Add(m_listControl);
            if (formModel != null)
            {
                SetFormModel(formModel);
            }
        }

        /// <summary>
        /// Null when no model is set or the form model is of another type, which is why
        /// InitializeBindings checks it before use.
        /// </summary>
        protected UserNotificationDetailEditorFormModel DetailFormModel
        {
            get { return FormModel as UserNotificationDetailEditorFormModel; }
        }

        protected override void InitializeBindings()
        {
            base.InitializeBindings();
            if (DetailFormModel != null && DetailFormModel.UserNotificationControlModel != null)
            {
                m_listControl.LoadUserControl(DetailFormModel.UserNotificationControlModel);
            }
        }

        protected override void DisposeEvents()
        {
            // Unloads the list before the base class disposes its events, undoing the load done in
            // InitializeBindings.
            m_listControl.UnloadUserControl();
            base.DisposeEvents();
        }
    }
}
