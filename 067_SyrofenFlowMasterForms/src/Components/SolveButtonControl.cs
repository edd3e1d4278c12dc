/*
 * Makes a small label-based refresh button that shows a 3D border while the pointer is over it,
 * takes focus when clicked and shows a localized tooltip on hover. The constructor builds the
 * designer layout and then hooks the label's four event handlers. The icon is not loaded there; it
 * appears only after LazyInitializeVisually runs.
 */
using System;
using System.Windows.Forms;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms.Components
{
    public partial class SolveButtonControl : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Public, so owning forms can attach their own handlers, such as Click, directly to the
        /// label.
        /// </summary>
        public  System.Windows.Forms.Label labelSolveButton;

        public SolveButtonControl()
        {
            // This call is required by the Windows.Forms Designer.
            InitializeComponent();

            InitializeEvents();
        }

        /// <summary>
        /// Throws InvalidCastException if the "refresh" resource is not an Icon. MakeTransparent
        /// then clears the bitmap's default background colour.
        /// </summary>
        public void LazyInitializeVisually()
        {
            labelSolveButton.Image = ((System.Drawing.Icon)GraphicResourceManager.Current["refresh"]).ToBitmap();
            ( (System.Drawing.Bitmap )labelSolveButton.Image).MakeTransparent();
        }
        
        /// <summary>
        /// Each handler must be attached only once; calling this twice would run every handler
        /// twice per event.
        /// </summary>
        protected void InitializeEvents()
        {
            labelSolveButton.MouseEnter	+= new System.EventHandler(labelSolveButton_MouseEnter);
            labelSolveButton.MouseLeave	+= new System.EventHandler(labelSolveButton_MouseLeave);
            labelSolveButton.Click		+= new System.EventHandler(labelSolveButton_Click);
            labelSolveButton.MouseHover	+= new System.EventHandler(labelSolveButton_MouseHover);
        }

        /// <summary>
        /// Removal works with fresh delegates because delegate equality compares the target and the
        /// method.
        /// </summary>
        protected void DisposeEvents()
        {
            labelSolveButton.MouseEnter -= new System.EventHandler(labelSolveButton_MouseEnter);
            labelSolveButton.MouseLeave -= new System.EventHandler(labelSolveButton_MouseLeave);
            labelSolveButton.Click -= new System.EventHandler(labelSolveButton_Click);
            labelSolveButton.MouseHover -= new System.EventHandler(labelSolveButton_MouseHover);
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                if(components != null)
                {
                    DisposeEvents();
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
		
		/// <summary>
		/// MouseEnter and MouseLeave toggle the border, so the raised look lasts only while the
		/// pointer is inside.
		/// </summary>
		private void labelSolveButton_MouseEnter(object sender, System.EventArgs e)
		{
			labelSolveButton.BorderStyle=BorderStyle.Fixed3D;
		}

		private void labelSolveButton_MouseLeave(object sender, System.EventArgs e)
		{
			labelSolveButton.BorderStyle=BorderStyle.None;
		}
		
		private void labelSolveButton_Click(object sender, System.EventArgs e)
		{
			labelSolveButton.Focus();
		}
		
		private void labelSolveButton_MouseHover(object sender, System.EventArgs e)
		{
			// A new ToolTip is created on each hover. Its text comes from the "fmSolve" key with
			// no format arguments.
			ToolTip toolTip1 = new ToolTip();
			toolTip1.SetToolTip(labelSolveButton, TextManager.Current["fmSolve", new string[0]]);
		}
    }
}
