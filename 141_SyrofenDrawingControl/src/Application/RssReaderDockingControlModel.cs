/*
 * Backs the RSS reader docking panel. It gives the reader the application version numbers, the
 * user interface, the active license and a settings form model, and it ignores project events.
 * PlatformVersion is worked out once, in the constructor, from the description's platform version
 * string.
 */
using System;
using Syrofen.RSS;
using Syrofen.Framework.Application;
using Syrofen.Framework.Manager;
using Syrofen.LicensingFacade;
using Syrofen.Framework.Windows.Forms.Components;
using System.Windows.Forms;
using Syrofen.Framework.Adapting;

namespace Syrofen.Drawing.Control.Application
{
    public class RssReaderDockingControlModel : SyrofenDockingUserControlModel
    {
        public RssReaderDockingControlModel(IDomainApplicationModel amodel)
            : base("RssReader", amodel)
        {   
            // Computed once, so later changes to the description's version string are not seen.
            PlatformVersion = GetVersion(ApplicationModel.Description.PlatformVersion);        
        }        

        #region Version... Numbers
        public RssFeedTool.VersionNumber GetVersionNumber()
        {
            // Revision maps to release and Build maps to subMinor. Under the default unchecked
            // cast, an undefined component of -1 becomes 65535.
            return new RssFeedTool.VersionNumber()
                       {
                           major = (ushort)ApplicationDescription.Version.Major,
                           minor = (ushort)ApplicationDescription.Version.Minor,
                           release = (ushort)ApplicationDescription.Version.Revision,
                           subMinor = (ushort)ApplicationDescription.Version.Build
                       };
        }
        #endregion

        #region Base Overrides
        public override IPropertyGridEditorModel GetActiveSelectionEditorModel()
        {
            return null;
        }

        /// <summary>
        /// The RSS reader does not depend on the project, so all three project handlers are empty.
        /// </summary>
        public override void HandleProjectOpened(ProjectEventArgs e)
        {
            
        }

        public override void HandleProjectChanged(ProjectEventArgs e)
        {
           
        }

        public override void HandleProjectClosed(ProjectEventArgs e)
        {
            
        }
        #endregion

        public RssSettingsFormModel NewRssSettingsFormModel()
        {
            return new RssSettingsFormModel(DomainApplicationModel);
        }


        public Version PlatformVersion { get; private set; }

        public IUserInterface UserInterface
        {
            get { return DomainApplicationModel.UserInterface; }
        }

        public ILicense License
        {
            // The active license is fetched from the licensed feature set on every read rather
            // than stored.
            get { return DomainApplicationModel.LicensedFeatureSet.GetActiveLicense(); }
        }

        private Version GetVersion(string ver)
        {
            string[] verNumber = ver.Split(new char[] {'.'});
            if (verNumber.Length == 4)
                return new Version(int.Parse(verNumber[0]), int.Parse(verNumber[1]), int.Parse(verNumber[2]), int.Parse(verNumber[3]));
            else
                return ApplicationModel.Description.Version;
        }       
    }
}
