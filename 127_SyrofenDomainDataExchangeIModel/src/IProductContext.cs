using System;

namespace Syrofen.Domain.DataExchange.IModel
{
    /// <summary>
    /// This control object for Syrofen's iModel integration plug-in framework contains name, version and presentation display string attributes
    /// intended for use by Syrofen iModel developers as a means of identifying the product to which the iModel belongs.
    /// </summary>
    public class IProductContext
    {
        private string name;        // e.g WaterCAD
        private string label;
        private int licenseId;
        private Version version;
        private bool runInProcess;
        private string platformName;

        /// <summary>
        /// Instantiates an IProductContext
        /// </summary>
        public IProductContext()
        {
        }

        /// <summary>
        /// Gets or sets the iModel LicenseId of the product application
        /// </summary>
        public int LicenseId
        {
            // Zero until set.
            get { return this.licenseId; }
            set { this.licenseId = value;}
        }

        /// <summary>
        /// Gets or sets the name of the product application
        /// </summary>
        public string Name
        {
            get { return this.name; }
            set { this.name = value;}
        }

        /// <summary>
        /// Gets or sets the version of the product application
        /// </summary>
        public Version Version
        {
            // Null until set.
            get { return this.version; }
            set { this.version = value;}
        }

        /// <summary>
        /// Gets or sets the human friendly display name of the product application
        /// </summary>
        public string Label
        {
            get { return this.label; }
            set { this.label = value;}
        }

        /// <summary>
        /// Gets or sets the boolean value that determines if the product is intended 
        /// for use as a DLL or as a EXE.
        /// </summary>
        public bool RunInProcess
        {
            // True when the product runs as a DLL, false when it runs as an EXE. False until set.
            get { return this.runInProcess;}
            set { this.runInProcess = value;}
        }

        /// <summary>
        /// Gets or sets the platform name of the product application
        /// </summary>
        public string PlatformName
        {
            get { return this.platformName;}
            set { this.platformName = value; }
        }
    }
}
