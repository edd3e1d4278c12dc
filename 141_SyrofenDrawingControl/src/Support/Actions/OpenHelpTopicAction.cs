/*
 * When executed, opens the help resource chosen by a GraphicalHelpType. ExecuteImpl first records
 * the feature tracking mark with the licensed feature set. It then shows a compiled help file,
 * opens the lessons file, starts license management, or resolves a web address. For web topics it
 * holds a built-in address and a lookup name, asks BUDDIAccessor for the address under that name,
 * and falls back to the built-in address when the lookup yields nothing. OpenURL then passes the
 * result to Process.Start.
 */
using System;
using System.Diagnostics;
using System.Windows.Forms;
using Syrofen.Drawing.Control.Application;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Application;
using Syrofen.Framework.Support;
using Syrofen.Framework.Support.Actions;
using Syrofen.Framework.Windows.Forms.Support;
using Syrofen.Support.Library;

namespace Syrofen.Drawing.Control.Support.Actions
{
    public class OpenHelpTopicAction : ActionBase<bool, IQueryApplicationState> 
    {
        #region Constructor

        /// <summary>
        /// Stores the arguments for ExecuteImpl. HostControl and HtmlHelp are used only by the
        /// topics that show a help file.
        /// </summary>
        public OpenHelpTopicAction(IQueryApplicationState applicationState, System.Windows.Forms.Control hostControl, HtmlHelp htmlHelp, GraphicalHelpType helpTopic, Guid featureTrackingMark)
            : base("OpenHelpTopicAction", applicationState)
        {
            this.HostControl = hostControl;
            this.HtmlHelp = htmlHelp;
            this.HelpTopic = helpTopic;
            this.FeatureTrackingMark = featureTrackingMark;
        }

        #endregion

        #region ActionBase

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel applicationModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // The mark is recorded before the switch, so it is counted for every topic, including
            // those that end up returning false.
            applicationModel.LicensedFeatureSet.FeatureTrackingMark(this.FeatureTrackingMark);
            String HelpTopicURL = String.Empty;
            String BUDDIAddressName = String.Empty;
            switch (this.HelpTopic)
            {
                // Main help shows the HtmlHelp passed in, in navigation view, and returns true
                // without any web lookup.
                case GraphicalHelpType.MainHelp:
                    HelpTopicURL = null;
                    BUDDIAddressName = null;
                    this.HtmlHelp.ShowHelp(this.HostControl, HtmlHelp.HelpWindowType.Navigation);
                    return true;

                case GraphicalHelpType.QuickStartLessons:
                    // Returns whatever OpenURL reports for the lessons file path, which
                    // Process.Start opens just as it would an address.
                    return this.OpenURL(applicationModel.Description.LessonFile);

                // Each web topic sets a built-in address and a lookup name, then breaks to the
                // shared lookup after the switch.
                case GraphicalHelpType.CheckForUpdates:
                    HelpTopicURL = "http://support.vendor.example/en-US/Support/Downloads+And+Updates/";
                    BUDDIAddressName = "HandH_HelpCheckForUpdatesURL";
                    break;
                case GraphicalHelpType.BentleyInstituteTraining:
                    HelpTopicURL = "http://www.vendor.example/en-US/Training/";
                    BUDDIAddressName = "HandH_HelpTrainingURL";
                    break;
                case GraphicalHelpType.BentleyProfessionalServices:
                    HelpTopicURL = "http://www.vendor.example/en-US/Services/Professional+Services/"; 
                    BUDDIAddressName = "HandH_HelpServicesURL";
                    break;
                case GraphicalHelpType.OnlineSupport:
                    HelpTopicURL = "http://support.vendor.example/en-US/";
                    BUDDIAddressName = "HandH_helpOnlineSupport";
                    break;
                case GraphicalHelpType.DiscussionGroups:
                    HelpTopicURL = "http://www.vendor.example/hydraulicsandhydrologycommunity/";  
                    BUDDIAddressName = "HandH_HelpOnlineForumsURL";
                    break;
                case GraphicalHelpType.BentleyCom:
                    HelpTopicURL = "http://www.vendor.example/";     
                    BUDDIAddressName = "HandH_HelpBentleyComURL";
                    break;
                case GraphicalHelpType.Syrofen:
                    HelpTopicURL = "http://www.legacy-vendor.example/";              
                    BUDDIAddressName = "HandH_HelpSyrofenComURL";
                    break;
                case GraphicalHelpType.ProjectWise:
                    HelpTopicURL = "http://www.vendor.example/ProjectWise";
                    BUDDIAddressName = "HandH_hfwfl.ProjectWiseHyperLink";
                    break;
                case GraphicalHelpType.ServiceTicket:
                    HelpTopicURL = "http://www.vendor.example/serviceticketmanager";  
                    BUDDIAddressName = "HandH_ServiceTicketLink";
                    break;
                case GraphicalHelpType.CompanyInformation:
                    HelpTopicURL = "http://www.vendor.example"; 
                    BUDDIAddressName = "HandH_hfa.SyrofenCompanyInformationCompanyWebLink";
                    break;
                case GraphicalHelpType.PrintPreparationHelp:
                    // Builds a path beside the main help file, so folder\App.chm gives
                    // folder\PrintPreparationHelp.chm. After the file is shown, the case breaks
                    // with an empty lookup name, so the method returns false.
                    String csHelpDir = System.IO.Path.GetDirectoryName(applicationModel.Description.HelpFile);
                    String printPrepHelpFileFullPath = System.IO.Path.Combine(csHelpDir, "PrintPreparationHelp.chm");
                    HtmlHelp printPrepHelp = new HtmlHelp(printPrepHelpFileFullPath);
                    printPrepHelp.ShowHelp(this.HostControl, HtmlHelp.HelpWindowType.Navigation);
                    break;
                case GraphicalHelpType.LicenseManagement:
                    BUDDIAddressName = string.Empty;
					// Starts license management for the active license's product and returns true
					// without any lookup.
					applicationModel.LicensedFeatureSet.GetActiveLicense().StartMLA(applicationModel.LicensedFeatureSet.GetActiveLicense().Product, false);
					return true;
            }

            // An empty lookup name means no web address applies; this also covers any topic not
            // listed in the switch.
            if (!String.IsNullOrEmpty(BUDDIAddressName))
            {
                string tempHelpTopicURL = HelpTopicURL;
                BUDDIAccessor buddiAccessor = new BUDDIAccessor();
                // The looked-up address takes priority. The built-in address saved in
                // tempHelpTopicURL is used only when the lookup returns null or empty.
                HelpTopicURL = buddiAccessor.GetURLFromBUDDI(BUDDIAddressName);
                if (String.IsNullOrEmpty(HelpTopicURL))
                {
                    HelpTopicURL = tempHelpTopicURL;
                }

                return this.OpenURL(HelpTopicURL);
            }
            else
            {
                return false;
            }
        }

        #endregion

        #region Private
        /// <summary>
        /// Any exception from Process.Start is traced at release level together with the address
        /// and turned into false, so a failed launch never reaches the caller.
        /// </summary>
        private Boolean OpenURL(String URL)
        {
            try
            {
                Process.Start(URL);
                return true;
            }
            catch (Exception e)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Release, e.ToString() + ": " + URL);
                return false;
            }
        }
        #endregion

        /// <summary>
        /// These private properties are set only by the constructor, so they stay fixed for the
        /// action's lifetime.
        /// </summary>
        private System.Windows.Forms.Control HostControl { get; set; }
        private HtmlHelp HtmlHelp { get; set; }
        private GraphicalHelpType HelpTopic {get;set;}
        private Guid FeatureTrackingMark { get; set; }
    }
}
