/*
 * Reads a DEM file through the Bentley DEM reader and exposes it as a terrain that can be sampled
 * for elevations. The constructor points the geo-coordinate manager at a data folder under the
 * application directory. Browsing reads only the file header, which records the DEM's spatial
 * reference name and description. Load then reads the whole file and builds a DTM from the name
 * code and filter level of the spatial reference set through BentleySpatialReference, so that
 * property has to be assigned before Load. GetValue drapes points on the built DTM, and the name
 * of the last coordinate system the user accepted is kept in a static field shared by every
 * instance.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text;

using Bentley.Civil.Geospatial;
using Bentley.GeoCoordinates;
using Bentley.Civil.DTM;
using Bentley.Geometry;

using Syrofen.Framework.Application;
using Syrofen.Support.User;
using Syrofen.Support.Units;
using Syrofen.Support.Support;
using Syrofen.Support.Library;
using Syrofen.ProjectWiseFacade;
using Syrofen.Domain;
using Syrofen.TerrainExtractor.Support;

namespace Syrofen.TerrainExtractor.Data.Store
{
    /// <summary>
    /// All the code needed to load DEM DTM Data
    /// </summary>
    class DemBentleyDEM : DemDTM, IBentleyDemData, IDemFileBrowse, IDemLoadable, IDemData, IDisposable
    {
        #region The variables on which this class operates . . .

        /// <summary>
        /// Created only by LoadFile for the full read and cleared by Dispose, so Build in Load
        /// finds it set only after a successful LoadFile.
        /// </summary>
        DEMRead m_DemReader;
        /// <summary>
        /// Built in Load; GetValue drapes points on it and Dispose releases it.
        /// </summary>
        Bentley.Civil.DTM.DTM m_DTM;
        /// <summary>
        /// Its name code and DTM filter level are the two arguments Build receives in Load.
        /// </summary>
        IBentleySpatialReference m_ModelSpatialReference;
        /// <summary>
        /// Both header-derived strings are filled by LoadFileHeader, so they stay null until a
        /// header has been read successfully.
        /// </summary>
        string m_DemReferenceName;
        string m_DemSpatialReferenceDescription;

        /// <summary>
        /// Static, so every instance shares it; it holds the name that SpatialReferenceBrowse
        /// preselects in its next call.
        /// </summary>
        static string m_RecentlySelectedModelSpatialReference;

        #endregion


        #region Constructor(s)

        public DemBentleyDEM( string applicationDirectory )
        {
            // If the data folder is missing, construction still succeeds and only a trace line
            // records it.
            FindAndInitializeTheGeoCoordinateData( applicationDirectory );
        }

        #endregion


        #region IDemFileBrowse Members


        public IFileProxy BrowseForFile()
        {
            // The filter is the localized DEM label followed by the extension string built for
            // "*.dem".
            string fileFilter = TextManager.Current[ "DataSourceFileNameDEM" ] + TerrainExtractor.Support.SupportLibrary.FileDialogFilterExtensionString( "*.dem" );
            return BrowseForFile( fileFilter );
        }

        #endregion


        #region IDemData Members

        /// <summary>
        /// Overides the default getValue method of Dem Data
        /// </summary>
        /// <returns>elevation at a given point</returns>
        public override float GetValue( double x, double y, out bool isValidPoint )
        {
            // These defaults are what the caller gets before loading or for a point off the
            // terrain: 0 with isValidPoint false.
            isValidPoint = false;
            float zValue = 0.0f;
            if( m_loaded )
            {
                // Only x and y matter here; the drape supplies the z.
                DPoint3d p = new DPoint3d( x, y, 0 );
                
                DTMDrapedPoint drapedPoint = m_DTM.DrapePoint( p );
                // Any code other than Null_Code and Outside is taken as a hit, so a point beyond
                // the DTM's extent returns 0 and false.
                if( drapedPoint.Code != DTMDrapedPointCode.Null_Code && drapedPoint.Code != DTMDrapedPointCode.Outside )
                {
                    zValue = ( float )drapedPoint.Coordinates.Z;
                    isValidPoint = true;
                }
            }

            return zValue;
        }

        /// <summary>
        /// The file opened is path combined with demName, e.g. "C:\data" and "a.dem" give
        /// "C:\data\a.dem"; dataset, project and progress are not read here.
        /// </summary>
        public bool Load( object dataset, string path, string demName, IDomainProject project, IProgressIndicator progress, Unit xyUnit, Unit zUnit, int hWnd )
        {
            m_xyUnit = xyUnit;
            m_zUnit = zUnit;
            m_hwnd = hWnd;
            ResetDTM();

            if( LoadFile( System.IO.Path.Combine( path, demName ) ) )
            {
                // m_ModelSpatialReference must already be set, because its code and filter level
                // are read here.
                m_DTM = m_DemReader.Build( m_ModelSpatialReference.SpatialReferenceNameCode, m_ModelSpatialReference.DTMFilterLevel );

                StringBuilder outputMessage = new StringBuilder();
                // The X, Y and Z extents of the built DTM are traced as three separate lines at
                // release level.
                DRange3d drange = m_DTM.Range3d;

                outputMessage.AppendFormat( "DEM File {0}: X range = {1} to {2}", path, drange.Low.X, drange.High.X );
                TraceLibrary.WriteLine( HmTraceLevel.Release, outputMessage.ToString() );

                outputMessage = new StringBuilder();
                outputMessage.AppendFormat( "DEM File {0}: Y range = {1} to {2}", path, drange.Low.Y, drange.High.Y );
                TraceLibrary.WriteLine( HmTraceLevel.Release, outputMessage.ToString() );

                outputMessage = new StringBuilder();
                outputMessage.AppendFormat( "DEM File {0}: Z range = {1} to {2}", path, drange.Low.Z, drange.High.Z );
                TraceLibrary.WriteLine( HmTraceLevel.Release, outputMessage.ToString() );

                // Set only after the DTM is built, so GetValue keeps reporting invalid points
                // until this point.
                m_loaded = true;
                return true;
            }
            // Reached when the header could not be read, in which case no DTM is built.
            return false;
        }

        #endregion


        #region Dispose

        /// <summary>
        /// Also called at the start of LoadFile, so reloading releases the previous terrain first;
        /// m_DTM is nulled after disposal, so a second call does nothing further to it.
        /// </summary>
        public void Dispose()
        {
            m_DemReader = null;

            if( m_DTM != null )
            {
                m_DTM.Dispose();
                m_DTM = null;
            }
        }
        #endregion


        #region Spatial Reference


        /// <summary>
        /// Opens the coordinate-system chooser with the last accepted system preselected; returns a
        /// wrapper around the chosen target, or null when the user declines; appModel,
        /// parentFormHandle and animation are not used.
        /// </summary>
        public static IBentleySpatialReference SpatialReferenceBrowse( IApplicationModel appModel, int parentFormHandle, Support.ITRexAnimation animation )
        {
            CoordinateSystem bentleySpatialReference = new CoordinateSystem();

            if( m_RecentlySelectedModelSpatialReference != null )
            {
                bentleySpatialReference.SetTarget( m_RecentlySelectedModelSpatialReference );
            }

            bool answerYes = bentleySpatialReference.SelectTarget( TextManager.Current[ "ht.DEMSelectCoordinateSystem" ] );

            if( answerYes )
            {
                // Remembering the name here is what lets the next browse, on any instance, start
                // from this choice.
                m_RecentlySelectedModelSpatialReference = bentleySpatialReference.Target.Name;
                return new TerrainExtractor.Support.BentleySpatialReference( bentleySpatialReference.Target );
            }
            return null;
        }

        /// <summary>
        /// Returns the same value as SpatialReferenceLabel.
        /// </summary>
        public string GetDemSpatialReferenceLabel()
        {
            return m_DemSpatialReferenceDescription;
        }

        #endregion


        #region IDemLoadable Members

        public ProgressTypeDuringLoad ProgressType
        {
            get
            {
                // The load reports no counts, so an unbounded animation is requested.
                return ProgressTypeDuringLoad.UnboundedAnimation;
            }
        }

        #endregion


        #region IBentleyDemData
        

        public IBentleySpatialReference BentleySpatialReference
        {
            get
            {
                return m_ModelSpatialReference;
            }
            set
            {
                m_ModelSpatialReference = value;
            }
        }

        public string SpatialReferenceLabel
        {
            get
            {
                return m_DemSpatialReferenceDescription;
            }
        }

        #endregion

        #region DemData overrides and utilities

        /// <summary>
        ///  Demands that the user confirm the choice of SpatialReference from the incoming DEM file when
        ///  the incoming DEM file claims to be scaled in meters (S scale, S offset).
        /// </summary>
        public override bool IsUnknownSpatialReferenceOK
        {
            get
            {
                return false;
            }
        }

        public override DemTypes Type
        {
            get
            {
                return DemTypes.BentleyDEM;
            }
        }

        #endregion

        #region Helpers


        /// <summary>
        /// A file is returned only if the dialog ends with OK and its header parses; a chosen but
        /// unreadable file yields null. Since the header read records the spatial reference
        /// description, the label is available right after browsing.
        /// </summary>
        private IFileProxy BrowseForFile( string fileFilter )
        {
            using( OpenFileWrapper fileChooser = new OpenFileWrapper() )
            {
                fileChooser.AddExtension = true;
                fileChooser.CheckFileExists = true;
                fileChooser.CheckPathExists = true;
                fileChooser.DereferenceLinks = true;
                fileChooser.Filter = fileFilter;
                fileChooser.Multiselect = false;
                fileChooser.RestoreDirectory = true;

                DialogResult dlgResult = fileChooser.ShowPrompt( null, false );

                if( ( dlgResult == DialogResult.OK ) && LoadFileHeader( fileChooser.FileProxy.LocalFileName ) )
                {
                    return fileChooser.FileProxy;
                }
            }

            return null;
        }

        private bool LoadFile( string filename )
        {
            // Drops any previous reader and DTM before the new file is read.
            Dispose();

            bool success = LoadFileHeader( filename );
            // Success is decided by the header read alone; the full load runs only after it.
            if( success )
            {
                m_DemReader = new DEMRead();

                int loadStatus = m_DemReader.Load( filename );
            }

            return success;
        }

        private bool LoadFileHeader( string filename )
        {
            try
            {
                // A separate reader is used for the header so that m_DemReader is left unchanged.
                DEMRead DEMReference = new DEMRead();
                DEMHeader myHeader = DEMReference.GetHeader( filename );

                DEMProjection demProjection = new DEMProjection();

                // The header's datum, unit and projection fields are fed into DEMProjection, which
                // derives the name and description kept below.
                demProjection.SetDemVerticalDatum( myHeader.VerticalDatum );
                demProjection.SetDemVerticalUnits( myHeader.ElevationUnits );
                demProjection.SetDemHorizontalDatum( myHeader.HorizontalDatum );
                demProjection.SetDemGroundRefSysUnits( myHeader.GroundReferenceSystemUnits );
                demProjection.SetDemProjection( myHeader.GroundReferenceSystemCode, myHeader.GroundReferenceSystemZone );

                m_DemReferenceName = demProjection.SpatialReferenceName;
                m_DemSpatialReferenceDescription = demProjection.SpatialReferenceDesc;

                return true;
            }
            catch( Exception ex )
            {
                // Any exception while reading or interpreting the header is traced and turned into
                // a false result.
                TraceLibrary.WriteLine( HmTraceLevel.Release, this, "LoadFileHeader", ex );
            }

            return false;
        }

        #endregion

        #region Helper to find and init the GeoCoordinateData

        private void FindAndInitializeTheGeoCoordinateData( string applicationDirectory )
        {
            // The data folder is expected as the "GeoCoordinateData" child of the application
            // directory.
            string geoCoordinateDatalocalChildDir = System.IO.Path.Combine( applicationDirectory, "GeoCoordinateData" );
            bool exget = Directory.Exists( geoCoordinateDatalocalChildDir );
            if( Directory.Exists( geoCoordinateDatalocalChildDir ) )
            {
                GeoCoordinateManager.Initialize( geoCoordinateDatalocalChildDir );
                return;
            }

            TraceLibrary.WriteLine( HmTraceLevel.Release, "Unable to locate the GeoCoordinateData directory for the DEM logic" );

        }


        #endregion

    }
}
