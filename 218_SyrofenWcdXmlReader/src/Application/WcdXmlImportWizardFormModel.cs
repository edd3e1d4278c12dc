/*
 * Form model that keeps a database file name and a splash image, both fixed at construction, and
 * derives from the file name the path of a settings file and whether that file exists on disk.
 */
using System.Drawing;
using System.IO;
using Syrofen.Framework.Application;
using Syrofen.Drawing;

namespace Syrofen.WcdXmlReader.Application
{
    public class WcdXmlImportWizardFormModel : SyrofenFormModel
	{
		string m_databaseFilename;
		Image m_splashImage;

		public WcdXmlImportWizardFormModel( string name, IApplicationModel applicationModel, string databaseFilename, Image splashImage )
			: base( name, applicationModel )
		{
			m_databaseFilename = databaseFilename;
			m_splashImage = splashImage;
		}

		public string DatabaseFileName
		{
			get { return m_databaseFilename; }
		}

		public string PresentationSettingsFileName
		{
			// Path.ChangeExtension swaps only the last extension, so "proj.mdb" becomes
			// "proj.wcd.xml".
			get { return Path.ChangeExtension( m_databaseFilename, ".wcd.xml" ); }
		}

		public bool PresentationSettingsFileExists()
		{
			return File.Exists( PresentationSettingsFileName );
		}

		public Image SplashImage
		{
			get{ return m_splashImage; }
		}
	}
}
