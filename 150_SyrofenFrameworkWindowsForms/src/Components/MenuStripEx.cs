using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{

    /// <summary>
    /// A standard Windows menu strip control that acts on a click while its form is inactive.
    /// </summary>
    public class MenuStripEx : MenuStrip
    {
        /// <summary>
        /// Win32 message and return values for mouse activation.
        /// </summary>
        private const int WM_MOUSEACTIVATE = 0x21;
        private const int MA_ACTIVATE = 1;
        private const int MA_ACTIVATEANDEAT = 2;

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        #region Constructor


        /// <summary>
        /// Constructor
        /// </summary>
        public MenuStripEx()
        {
            // Required for Windows.Forms Class Composition Designer support
            InitializeComponent();
        }
        #endregion


        #region Methods

        //Keeps the first click on the menu from being swallowed when the form is inactive
        protected override void WndProc(ref Message m)
        {
            // The base handler runs first so its result can be inspected. Replacing "activate and
            // eat" with "activate" lets the click that activates the window also reach the menu
            // item.
            base.WndProc(ref m);

            if (m.Msg == WM_MOUSEACTIVATE && m.Result == (IntPtr)MA_ACTIVATEANDEAT)
            {
                m.Result = (IntPtr)MA_ACTIVATE;
            }
        }

        #endregion


        #region Framework Methods

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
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
        #endregion  // Framework Methods
    }
}
