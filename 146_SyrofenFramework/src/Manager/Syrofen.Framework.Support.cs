/*
 * Keeps a numeric presentation manager's formatter list in an XML file through the storage layer.
 * FromPath reads the file when it exists, or otherwise creates an empty manager bound to the path.
 * Either way it then adds any of the given default formatters that are missing. Commit writes the
 * whole manager back to the remembered path through a storage manager built the same way as for
 * reading. The formatter lookup table is rebuilt from the list whenever it holds fewer entries
 * than the list.
 */
using System;
using System.Collections;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using System.IO;
using System.Xml.Serialization;
using System.Xml;
using Syrofen.Support.Storage;
using System.Collections.Generic;

namespace Syrofen.Framework.Manager
{
	/// <summary>
	/// Lets XmlSerializer read and write NumericFormatter objects held in the untyped formatter
	/// list.
	/// </summary>
	[ XmlInclude( typeof( Syrofen.Support.Units.NumericFormatter ) ) ]
	public class XmlNumericPresentationManager : NumericPresentationManager
	{
		public static readonly string DEFAULT_PATH = "Syrofen.Framework.Support.XmlNumericPresentationManager.xml";

		public static XmlNumericPresentationManager Default( IList ailistNumericFormatterDefault )
		{
			return Default( ailistNumericFormatterDefault, string.Empty );
		}

		public static XmlNumericPresentationManager Default(
			IList ailistNumericFormatterDefault, string asDirectorySettingsUser )
		{
			// Path.Combine with an empty directory returns DEFAULT_PATH unchanged, so the
			// one-argument overload looks for the file relative to the current working directory.
			return FromPath(
				Path.Combine( asDirectorySettingsUser, DEFAULT_PATH), ailistNumericFormatterDefault );
		}

		public static XmlNumericPresentationManager FromPath( string astringPath )
		{
			return FromPath( astringPath, null );
		}

		public static XmlNumericPresentationManager FromPath(
			string astringPath, IList ailistNumericFormatterDefault )
		{
			XmlNumericPresentationManager xmlnumericpresentationmanager = null;
			if( File.Exists( astringPath ) )
				xmlnumericpresentationmanager = XmlNumericPresentationManager.ReadFrom( astringPath );
			// ReadFrom always returns an instance, so a new manager is created only when the file
			// is absent; a loaded manager is built with the parameterless constructor and needs
			// its path assigned here, because Commit writes to m_stringPath.
			if( xmlnumericpresentationmanager == null )
			{
				xmlnumericpresentationmanager = new XmlNumericPresentationManager( astringPath );
			}
			else
				xmlnumericpresentationmanager.m_stringPath = astringPath;
			// Runs for both new and loaded managers, so a saved file still gains defaults that
			// were added after it was written.
			AddMissingDefaults( xmlnumericpresentationmanager, ailistNumericFormatterDefault );
			return ( xmlnumericpresentationmanager );
		}

		private static void AddMissingDefaults(
			NumericPresentationManager amanager, IList ailistNumericFormatterDefault )
		{
			amanager.AddMissingFormatters( ailistNumericFormatterDefault );
		}

		/// <summary>
		/// Leaves the path null until FromPath assigns it.
		/// </summary>
		public XmlNumericPresentationManager()
		{
		}

		public XmlNumericPresentationManager( string astringPath )
		{
			m_stringPath = astringPath;
		}


		public IStorageWriteContext StorageWriteContext
		{
			get
			{
				if( m_istoragewritecontext == null )
				{
					// Falls back to the empty context so Commit never hands null to the storage
					// manager.
					m_istoragewritecontext = Syrofen.Support.Storage.StorageWriteContext.Empty;
				}
				return m_istoragewritecontext;
			}

			set
			{
				m_istoragewritecontext = value;
			}
		}

		/// <summary>
		/// Reading and writing share this setup: one storage element with ID 1 wraps the given
		/// manager, so Read fills anpm and Write takes its data from it.
		/// </summary>
		private static IStorageManager NewStorageManager(string asPath, XmlNumericPresentationManager anpm)
		{ 
			IStorageFile aIStorageFile = new XmlStorageFileBase("XmlNumericPresentationManager",
				 asPath);

			IStorageManager manager = new StorageManagerBase( aIStorageFile );

			IStorageElement aIStorageElement = new XmlNumericPresentationManagerStorageElement( 1, anpm );

			manager.Register( aIStorageElement );

			return ( manager );
		}

		/// <summary>
		/// Public read/write view of the inherited FormatterList; replacing the list leaves the
		/// index behind, which FormatterIndex then detects and rebuilds.
		/// </summary>
		public ArrayList XmlFormatterList 
		{
			get 
			{
				return FormatterList;
			}
			set 
			{
				FormatterList = value;
			}
		}

		private static XmlNumericPresentationManager ReadFrom( string astringPath )
		{
			return ReadFromSyrofenStorage(astringPath);
		}

		private static XmlNumericPresentationManager ReadFromSyrofenStorage(string astringPath)
		{
			XmlNumericPresentationManager anpm = new XmlNumericPresentationManager();

			IStorageManager manager = NewStorageManager(astringPath, anpm );

			try
			{
				// Read failures are only traced, so a corrupt file yields a partly filled or empty
				// manager, which FromPath then tops up with defaults.
				manager.Read();
			}
			catch( Exception e )
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, typeof( XmlNumericPresentationManager ), "ReadFromSyrofenStorage", e,
					e.InnerException != null ? e.InnerException.Message : string.Empty );
			}

			return ( anpm );
		}

		private static XmlNumericPresentationManager ReadFromXmlSerialization(string astringPath)
		{
			TraceLibrary.WriteLine( HmTraceLevel.Release, typeof( XmlNumericPresentationManager ), "ReadFrom",
			astringPath );

			FileStream aFileStream = null;
			XmlNumericPresentationManager anpm = null;
			try 
			{
				XmlSerializer aXmlSerializer = new XmlSerializer( typeof( XmlNumericPresentationManager ) );
				aFileStream = new FileStream( astringPath, FileMode.Open );
				XmlReaderSettings aXmlReaderSettings = new XmlReaderSettings();
				// The reader rejects DTDs and has no resolver, so no external resources are
				// fetched during deserialization.
				aXmlReaderSettings.DtdProcessing = DtdProcessing.Prohibit;
				aXmlReaderSettings.XmlResolver = null;
				XmlReader aXmlReader = XmlReader.Create( aFileStream, aXmlReaderSettings );
				anpm = (XmlNumericPresentationManager)aXmlSerializer.Deserialize( aXmlReader );
			}
			catch( Exception ex ) 
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, typeof(XmlNumericPresentationManager), "ReadFrom", ex,
					ex.InnerException != null ? ex.InnerException.Message : string.Empty );
			}
			finally 
			{
				if( aFileStream != null )
					aFileStream.Close();
			}
			return anpm;
		}

		public override int Commit( int aiIndex )
		{
			// The index is ignored; every commit writes the full manager.
			return Commit();
		}

		public override int Commit()
		{
			TraceLibrary.WriteLine( HmTraceLevel.Release, this, "Commit" );
			return WriteFrom( this );
		}

		private int WriteFrom( NumericPresentationManager anumericpresentationmanager )
		{
			return WriteFromSyrofenStorage( anumericpresentationmanager );
		}

		private int WriteFromSyrofenStorage(NumericPresentationManager anumericpresentationmanager)
		{
			IStorageManager manager = NewStorageManager(m_stringPath, this);

			try
			{
				manager.Write(StorageWriteContext);
			}
			catch (Exception e)
			{
				TraceLibrary.WriteLine(HmTraceLevel.Release, this, "WriteFromSyrofenStorage", e,
					e.InnerException != null ? e.InnerException.Message : string.Empty);

				// Unlike reads, write failures reach the caller after being traced.
				throw e;
			}
			// Reports the number of formatters written.
			return ( this.Count );
		}
		
		private int WriteFromXmlSerialization(NumericPresentationManager anumericpresentationmanager)
		{
			TraceLibrary.WriteLine( HmTraceLevel.Release, this, "WriteFrom",
				m_stringPath );
			TextWriter aTextWriter = null;
			try 
			{
				XmlSerializer aXmlSerializer = new XmlSerializer( this.GetType() );
				aTextWriter = new StreamWriter( m_stringPath );
				aXmlSerializer.Serialize( aTextWriter, this );
			}
			catch( Exception ex ) 
			{
				TraceLibrary.WriteLine( HmTraceLevel.Release, this, "WriteFrom", ex,
					ex.InnerException != null ? ex.InnerException.Message : string.Empty );
				throw ex;
			}
			finally 
			{
				if( aTextWriter != null )
					aTextWriter.Close();
			}
			return ( this.Count );
		}

		protected override Hashtable FormatterIndex
		{
			get
			{
				// For example, after the list is replaced with 5 formatters the index still holds
				// 0, so it is rebuilt; if two formatters share a name the index stays smaller than
				// the list and is rebuilt on every access.
				if( base.FormatterIndex.Count < FormatterList.Count )
					RebuildFormatterIndex();
				return ( base.FormatterIndex );
			}

		}

		private void
			RebuildFormatterIndex()
		{
			base.FormatterIndex = new Hashtable();
			// A later formatter with the same name replaces the earlier entry.
			foreach( Syrofen.Support.Units.NumericFormatter lnumericformatter in FormatterList)
				base.FormatterIndex[ lnumericformatter.Name ] = lnumericformatter;
		}
		private IStorageWriteContext m_istoragewritecontext;
		private string m_stringPath;
	}
}
