using System;
using Syrofen.LicensingFacade;
using Syrofen.Support.Support;
using Syrofen.Support.User;

namespace Syrofen.Framework.Application
{
    /// <summary>
    /// The licensed feature set of a product that asks the license client: its license is the
    /// product release's own license, started on first use, and analysis and the model size limit
    /// are what that license enables.
    /// </summary>
    public class ActiveLicenseFeatureModel : DefaultLicensedFeatureModel
    {
        private bool m_licenseStarted;
        private LicenseStatus m_licenseStatus = LicenseStatus.Unknown;

        public ActiveLicenseFeatureModel(int windowOwner, IProject emptyProject, bool shouldCheckForLicense, int productId,
            string displayVersion, IMessageHandler messageHandler)
            : base(windowOwner, emptyProject, shouldCheckForLicense)
        {
            XMLicense = License.Default(new ProductRelease(productId, displayVersion), new IntPtr(windowOwner), null, String.Empty);
        }

        /// <summary>
        /// The license of the product release.
        /// </summary>
        protected License XMLicense { get; private set; }

        /// <summary>
        /// Key of the plural name of the elements that the license counts, for the exceeded message;
        /// a product's model names its own.
        /// </summary>
        protected virtual string PluralElementTypeKey
        {
            get { return string.Empty; }
        }

        /// <summary>
        /// The number of elements the license enables.
        /// </summary>
        public override int ModelSizeLimit
        {
            get
            {
                AquireLicense();
                return XMLicense.SizeEnabled;
            }
        }

        /// <summary>
        /// Starts the product's license with the license client once, and gives the client's status.
        /// </summary>
        public override LicenseStatus AquireLicense()
        {
            if (!m_licenseStarted)
            {
                m_licenseStarted = true;
                XMLicense.Initialize();
                m_licenseStatus = XMLicense.StartDesktop(true);
            }
            return m_licenseStatus;
        }

        public override License GetActiveLicense()
        {
            return XMLicense;
        }

        /// <summary>
        /// Whether the license enables analysis; when it does not, the message handler (if any) is told.
        /// </summary>
        public bool IsAnalysisEnabled(IMessageHandler messageHandler)
        {
            AquireLicense();
            bool enabled = XMLicense.IsAnalysisEnabled;
            if (!enabled && messageHandler != null)
            {
                messageHandler.ShowWarning(TextManager.Current["hlf.AnalysisNotEnabled", XMLicense.Product.Label]);
            }
            return enabled;
        }

        public override bool IsAnalysisEnabled(IMessageHandler messageHandler, int ModelSize, Syrofen.Domain.IScenario scenario, int EngineType)
        {
            return IsAnalysisEnabled(messageHandler);
        }
    }
}
