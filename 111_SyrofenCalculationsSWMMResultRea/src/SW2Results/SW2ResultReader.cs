/*
 * Reads a SWMM binary result file through one read-only stream that all its section readers share,
 * after checking the file header. Open builds the header, checks it, and then builds each further
 * section in a fixed order. That order matters because each section's start offset is worked out
 * from the size or end offset of a section built before it. If the header check fails, only the
 * header is built and the other section properties stay null. Close or Dispose closes the shared
 * stream, which ends reading for every section at once.
 */
using System;
using System.IO;

namespace Syrofen.Calculations.SWMMResultReader.SW2Results 
{
   public class SW2ResultReader : IDisposable, ISW2ResultReader
   {
       #region File Accessors

       /// <summary>
       /// Path given to the last call to Open; protected so derived classes can read it.
       /// </summary>
       protected string m_FilePath;
       /// <summary>
       /// The stream handed to every section through SetStream; it is null before Open and after
       /// Close.
       /// </summary>
       Stream m_Stream;
       #endregion

       #region SubSections

       SW2FooterSection _Footer;
       SW2HeaderSection _Header;
       SW2NodeStatisticsSection _NodeStatistics;
       SW2LinkStatisticsSection _LinkStatistics;
       SW2CatchmentStatisticsSection _CatchmentStatistics;
       SW2PumpStatisticsSection _PumpStatistics;
       SW2StorageStatisticsSection _StorageStatistics;
       SW2DynamicResultsSection _DynamicResults;
       SW2SummarySection _SummaryResults;

       #endregion

       #region Private Persistence Data

       /// <summary>
       /// Copied from the header only when the header is valid, and passed to each section
       /// constructor; otherwise it stays 0.
       /// </summary>
       int _CurrentVersion;

       #endregion

       #region SW Version reading
       /// <summary>
       /// HeaderIsValid needs both the header's MagicNumber and its MagicNumberFooter to equal this
       /// value.
       /// </summary>
       const int MAGIC_NUMBER = 516114522;
       /// <summary>
       /// Together with EXPECTED_VERSION this sets the accepted range 101 to 111 inclusive: 100
       /// fails, 101 and 111 pass, 112 fails.
       /// </summary>
       const int BUSTED_VERSION = 100;
       const int EXPECTED_VERSION = 111;

       #endregion

       /// <summary>
       /// Creates a SW2ResultReader Object.
       /// </summary>
       public SW2ResultReader() 
       {
           // all work occurs within the intiailizer method
      }

       /// <summary>
       /// Closes the stream if the reader is dropped without a call to Dispose.
       /// </summary>
       ~SW2ResultReader()
       {
           Dispose( false );
      }


       #region Initialization Code

       /// <summary>
       /// Opens a SW2 file for result reading.
       /// </summary>
       /// <param name="filePath">An absolute path to a file.</param>
       /// <exception cref="ApplicationException">Bad Header.</exception>
       public void Open( string filePath )
       {
           m_FilePath = filePath;
           // FileShare.Read lets other readers open the same file at the same time; any exception
           // from FileStream reaches the caller unchanged.
           m_Stream =
               new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read );

           // The header is built before validation, so the Header property returns it even when
           // the file is rejected.
           _Header = new SW2HeaderSection();
           _Header.SetStream( m_Stream );

           // An invalid header throws nothing here; the stream stays open and all sections other
           // than the header stay null.
           if( HeaderIsValid( _Header ) )
           {
               _CurrentVersion = _Header.Version;
               // The footer must come first because TimeStepCount, used by the dynamic section,
               // reads _Footer.
               InitializeFooter();
               // Dynamic results begin right after the header, at _Header.ByteSize.
               InitializeDynamicSection( DynamicStartOffset );
               // NodeStatisticsStartOffset reads _DynamicResults, so this call must follow the
               // dynamic section.
               InitializeNodeStatistics( NodeStatisticsStartOffset );

               // Cumbersome I know.
               InitializeStorageStatistics( SW2StorageStatisticsStartOffset );
               // For version 107 and later the link offset reads _StorageStatistics, which the
               // storage call just above has built.
               InitializeLinkStatistics( LinkStatisticsStartOffset );
               // Pumps start at the link start offset plus the link section's ByteSize.
               InitializePumpStatistics( PumpStatisticsStartOffset );
               InitializeCatchmentStatistics( CatchmentStatisticsStartOffset );
               // Summary results start where catchment statistics end, so this call goes last.
               InitializeSummaryResults( SummaryStartOffset );
           }
       }

       void InitializeFooter()
       {
           _Footer = new SW2FooterSection( _CurrentVersion );
           _Footer.SetStream( m_Stream );
       }

       void InitializeDynamicSection( long startoffset )
       {
           _DynamicResults = new SW2DynamicResultsSection( startoffset, TimeStepCount,
              NodeCount, LinkCount, _CurrentVersion );

           _DynamicResults.SetStream( m_Stream );     
       }

       void InitializeNodeStatistics( long startOffset )
       {
           _NodeStatistics = new SW2NodeStatisticsSection( startOffset,
               NodeCount, _CurrentVersion );

           _NodeStatistics.SetStream( m_Stream );      
       }

       void InitializeLinkStatistics(long startOffset)
       {
           _LinkStatistics = new SW2LinkStatisticsSection( startOffset, LinkCount, _CurrentVersion );
           _LinkStatistics.SetStream( m_Stream );
       }


       void InitializeCatchmentStatistics(long startOffset)
       {
           _CatchmentStatistics = new SW2CatchmentStatisticsSection( startOffset, CatchmentCount, _CurrentVersion );
           _CatchmentStatistics.SetStream( m_Stream );
       }

       void InitializePumpStatistics(long startOffset)
       {
           _PumpStatistics = new SW2PumpStatisticsSection( startOffset, Header.PumpCount, Header.ConduitCount, _CurrentVersion );
           _PumpStatistics.SetStream( m_Stream );
       }

       void InitializeStorageStatistics(long startOffset)
       {
           _StorageStatistics = new SW2StorageStatisticsSection( startOffset, Header.StorageCount, Header.NumberOfNodes, _CurrentVersion);
           _StorageStatistics.SetStream( m_Stream );
       }

       void InitializeSummaryResults(long startOffset)
       {
           // Built with 0 as its second argument; numPolut is then set from the header before the
           // stream is attached.
           _SummaryResults = new SW2SummarySection( startOffset, 0, _CurrentVersion );
           _SummaryResults.numPolut = _Header.POLLUTANT_COUNT;
           _SummaryResults.SetStream( m_Stream );
       }

       #endregion

       #region Clean up code.

       /// <summary>
       /// Closes the stream whether it is called from Dispose or from the finalizer.
       /// </summary>
       protected void Dispose( bool disposing )
       {
           if (m_Stream != null)
           {
               m_Stream.Close();
           }
       }
       #endregion

       #region Public Methods

       public int Version
       {
           get
           {
               return _CurrentVersion;
           }
       }

       public bool SupportsWaterQuality
       {
           get
           {
               // Versions 103 and above report water quality support, so 102 gives false and 103
               // gives true.
               return _CurrentVersion >= 103;
           }
       }

       /// <summary>
       /// Closes the active file.
       /// </summary>
       public void Close()
       {
           if( m_Stream != null )
               m_Stream.Close();

           // Setting the stream to null makes IsOpen return false and makes a second Close do
           // nothing.
           m_Stream = null;
       }

       /// <summary>
       /// Determines if there is an active file.
       /// </summary>
       /// <returns>True if there is an active file.</returns>
       public bool IsOpen()
       {
           return m_Stream != null;
       }

       /// <summary>
       /// Determines if a given file is valid swmm binary output.
       /// </summary>
       /// <param name="filePath">An absolute filepath.</param>
       /// <returns>True if the given file is valid.</returns>
       /// <remarks>This method opens and closes the input file.</remarks>
       public static bool IsValid(string filePath)
       {
           // Uses its own stream, closed by the using block, so this check does not touch any open
           // reader.
           using( FileStream fs = new FileStream( filePath, FileMode.Open, FileAccess.Read, FileShare.Read ) )
           {
               SW2HeaderSection header = new SW2HeaderSection();
               header.SetStream( fs );
               return HeaderIsValid( header );
           }
       }

       static bool HeaderIsValid(SW2HeaderSection header)
       {
           // All four checks must hold: both magic values in the header agree, they equal
           // MAGIC_NUMBER, and the version is in range.
           return header.MagicNumber == header.MagicNumberFooter &&
                  header.MagicNumber == MAGIC_NUMBER             &&
                  header.Version <= EXPECTED_VERSION             &&
                  header.Version >  BUSTED_VERSION;
       }
      #endregion

      #region Properties
       public ISW2HeaderSection Header
       {
           get { return _Header; }
      }

       public ISW2FooterSection Footer
      {
           get
          {
               return _Footer;
          }
      }

       public ISW2NodeStatisticsSection NodeStatistics
       {
           get
          {
               return _NodeStatistics;
          }
      }

       public ISW2StorageStatisticsSection StorageStatistics
      {
           get
          {
               return _StorageStatistics;
          }
      }

       public ISW2LinkStatisticsSection LinkStatistics
      {
           get
          {
               return _LinkStatistics;
          }
      }

       public ISW2PumpStatisticsSection PumpStatistics
      {
           get
          {
               return _PumpStatistics;
          }
      }

       public ISW2CatchmentStatisticsSection CatchmentStatistics
      {
           get
          {
               return _CatchmentStatistics;
          }
      }

       public ISW2DynamicResultsSection DynamicResults
      {
           get
          {
               return _DynamicResults;
          }
     }

       public ISW2SummarySection SummaryResults
     {
           get
          {
               return _SummaryResults;
          }
     }

       int NodeCount
      {
           get
          {
               return _Header.NumberOfNodes;
          }
     }
       int LinkCount
    {
           get
          {
               return _Header.NumberOfLinks;
          }
     }
       int CatchmentCount
     {
           get
          {
               return _Header.NumberOfCatchments;
          }
     }
       /// <summary>
       /// Reads the footer, so it is usable only after InitializeFooter has run.
       /// </summary>
       int TimeStepCount
     {
           get
          {
               return _Footer.NumberOfTimeSteps;
          }
     }

       long NodeStatisticsStartOffset
    {
           get
          {
               // For example, a header ByteSize of 100 and a dynamic ByteSize of 5000 put node
               // statistics at byte 5100.
               return DynamicStartOffset + _DynamicResults.ByteSize;
          }
    }

       long DynamicStartOffset
    {
           get
          {
               return _Header.ByteSize;
          }
    }

       long SW2StorageStatisticsStartOffset
    {
           get
          {
               return  _NodeStatistics.ByteEndOffSet;
          }
     }

       long LinkStatisticsStartOffset
     { 
           get
          {
               // Below version 107 the storage section is left out of the offset chain, so links
               // start at the end of node statistics. For example, version 106 uses the node end
               // offset and version 107 uses the storage end offset.
               return (this._CurrentVersion < 107) ? _NodeStatistics.ByteEndOffSet : _StorageStatistics.ByteEndOffSet;
          }
     }

       long CatchmentStatisticsStartOffset
      {
           get
          {
               // Depends on PumpStatisticsStartOffset, which in turn depends on the link section.
               return  PumpStatisticsStartOffset + _PumpStatistics.ByteSize;
          }
       }

       long PumpStatisticsStartOffset
      {
           get
          {
               return  LinkStatisticsStartOffset + _LinkStatistics.ByteSize;
          }
       }

       long SummaryStartOffset
      {
           get
          {
               return  _CatchmentStatistics.ByteEndOffSet;
          }
     }
       #endregion



    #region IDisposable Members

       public void Dispose()
      {
           Dispose( true );
           // The finalizer is not needed once the stream has been closed here.
           GC.SuppressFinalize( this );
      }

       #endregion
    }
}
