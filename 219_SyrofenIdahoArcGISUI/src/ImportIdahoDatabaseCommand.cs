using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Syrofen.Framework.Application;
using Syrofen.Support.Support;
using Syrofen.WaterProduct.Application;
using Syrofen.ArcGIS;
using Syrofen.Domain;

namespace Syrofen.Idaho.ArcGIS.UI
{
	/// <summary>
	/// Summary description for ImportIdahoDatabaseCommand.
	/// </summary>
	[Guid("1F3E474F-4D05-4556-B896-B6B12DA66DFC")]
	[ProgId( "Syrofen.Idaho.ArcGIS.UI.ImportIdahoDatabaseCommand" )]
	[ComVisible(true)]
	public class ImportIdahoDatabaseCommand : Syrofen.ArcGIS.UI.ParentCommandBase
	{
		#region Constructors

		/// <summary>
		/// ImportIdahoDatabaseCommand constructor.
		/// </summary>
		public ImportIdahoDatabaseCommand() : base()
		{
			SetCaptionKey( "FileImportWaterGEMS" );
		}

		#endregion Constructors


		#region Event Handlers

		public override void OnClick()
		{
			// A null path means the user cancelled the dialog, and nothing is imported.
			string filePath = PromptForWaterGEMSImportFile();

			if( filePath != null )
			{
				// The extension is lower-cased with the invariant culture so the ".wtg" comparison
				// and the lookup in the list of known extensions are not affected by culture. For
				// example, "A.WTG" gives ".wtg".
				string extension = Path.GetExtension( filePath ).ToLower( CultureInfo.InvariantCulture );

				//If the file is a .wtg and the data source is a geodatabase, then get the extension of the .mdb and 
				//try to open a file like: MyProject.wtg.mdb
				if( ( string.Compare( extension, ".wtg" ) == 0 ) )
				{
					// For a .wtg file the import reads a companion database named after the full
					// path. For example, "C:\\p\\MyProject.wtg" becomes "C:\\p\\MyProject.wtg."
					// followed by the current database extension.
					extension = DomainApplicationModel.GetCurrentDatabaseFileExtension();

					string tempFilePath = filePath;
					filePath = filePath + "." + extension;
										
					//If we are converting a .wtg and file like "MyProject.wtg.mdb" doesn't exist, then
					//try to open "MyProject.wtg.mdb"
					if( File.Exists( filePath ) == false
						&& DomainApplicationModel.GetDataSourceConnectionType() == ConnectionType.Geodatabase )
					{
						//Set the extension back to .mdb
						extension = DomainApplicationModel.GetDatabaseFileExtension( ConnectionType.Jet4pt0 );

						filePath = tempFilePath + "." + extension;
					}
				}//end if(.wtg)

				// A leading dot is removed before the lookup, so ".mdb" becomes "mdb".
				if(extension.StartsWith(".")) 
				{
					extension = extension.Substring(1, extension.Length - 1 );
				}

				// The import runs only if the extension is one of the known database file
				// extensions. Any other extension ends the method without a message.
				if(System.Array.IndexOf(DomainApplicationModel.GetDatabaseFileExtensions(),extension) > -1)
				{
					IdahoProjectCommands projectCommands = new IdahoProjectCommands();
                    projectCommands.ImportWithBeforeAndAfterEvents( CommandType.ImportDatabase, filePath, false, false );
				}
			}
		}


		/// <summary>
		/// The dialog filter uses the current database extension, so other database types cannot be
		/// picked here. It returns the chosen file path, or null if the dialog is not accepted.
		/// </summary>
		private string PromptForWaterGEMSImportFile()
		{
			WaterProductApplicationDescription applicationDescription = (WaterProductApplicationDescription) ApplicationManagerBase.GetInstance().ApplicationModel.Description;
			string openDatabaseFilter = 
				DomainApplicationModel.GetCurrentDatabaseFileExtension();

			// Configure the open file dialog box
			OpenFileDialog openDocumentDlg     = new OpenFileDialog();
			openDocumentDlg.CheckFileExists    = true;
			openDocumentDlg.CheckPathExists    = true;
			openDocumentDlg.DefaultExt         = applicationDescription.LeadFileExtension;
			// For example, with the extension "mdb" the filter becomes "<label> (*.mdb)|*.mdb".
			openDocumentDlg.Filter             = string.Format( "{0} (*.{1})|*.{1}", 
				TextManager.Current["DatabaseFileFilter", applicationDescription.ApplicationName ], 
				openDatabaseFilter );
			openDocumentDlg.ShowReadOnly       = false;

			// Show the Open File dialog box
			IWin32Window applicationSurrogate = ApplicationManagerBase.GetInstance().ParentFormSurrogate;
			string filePath = null;
			if( openDocumentDlg.ShowDialog( applicationSurrogate ) == DialogResult.OK )
			{
				filePath = openDocumentDlg.FileName;
			}
			
			// The dialog is disposed on every path, because FileName has already been copied out
			// before this call.
			openDocumentDlg.Dispose();

			return filePath;
		}

		#endregion Event Handlers

	} // class ImportIdahoDatabaseCommand
}
