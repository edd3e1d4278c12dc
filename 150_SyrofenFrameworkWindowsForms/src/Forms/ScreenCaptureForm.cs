/*
 * Lets the user choose a region to record, either the whole primary screen or an area picked with
 * SnippingTool, and passes that rectangle to a ScreenCaptureFormModel to start capturing. The
 * Record click hides this form, starts capture, records one frame and opens a RecordingForm that
 * shares the same model. When that form closes, any capture still running is stopped and this form
 * closes with DialogResult.OK. The model's CaptureStopped event is re-raised through this form's
 * own CaptureStopped event.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Library;

namespace Syrofen.Framework.Windows.Forms.Forms 
{
    public partial class ScreenCaptureForm : SyrofenForm 
    {
        #region Fields 

        /// <summary>
        /// Region handed to StartCapture. It starts as the primary screen bounds and is replaced by
        /// a snipped area or by the saved m_oldRectangle.
        /// </summary>
        private Rectangle                       m_rectangleToCapture;

        private PlaybackForm m_playbackForm;

        /// <summary>
        /// Region in effect just before Full Screen was checked, so unchecking can restore it.
        /// </summary>
        private Rectangle m_oldRectangle;

        private ScreenCaptureFormModel          m_formModel;

        #endregion  // Fields
        

        #region Events 

        public event CaptureStoppedEventHandler CaptureStopped;

        #endregion  // Events 

        #region Class Methods 

        #region Constructors 

        public ScreenCaptureForm(
            SyrofenFormModel    amodel
            ) : base(amodel) 
        {
            // The cast runs before any control is built, so a model of another type throws
            // InvalidCastException here.
            m_formModel = (ScreenCaptureFormModel)amodel;
            InitializeComponent();
            InitializeFormControls();

            // InitializeFormControls has already fired cbxFullScreen_CheckedChanged, which saved
            // the empty default rectangle into m_oldRectangle. Resetting both here means
            // unchecking Full Screen before any snip falls back to the full screen rather than a
            // 0x0 area.
            m_oldRectangle = m_rectangleToCapture = Screen.PrimaryScreen.Bounds;
        }
    
        #endregion  // Constructors 


        #region Initialize & Dispose  
        
        protected override void InitializeVisually()
        {
            FormBorderStyle = FormBorderStyle.FixedToolWindow;
            Icon = (Icon)Syrofen.Support.Support.GraphicResourceManager.Current["recordbutton"];

            // Both icons are scaled to 16x16 so they fit the 24-pixel-high buttons beside their
            // text.
            Bitmap selectIcon = new Bitmap(((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["snippingtool"]).ToBitmap(), new Size(16, 16));
            Bitmap recordIcon = new Bitmap(((Icon)Syrofen.Support.Support.GraphicResourceManager.Current["recordbutton"]).ToBitmap(), new Size(16, 16));

            btnSnipper.Image = selectIcon;
            btnBeginRecording.Image = recordIcon;
        }

        protected override void InitializeText()
        {
            Text = Syrofen.Support.Support.TextManager.Current["screenCaptureFormTitle"];

            btnSnipper.Text = Syrofen.Support.Support.TextManager.Current["screenCaptureFormSelectorButton"];
            btnBeginRecording.Text = Syrofen.Support.Support.TextManager.Current["screenCaptureFormBeginRecordingButton"];
            cbxFullScreen.Text = Syrofen.Support.Support.TextManager.Current["fullScreen"];
        }

        protected override void InitializeEvents() 
        {
            base.InitializeEvents();
            // Paired with DisposeEvents. Removing a new delegate instance still works because
            // delegates compare equal by target and method.
            m_formModel.CaptureStopped +=
                new CaptureStoppedEventHandler(ScreenCaptureFormModel_CaptureStopped);
        }

        protected override void DisposeEvents() 
        {
            base.DisposeEvents();

            m_formModel.CaptureStopped -=
                new CaptureStoppedEventHandler(ScreenCaptureFormModel_CaptureStopped);  
        }

        private void InitializeFormControls()
        {
            // The width and height boxes only display the chosen size and are filled by the
            // handlers below.
            txtHeight.Enabled = false;
            txtWidth.Enabled = false;
            btnBeginRecording.Enabled = true;
            // Going from unchecked to checked raises CheckedChanged, so the boxes show the screen
            // size at startup.
            cbxFullScreen.Checked = true;
        }
        #endregion  // Initialize & Dispose  

        #region Event Handlers 

        void ScreenCaptureFormModel_CaptureStopped(
            object                      sender, 
            CaptureStoppedEventArgs     e
            ) 
        {
            OnCaptureStopped(e);
        }
        private void LaunchPlaybackForm(Guid? videoGuid)
        {
            ScreenCaptureFormModel screenCaptureFormModel = 
                (ScreenCaptureFormModel)ScreenCaptureFormModel;

           PlaybackFormModel model = screenCaptureFormModel.NewPlaybackFormModel(videoGuid);

            m_playbackForm = new PlaybackForm(model); 
            m_playbackForm.FormClosed += new FormClosedEventHandler(m_playbackForm_FormClosed);
        }

        /// <summary>
        /// Clearing the reference makes the next btnPlayer_Click build a fresh PlaybackForm.
        /// </summary>
        private void m_playbackForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            m_playbackForm = null;
        }

        private SyrofenFormModel ScreenCaptureFormModel 
        {
            get  { return FormModel; }
        }

        private void btnPlayer_Click(object sender, EventArgs e)
        {
            if (m_playbackForm == null) 
            { 
                LaunchPlaybackForm(null);
            }
            m_playbackForm.ShowDialog();
        }

        private void btnFullScreen_Click(object sender, EventArgs e)
        {
            m_rectangleToCapture = Screen.PrimaryScreen.Bounds;
        }

        private void cbxFullScreen_CheckedChanged(object sender, EventArgs e)
        {
            if (cbxFullScreen.Checked) 
            {
                // Example: after a snip of 640x480 at (100,50), checking saves that area and swaps
                // in the screen bounds, say 1920x1080, showing those numbers. Unchecking restores
                // 640x480 at (100,50).
                m_oldRectangle =
                    new Rectangle(
                    m_rectangleToCapture.X,
                    m_rectangleToCapture.Y,
                    m_rectangleToCapture.Width,
                    m_rectangleToCapture.Height);

                m_rectangleToCapture = Screen.PrimaryScreen.Bounds;
                txtHeight.Text = m_rectangleToCapture.Height.ToString();
                txtWidth.Text = m_rectangleToCapture.Width.ToString();
            } 
            else if (m_oldRectangle != null) 
            {
                m_rectangleToCapture = m_oldRectangle;
                txtHeight.Text = m_rectangleToCapture.Height.ToString();
                txtWidth.Text = m_rectangleToCapture.Width.ToString();

            }
        }

        private void btnSnipper_Click(object sender, EventArgs e)
        {
            // If Full Screen was checked, unchecking it first runs the handler that restores
            // m_oldRectangle, and a successful snip then overwrites it.
            cbxFullScreen.Checked = false;

            Rectangle rectangle = SnippingTool.Snip();

            if (rectangle != null) 
            {
                m_rectangleToCapture = rectangle;
                txtHeight.Text = m_rectangleToCapture.Height.ToString();
                txtWidth.Text = m_rectangleToCapture.Width.ToString();
            }

        }

        private void btnBeginRecording_Click(object sender, EventArgs e)
        {
            // The form is hidden and repainted before capture starts, so the frame recorded on the
            // next lines is taken without this form on screen.
            this.Hide();
            this.Refresh();

            ((ScreenCaptureFormModel)FormModel).StartCapture(m_rectangleToCapture);
            ((ScreenCaptureFormModel)FormModel).RecordFrame();
            // This blocks a second StartCapture while the RecordingForm is open.
            btnBeginRecording.Enabled = false;
            ShowRecordingForm();
        }

        public void ShowRecordingForm() 
        {
            object ownerWindow = ((ScreenCaptureFormModel)FormModel).OwnerWindow;
            IProject project = ((ScreenCaptureFormModel)FormModel).CurrentProject;

            // The RecordingForm gets the same model instance, so the capture it controls is the
            // one started above.
            RecordingForm recordingForm = new RecordingForm(m_formModel);
            recordingForm.Location = new Point(0,0);
            // Removing before adding keeps at most one subscription, so RecordingForm_FormClosed
            // runs once per close.
            recordingForm.FormClosed -= new FormClosedEventHandler(RecordingForm_FormClosed);
            recordingForm.FormClosed += new FormClosedEventHandler(RecordingForm_FormClosed);
            // Manual positioning keeps the (0,0) Location set above instead of letting the
            // framework place the form.
            FormLibrary.Show(recordingForm, ownerWindow, FormStartPosition.Manual);
        }

        private void RecordingForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            DialogResult dr = ((RecordingForm)sender).DialogResult;

            // StopCapture runs only while the model still reports a capture in progress.
            if (m_formModel.IsCapturing == true)
            {
                m_formModel.StopCapture();
            }
            // The owner of this form sees OK whatever result the RecordingForm closed with.
            DialogResult = DialogResult.OK;
            ((RecordingForm)sender).FormClosed -= new FormClosedEventHandler(RecordingForm_FormClosed);
            this.Close();
        }

        private void btnStopRecording_Click(object sender, EventArgs e)
        {
            ((ScreenCaptureFormModel)FormModel).StopCapture();
            btnBeginRecording.Enabled = true;
        }

        public void OnCaptureStopped(CaptureStoppedEventArgs e) 
        {
            // Raising is skipped when no handler is attached, which avoids invoking a null
            // delegate.
            if (CaptureStopped != null) 
            {
                CaptureStopped(this, e);
            }
        }

        #endregion  // Event Handlers 
 
        #endregion  // Class Methods 

        #region Properties
        /// <summary>
        /// Returns the model's Guid, or null when there is no model.
        /// </summary>
        public Guid? Guid
        {
            get
            {
                if (m_formModel != null)
                {
                    return m_formModel.Guid;
                }
                return null;
            }
        }
        #endregion  // Properties
    }
}
