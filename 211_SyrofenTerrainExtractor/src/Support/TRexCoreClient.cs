/*
 * Serves as the core elevation-source client for the terrain extractor. It lists the supported
 * data source types, lets the user browse for a source file, builds a DEM object for the chosen
 * type through a lazily created factory, loads it and answers elevation queries from it. The usual
 * order is DemFileBrowse or CreateDEMObject, then DataLoad, then GetElevationValue, ending with
 * DataUnload or Dispose. Dataset name, path, DEM type and the loaded DEM are instance state shared
 * by these calls. The MicroStation version check and the decision to try the .NET 4.5 factory are
 * static, so every instance in the process shares them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;
using Syrofen.Framework.Application;
using Syrofen.ProjectWiseFacade;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Syrofen.TerrainExtractor.Data.Store;
using Syrofen.Support.Library;
using Syrofen.Domain;
using Syrofen.TerrainExtractor.Support.Microstation;
using Syrofen.LicensingFacade;
using System.Reflection;


namespace Syrofen.TerrainExtractor.Support
{
    /// <summary>
    /// Subclasses change behaviour through the virtual members, NewDemFactory and
    /// GetSpatialReferenceNameFromLayer, while the private core source list stays fixed.
    /// </summary>
    public class TRexCoreClient : ITRexSpatialClient, IDisposable
    {
        /// <summary>
        /// Set by the constructor that takes a factory, otherwise created on the first read of
        /// DemFactory, and never cleared afterwards.
        /// </summary>
        IDemFactory m_factory = null;
        IApplicationModel m_AppModel = null;
        string m_datasetName = String.Empty;
        string m_datasetPath = String.Empty;
        /// <summary>
        /// Passed unchanged to every Load call; this class only changes it through the protected
        /// Dataset property.
        /// </summary>
        object m_dataset = null;
        IDemData m_demData = null;
        /// <summary>
        /// Stays at this default until CreateDEMObject copies the type from the layer data; the
        /// spatial reference members branch on it.
        /// </summary>
        DemTypes m_demType = DemTypes.BentleyDGN;
        IBentleySpatialReference m_BentleyModelSpatialReference = null;
        /// <summary>
        /// Captured when a Bentley DEM file is browsed, and returned later by
        /// GetSpatialReferenceInformation.
        /// </summary>
        string m_DEMSpatialReferenceLabel;
        const double SmallValue = 0.001;
        bool m_AllowSpotsAsElevationSource = true;


        /// <summary>
        /// Cached answer of IsAtLeastMicrostationSS3 shared by all instances; null means it has not
        /// been computed yet.
        /// </summary>
        static bool? s_ustationHasTerrainElement = null;
        /// <summary>
        /// Set to false after the first failed attempt, so later factory creations go straight to
        /// the default DemFactory without retrying the lookup.
        /// </summary>
        static bool s_tryLoadingNET45Assembly = true;

        #region Constructor

        public TRexCoreClient()
        {
        }

        /// <summary>
        /// With a factory supplied here, NewDemFactory is never called, so factory creation does
        /// not need an ApplicationModel.
        /// </summary>
        public TRexCoreClient(IDemFactory demFactory)
        {
            DemFactory = demFactory;
        }
        #endregion Constructor

        public virtual ArrayList GetSupportedDataSourceList()
        {
            return GetCoreSupportedDataSourceList();
        }

        public virtual DataSourceInfo GetDefaultDataSourceInfo()
        {
            // With the core list, index 0 is always the DTM source because it is added first and
            // unconditionally.
            return (DataSourceInfo)GetSupportedDataSourceList()[0];
        }

        public virtual IFileProxy DemFileBrowse(DemTypes demType, int parentFormHandle)
        {
            // Assigning through DemData disposes any DEM that was loaded before, so browsing
            // discards the current source even if the user then cancels.
            DemData = CreateDem(demType);

            if (DemData is IDemFileBrowse)
            {
                IFileProxy fileProxy = ((IDemFileBrowse)DemData).BrowseForFile();

                if (fileProxy != null)
                {
                    string fn = fileProxy.LocalFileName;

                    if (fn != null)
                    {
                        // For example, a local file C:\data\site.dtm gives name site.dtm and path
                        // C:\data, which DataLoad then passes to Load.
                        DatasetName = Path.GetFileName(fn);
                        DatasetPath = Path.GetDirectoryName(fn);
                    }
                    if (fn != null && DemData is IBentleyDemData)
                    {
                        m_DEMSpatialReferenceLabel = ((IBentleyDemData)DemData).SpatialReferenceLabel;
                    }
                    return fileProxy;
                }
            }
            else
            {
                if (DemData is IDgnLoadable)
                {
                    // since the DataSource Item is of unknown type, it may be a DGN model item or a DTM Item.
                    // We did not know what type of file was going to be picked, but our dialog told us it was a DGN.
                    // now that we know the file type, we tell the causing dialog what to do.
                    // If it is a DGN, the causing dialog will process it as one. if not, that dialog will do nothing, and
                    // we finish the processing here instead.

                    string dtmPath = ((IDgnLoadable)DemData).HandleDGNLoading();

                    // An empty path means the loaded file was a DGN the calling dialog handles
                    // itself, so the method falls through to return null.
                    if (dtmPath != string.Empty)
                    {
                        LocalFileProxy localFileProxy = new LocalFileProxy(dtmPath, true);
                        return localFileProxy;
                    }
                }

                return null;
            }

            // Reached when a browsable DEM's dialog returns no proxy. Unlike the non-browsable
            // branch, this one returns an empty LocalFileProxy, not null.
            return new LocalFileProxy();

        }

        public virtual IDemLoadable CreateDem(DemTypes demType, params object[] args)
        {
            return DemFactory.CreateDem(demType, args); 
        }

        public IDemLoadable CreateDEMObject(LayerSelectionData layerData)
        {
             // Storing the type here also changes what DEMSupportsModelSpatialReference and
             // GetSpatialReferenceInformation report afterwards.
             DEMType = layerData.DataSourceType.DEMType;

             IDemLoadable data = CreateDem(DEMType);

             if (DEMType == DemTypes.ContourSHP || DEMType == DemTypes.ContourFC || DEMType == DemTypes.Raster)
             {
                if (data is IContourSHPDemData)
                {
                    ((IContourSHPDemData)data).TRexClient = (ITRexGISClient)this;
                }
                if (data is IDemLoadableByConvertedFile)
                {
                    // A path containing .shp loads from the existing file, for example
                    // C:\gis\roads.shp gives false. Any other path, such as C:\gis\work, asks for
                    // a new converted file.
                    bool CreateNewFile = !DatasetPath.ToLower().Contains(".shp");
                    ((IDemLoadableByConvertedFile)data).LoadFromConvertedFile(Dataset, CreateNewFile, DatasetPath, DatasetName);
                }
                else if(DEMType == DemTypes.Raster)
                {
                    // Raster data that cannot be loaded from a converted file is loaded directly,
                    // with no project, progress, units or window handle.
                    data.Load(Dataset, DatasetPath, DatasetName, null, null, null, null, 0);
                }
            }
            else if (data is IDemLayerLoadable)
            {
                 ((IDemLayerLoadable)data).LayerName = layerData.ElevationLayername;
                 ((IDemLayerLoadable)data).SpatialReferenceName = GetSpatialReferenceNameFromLayer((IDemLayerLoadable)data);
                 ((IDemLayerLoadable)data).LoadFromLayer(layerData.ElevationLayername);
            }
            else if (DEMType == DemTypes.BentleyDEM)
            {
                IBentleyDemData bentleyDemData = (IBentleyDemData)data;
                // Uses the reference chosen in SpatialReferenceFileBrowse or set through
                // BentleySpatialReference; it is null if neither has run.
                bentleyDemData.BentleySpatialReference = m_BentleyModelSpatialReference;
            }

            // Applied to every DEM type that exposes an elevation field name, whichever branch
            // above was taken.
            if (data is IDemElevationFieldName)
            {
                ((IDemElevationFieldName)data).ElevationFieldName = layerData.ElevationFieldName;
            }

            return data;
        }

        public virtual void DataLoad(IDemLoadable data, LayerSelectionData layerData, IDomainProject project, IProgressIndicator progress, int parentFormHandle)
        { 
            if (data.IsFileBased)
            {
                // Fills both values only when both are empty, so a name and path already set by
                // DemFileBrowse are kept. For example, ElevationFilename D:\terrain\lot.xml gives
                // lot.xml and D:\terrain.
                if (DatasetName.Length <= 0 && DatasetPath.Length <= 0)
                {
                    DatasetName = System.IO.Path.GetFileName(layerData.ElevationFilename);
                    DatasetPath = System.IO.Path.GetDirectoryName(layerData.ElevationFilename);
                }


                if (layerData.ElevationFileProxy != null)
                {
                    // A proxy that cannot be brought up to date aborts with an exception before
                    // Load is attempted.
                    if (layerData.ElevationFileProxy.EnsureFileIsUpToDate() == false)
                    {
                        throw new ApplicationException(TextManager.Current["ht.InvalidFileChosen"]);
                    }
                }
            }

            // On failure the error box is shown and the earlier DEM stays in place, because
            // DemData is replaced only after a successful load.
            if (!data.Load(Dataset, DatasetPath, DatasetName, project, progress, layerData.XYUnit, layerData.ZUnit, parentFormHandle))
            {
                MessageBox.Show(TextManager.Current["ht.unableToLoadError"], TextManager.Current["ht.trexError"], MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            DemData = data;
        }
        
        public void DataUnload()
        {
             DemData = null;
        }

        public virtual float GetElevationValue(GeometryPoint geometryPoint, bool doProject, int nodeID, out bool isValidPoint)
        {
            // Only X and Y are used; doProject and nodeID are not consulted. A successful DataLoad
            // must come first, because DemData starts out null.
            return DemData.GetValue(geometryPoint.X, geometryPoint.Y, out isValidPoint);
        }

        #region Bentley Model Spatial Reference Support

        public virtual bool HasAllProjectionInfo
        {
            get { return false; }
        }

        public virtual string SpatialReferenceFileBrowse(SpatialReferenceFor spatialReferenceFor, DemTypes demType, int parentFormHandle, ITRexAnimation animation)
        {
            if (demType == DemTypes.BentleyDEM)
            {
                // Only BentleyDEM sources have a browsable spatial reference; every other type
                // gets the default unknown name below.
                IBentleySpatialReference spatRef = DemBentleyDEM.SpatialReferenceBrowse(ApplicationModel, parentFormHandle, animation);
                if (spatRef != null)
                {
                    m_BentleyModelSpatialReference = spatRef;
                    return spatRef.Label;
                }
                // Null tells the caller no reference was chosen, and the reference stored earlier
                // is left unchanged.
                return null;
            }

            return LayerSelectionData.DefaultUnknownSpatialReferenceName;
        }
        
        public virtual string GetSpatialReferenceInformation(int parentFormHandle, ref Unit xyUnit, ref Unit zUnit)
        {
            if (DEMType == DemTypes.BentleyDEM)
            {
                // Returns the label taken from the browsed Bentley file, which is null if no
                // Bentley DEM file was browsed.
                return m_DEMSpatialReferenceLabel;
            }
            return LayerSelectionData.DefaultUnknownSpatialReferenceName;
        }

        public virtual bool DEMSupportsBrowsableSpatialReference
        {
            get { return DEMSupportsModelSpatialReference; }
        }

        public virtual bool DEMSupportsSpatialReference
        {
            get { return false; }
        }
        public virtual bool DEMSupportsModelSpatialReference
        {
            get
            {
                if (DEMType == DemTypes.BentleyDEM)
                {
                    return true;
                }                
                return false;
            }
        }
        
        public string ModelSpatialReference
        {
            get { return LayerSelectionData.DefaultUnknownSpatialReferenceName; }
        }

        public virtual Unit GetModelSpatialReferenceXYUnit(IDomainProject project)
        {
            return Unit.Feet;
        }

        

        #endregion Bentley Model Spatial Reference Support

        public DemTypes DEMType
        {
            get { return m_demType; }
            set { m_demType = value; }
        }

        public IApplicationModel ApplicationModel
        {
            get { return m_AppModel; }
            set { m_AppModel = value; }
        }

        public IBentleySpatialReference BentleySpatialReference
        {
            set { m_BentleyModelSpatialReference = value; }
        }

        public bool AllowSpotElevationsAsElevationSource
        {
            get { return m_AllowSpotsAsElevationSource; }
            set { m_AllowSpotsAsElevationSource = value; }
        }
        public bool AllowLandXMLAsElevationSource
        {
            get { return true; }
        }

        public virtual IList GetElevationFields(int parentFormHandle)
        {
            if (DemData is IDemDataSupportsFields)
            {
                return ((IDemDataSupportsFields)DemData).GetFieldList();
            }

            return new ArrayList();
        }

        public object CopyDTMAndSetGroundElevationForInlets(IList<IList<GeometryPoint>> inletList, IList<IList<double>> inletElevations, object dtm, Unit sourceUnit, bool copyTerrainModel, bool retriangulate)
        {
            // Delegates entirely to the factory, so the first call may create it and then needs
            // ApplicationModel set.
            return DemFactory.CopyDTMAndSetGroundElevationForInlets(inletList, inletElevations, dtm, sourceUnit, copyTerrainModel, retriangulate); 
        }

        public void Dispose()
        {
            // Disposing releases the loaded DEM through the DemData setter and clears the
            // reference.
            DataUnload();
        }

        #region Helper Functions

        protected bool IsCoreDemType(DemTypes demType)
        {
            // Checks membership against the core list only, not against an overridden
            // GetSupportedDataSourceList.
            IList supportedDataSourceTypes = GetCoreSupportedDataSourceList();

            foreach (DataSourceInfo adsi in supportedDataSourceTypes)
            {
                if (adsi.DEMType == demType)
                {
                    return true;
                }
            }
            return false;
        }

        public IDemFactory DemFactory
        {
            get
            {
                if (m_factory == null)
                {
                    // Lazy creation means that the first read throws InvalidOperationException if
                    // ApplicationModel is still null.
                    m_factory = NewDemFactory(); 
                }
                return m_factory; ;
            }
            private set
            {
                m_factory = value;
            }
        }

        protected IDemData DemData
        {
            get { return m_demData; }
            set
            {
                // The previous DEM is disposed before the new value is stored, so assigning null
                // simply releases the current one.
                if (m_demData != null && m_demData is IDisposable)
                {
                     ((IDisposable)m_demData).Dispose();
                }
                m_demData = value; 
            }
        }

        protected string DatasetName
        {
            get { return m_datasetName; }
            set { m_datasetName = value; }
        }

        protected string DatasetPath
        {
            get { return m_datasetPath; }
            set { m_datasetPath = value; }
        }

        protected object Dataset
        {
            get { return m_dataset; }
            set { m_dataset = value; }
        }

        /// <summary>
        /// Returns true if MicroStation can support the TerrainModelElement type (1.65).
        /// </summary>
        public bool IsAtLeastMicrostationSS3
        {
            get
            {
                // After the first computation every instance returns the cached value, even one
                // with a different ApplicationModel.
                if (s_ustationHasTerrainElement != null)
                {
                    return (bool)s_ustationHasTerrainElement;
                }
                // Defaults to false, so non-MicroStation platforms cache a negative answer without
                // asking for a version.
                s_ustationHasTerrainElement = false;

                if (IsPlatformMicrostation)
                {
                    Version minimumTerrainElementVersion = new Version(8, 11, 9, 0);
                    Version maximumTerrainElementVersion = new Version(8, 21, 0, 0);
                    
                    Version v = MicroStationRuntime.GetVersion();

                    s_ustationHasTerrainElement = (v >= minimumTerrainElementVersion);
                }

                return (bool)s_ustationHasTerrainElement;
            }
        }

        public double GetDGNScaleFactor()
        {
            Bentley.Internal.MicroStation.ModelReference model = Bentley.Internal.MicroStation.ModelReference.Active;
            // Reciprocal of the active model's units of resolution per master unit; 1000 per
            // master unit gives a factor of 0.001.
            double ScaleFactor = 1 / ((double)(model.UORsPerMasterUnit));
            return ScaleFactor;
        }

        protected bool IsPlatformMicrostation
        {
            get
            {
                // Reads through ApplicationModel, so this needs the model to be set before any
                // call.
                return ApplicationModel.Description.LicensePlatformType == LicensePlatformType.MicroStation;
            }
        }

        #endregion Helper Functions

        #region Overridable methods

        protected virtual string GetSpatialReferenceNameFromLayer(IDemLayerLoadable data)
        {
            // Base version supplies no name; CreateDEMObject assigns the result to the
            // layer-loadable DEM before loading it.
            return String.Empty;
        }

        #endregion Overridable methods

         #region DataSources

        /// <summary>
        /// This function returns a list containing public DataSourceInfo structures with three fields 
        /// each element of which are the localized datasource names of the supported datasource types. 
        /// If the value passed to IncludeNullEntry is true, the null datasource type is appended to the list.
        /// </summary>
        /// <returns>The function return value is the list of datasource types.</returns>
        private ArrayList GetCoreSupportedDataSourceList()
        {
            // Order matters because the first entry is the default: DTM, optional DGN, DXF points,
            // DXF contours, LandXML, optional spot elevations, then shapefile, giving five to
            // seven entries.
            ArrayList arrayDataSources = new ArrayList();
            //
            // Structure for Data Source types
            // Text contains textmanger ID for dataobject description
            // DEMType contains DEMType returned by Object
            //

            // Add .DTM To List
            arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceDTM"], DemTypes.BentleyDTM));

            // Add .DGN To List
            if (IsAtLeastMicrostationSS3)
            {
                // The DGN source appears only when the MicroStation version check passes.
                arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceDGN"], DemTypes.BentleyDGN));
            }

            // Add .DXF Points To List
            arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceDXFPoint"], DemTypes.DXFPoint));

            {
                // Add .DXF Breaklines To List
                arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceDXFContour"], DemTypes.DXFContour));
            }
            
            // add LandXML to List
            if (AllowLandXMLAsElevationSource)
            {
                // Always added, because AllowLandXMLAsElevationSource returns true.
                arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceLandXML"], DemTypes.LandXml));                
            }

            // add Shapefile to List
            if (AllowSpotElevationsAsElevationSource)
            {
                // Controlled by AllowSpotElevationsAsElevationSource, which callers can turn off
                // before asking for the list.
                arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceSpotElevation"], DemTypes.SpotElevation));
            }
            // The shapefile entry is added whatever the flags are set to.
            arrayDataSources.Add(new DataSourceInfo(TextManager.Current["ht.DataSourceShapefile"], DemTypes.ShapeFile));
                                  
            return arrayDataSources;
        }
        #endregion DataSources

        protected virtual IDemFactory NewDemFactory()
        {
            // Both factory paths need the application description, so creation fails early without
            // a model.
            if (m_AppModel == null)
            {
                throw new InvalidOperationException("TRexCoreClient requires a valid ApplicationModel");
            }

            // The .NET 4.5 factory is preferred. Null means it could not be created, so the
            // default DemFactory built from the same description is used.
            IDemFactory factory = NewDemFactoryNET45();
            if (factory == null)
            {
                factory = new DemFactory(m_AppModel.Description);
            }

            return factory;
        }

        private IDemFactory NewDemFactoryNET45()
        {
            if (!s_tryLoadingNET45Assembly)
            {
                return null;
            }

            try
            {
                // The 4.5 assembly is located by this assembly's own version and public key token.
                AssemblyName thisAssemblyName = this.GetType().Assembly.GetName();
                // get public key of current assembly
                StringBuilder publicKeyBytes = new StringBuilder(17);
                byte[] keyBytes = thisAssemblyName.GetPublicKeyToken();

                foreach (var b in keyBytes)
                {
                    // Each token byte becomes two lowercase hex digits, the form an
                    // assembly-qualified name expects.
                    publicKeyBytes.AppendFormat("{0:x2}", b);
                }

                String demFactoryNET45Name = String.Format("Syrofen.TerrainExtractorNET45.Support.DemFactoryNET45, Syrofen.TerrainExtractorNET45, Version={0}, Culture=neutral, PublicKeyToken={1}", thisAssemblyName.Version, publicKeyBytes);

                // With throwOnError set to true, a missing type raises an exception, and the
                // handlers below turn it into a null result.
                Type type = Type.GetType(demFactoryNET45Name, true);
                // The factory is built with the application description, matching the arguments of
                // the DemFactory fallback.
                return (IDemFactory)Activator.CreateInstance(type, ApplicationModel.Description); ;
            }
            catch (FileNotFoundException fnfe)
            {
                // this will usually happen on 4.0 frameworks where the 4.5 assembly doesn't exist at runtime, so we want to gracefully fall back to the 4.0 code
                s_tryLoadingNET45Assembly = false;
                return null;
            }
            catch (TypeLoadException tle)
            {
                // this will usually happen on 4.0 frameworks where the 4.5 class/assembly doesn't exist at runtime, so we want to gracefully fall back to the 4.0 code
                s_tryLoadingNET45Assembly = false;
                return null;
            }
            catch (MissingMethodException mme)
            {
                // this will usually happen on 4.0 frameworks where the 4.5 class/assembly doesn't exist at runtime, so we want to gracefully fall back to the 4.0 code
                s_tryLoadingNET45Assembly = false;
                return null;
            }
            catch (Exception ex)
            {
                // Any other failure is traced and also stops all further attempts for the life of
                // the process.
                TraceLibrary.WriteLine(HmTraceLevel.Release, this, "NewDemFactoryNET45", ex);
                s_tryLoadingNET45Assembly = false;
                return null;
            }
        } 
    }
}
