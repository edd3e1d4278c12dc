using System.Windows.Forms;
using Syrofen.Drawing;
using Syrofen.Drawing.Control.Application;
using Syrofen.Support.Support;
using Syrofen.Framework.Windows.Forms;
using Syrofen.Framework.Windows.Forms.Components;

namespace Syrofen.Drawing.Control.Components
{
    /// <summary>
    /// Proxy that stands in for an AerialViewControl; NewWrappedControl builds the real pane with
    /// the form given here.
    /// </summary>
    public class AerialViewControlProxy : SyrofenDockingUserControlProxy
    {
        /// <summary>Contains the list of components</summary>
        private System.ComponentModel.Container components = null;

        #region Constructor

        /// <summary>
        /// This constructor is required to allow the user control
        /// class to be successfully used within the Windows Forms designer.
        /// </summary>
        public AerialViewControlProxy(System.ComponentModel.IContainer container)
        {
            // Adding to the container ties this proxy's disposal to the container's. ParentForm
            // stays null on this path.
            container.Add(this);
            InitializeComponent();
        }

        /// <summary>
        /// Constructor which takes in a control's parent form handle, so that 
        /// any application modal controls can cause the form to disable.
        /// </summary>
        public AerialViewControlProxy(Form parentForm)
        {
            // ParentForm is only stored here and is used later, when the wrapped control is
            // created.
            ParentForm = parentForm;
            InitializeComponent();
        }

        /// <summary>
        /// Default constructor
        /// </summary>
        public AerialViewControlProxy()
        {
            InitializeComponent();
        }

        #endregion //Constructor

        #region overridden proxy methods

        protected override UserControl NewWrappedControl()
        {
            // ParentForm is null unless the Form constructor was used.
            return new AerialViewControl(ParentForm);
        }

        #endregion //overridden proxy methods


        #region private methods

        private Form ParentForm { get; set; }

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
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }

        #endregion //private methods
    }
}
