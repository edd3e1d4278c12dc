using System;
using System.Windows.Forms;
using System.Reflection;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;

namespace Syrofen.UserDataExtensions.Application
{
	public class UDXApplicationDescription : ApplicationDescriptionBase
	{
        private string m_helpFileName = String.Empty;
        private string m_stringApplicationDirectoryName;
        private const string UDXHelpFileName = "UDX.chm";


		public UDXApplicationDescription(Version aversion, string buildnumber, string copyrightyears)
			: base(HmiProductBeta.UDX, "UDXApplicationName", aversion, buildnumber, copyrightyears)
		{}

        public void SetHelpFilename(string astringHelpFilename)
        {
            m_helpFileName = astringHelpFilename;
        }

        #region Overrides
        /// <summary>
        /// Empty until SetHelpFilename is called.
        /// </summary>
        public override string HelpFile
        {
            get { return m_helpFileName; }
        }

        public override HelpWindowType HelpWindowType
        {
            get { return HelpWindowType.Browser; }
        }
		
        public override string Copyright
        {
            get { return TextManager.Current["Copyright", CopyrightYears]; }
        }

        public override int MaxProjects 
        {
            get { return 1; }
        }

        protected override Assembly GetExecutingAssembly()
        {
            // Because it is called here, this returns the assembly containing this class rather
            // than the base class's assembly.
            return Assembly.GetExecutingAssembly();
        }

        protected override string CompanyDirectoryName
        {
            get { return "Bentley"; }
        }

        protected override string IconKey
        {
            get { return "udx"; }
        }

        protected override string ApplicationDirectoryName
        {
            get 
            {
                // Falls back to "UDX" while no name has been set; passing null to
                // SetApplicationDirectoryName brings back that fallback.
                if (m_stringApplicationDirectoryName == null)
                {
                    return "UDX";
                }
                else
                {
                    return m_stringApplicationDirectoryName;
                }
            }
        }

        public void SetApplicationDirectoryName(string applicationDirectoryName)
        {
            m_stringApplicationDirectoryName = applicationDirectoryName;
        }
        #endregion
    }
}
