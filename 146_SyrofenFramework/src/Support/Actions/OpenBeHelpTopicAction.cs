/*
 * Opens a community search page for a chosen help topic. ExecuteImpl records a tracking mark
 * tagged with the topic's enum name, then maps the topic to a hard-coded search URL and a resource
 * name. It asks a BUDDIAccessor for the address registered under that name and falls back to the
 * hard-coded URL when the lookup gives null or empty. A topic with no case in the switch leaves
 * the URL empty, so nothing is opened, yet the method still returns true.
 */
namespace Syrofen.Framework.Support.Actions
{
    using System.Diagnostics;
    using Syrofen.Framework.Application;

    /// <summary>
    /// Action that will open the community website a specific help topic.
    /// </summary>
    public class OpenBeHelpTopicAction : ActionBase<bool, IQueryApplicationState>
    {
        public OpenBeHelpTopicAction(IQueryApplicationState queryApplicationState, BeHelpTopicType topic) :
            base("OpenBeHelpTopicAction", queryApplicationState)
        {
            Topic = topic;
        }

        protected override bool ExecuteImpl(IQueryApplicationState queryApplicationState)
        {
            IApplicationModel appModel = queryApplicationState.QueryApplicationModel<IApplicationModel>();
            // Enum.GetName returns null for a value that is not a named member, so the tag value
            // can be null.
            appModel.LicensedFeatureSet.FeatureTrackingMark(FeatureTrackingGUIDs.HelpBentleyCommunities,
                "Topic", System.Enum.GetName(typeof(BeHelpTopicType), Topic));

            string newDocumentUrl = string.Empty;
            string beSearchResourceName = string.Empty;

            // Each case must set both the fallback URL and the resource name; a topic added
            // without a case here leaves the URL empty and skips the launch.
            switch (Topic)
            {
                case BeHelpTopicType.ModelBuilder:
                newDocumentUrl = "http://help-community.example/search/default.aspx#q=modelbuilder&sort=&defaultAskForumId=275789&pi17569=1&category=wiki&categoryVisible=12&group=299&groupVisible=2";
                beSearchResourceName = "HH_BeSearch_ModelBuilder";
                break;
                case BeHelpTopicType.ScenarioManagement:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=scenario%20alternative&sort=&defaultAskForumId=275789&pi17569=1&group=299&groupVisible=1";
                    beSearchResourceName = "HH_BeSearch_ScenarioManagement";
                    break;
                case BeHelpTopicType.SystemHeadCurves:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=%22system%20head%20curve%22&sort=&defaultAskForumId=275789&pi17569=1&group=299&groupVisible=1";
                    beSearchResourceName = "HH_BeSearch_SystemHeadCurves";
                    break;
                case BeHelpTopicType.AutomatedFireFlow:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=%22fire%20flow%22&sort=&defaultAskForumId=275789&pi17569=1";
                    beSearchResourceName = "HH_BeSearch_AutomatedFireFlow";
                    break;
                case BeHelpTopicType.AutomatedDesign:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=design%20-hammer%20-darwin%20-watercad%20-watergems&sort=&defaultAskForumId=275789&pi17569=1&group=299&groupVisible=9";
                    beSearchResourceName = "HH_BeSearch_AutomatedDesign";
                    break;
                case BeHelpTopicType.ArcGISIntegration:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=arcgis&group=299";
                    beSearchResourceName = "HH_BeSearch_ArcGISIntegration";
                    break;
                case BeHelpTopicType.DarwinCalibrator:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=calibrator&sort=&defaultAskForumId=0&pi17569=1&group=299&groupVisible=2";
                    beSearchResourceName = "HH_BeSearch_DarwinCalibrator";
                    break;
                case BeHelpTopicType.Licensing:
                    newDocumentUrl = "http://help-community.example/search/default.aspx#q=%22municipal%20license%20administrator%22&sort=&defaultAskForumId=275789&pi17569=1";
                    beSearchResourceName = "HH_BeSearch_Licensing";
                    break;
            }

            // An empty URL at this point means the topic matched no case.
            if (!string.IsNullOrEmpty(newDocumentUrl))
            {
                // The hard-coded URL is kept here because the next lookup overwrites
                // newDocumentUrl.
                string defaultMSLUrl = newDocumentUrl;
                BUDDIAccessor buddiAccessor = new BUDDIAccessor();
                newDocumentUrl = buddiAccessor.GetURLFromBUDDI(beSearchResourceName);
                
                // Suppose to get the BuddiAccessible URL, but if it fails at any point and the
                // URL isn't it, use defaultMSLUrl.
                if (string.IsNullOrEmpty(newDocumentUrl))
                {
                    newDocumentUrl = defaultMSLUrl;
                }
                
                // The final URL is passed as the file name to start; the Process object is neither
                // waited on nor disposed, so the action returns as soon as the launch is
                // requested.
                Process process = new Process();
                ProcessStartInfo procStartInfo = new ProcessStartInfo(newDocumentUrl);
                process.StartInfo = procStartInfo;
                process.Start();
            }

            // Returns true whether or not a page was opened.
            return true;
        }

        /// <summary>
        /// Set once by the constructor; ExecuteImpl reads it for both the tracking tag and the
        /// switch.
        /// </summary>
        private BeHelpTopicType Topic { get; set; }
    }
}
