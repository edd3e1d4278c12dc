/*
 * Opens the advisor pane, creating and initializing the advisor API on first use and reusing it
 * afterwards. The API instance and the initialization flag live in fields, so the next Execute
 * retries whichever step failed: a failed creation leaves the instance null, and a failed
 * initialization leaves the flag false. A wait cursor is shown throughout and reset in the finally
 * block on every exit, including the early returns after an error message.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Windows.Input;

using Syrofen.Drawing.Support;
using Syrofen.Framework.Application;
using Syrofen.Framework.Windows.Forms.Application;
using Syrofen.Support.Support;
using Bentley.Connect.Advisor.Api;

using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using Cursor = System.Windows.Forms.Cursor;
using Cursors = System.Windows.Forms.Cursors;
using Path = System.IO.Path;
using MessageBoxButtons = System.Windows.Forms.MessageBoxButtons;
using MessageBoxIcon = System.Windows.Forms.MessageBoxIcon;

namespace Syrofen.Drawing.UI.Integration.Support.Commands.CONNECT
{
    public class CONNECTAdvisorCommand : RibbonCommandBase
    {
        private ICAApi m_caapi = null;
        private Boolean m_initstatus;
        /// <summary>
        /// Fixed generation and channel-name strings, written to the API settings before creation.
        /// </summary>
        private readonly String m_generation = "CONNECT Edition";
        private readonly String m_youtubeChannel = "Example Modeling Channel";

        public CONNECTAdvisorCommand(SyrofenParentFormUIModelBase parentFormUIModel)
            : base("CONNECTAdvisor", parentFormUIModel)
        {
        }

        public override void Execute(object parameter)
        {
            Cursor.Current = Cursors.WaitCursor;

            try
            {
                // Feature use is recorded on every execution, before any creation or
                // initialization attempt, so failed attempts are counted too.
                DomainApplicationModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.CONNECTAdvisor);

                if (m_caapi == null)
                {
                    // These settings are written only until creation first succeeds; once m_caapi
                    // is set, later runs skip this block. The product ID is cast to Int32 so it is
                    // written as a decimal number string.
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_ProductId", ((Int32) DomainApplicationModel.Description.ProductId).ToString());
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_ProductBeCommunitiesUrlBuddi", DomainApplicationModel.Description.BuddiNameRss);
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_ProductYoutubeChannelName", m_youtubeChannel);
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_ProductGenerationName", m_generation);
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_UICultureInfo", CultureInfo.CurrentUICulture.ToString());
                    // Points the documentation directory at the folder that contains the executing
                    // assembly.
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_ProductDocumentationDirectory", Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location));
                    // The timeout is passed as a string; going by the setting name, 5000 means
                    // 5000 ms, which is five seconds.
                    CAApiFactory.SetApiSettingValue("CONNECTAdvisor_ServiceReadyTimeoutMs", "5000");

                    m_caapi = CAApiFactory.CreateApi();

                    if (m_caapi == null)
                    {
                        MessageBox.Show((System.Windows.Forms.IWin32Window)DomainApplicationModel.UserInterface.OwnerWindow, TextManager.Current["FailedToCreateAPI"], TextManager.Current["Error"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                }

                if (!m_initstatus)
                {
                    Cursor.Current = Cursors.WaitCursor;
                    // Processes pending window messages before the initialization call runs.
                    System.Windows.Forms.Application.DoEvents();

                    //Initialize CONNECT Advisor
                    try
                    {
                        // A nonzero return from BeginInitialize counts as failure. Both that case
                        // and any exception leave m_initstatus false.
                        if (m_caapi.BeginInitialize() != 0)
                        {
                            Cursor.Current = Cursors.Default;
                            MessageBox.Show((System.Windows.Forms.IWin32Window)DomainApplicationModel.UserInterface.OwnerWindow, TextManager.Current["FailedToInitializeAPI"], TextManager.Current["Error"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                    catch (Exception ex)
                    {
                        Cursor.Current = Cursors.Default;
                        MessageBox.Show((System.Windows.Forms.IWin32Window)DomainApplicationModel.UserInterface.OwnerWindow, ex.Message, TextManager.Current["Error"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }

                    Cursor.Current = Cursors.Default;

                    // The flag is set only after a zero return, so initialization succeeds at most
                    // once per command instance.
                    m_initstatus = true;
                }

                //Show pane
                m_caapi.Show(String.Empty);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        public override Boolean CanExecute(object parameter)
        {
            // Always enabled, with no project or lock-state check, unlike the other commands here.
            return true;
        }
    }
}
