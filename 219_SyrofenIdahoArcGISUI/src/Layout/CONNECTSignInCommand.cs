using System.Windows.Forms;
using Syrofen.ArcGIS;
using Syrofen.ArcGIS.UI;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Components;
using Syrofen.Support.Support;

namespace Syrofen.Idaho.ArcGIS.UI.Layout
{
    [System.Runtime.InteropServices.Guid("EFB2D8B5-6573-4F8F-917A-BA7D0978BA9E")]
    [System.Runtime.InteropServices.ProgId("Syrofen.Idaho.ArcGIS.UI.CONNECTSignInCommand")]
    [System.Runtime.InteropServices.ComVisible(true)]

    public class CONNECTSignInCommand : UserToolControlCommandBase
    {
        /// <summary>
        /// Created lazily on first use through the CONNECTClientDropDownButton property and then
        /// reused for the lifetime of this command.
        /// </summary>
        private ArcGISCONNECTClientDropDownButton m_connectClientDropDownButton = null;

        /// <summary>
        /// Constructor.
        /// </summary>
        public CONNECTSignInCommand()
            : base()
        {
            SetBitmap("connect");
        }

        /// <summary>
        /// Called when the button is created.
        /// </summary>
        /// <param name="Hook">Hook Control</param>
        public override void OnCreate(object Hook)
        {
            // The base call runs first so the hook and the Controls collection are ready before
            // the drop down is added.
            base.OnCreate(Hook);

            // Reading the property builds the drop down the first time, so it is created here
            // rather than in the constructor.
            Controls.Add(CONNECTClientDropDownButton);
        }

        /// <summary>
        /// Should be short and in as few words as are appropriate.
        /// </summary>
        /// <value>The tooltip related to the aoControl.</value>
        public override string Tooltip
        {
            get
            {
                return "CONNECT Client";
            }
        }

        /// <summary>
        /// Should be a description of when the tooltip will be visible in more detail.
        /// </summary>
        /// <value>The message related to the aoControl.</value>
        public override string Message
        {
            get
            {
                // This getter also sets the control's Text as a side effect, so the button label
                // follows the sign-in status whenever the message is read.
                string messageString = string.Empty;

                IApplicationManager applicationManager = ApplicationManagerBase.GetInstance();
                CONNECTClientControlModel connectClientControlModel = applicationManager.ParentFormModel.CONNECTClientControlModel;

                // Only the SignedOut status shows the sign-in label; every other status is handled
                // as signed in.
                if (connectClientControlModel.CONNECTClientStatus == CONNECTClientStatus.SignedOut)
                {
                    this.Text = TextManager.Current["CONNECTSignIn"];
                    messageString = TextManager.Current["CONNECTSigninTooltip"];
                }
                else
                {
                    // The label is cleared when signed in, leaving only the bitmap, and the
                    // username goes into the message instead.
                    this.Text = string.Empty;
                    messageString = TextManager.Current["CONNECTSignedInTooltip", connectClientControlModel.Username];
                }

                return messageString;
            }
        }

        /// <summary>
        /// A unique name for the command.  Used to identify.  Cannot be NULL when registering
        /// the COM component.
        /// </summary>
        public override string Name
        {
            get
            {
                // The name comes from localized text, so it must resolve to a non-null value when
                // the COM component is registered.
                return TextManager.Current["ConnectClientToolTipCaption"];
            }
        }

        /// <summary>
        /// The text for the caption portion of the control
        /// </summary>
        public override string Caption
        {
            get
            {
                return TextManager.Current["ConnectClientCaption"];
            }
        }

        private ArcGISCONNECTClientDropDownButton GetConnectClientDropDownButton()
        {
            IApplicationManager applicationManager = ApplicationManagerBase.GetInstance();

            CONNECTClientControlModel connectClientControlModel = applicationManager.ParentFormModel.CONNECTClientControlModel;

            // The owner window is passed to the button so the drop down opens as a child of the
            // main application window.
            IWin32Window parentWindow = (IWin32Window)applicationManager.ApplicationModel.UserInterface.OwnerWindow;

            CONNECTClientControl connectClientControl = new CONNECTClientControl();
            // The user control is loaded with the shared client model, so its state matches what
            // the Message getter reads.
            connectClientControl.LoadUserControl(connectClientControlModel);

            //Instantiate the drop down.
            ArcGISDropDownControl dropDown = new ArcGISDropDownControl();

            //Add the user control.
            dropDown.AddUserControl(connectClientControl);

            //Create the custom drop down button.
            ArcGISCONNECTClientDropDownButton ctrlCONNECTClientDropDownButton = new ArcGISCONNECTClientDropDownButton(parentWindow, dropDown);

            return ctrlCONNECTClientDropDownButton;
        }

        /// <summary>
        /// CONNECT Client Drop Down Button to be used with CONNECT Client.
        /// </summary>
        private ArcGISCONNECTClientDropDownButton CONNECTClientDropDownButton
        {
            get
            {
                // Lazy creation means the application manager and its models must already exist
                // the first time this is read, which OnCreate guarantees.
                if (m_connectClientDropDownButton == null)
                {
                    m_connectClientDropDownButton = GetConnectClientDropDownButton();
                }

                return m_connectClientDropDownButton;
            }
        }
    }
}
