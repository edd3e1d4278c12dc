using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Bentley.DGNECPlugin;
using Bentley.DgnECPlugin;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.ECPlugin.Persistence;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using Bentley.Exceptions;
using Bentley.Geometry;
using Bentley.Geometry.Common;
using Bentley.Logging;
using Bentley.ECPlugin.Common;
using Bentley.Collections;

namespace Bentley.IModelToolkit.DgnUtilities
{
#region IModelServices

    /// <summary>
    /// Class contains support methods for the IModel  
    /// </summary>
    public partial class IModelServices : IDisposable
    {
        #region Feilds
        private string mIDgnPath;
        private string mDgnName;
        private unsafe DgnFile* mDgnFileP;
        private unsafe DgnModelRef* mActiveModelRefP;
        private string mExistingEnvString;
        private string mExistingSchemaPath;
        private Dictionary<string, bool> mXmlList = new Dictionary<string, bool>();
        private RepositoryConnection mCurrentECConnection;
        private DgnRepositoryConnection mDgnRepositoryConnection;
        private IExtendedParameters mCurrentExtendedParameters;
        private Dictionary<ECKey, RelationData> mRelationsHolder;
        private Dictionary<string, IECSchema> mloadedSchemas;
#endregion Feilds




#region Constructors

#region Constructor1 for Creating New Files, Single ECclass

        /// <summary>
        /// This is the constructor takes file names and creates a new file, and using the custom seed file.
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <param name="customSeedFilePath"></param>
        public IModelServices(String fileNamePath, String customSeedFilePath, [MarshalAs(UnmanagedType.U1)] bool publishReferences)
        {
            // Type 1 is passed, as in the overload without a seed file.
            CreateDgnFile(fileNamePath, customSeedFilePath, 1, publishReferences);
        }

        /// <summary>
        /// This is the constructor takes file names and creates a new file.
        /// </summary>
        /// <param name="fileNamePath"></param>
        /// <param name="type">Can be eAFT_Single3dECclass, eAFT_Single2dECclass, eAFT_DoubleECclass.</param>
        public IModelServices(String fileNamePath, int type, [MarshalAs(UnmanagedType.U1)] bool publishReferences)
        {
            CreateDgnFile(fileNamePath, string.Empty, type, publishReferences);

        }

        /// <summary>
        /// This is the constructor that takes the DGN file name and create the new DGN file.
        /// </summary>
        /// <param name="fileNamePath"></param>
        public IModelServices(String fileNamePath, [MarshalAs(UnmanagedType.U1)] bool publishReferences)
        {
            // This is the same as the type overload with type 1 and no seed file.
            CreateDgnFile(fileNamePath, string.Empty, 1, publishReferences);
        }
#endregion Constructor1 for Creating New Files, Single ECclass

#region Constructors 2 & 3 - Default, and for Exe    

        /// <summary>
        /// Associtaed mdlapps are loaded prior to this constructor is called because at OCMDL load time while initializing ECPlugins
        /// but here it is testing. So we are individually loading all of them to aviod erro
        /// </summary>
        public IModelServices([MarshalAs(UnmanagedType.U1)] bool publishReferences)
        {
            // The apps are loaded before the key-ins that configure them are sent.
            LoadPrerequisiteMdlApps();      
            SetPrerequistedConditions(publishReferences);
        }

        public IModelServices()
        {
            LoadPrerequisiteMdlApps();
            SetPrerequistedConditions( false );
        }
#endregion

#endregion Constructors 

        /// <summary>
        /// This method declares pointers holding the active file and model reference
        /// and also initializes local variable pointing to MS_ECFRAMEWORK_SCHEMAS.
        /// </summary>
        private unsafe void ResetFields()
        {
            // mActiveModelRefP and the connection fields keep their values. The two dictionaries
            // are replaced with empty ones rather than set to null.
            this.mDgnFileP = null;
            this.mDgnName = string.Empty;
            this.mExistingEnvString = string.Empty;
            mXmlList = new Dictionary<string, bool>();
            mRelationsHolder = new Dictionary<ECKey, RelationData>();            
            this.mExistingSchemaPath = string.Empty;            
        }


        #region Public methods

        /// <summary>
        /// Write ECInstance to Dgn
        /// </summary>
        /// <param name="sendGeometry">Geometry</param>
        /// <param name="sendECInstance">ECInstance</param>
        /// <param name="elemeId">out parameter MSElementDescr Id</param>
        /// <param name="localKeyP">out parameter localkey</param>
        /// <returns>Returns true if the ECInstance is successfully stored in DGN</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool StoreECInstance(IGeometry sendGeometry, IECInstance sendECInstance, UInt64* elemeId, UInt32* localKeyP)
        {
            *elemeId = 0;
            // Handles are fetched from the active file only when no file handle is cached yet. A
            // false return here leaves *elemeId at 0 and *localKeyP untouched.
            if (null == mDgnFileP && !SetActiveDgnFileHandlers())
            {
                return false;
            }
            // Storing each Element Information in to the Dgn                    
            bool retVal;
            // Storing is refused unless LocateECSchemaFromXMLFile has recorded at least one schema
            // directory. With an empty list the method returns false, and only *elemeId has been
            // written.
            if (null != mXmlList && mXmlList.Count > 0)
            {
                // This runs on every store, before either write.
                SetECSchemaXMLPaths();
                // A null geometry selects the overload without geometry. Both overloads receive
                // the same file and model handles.
                if (null == sendGeometry)
                {
                    retVal = IModelECXAttributes.StoreSchemaECXAttribute(sendECInstance, mDgnFileP, mActiveModelRefP, elemeId, localKeyP);
                }
                else
                {
                    // Write the MSElement containing geometry
                    retVal = IModelECXAttributes.StoreSchemaECXAttribute(sendGeometry, sendECInstance, mDgnFileP, mActiveModelRefP, elemeId, localKeyP);
                }
                return retVal;
            }
            return false;
        }

        /// <summary>
        /// Add/replace the specified element id, local key and ECInstance to the relationship manager.
        /// </summary>
        /// <param name="elemId">MSElementDescr Id</param>
        /// <param name="localKey">locakKey</param>
        /// <param name="ecInstance">ECInstance</param>
        /// <returns>Returns true if new objects is successfully added to relationship manager</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool AddToRelationshipManager(UInt64 elemId, UInt32 localKey, IECInstance ecInstance)
        {
            const bool retVal = true;

            // A null instance is rejected before the table is created.
            if (null == ecInstance)
            {
                return false;
            }
            if (null == mRelationsHolder)
            {
                mRelationsHolder = new Dictionary<ECKey, RelationData>();
            }
            String id = ecInstance.InstanceId;
            String className = ecInstance.ClassDefinition.Name;
            // The key combines schema name, class name and instance id, so equal instance ids in
            // different classes or schemas are kept apart.
            ECKey ecKey = new ECKey(ecInstance.ClassDefinition.Schema.Name, ecInstance.ClassDefinition.Name, id);

            RelationData data = new RelationData();

            data.ClassName = className;
            data.LocalKey = localKey;
            data.MSElemenetId = elemId;

            // If already available , remove and then add
            if (mRelationsHolder.ContainsKey(ecKey) == retVal)
            {
                mRelationsHolder.Remove(ecKey);
            }

            mRelationsHolder.Add(ecKey, data);
            return true;
        }

        /// <summary>
        /// This method reads the schema file given its path, creates ISchema 
        /// and adds the schemas to schema manager. It returns the newly created IECSchema 
        /// </summary>
        /// <param name="schemaFullPath">schemaFilename with path</param>
        /// <param name="schemaMajorVersion">Major version of the ECSchema</param>
        /// <param name="schemaMinorVersion">Minor version of the ECSchema</param>
        /// <returns>IECSchema object</returns>
        public Bentley.ECObjects.Schema.IECSchema LocateECSchemaFromXMLFile(String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion)
        {
            // Code for the scan file to be out of place
            // i.e. if it is not in one of the ECSchemaPath directories:
            // - add the directory of the XML file to the ECSchemaPath
            String di = Path.GetDirectoryName(schemaFullPath);

            // Add to the collection of directories of the XML files.
            if (mXmlList.ContainsKey(di) == false)
            {
                // The directory is recorded even when the schema then comes from the cache, and
                // this list is what lets StoreECInstance proceed.
                mXmlList.Add(di, true);
            }

            if ( null == mloadedSchemas )
            {
                mloadedSchemas = new Dictionary<string, IECSchema>();
            }
            // The cache key is the full path only, so a repeat call returns the first loaded
            // schema whatever version numbers it passes. Paths that differ only in case or form
            // are cached separately.
            if (mloadedSchemas.ContainsKey(schemaFullPath))
            {
                return mloadedSchemas[schemaFullPath]; 
            }
            else
            {
                DgnUtilitiesLogger.StartPerformanceLog("IModelServices::LocateECSchemaFromXMLFile");
                ECObjects.Schema.IECSchema ecSchemaNew = IModelECSchema.LocateECSchemaFromXMLFile(schemaFullPath, schemaMajorVersion, schemaMinorVersion);
                DgnUtilitiesLogger.EndPerformanceLog();
                mloadedSchemas.Add(schemaFullPath, ecSchemaNew);
                return ecSchemaNew;
            }
        }

        /// <summary>
        /// This method allows publishing of current model to Dgndb
        /// </summary>
        /// <param name="dgnName"></param>
        /// <returns>attachmentFilePath</returns>
        public String Publish(string dgnName)
        {
            return CreatePackage( null, dgnName);
        }

        public String Publish()
        {
            // This publishes under mDgnName, with the same null first argument as the other
            // overload.
            return CreatePackage( null, mDgnName);
        }

        /// <summary>
        /// This method generates file provenance and adds it to the file header
        /// </summary>
        /// <param name="sourceFile">File from which the destination file is being exported</param>
        /// <param name="targetFile">Destinaion DgnFile</param>
        /// <param name="productName">Interchange enabled application product name.</param>
        /// <param name="productVersion">Interchange enabled application version nunmber</param>
        /// <returns>Returns true if successfully created fileprovenance and added its to Dgn binary header </returns>
        public static int AddFileProvenanceExtract(String sourceFile, String targetFile,
                                            String productName, String productVersion, String configuration)
        {
            DgnUtilitiesLogger.StartPerformanceLog("IModelServices::AddFileProvenance");
            int retVal = IModelProvenance.AddProvenance(sourceFile, targetFile, OPERATION_TYPE.EXTRACT, productName, productVersion, configuration);
            DgnUtilitiesLogger.EndPerformanceLog();
            return retVal;
        }

        public static int AddFileProvenanceTransform(String sourceFile, String targetFile,
                                            String productName, String productVersion, String configuration)
        {
            DgnUtilitiesLogger.StartPerformanceLog("IModelServices::AddFileProvenance");
            int retVal = IModelProvenance.AddProvenance(sourceFile, targetFile, OPERATION_TYPE.TRANSFORM, productName, productVersion, configuration);
            DgnUtilitiesLogger.EndPerformanceLog();
            return retVal;
        }

        public int AddFileProvenance(String sourceFile, String productName, String productVersion, string configuration)
        {
            // Need to close any open command queue connection before doing this.
            CloseConnection();

            // The target is the file named by mDgnName.
            return AddFileProvenance(sourceFile, mDgnName, productName, productVersion, configuration);
        }

        public static int AddFileProvenance(String sourceFile, String targetFile,
                                            String productName, String productVersion, String configuration)
        {
            DgnUtilitiesLogger.StartPerformanceLog("IModelServices::AddFileProvenance");
            // This uses EXTRACT, the same operation type as AddFileProvenanceExtract.
            int retVal = IModelProvenance.AddProvenance(sourceFile, targetFile, OPERATION_TYPE.EXTRACT, productName, productVersion, configuration);
            DgnUtilitiesLogger.EndPerformanceLog();
            return retVal;
        }

        public void Close()
        {
            const bool retVal = true;

            Exception delException = null;
            
            // Just in case caller did not close the connections
            CloseConnection();
            // Once the list is emptied, StoreECInstance returns false until another schema is
            // located.
            mXmlList.Clear();
            // The saved value is restored, and an empty value removes
            // MS_ECFRAMEWORK_SCHEMAS from the process environment.
            Environment.SetEnvironmentVariable("MS_ECFRAMEWORK_SCHEMAS", mExistingEnvString);
            // An empty value removes ECSCHEMA_PATH. The field is cleared afterwards, so a second
            // Close removes the variable as well.
            Environment.SetEnvironmentVariable("ECSCHEMA_PATH", mExistingSchemaPath);
            mExistingEnvString = string.Empty;
            mExistingSchemaPath = string.Empty;

            // Delete file only when creating the DGN file
            try
            {
                // A failed delete is logged at info and trace level and is not rethrown, so Close
                // still returns normally.
                if (File.Exists(mDgnName) == retVal)
                {
                    File.Delete(mDgnName);
                }
            }
            catch (Exception ex)
            {
                delException = ex;
                String message = String.Format(DgnUtilitiesLogger.GetLocalizedString("TempFileDeleteError"), mDgnName);
                DgnUtilitiesLogger.Log.info(message);
                DgnUtilitiesLogger.Log.trace(delException.Message);
                DgnUtilitiesLogger.Log.trace(delException.StackTrace);
            }
        }

        /// <summary>
        /// This method reads the IDgn using the transactional interface.
        /// </summary>       
        /// <param name="inputfileFileName">Fully qualified input filename</param>
        /// <remarks> Currently it does not create the destination file.</remarks> 
        public static unsafe void ReadIDgn(String inputfileFileName, String outputfileFileName)
        {
            const bool retVal = true;

            // The default constructor loads the MDL apps and sends the PUBLISHDGN key-ins with
            // references off, even when the file names turn out to be empty.
            IModelServices IModelConnection = new IModelServices();
            // With either name null or empty, nothing is opened or exported.
            if (String.IsNullOrEmpty(inputfileFileName) != retVal &&
                String.IsNullOrEmpty(outputfileFileName) != retVal)
            {
                IModelConnection.mDgnFileP = IModelLocal.OpenDgn(inputfileFileName);
                IModelConnection.SetActiveModel();

                IModelConnection.mCurrentECConnection = null;
                // Open connection to the model.
                if (IModelConnection.mActiveModelRefP != null)
                {
                    IModelConnection.mCurrentECConnection = IModelConnection.OpenConnectionToModel(IModelConnection.mActiveModelRefP);
                }
                // Open command queue and process the new cmd objects.
                if (null != IModelConnection.mCurrentECConnection)
                {
                    // Get the command queue
                    IModelConnection.mDgnRepositoryConnection = Bentley.DGNECPlugin.Utils.GetDgnRepositoryConnection(IModelConnection.mCurrentECConnection);
                }

                // If no connection could be opened, mDgnRepositoryConnection is still null on this
                // fresh instance and is passed on as null.
                IModelRead.ExportDgnFileToXml(IModelConnection.mDgnRepositoryConnection, outputfileFileName);
                // The connection was opened on mActiveModelRefP, whose pointer sits in its
                // extended parameters, so it is closed before that model ref is freed.
                IModelConnection.CloseConnection();

                // Close all the opened Dgn
                if (null != IModelConnection.mActiveModelRefP)
                {
                    Module1.mdlModelRef_freeWorking(IModelConnection.mActiveModelRefP);
                    IModelConnection.mActiveModelRefP = null;
                }
            }
        }
#endregion Public methods

#region Internal methods 
        private String IDgnPath
        {
            get { return mIDgnPath; }
            set { mIDgnPath = value; }
        }
        /// <summary>
        /// Locate ECInstances from a given xml file.
        /// </summary>
        /// <param name="instanceFullPath">FULL path for the XML file.</param>
        /// <param name="ecSchema">ISchema - the schema the given instance is based on.</param>
        /// <returns>List of IECInstances in the given file.</returns>
        private List<IECInstance> LocateECInstancesFromXMLFile(String instanceFullPath, IECSchema ecSchema)
        {
            return IModelECInstance.LocateECInstancesFromXMLFile(instanceFullPath, ecSchema);
        }
        
        private List<IECRelationshipInstance> LocateECRelationshipInstancesFromXMLFile(String instanceFullPath, IECSchema ecSchema)
        {
            return IModelECInstance.LocateECRelationshipInstancesFromXMLFile(instanceFullPath, ecSchema);
        }

        private String GetLocalKeyString(uint localKey)
        {
            // A uint formats as plain digits, so 42 gives "ECXA::42".
            return "ECXA::" + localKey.ToString(CultureInfo.CurrentCulture);
        }

        private unsafe void SendKeyIn(sbyte* keyinStringP)
        {
            if (null != keyinStringP)
            {
                // Delegate to embedded MDL
                Module1.mdlInput_sendSynchronizedKeyin(keyinStringP, 0, 0, 0);
            }
        }        

        private unsafe void SendKeyIn(String keyinString)
        {
            // The string is converted to the ANSI code page, and the buffer is freed in finally
            // even if the key-in throws. A null string gives IntPtr.Zero, which the pointer
            // overload skips.
            IntPtr keyinP = Marshal.StringToHGlobalAnsi(keyinString);
            try
            {
                SendKeyIn((sbyte*)keyinP.ToPointer());
            }
            finally
            {
                Marshal.FreeHGlobal(keyinP);
            }
        }

        private void LoadPrerequisiteMdlApps()
        {
            // The constructors load these apps before SetPrerequistedConditions sends its
            // PUBLISHDGN key-ins.
            SendKeyIn(@"mdl load protect");

            // Also need to load savemergerefs for later use of ustn:file:open "...ref file included" S.590 of SS9 OCT 2008
            SendKeyIn(@"mdl load savemergerefs");
            SendKeyIn(@"mdl load saveasfilter");
        }


        private void SetPrerequistedConditions([MarshalAs(UnmanagedType.U1)] bool publishReferences)
        {
            if (publishReferences)
            {
                SendKeyIn(@"PUBLISHDGN PUBLISHREFERENCES ON");
            }
            else
            {
                SendKeyIn(@"PUBLISHDGN PUBLISHREFERENCES OFF");
            }
            // Forced republishing and no publish provenance are set on every call, whatever
            // publishReferences says.
            SendKeyIn(@"PUBLISHDGN FORCEREPUBLISH ON");

            // Possible bug in PUBLISHDGN.EXE: mdlProvenance_addSourceFileAsIMFProvenance 
            // gets called only when exporting (no .idprov file).
            SendKeyIn(@"PUBLISHDGN ADDPUBLISHPROVENANCE OFF");
        }

        /// <summary>
        /// Open RepositoryConnection to active model.
        /// </summary>
        /// <returns>RepositoryConnection to the Dgn's Active Model.</returns>
        private RepositoryConnection OpenConnectionToModel()
        {
            ECSession ecSession = SessionManager.CreateSession();

            // Get the location for the active model
            string location = Bentley.ECPlugin.Common.ECRepositoryConnectionHelper.BuildLocation("", "");
            
            // get our connection info object
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();
            DgnECConnectionOptions options = new DgnECConnectionOptions();
            options.DiscoverComponentTypes = DiscoverComponentTypesOptions.eDiscoverComponentTypesOption_None;
            options.PropertyEnablerSearchSupport = PropertyEnablerSearchSupportOptions.eSupportOnly_ECRules;
            options.ReferenceModelScope = ReferenceModelScopeOptions.eReferenceModelScope_None;
            options.ChangeNotifications = false;
            options.AllowEditing = true;

            // This overload asks for EC rules support and a location built from two empty strings.
            // The model-ref overload instead asks for extended types and passes the model ref
            // pointer.
            return service.Open(ecSession, "Bentley.DGNECPlugin", location, options.ConnectionInfoObject, null);
        }

        private unsafe RepositoryConnection OpenConnectionToModel(DgnModelRef *modelRefP)
        {
            ECSession ecSession = SessionManager.CreateSession();

            // get our connection info object            
            RepositoryConnectionService service = RepositoryConnectionServiceFactory.GetService();

            // FIRST: Create the parameters object that is passed to the ConnectionServices.Open method.
            // NOTE:  You can create and pass null for this optional object.
            IntPtr ptr;
            string key1 = DgnECPersistence.ConnectionExtendedParameterKey_DgnModelRefP_as_IntPtr;
            ptr = new IntPtr((void*)modelRefP);
            // The parameters are kept in a field and replaced on every call. They carry the raw
            // model ref pointer, so that model ref has to outlive the connection.
            mCurrentExtendedParameters = ExtendedParameters.Create(key1, ptr);

            // SECOND: Create the ConnectionInfoObject that is passed to the ConnectionServices.Open method.
            // NOTE:  You can create options (such as locaters) but this is an example for assigning a DgnModelRefP by extended param on the connection info object.
            DgnECConnectionOptions options = new DgnECConnectionOptions();
            options.DiscoverComponentTypes = DiscoverComponentTypesOptions.eDiscoverComponentTypesOption_None;
            options.PropertyEnablerSearchSupport = PropertyEnablerSearchSupportOptions.eSupportOnly_ECExtendedType;
            options.ReferenceModelScope = ReferenceModelScopeOptions.eReferenceModelScope_None;
            options.ChangeNotifications = false;
            options.AllowEditing = true;

            // THIRD: get the location (ECInstanceID formatted IntPtr)
            string location = DgnECPersistence.ConnectionLocation_DgnModelRefP_as_IntPtr;
            // FOURTH: open the connection 
            // NOTE:    Notice the location and extended params are optional for DgnECPlugin - and we have indicated we are internesetd in locating by ecextendedtype.
            // NOTE:    For clarity - the optional parameter Extended Parameters object can also be passed in, since connection locations can vary by implementation we use indirect methods.
            return service.Open( ecSession, DgnECPersistence.PluginID, location, options.ConnectionInfoObject, mCurrentExtendedParameters);
        }

        /// <summary>
        /// Create a linesegment given the index for easy identification or updation.
        /// </summary>
        /// <param name="index">index of the element to be created.</param>
        /// <returns>An IGeomtry of the line segment.</returns>
        private IGeometry CreateGeometry(int index)
        {
            // index * 1000 is computed in int, so indices beyond 2147483 in magnitude wrap before
            // the conversion to double. For example, index 2 gives a segment from (3000, 1000,
            // 1000) to (4000, 2000, 1000), and each step in index shifts X by 1000.
            double tolerance = index * 1000;
            Geometry.DPoint3d point1 = new global::Bentley.Geometry.DPoint3d();
            point1.X = tolerance + 1000;
            point1.Y = 1000;
            point1.Z = 1000;

            Geometry.DPoint3d point2 = new global::Bentley.Geometry.DPoint3d();
            point2.X = tolerance + 2000;
            point2.Y = 2000;
            point2.Z = 1000;

            return new LineSegment(point1, point2);
        }        

        /// <summary>
        /// Gets the relation data stored for the given key.
        /// </summary>
        /// <param name="instanceId">Key of the ECInstance.</param>
        /// <returns>The stored RelationData, or null if none is stored.</returns>
        private RelationData GetRelationData(ECKey instanceId)
        {
            const bool retVal = true;

            if (null == mRelationsHolder)
            {
                // Null comes back both when no entry was ever added and when the key is absent.
                return null;
            }
            // Get the RelationData from the table
            if (mRelationsHolder.ContainsKey(instanceId) == retVal)
            {
                return mRelationsHolder[instanceId];
            }

            return null;
        }
        #endregion Internal methods

        #region UnManaged wrapper methods 
        /// <summary>
        /// Get the Dgn Handles.
        /// </summary>
        /// <returns>Returns true if it is successful.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        private unsafe bool SetActiveDgnFileHandlers()
        {
            // Both fields take the returned values even when the result is false.
            mDgnFileP = Module1.fd();
            mActiveModelRefP = Module1.fh();

            if (null != mDgnFileP && null != mActiveModelRefP)
            {
                return true;
            }

            return false;
        }
#endregion UnManaged wrapper methods

        /// <summary>
        /// This method closes the command queues that have been getting opened to write or to read the ECInstances 
        /// </summary>
        private void CloseConnection()
        {
            // Close command queue
            if (null != mCurrentECConnection)
            {
                RepositoryConnectionService repositoryService = RepositoryConnectionServiceFactory.GetService();
                // The field is cleared only after a close through the service, and a later call
                // then does nothing.
                if (null != repositoryService)
                {
                    repositoryService.Close(mCurrentECConnection, null);
                    mCurrentECConnection = null;
                }
            }
        }

        #region IDisposable Members
        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
                ResetFields();                
        }

        /// <remarks>
        /// This must be explicitly called since the dispose function uses a mandatory sequence of steps. Do not rely on the C# and set any reference to null to neetraliz the validity.
        /// </remarks>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        #endregion
    }
}
#endregion
