/*
 * Wraps one Label as a toolbar button whose text, image and tooltip text sit in fields until
 * LazyInitializeVisually copies size, text and image onto the label. Mouse enter and leave switch
 * the label between a 3D border and none, and the first hover creates one ToolTip that later
 * hovers reuse. Dispose releases that tooltip and, when the components container exists, unhooks
 * the label's handlers before disposing the container.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using Syrofen.Support.Support;

namespace Syrofen.FlowMaster.Forms.Components
{
    public class CustomToolBarButton : System.Windows.Forms.UserControl
    {        
        /// <summary>
        /// Public, so owners can reach the label directly; it is created in InitializeComponent.
        /// </summary>
        public System.Windows.Forms.Label label;
        private string m_buttonText = string.Empty;
        private string m_toolTipText = string.Empty;
        private Image m_image = null;
        private ToolTip m_toolTip = null;
        private System.ComponentModel.Container components = null;
        #region Constructor
        public CustomToolBarButton()
        {
            InitializeComponent();
            // InitializeEvents subscribes to the label, which exists only after
            // InitializeComponent, so these two calls must stay in this order.
            InitializeEvents();
        }        
        #endregion
        #region Public Methods
        /// <summary>
        /// Copies current state onto the label once, sizing it to the control's size at that
        /// moment; later changes to ButtonText, ButtonImage or the control's size do not show until
        /// this is called again. ButtonImage must be a Bitmap, since a null or non-Bitmap image
        /// makes the cast below fail.
        /// </summary>
        public void LazyInitializeVisually()
        {            
            label.Width = this.Width;
            label.Height = this.Height;
            label.Text = ButtonText;
            label.Image = ButtonImage;
            ((Bitmap)label.Image).MakeTransparent();
        }
        #endregion
        #region Public Properties
        /// <summary>
        /// Unlike the text and image, this value is read on every hover, so changes to it take
        /// effect without LazyInitializeVisually.
        /// </summary>
        public string ToolTipText
        {
            get { return m_toolTipText; }
            set { m_toolTipText = value; }
        }
        public Image ButtonImage
        {
            get { return m_image; }
            set { m_image = value; }
        }
        public string ButtonText
        {
            get { return m_buttonText; }
            set { m_buttonText = value; }
        }
        #endregion
        #region Protected Methods
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (m_toolTip != null)
                    m_toolTip.Dispose();
                if (components != null)
                {
                    DisposeEvents();
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion
        #region Private Methods
        private void InitializeEvents()
        {
            label.MouseEnter += new EventHandler(label_MouseEnter);
            label.MouseLeave += new EventHandler(label_MouseLeave);
            label.MouseHover += new EventHandler(label_MouseHover);
        }
        private void DisposeEvents()
        {
            // Removing new delegate instances works because delegates compare equal by target
            // object and method.
            label.MouseEnter -= new EventHandler(label_MouseEnter); 
            label.MouseLeave -= new EventHandler(label_MouseLeave); 
            label.MouseHover -= new EventHandler(label_MouseHover); 
        }
        private void label_MouseEnter(object sender, EventArgs e)
        {
            label.BorderStyle = BorderStyle.Fixed3D;
        }
        private void label_MouseLeave(object sender, EventArgs e)
        {
            label.BorderStyle = BorderStyle.None;
        }
        private void label_MouseHover(object sender, EventArgs e)
        {
            // Created on the first hover only, then reused, and released in Dispose.
            if (m_toolTip == null)
                m_toolTip = new ToolTip();
            m_toolTip.SetToolTip(label, ToolTipText); 
        }
        #endregion
        #region Component Designer generated code
        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // label
            // 
            this.label.ImageAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.label.Location = new System.Drawing.Point(0, 0);
            this.label.Name = "label";
            this.label.Size = new System.Drawing.Size(75, 23);
            this.label.TabIndex = 0;
            this.label.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // CustomToolBarButton
            //             
            this.Controls.Add(this.label);
            this.Name = "CustomToolBarButton";
            this.Size = new System.Drawing.Size(78, 24);
            this.ResumeLayout(false);
        }
        #endregion Component Designer generated code
    }
}
