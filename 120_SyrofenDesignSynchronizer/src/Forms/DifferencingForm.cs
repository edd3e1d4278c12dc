namespace Syrofen.DesignSynchronizer.Forms
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using Bentley.DesignSync.Controls;

    using Syrofen.DesignSynchronizer.Application;

    /// <summary>
    /// Form that contains an instance of <see cref="DifferencingControl"/>, which allows the user to accept
    /// or reject all changes between a host data object and a hub change.
    /// </summary>
    public partial class DifferencingForm : Form
    {
        ///****************************************************************************************************
        #region Constructors 

        /// <summary>
        /// Initializes a new instance of the <see cref="DifferencingForm"/> class.
        /// </summary>
        public DifferencingForm()
        {
            // This leaves DifferencingFormModel null.
            InitializeComponent();
        }

        /// <summary>
        ///  Initializes a new instance of the <see cref="DifferencingForm"/> class.
        /// </summary>
        public DifferencingForm(DifferencingFormModel formModel)
        {
            InitializeComponent();
            this.DifferencingFormModel = formModel;
        }

        #endregion


        ///****************************************************************************************************
        #region Properties 

        protected DifferencingFormModel DifferencingFormModel { get; private set; }

        #endregion 


        ///****************************************************************************************************
        #region Methods 

        /// <summary>
        /// Initializes the differencing control.
        /// </summary>
        protected void InitializeBindings()
        {
            differencingControl.InitializeControl(
                this.DifferencingFormModel.HostAppDifferencingControl,
                this.DifferencingFormModel.SourceObjectSet,
                this.DifferencingFormModel.DisplayMode);
        }

        /// <summary>
        /// Initializes the events.
        /// </summary>
        protected void InitializeEvents()
        {
            differencingControl.AcceptButtonClicked += new DifferencingAcceptClickedEventHandler(this.differencingControl_AcceptButtonClicked);
            differencingControl.RejectButtonClicked += new DifferencingRejectClickedEventHandler(this.differencingControl_RejectButtonClicked);
        }

        /// <summary>
        /// Disposes the events.
        /// </summary>
        protected void DisposeEvents()
        {
            // A new delegate for the same method on this form compares equal to the one added in
            // InitializeEvents, so -= removes it.
            differencingControl.AcceptButtonClicked -= new DifferencingAcceptClickedEventHandler(this.differencingControl_AcceptButtonClicked);
            differencingControl.RejectButtonClicked -= new DifferencingRejectClickedEventHandler(this.differencingControl_RejectButtonClicked);
        }


        #endregion

        void differencingControl_AcceptButtonClicked(Bentley.EC.Persistence.ChangeSet changeSet, CancelEventArgs cancel)
        {
            // The caller reads the accepted change set from the model after the form closes.
            this.DifferencingFormModel.AcceptedChangeSet = changeSet;
            this.Close();
        }
        
        void differencingControl_RejectButtonClicked()
        {
            // Null tells the caller the change set was rejected.
            DifferencingFormModel.AcceptedChangeSet = null;
            this.Close();
        }
        
        void DifferencingForm_Load(object sender, System.EventArgs e)
        {
            // The designer runs Load with no model set, so binding here would dereference a null
            // DifferencingFormModel.
            if (this.DesignMode)
            { return; }

            // The control is initialized with the model's data before its buttons are wired.
            this.InitializeBindings();
            this.InitializeEvents();
        }

        void DifferencingForm_FormClosed(object sender, System.Windows.Forms.FormClosedEventArgs e)
        {
            // This undoes the subscriptions made in Load, so the control holds no handlers into
            // this form once it is closed.
            this.DisposeEvents();
        }

    }
}
