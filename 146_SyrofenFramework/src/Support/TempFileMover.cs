/*
 * Maintains a working copy of a document at a temporary path and rotates backups when the copy is
 * saved back. New copies the prototype to the temporary path, and also to the nominal path when
 * NewSaved is set. Open copies the nominal file to the temporary path, SaveAs rotates the
 * destination's backups and copies the working copy over it, and Abandon deletes the working copy.
 * All paths come from DefaultPath, which swaps the directory, adds suffixes and keeps or replaces
 * the extension.
 */
namespace Syrofen.Framework.Support {
	using System;
	using System.Globalization;
	using System.IO;

    using Syrofen.Support.Library;
	using Syrofen.Support.Support;

	public class TempFileMover {
		#region Private Members

		bool m_boolAppendExtensions;
		bool m_boolAppendBackupCount;
		bool m_boolGuaranteeUniqueTemporaryPath;

		string m_stringBackupDirectory;
		string m_stringBackupExtension;
		string m_stringPrototypePath;
		string m_stringTemporaryDirectory;
		string m_stringTemporaryExtension;

		int m_intBackupLevels =1;

		bool m_boolDefaultToSystemTempPath = true;
		bool m_boolNewSaved = true;

		string  m_stringBackupCountSeparator = "_";

		ITempFileMoverPropertyProvider m_provider;

		#endregion

		public TempFileMover() {}
		public TempFileMover(ITempFileMoverPropertyProvider aprovider) {
			m_provider = aprovider;
		}

		public bool AppendExtensions {
			get { return m_boolAppendExtensions; }
			set { m_boolAppendExtensions = value; }
		}

		public bool AppendBackupCount {
			get { return m_boolAppendBackupCount; }
			set { m_boolAppendBackupCount = value; }
		}

		public string BackupDirectory {
			get { return m_stringBackupDirectory; }
			set { m_stringBackupDirectory = value; }
		}

		public string BackupExtension {
			get { return m_stringBackupExtension; }
			set { m_stringBackupExtension = PrepareExtension( value ); }
		}

		public string BackupCountSeparator {
			get { return m_stringBackupCountSeparator; }
			set { m_stringBackupCountSeparator = value; }
		}

		public int BackupLevels {
			get {
				// A provider takes precedence: its level count is returned and assignments are
				// ignored.
				if (m_provider != null)
					return m_provider.CurrentBackupLevels;
				return m_intBackupLevels;
			}
			set {
				if (m_provider != null)
					return;
				m_intBackupLevels = value;
			}
		}

		public bool DefaultToSystemTempPath {
			get { return m_boolDefaultToSystemTempPath; }
			set { m_boolDefaultToSystemTempPath = value; }
		}

		public bool GuaranteeUniqueTemporaryPath {
			get { return m_boolGuaranteeUniqueTemporaryPath; }
			set { m_boolGuaranteeUniqueTemporaryPath = value; }
		}

		public bool NewSaved {
			get { return m_boolNewSaved; }
			set { m_boolNewSaved = value; }
		}

		public string PrototypePath {
			get { return m_stringPrototypePath; }
			set { m_stringPrototypePath = value; }
		}

		public string TemporaryDirectory {
			get {
				// The system temp path is cached on first read, and turning
				// DefaultToSystemTempPath off later does not clear it. If the value stays null,
				// DefaultPath falls back to the nominal file's own directory.
				if (m_stringTemporaryDirectory == null && DefaultToSystemTempPath) {
					m_stringTemporaryDirectory = Path.GetTempPath();
				}

				return m_stringTemporaryDirectory;
			}
			set { m_stringTemporaryDirectory = value; }
		}

		public string TemporaryExtension {
			get { return m_stringTemporaryExtension; }
			set { m_stringTemporaryExtension = PrepareExtension( value ); }
		}

		public void Abandon( string astringPathNominal, string astringPathActual ) {
			try {
				Delete( ActualPath( astringPathNominal, astringPathActual ) );
			}
			catch (Exception exception) {
				TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "Abandon", exception );
			}
		}

		public string BackupPath( string astringPath, int aint ) {
			// The level is zero-padded to two digits, so 3 becomes 03, and the text resource
			// combines it with the separator.
			string stringBackupCount = TextManager.Current["hfs.BackupCountBackupCountSeparatorBackupLevel", 
											BackupCountSeparator, aint.ToString( CultureInfo.InvariantCulture ).PadLeft( 2, '0' ) ];

			// AppendBackupCount places the count after the extension instead of after the file
			// name. BackupExtension then replaces or follows the extension, as in DefaultPath.
			return DefaultPath(
				astringPath,
				BackupDirectory,
				AppendBackupCount ? null : stringBackupCount,
				AppendBackupCount ? stringBackupCount : null,
				BackupExtension
				);
		}

		public string CopyPrototype( string astringPathDestination ) {
			Copy( PrototypePath, astringPathDestination );
			FileLibrary.SetReadWrite( astringPathDestination );
			return astringPathDestination;
		}

		public string New( string astringPathNominal ) {
			string stringPathTemporary = TemporaryPath( astringPathNominal );

			CopyPrototype( stringPathTemporary );
			if (NewSaved) {
				CopyPrototype( astringPathNominal );
			}

			return stringPathTemporary;
		}

		public string Open( string astringPathNominal ) {
			string stringPathTemporary = TemporaryPath( astringPathNominal );

			Copy( astringPathNominal, stringPathTemporary );
			FileLibrary.SetReadWriteSafely( stringPathTemporary );

			return stringPathTemporary;
		}

		public void Save( string astringPathSourceNominal, string astringPathSourceActual ) {
			SaveAs( astringPathSourceNominal, astringPathSourceNominal, astringPathSourceActual );
		}

		public void SaveAs( string astringPathSourceNominal, string astringPathDestination, string astringPathSourceActual ) {
			SaveAs( astringPathSourceNominal, astringPathDestination, astringPathSourceActual, true );
		}
		
		public void SaveAs( string astringPathSourceNominal, string astringPathDestination, string astringPathSourceActual, bool aboolBackupFiles ) {
			string stringPathSource = ActualPath( astringPathSourceNominal, astringPathSourceActual );
			// A file saved onto itself (115's profile store writes its file in place in the temporary folder, then
			// moves it) is neither backed up nor copied: the backup would move away the only copy.
			if ( stringPathSource == astringPathDestination )
			{
				return;
			}
			if ( aboolBackupFiles )
			{
				BackupFiles( astringPathDestination );
			}
			Copy( stringPathSource, astringPathDestination );
		}

        public void BackupFiles( string astringPathDestination )
        {
            // Rotation runs from the highest level down so each move lands on a slot that is
            // already vacated. With BackupLevels 3, backup 2 moves to 3 (replacing the oldest),
            // then backup 1 moves to 2, then the destination itself moves to 1. With 1 only the
            // last step runs, and with 0 nothing is backed up.
            for ( int i = BackupLevels; i > 1; i-- )
            {
                string stringBackupPath = BackupPath( astringPathDestination, i - 1 );

                if ( File.Exists( stringBackupPath ) )
                {
                    Move( stringBackupPath, BackupPath( astringPathDestination, i ) );
                }
            }

            if ( BackupLevels > 0 && File.Exists( astringPathDestination ) )
            {
                // The destination is moved, not copied, so it does not exist until SaveAs copies
                // the new contents over.
                Move( astringPathDestination, BackupPath( astringPathDestination, 1 ) );
            }
        }

		public string TemporaryPath( string astringPath ) {
			int intBackups = 0;

			string  stringPathTemporary;
			string  stringFileNameSuffix = null;

			// The first candidate has no counter. With GuaranteeUniqueTemporaryPath set, each
			// existing candidate is retried with .1, .2 and so on as an extension suffix: for
			// model.abc with no temporary extension this gives model_$$.abc, then model_$$.abc.1.
			// Without the flag the loop runs once.
			do {
				stringPathTemporary = DefaultPath( astringPath, TemporaryDirectory, TemporarySuffix, stringFileNameSuffix, TemporaryExtension );

				intBackups++;
                stringFileNameSuffix = "." + intBackups.ToString( CultureInfo.InvariantCulture );
			} while ( GuaranteeUniqueTemporaryPath && File.Exists( stringPathTemporary ) );
			
			return stringPathTemporary;
		}

		#region Private methods

		string ActualPath( string astringPathNominal, string astringPathActual ) {
			// A blank actual path falls back to the first TemporaryPath candidate, with no
			// uniqueness counter, so a path that carries a counter must be passed in explicitly.
			return StringLibrary.IsBlank( astringPathActual ) ? DefaultPath( astringPathNominal, TemporaryDirectory, TemporarySuffix, null, TemporaryExtension ) : astringPathActual;
		}

		void Copy( string asSource, string asDestination ) {
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "Copy", asSource + " ==> " + asDestination );
			File.Copy( asSource, asDestination, true );
		}

		/// <summary>
		/// Uses the override directory when it is nonblank, and otherwise the source's directory.
		/// The original extension is kept when AppendExtensions is set or no new extension is
		/// given, and then the extension suffix and the new extension follow. For model.abc with
		/// new extension .tmp this gives model.tmp, or model.abc.tmp when AppendExtensions is set.
		/// </summary>
		string DefaultPath( string astringPath, string astringDirectoryDefault, string astringFileNameSuffix, string astringExtensionSuffix, string astringExtensionNew ) {
			string stringDirectory = Path.GetDirectoryName( astringPath );
			string stringFileNameWithoutExtension = Path.GetFileNameWithoutExtension( astringPath );
			string stringExtension = Path.GetExtension( astringPath );

			System.Text.StringBuilder stringPath = new System.Text.StringBuilder();

			if (!StringLibrary.IsBlank( astringDirectoryDefault ) ) {
				stringPath.Append( astringDirectoryDefault );
			}
			else {
				stringPath.Append( stringDirectory );
			}
			stringPath.AppendPathSeparatorIfNeeded();
			
			stringPath.Append( stringFileNameWithoutExtension );

			if (!StringLibrary.IsBlank( astringFileNameSuffix )) {
				stringPath.Append( astringFileNameSuffix );
			}

			if (AppendExtensions || StringLibrary.IsBlank( astringExtensionNew ) ) {
				stringPath.Append( stringExtension );
			}

			if (!StringLibrary.IsBlank( astringExtensionSuffix )) {
				stringPath.Append( astringExtensionSuffix );
			}

			if (!StringLibrary.IsBlank( astringExtensionNew ) ) {
				stringPath.Append( astringExtensionNew );
			}

			return stringPath.ToString();
		}

		/// <summary>
		/// Failures while clearing the read-only state or while deleting are traced and swallowed,
		/// so a failed delete is never reported to the caller.
		/// </summary>
		void Delete( string astringPath ) {
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "Delete", astringPath );
			try {
                FileLibrary.SetReadWriteSafely(astringPath);
			}
			catch (ArgumentException argumentException) {
				TraceLibrary.WriteLine( HmTraceLevel.Debug1, this, "Delete", argumentException);
			}

            try {
                File.Delete(astringPath);
            } catch (Exception e) {
                TraceLibrary.WriteLine(HmTraceLevel.Debug1, this, "Delete", e);
            }
		}

		void Move( string asSource, string asDestination ) {
			// An existing destination is deleted first because File.Move will not overwrite. If
			// that delete failed, File.Move throws.
			if ( File.Exists( asDestination ) )
			{
				Delete( asDestination );
			}
			TraceLibrary.WriteLine( HmTraceLevel.Debug2, this, "Move", asSource + " ==> " + asDestination );
			File.Move( asSource, asDestination );
		}

		string PrepareExtension( string astring ) {
			// Blank input yields null. Otherwise the value is trimmed and given a leading dot, so
			// bak becomes .bak.
			if (StringLibrary.IsBlank( astring ) ) {
				return null;
			}
			astring = astring.Trim();
			if (!astring.StartsWith( "." ) ) {
				astring = "." + astring;
			}
			return astring;
		}

		string TemporarySuffix {
			get { 
				// With no temporary extension, the name gets _$$ instead, so a temporary copy in
				// the source's own directory still differs from the original.
				return  StringLibrary.IsBlank( TemporaryExtension) ? "_$$" : null;
			}
		}
		#endregion
	}
}
