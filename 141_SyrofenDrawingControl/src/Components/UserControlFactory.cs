/*
 * Lazily creates one user control of type _U, loaded from a container control model, and returns
 * that same instance until the control is disposed. After disposal, the next call builds and loads
 * a fresh one. Disposing the factory disposes the model but not a live control.
 */
using System;
using System.Windows.Forms;

using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Framework.Application;

namespace Syrofen.Drawing.Control.Components
{
    public class UserControlFactory<_U> : IUserControlFactory, IDisposable where _U : SyrofenUserControl, new()
    {
        private SyrofenContainerControlModel m_containerControlModel;
        private _U m_userControl = null;
        private bool m_disposed = false;

        public UserControlFactory(SyrofenContainerControlModel containerControlModel)
        {
            m_containerControlModel = containerControlModel;
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The flag makes repeated calls do nothing. The model is disposed only through the public
        /// Dispose, never from the finalizer.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (m_disposed)
                return;

            m_disposed = true;

            if (disposing)
            {
                m_containerControlModel.Dispose();
                m_containerControlModel = null;
            }
        }

        ~UserControlFactory()
        {
            Dispose(false);
        }

        public System.Windows.Forms.UserControl GetOrCreateUserControl()
        {
            if (m_userControl == null)
            {
                m_userControl = new _U();
                m_userControl.LoadUserControl(m_containerControlModel);
                // This subscription lets the factory drop its cached control once it is disposed,
                // so the next GetOrCreateUserControl call creates a new one.
                m_userControl.Disposed += HandleUserControlDisposedEvent;
            }

            return m_userControl;
        }

        private void HandleUserControlDisposedEvent(object sender, EventArgs e)
        {
            // The control is unloaded while the field still refers to it, then cleared so the
            // field no longer holds a disposed control.
            m_userControl.UnloadUserControl();
            m_userControl = null;
        }
    }
}
