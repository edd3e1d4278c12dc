/*
 * Holds one network file's contents and drives the exchange in both directions. On import, Open
 * reads the header block, the global variables and then all 102-line pipe records from one shared
 * StreamReader, so each step starts where the previous one stopped. On export, AddNewItem collects
 * elements per type name and ExportHeaderBlock fills the header from the project. ExportFile then
 * reorders the conduits to the pipe order and hands everything to FenleLixFileWriter. ExportFile
 * needs the two-argument constructor and a prior ExportHeaderBlock or Open, because the writer
 * reads the header object directly.
 */
using System;
using System.IO;
using System.Collections;
using System.Reflection;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Support.Support;
using Syrofen.Support.User;
using Syrofen.Framework.Application;

namespace Syrofen.Melrevik.Importer.FenleLix
{
	#region class FenleLixFile
	public class FenleLixFile
	{
		private HeaderBlock m_headerBlock ;
		private GlobalVariables m_globalVariables;

		private ArrayList m_arrayListPipes ;

		private string m_strFileName ;
		private StreamReader m_streamReader;
		/// <summary>
		/// Maps an element type name ("Conduit", "GravityJunction", "Outfall", "Catchment") to its
		/// list of elements; the writer reads these exact keys.
		/// </summary>
		private IDictionary m_dictionaryElementsToArrayList;

		/// <summary>
		/// Conduit NodeIDs in the order the export must write them.
		/// </summary>
		ArrayList m_arraylistPipeOrder ;
		Domain.DataExchange.Exporter m_exporter ;

		public FenleLixFile( Domain.DataExchange.Exporter aexporter, ArrayList aarrayListPipeOrder )
		{
			m_dictionaryElementsToArrayList = new Hashtable() ;
			m_arraylistPipeOrder = aarrayListPipeOrder ;
			m_exporter = aexporter ;
		}
		/// <summary>
		/// Import-only constructor: it leaves no pipe order or exporter, which SortPipeOrder and
		/// the writer use.
		/// </summary>
		public FenleLixFile()
		{
			m_dictionaryElementsToArrayList = new Hashtable() ;
		}

		public void Open( string astrFileName )
		{
			m_strFileName = astrFileName;

			ImportFileHeaderBlock();
			ImportFileGlobalVariables();
			ImportFilePipes();

			if ( m_streamReader == null )
			{
				m_streamReader = new StreamReader( m_strFileName );
			}
			// Closes the reader shared by the three steps above.
			m_streamReader.Close();
		}

		/// <summary>
		/// Creates an element by reflection from a class of this namespace named by the trimmed
		/// type name, so "Catchment " gives a Catchment. The class needs a public parameterless
		/// constructor. The element is added to that type's list and returned. If no such class
		/// exists, a one-element string array holding the name is returned and nothing is added,
		/// though an empty list for that name has already been created.
		/// </summary>
		public object AddNewItem( string astrElementType )
		{
			ConstructorInfo constructorInfo = null;
			object catchment;
			
			IList arrayList = GetArrayListForElement(astrElementType);

			if ( constructorInfo == null )
			{
				Type t = Assembly.GetExecutingAssembly().GetType( "Syrofen.Melrevik.Importer.FenleLix." + astrElementType.Trim() );
				if ( t != null )
				{
					constructorInfo = t.GetConstructor( Type.EmptyTypes );
				}
				else
				{
                    string[] returned = { astrElementType };
                    return returned ;
				}				
			}

			catchment = constructorInfo.Invoke( new Object[]{} );
			arrayList.Add( catchment );

			return catchment;
		}

		public void ExportFile( string astrFileName )
		{
			// Sorting first replaces the conduit list, so the writer sees only the ordered
			// conduits.
			SortPipeOrder() ;
			Syrofen.Melrevik.Exporter.FenleLix.FenleLixFileWriter fileWriter =
				new Syrofen.Melrevik.Exporter.FenleLix.FenleLixFileWriter( m_exporter, astrFileName );

			fileWriter.WriteHeaderBlock( m_headerBlock );
			fileWriter.WriteGlobalVariables();
			fileWriter.WritePipes(m_dictionaryElementsToArrayList);

			fileWriter.CloseFile();
		}

		private void SortPipeOrder()
		{
			ArrayList conduits = (ArrayList)m_dictionaryElementsToArrayList["Conduit"] ;

			ArrayList sortedConduits = new ArrayList() ;

			// For each ID in the order, only the first conduit with that NodeID is taken. A second
			// conduit sharing the ID is left out and warned about below.
			for( int index=0; index < m_arraylistPipeOrder.Count; index++ )
			{
				for( int i= 0; i< conduits.Count; i++ )
				{
					Conduit conduit = (Conduit)conduits[i];
					// This is a value comparison, so an equal string held in another instance
					// matches.
					if( object.Equals( conduit.NodeID, m_arraylistPipeOrder[index] ) )
					{
						sortedConduits.Add( conduit );
						break;
					}
				}
			}

			for( int i = 0 ; i < conduits.Count; i++ )
			{
				// Conduit does not override Equals, so Contains compares references and finds
				// exactly the conduits not picked above.
				if( !sortedConduits.Contains( conduits[i] ) )
				{
                    Conduit conduit = (Conduit)conduits[i];
					m_exporter.AddWarningUserNotification( conduit.HmiID, MessageKeys.STMUKConduitIgnored.ToString() ,string.Empty );
				}
			}

			// Removed and re-added because Hashtable.Add throws on an existing key.
			m_dictionaryElementsToArrayList.Remove( "Conduit" );
			m_dictionaryElementsToArrayList.Add( "Conduit", sortedConduits );
		}

		/// <summary>
		/// The file's hard copy date and titles become the project's date, title and notes.
		/// </summary>
		public void ImportHeaderBlock( DomainProjectBase adomainProjectBase )
		{
			adomainProjectBase.Options.Date = FileHeaderBlock.Date;
			adomainProjectBase.Options.Title = FileHeaderBlock.TitleFirst;
			// Joined with Environment.NewLine so ExportHeaderBlock can split the notes back into
			// two title lines.
			adomainProjectBase.Options.Notes = FileHeaderBlock.TitleSecond + Environment.NewLine + FileHeaderBlock.TitleThird;
		}

		/// <summary>
		/// The header of the file to write: the project's date, title and notes (its first two
		/// lines), and this program's name, version and country.
		/// </summary>
		public void ExportHeaderBlock( DomainProjectBase adomainProjectBase )
		{
			// Null notes become a single empty line. Splitting on both separators handles either
			// line ending: notes of three lines a, b and c give TitleSecond a and TitleThird b,
			// and c is not written.
			string[] notes = ( adomainProjectBase.Options.Notes ?? string.Empty ).Split( new string[] { Environment.NewLine, "\n" }, StringSplitOptions.None );
			FileHeaderBlock.Date = adomainProjectBase.Options.Date;
			FileHeaderBlock.TitleFirst = adomainProjectBase.Options.Title;
			FileHeaderBlock.TitleSecond = notes[0];
			FileHeaderBlock.TitleThird = notes.Length > 1 ? notes[1] : string.Empty;
			FileHeaderBlock.ProgramName = FenleLixConstants.ProgramName;
			FileHeaderBlock.Version = FenleLixConstants.Version;
			FileHeaderBlock.Country = FenleLixConstants.Country;
		}

		/// <summary>
		/// Returns the list for a type name, creating and storing an empty one on first use.
		/// </summary>
		private IList GetArrayListForElement( string astrElementType )
		{
			IList arrayList = (IList)m_dictionaryElementsToArrayList[ astrElementType ];
			if ( arrayList == null )
			{
				arrayList = new ArrayList();
				m_dictionaryElementsToArrayList[ astrElementType ] = arrayList;
			}
			return arrayList;
		}

		private void Close()
		{
			if(m_streamReader == null)
			{
				m_streamReader = new StreamReader(m_strFileName);
			}
			m_streamReader.Close();
		}

		private void ImportFileToMemory()
		{
			ImportFileHeaderBlock();
			ImportFileGlobalVariables();
			ImportFilePipes();
		}

		/// <summary>
		/// Opens the reader lazily; the header comes first because the file starts with it.
		/// </summary>
		private void ImportFileHeaderBlock()
		{
			if( m_streamReader == null )
			{
				m_streamReader = new StreamReader( m_strFileName );
			}
			StreamReader streamReader = m_streamReader;

			if ( m_headerBlock == null )
			{
				m_headerBlock = new HeaderBlock();
			}
			m_headerBlock.ReadBlock( streamReader );
		}

		private void ImportFileGlobalVariables()
		{
			if( m_streamReader == null )
			{
				m_streamReader = new StreamReader( m_strFileName );
			}
			StreamReader streamReader = m_streamReader;

			if ( m_globalVariables == null )
			{
				m_globalVariables = new GlobalVariables();
			}
			m_globalVariables.ReadBlock( streamReader );
		}

		/// <summary>
		/// Reads 102-line pipe records until Peek reports end of stream. An empty pipe section
		/// leaves pipe null, and no outfall is created.
		/// </summary>
		private void ImportFilePipes()
		{
			Pipe pipe = null;

			while(true)
			{
				if( m_streamReader == null )
				{
					m_streamReader = new StreamReader( m_strFileName );
				}
				// Peek returns -1 at end of stream, which ends the loop.
				if( m_streamReader.Peek() <= 0 )
				{
					break;
				}

				pipe = new Pipe();

				if( m_streamReader == null )
				{
					m_streamReader = new StreamReader( m_strFileName );
				}
				// Reads exactly one record; a record cut short by the end of the file throws
				// FenleLixImportInvalidFileFormat.
				pipe.ReadData( m_streamReader );
				
				if ( m_arrayListPipes == null )
				{
					m_arrayListPipes = new ArrayList();
				}
				m_arrayListPipes.Add( pipe );
			}

            //the last pipe is the outfall
            if ( pipe != null )
            {
                pipe.CreateOutfall();
            }

			// Elements are built only after all records are read, so the last pipe already carries
			// its outfall mark when its elements are created.
			for( int i = 0 ; i < PipesList.Count; i++ )
			{
				if ( m_arrayListPipes == null )
				{
					m_arrayListPipes = new ArrayList();
				}
				((Pipe)m_arrayListPipes[ i ]).InitializeElements();
			}
		}

		/// <summary>
		/// Opens the file for reading on first use.
		/// </summary>
		private StreamReader streamReader
		{
			get
			{
				if( m_streamReader == null )
				{
					m_streamReader = new StreamReader( m_strFileName );
				}
				return m_streamReader;
			}
		}

		/// <summary>
		/// Never null; an empty list is created on first access.
		/// </summary>
		public ArrayList PipesList
		{
			get
			{
				if ( m_arrayListPipes == null )
				{
					m_arrayListPipes = new ArrayList();
				}
				return m_arrayListPipes;
			}
		}

		private HeaderBlock FileHeaderBlock
		{
			get
			{
				if ( m_headerBlock == null )
				{
					m_headerBlock = new HeaderBlock();
				}
				return m_headerBlock;
			}
		}

		public GlobalVariables GlobalVariables
		{
			get
			{
				if ( m_globalVariables == null )
				{
					m_globalVariables = new GlobalVariables();
				}
				return m_globalVariables;
			}
		}

		/// <summary>
		/// Reaching the end of the stream is reported as a format error rather than as a null line.
		/// </summary>
		public static string ReadNextLine( StreamReader astreamReader )
		{
			string strLine = astreamReader.ReadLine();

			if ( strLine == null )
			{
				throw new Exceptions.FenleLixImportInvalidFileFormat( "Invalid file format." );
			}

			return strLine;
		}

		/// <summary>
		/// The line must split into exactly the expected count. "1 2 3" split on a space passes
		/// with 3 expected and throws with 4. The sbyte delimiter is cast to char.
		/// </summary>
		public static string[] SplitString( string astrString, sbyte acDelimitor,int aiExpectedSplitedStrings )
		{
			string[] astrSplitedArray = astrString.Split( (char)acDelimitor);

			if ( astrSplitedArray.Length != aiExpectedSplitedStrings )
			{
				throw new Exceptions.FenleLixImportInvalidFileFormat( "Invalid file format." );
			}

			return astrSplitedArray;
		}
	}
	#endregion class FenleLixFile
}
