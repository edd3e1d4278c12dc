using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Mapping.Application;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Grid.Forms;
using Syrofen.Framework.Windows.Forms.Library;
using Syrofen.Mapping.Support;
using Syrofen.Support.Support;
using DomainElementSearchFormModel =Syrofen.Framework.Application.DomainElementSearchFormModel;
using Syrofen.Framework.Support;

namespace Syrofen.Mapping.Forms
{
    /// <summary>
    /// SelectFromDrawingAssistanceForm.
    /// </summary>
    public class SelectFromDrawingAssistanceForm : System.Windows.Forms.Form
    {
		#region Fields
		protected System.Windows.Forms.Label m_label;
        private System.ComponentModel.IContainer components;
        private ISinglePick m_singlePick;
        protected System.Windows.Forms.Button buttonFind;
        private IFeatureManager m_featureManager;
        private HmIDCollection m_validElementTypeIds;
        private bool m_boolUseFindButton;
		#endregion

        #region Constructors
		protected SelectFromDrawingAssistanceForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
        }

        /// <summary>
        /// Initializes a new instance of the SelectFromDrawingAssistanceForm class using the specified single pick, feature manager, title and text values.
        /// </summary>
        /// <param name="singlePick">ISinglePick</param>
        /// <param name="featureManager">IFeatureManager</param>
        /// <param name="title">title</param>
        /// <param name="text">text</param>
        public SelectFromDrawingAssistanceForm( ISinglePick singlePick, IFeatureManager featureManager, string title, string text ) : this( singlePick, featureManager )
        {
            this.Text = title;
            m_label.Text = text;
        }
        
        /// <summary>
        /// Initializes a new instance of the SelectFromDrawingAssistanceForm class using the specified single pick and feature manager.
        /// </summary>
        /// <param name="singlePick">ISinglePick</param>
        /// <param name="featureManager">IFeatureManager</param>
        public SelectFromDrawingAssistanceForm( ISinglePick singlePick, IFeatureManager featureManager )
        {
            m_singlePick = singlePick;
            m_featureManager = featureManager;
            InitializeComponent();
            // InitializeText runs after InitializeComponent so the localized title and prompt
            // replace the designer defaults. The four-argument constructor then overwrites both
            // again.
            InitializeText();

            //position the form on top of the mouse cursor
            Point mousePosition = Control.MousePosition;
            Screen screen = Screen.FromPoint( mousePosition );
            // The form is centred horizontally on the cursor and placed below it. For example,
            // with the cursor at (500, 300) and a 200x80 form, the location is (400, 340).
            Point location = new Point( mousePosition.X - (this.Width / 2), mousePosition.Y + (this.Height / 2 ) );
            
            //don't let the form start outside the screen bounds.
            location.X = Math.Max( location.X, screen.Bounds.Left );
            // Max runs before Min, so if the form is wider than the screen the right-edge clamp
            // wins and the left edge may go off screen.
            location.X = Math.Min( location.X, screen.Bounds.Right - this.Width );
            location.Y = Math.Max( location.Y, screen.Bounds.Top );
            location.Y = Math.Min( location.Y, screen.Bounds.Bottom - this.Height );
            this.Location = location;

            InitializeEvents();
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose( bool disposing )
        {
            if( disposing )
            {
                // Events are removed here too, because the form can be disposed without passing
                // through the Closing handler.
                DisposeEvents();
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose( disposing );
        }
	
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SelectFromDrawingAssistanceForm));
            this.m_label = new System.Windows.Forms.Label();
            this.buttonFind = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_label
            // 
            resources.ApplyResources(this.m_label, "m_label");
            this.m_label.Name = "m_label";
            // 
            // buttonFind
            // 
            resources.ApplyResources(this.buttonFind, "buttonFind");
            this.buttonFind.Name = "buttonFind";
            this.buttonFind.Click += new System.EventHandler(this.buttonFind_Click);
            // 
            // SelectFromDrawingAssistanceForm
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Info;
            this.Controls.Add(this.buttonFind);
            this.Controls.Add(this.m_label);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SelectFromDrawingAssistanceForm";
            this.ShowInTaskbar = false;
            this.TopMost = true;
            this.Closing += new System.ComponentModel.CancelEventHandler(this.SelectFromDrawingAssistanceForm_Closing);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// Enables the find button for the specified element type ids.
        /// </summary>
        /// <param name="validElementTypeIds">The element type ids that can be searched for.</param>
        public void UseFind(int[] validElementTypeIds)
        {
            UseFind(new HmIDCollection(validElementTypeIds));
        }

        /// <summary>
        /// Enables the find button for the specified element type ids.
        /// </summary>
        /// <param name="validElementTypeIds">The element type ids that can be searched for.</param>
        public virtual void UseFind(HmIDCollection validElementTypeIds)
        {
            m_validElementTypeIds = validElementTypeIds;
            this.UseFindButton = true;
        }

        /// <summary>
        /// Gets a value indicating whether the use find button flag is set.
        /// </summary>
        /// <value><c>true</c> if the find button is used, otherwise <c>false</c>.</value>
        protected bool UseFindButton
        {
            get
            {
                return m_boolUseFindButton;
            }
            set
            {
                m_boolUseFindButton = value;
                // The flag and the button's visibility are always set together.
                buttonFind.Visible = value;
            }
        }

        /// <summary>
        /// Gets a reference to the feature manager.
        /// </summary>
        /// <value>Feature manager.</value>
        protected IFeatureManager FeatureManager
        {
            get
            {
                return m_featureManager;
            }
        }

        #endregion
        
        #region Events & Event Handling

        private void InitializeEvents()
        {
            m_singlePick.SelectionEnded += new SelectionEndedEventHandler( HandleSinglePick_SelectionEnded );

        }

        private void DisposeEvents()
        {
            m_singlePick.SelectionEnded -= new SelectionEndedEventHandler( HandleSinglePick_SelectionEnded );
        }

        private void HandleSinglePick_SelectionEnded(object sender, SelectionEndedEventArgs e)
        {
            // The Closing handler is detached first because the pick has already ended. Closing
            // must not cancel the selection or user interaction that just finished.
            this.Closing -= new CancelEventHandler(this.SelectFromDrawingAssistanceForm_Closing);

            // Close is posted rather than called, so the form is not closed while the pick is
            // still raising its event.
            this.BeginInvoke(new MethodInvoker(Close));
        }
        #endregion // Events & Event Handling

        #region Private Methods & Properties
        private void InitializeText()
        {
            this.Text = TextManager.Current[ "selectFromDrawingTitle" ];
            m_label.Text = TextManager.Current[ "selectFromDrawingPrompt" ];
        }

        private void SelectFromDrawingAssistanceForm_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // This is a user-initiated close, so the pick is cancelled. Events are detached first
            // so that the cancellation does not re-enter HandleSinglePick_SelectionEnded.
            DisposeEvents();
            m_singlePick.CancelSelection();
            //cancel any upcoming user interaction so that the modal pick dialog doesn't jump up in front of form
            if ( this.m_featureManager.PlatformType != PlatformType.ArcGIS )
            {
                m_featureManager.CancelUserInteraction();
            }
        }

        private void buttonFind_Click(object sender, EventArgs e)
        {
            if ( this.ValidElementTypeIds != null )
            {
                DomainElementSearchFormModel formModel = new Syrofen.Framework.Application.DomainElementSearchFormModel(this.ValidElementTypeIds);
               
                DomainElementSearchForm form = new DomainElementSearchForm(formModel);
                form.AutoSelectOnSingleResult = true;

                bool boolElementSelected = false;
                int intSelectedElementId = -1;
                // Only a positive SelectedItem counts as a choice; an OK result with no valid id
                // selects nothing.
                if (FormLibrary.ShowDialog(form, this, false) == DialogResult.OK && formModel.SelectedItem > 0)
                {
                    boolElementSelected = true;
                    intSelectedElementId = formModel.SelectedItem;
                }
                // The search form is disposed before the element is selected, so that dialog is
                // gone before the pick ends and this form closes.
                form.Dispose();

                if ( boolElementSelected )
                {
                    //doing the BeginInvoke-ish work in ArcMap 9.2.
                    if ( this.m_featureManager.PlatformType == PlatformType.ArcGIS )
                    {
                        System.Windows.Forms.Application.DoEvents();
                    }

                    //select the element by id and cancel user interaction so that it doesn't come back again
                    m_singlePick.SelectElement( intSelectedElementId );
                    // On platforms other than ArcMap, pending user interaction is cancelled so
                    // that the pick prompt does not come back after the element is chosen by id.
                    if (this.m_featureManager.PlatformType != PlatformType.ArcGIS)
                    {
                        m_featureManager.CancelUserInteraction();
                    }
                }
            }
        }
        #endregion // Private Methods & Properties

        #region Properties
        private HmIDCollection ValidElementTypeIds
        {
            get
            {
                return m_validElementTypeIds;
            }
        }
        #endregion // Properties
    }
}
