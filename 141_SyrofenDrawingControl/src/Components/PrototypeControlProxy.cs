using System.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Proxy UserControl that will wrap the 'real' SyrofenUserControl.
    /// </summary>
    /// <remarks>
    /// Made docuemntemplate based - so requires a non default constructor.
    /// </remarks>
    public class PrototypeControlProxy : SyrofenDockingUserControlProxy
    {
        private System.ComponentModel.Container components = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="container">Container this component will be nested inside.</param>
        public PrototypeControlProxy(IContainer container)
        {
            //
            // Required for Windows.Forms Class Composition Designer support
            //
            container.Add(this);
            // The proxy registers in the supplied container before initializing, so the
            // container's disposal reaches it.
            InitializeComponent();
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        public PrototypeControlProxy()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Factory method that creates a new closed instance of the SyrofenUserControl
        /// being proxied.
        /// </summary>
        /// <returns>Closed instance of an SyrofenUserControl</returns>
        /// <seealso cref="SyrofenUserControl"/>
        protected override UserControl NewWrappedControl()
        {
            // Each call creates a new, unloaded PrototypeControl; it has no model until
            // LoadUserControl is called.
            return new PrototypeControl();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2109:ReviewVisibleEventHandlers")]
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
