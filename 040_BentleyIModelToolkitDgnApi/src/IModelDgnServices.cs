using Bentley.IModelToolkit.ApiDgnImp;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnUtilities;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.XML;
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace Bentley.IModelToolkit.DgnApi
{
    public partial class IModelDgnServices
    {
        static private IModelEngineApi              s_api = null;

		static private IIModelProduct s_imodelProduct = null;
		static public void Initialize(IIModelProduct imodelProduct)
		{
			s_imodelProduct = imodelProduct;
		}



		static public Guid RegisterExtension(string extensionName)
		{
			EnsureInitialized();
			return Bentley.IModelToolkit.ApiDgnImp.IModelUtilities.RegisterExtension(s_imodelProduct.Name, s_imodelProduct.DisplayVersion, s_imodelProduct.DisplayVersion, extensionName);
		}

		static public bool UnregisterExtension(string extensionName)
		{
			EnsureInitialized();
			return Bentley.IModelToolkit.ApiDgnImp.IModelUtilities.UnregisterExtension(s_imodelProduct.Name, s_imodelProduct.DisplayVersion, extensionName);
		}

		static public void EnsureInitialized()
		{
			if (s_imodelProduct == null)
			{
				throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("IModelDgnServicesNotInitialized")));
			}
		}
		/// <summary>
        ///     Returns the IModelEngineApi object. This object allows the caller to call most of the functionality.
        /// </summary>
        /// <param name="licenseMessage">Contains the License message if there is a license issue.</param>
        /// <returns></returns>
		static public IModelEngineApi GetApi(ref string licenseMessage)
		{
			return GetApi(new IntPtr(0), ref licenseMessage);
		}

		/// <summary>
		/// Returns the IModelEngineApi object. This object allows the caller to call most of the functionality.
		/// </summary>
		/// <param name="windowHandle">(Optional) Defines the window handle served as the parent window for the license dialog windows</param>
		/// <param name="licenseMessage">Contains the License message if there is a license issue.</param>
		/// <returns></returns>
		static public IModelEngineApi GetApi(IntPtr windowHandle, ref string licenseMessage)
		{
			EnsureInitialized();
			licenseMessage = string.Empty;
			if (s_imodelProduct.LicenseId == 0)
			{
				licenseMessage = DgnApiLogger.GetLocalizedString("LicenseNotProvided");
				return null;
			}

			// Process the hard coded bypass licensing
			if (s_imodelProduct.LicenseId == 0x178998A9)
			{
				licenseMessage = DgnApiLogger.GetLocalizedString("LicenseSkip");
				return GetApi();
			}

			IModelLicensing license = new IModelLicensing(s_imodelProduct, windowHandle);
			bool licensed = license.CheckLicense(out licenseMessage);

			if (licensed == false)
			{
				return null;
			}

			return GetApi();
		}

		static private IModelEngineApi GetApi()
		{
			EnsureInitialized();
			if (s_api == null)
            {
				s_api = new IModelEngineApi( s_imodelProduct );
            }
			return s_api;
		}


		/// <summary>
        ///     Creates an iDGN of the type defined by identifier and publishes based on setting provided by extendedData.
        /// </summary>
        /// <param name="location">The location of where the resulting file will be published</param>
        /// <param name="schemaFullPath">The location and name of the format schema to attach as reference in the iDGN</param>
        /// <param name="schemaMajorVersion">This is the major version of the schema used to load the schema </param>
        /// <param name="schemaMinorVersion">This is the min version of the schema used to load the schema </param>
        /// <param name="productName">Product name to use in provenance</param>
        /// <param name="productVersion">Product version to use in provenance</param>
        /// <param name="identifier">IModel identifier of the type to create e.g. "DWG" or "DGNDB"</param>
        /// <param name="extendedData">IExtendedData used to pass data about how to process the creation</param>
        /// <remarks>
        ///     The schemaFullPath is the XML file that contains the Schema. extendedData must be a CreateExtendedData;
        ///     its policy controls the process. See IExtendedData and its derived classes for more information.
        /// </remarks>
        /// <see cref="CreateExtendedData" />
        /// <returns>The full path and filename of the created IDGN.</returns>
        static public string CreateIDgn(string location, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string productName,
                                 string productVersion, string identifier, IExtendedData extendedData)
        {
            string idgnFile = string.Empty;
            string productSchema = null;
            string errorMessage = null;
            IModelServices iModelServices = null;
            bool                        result = false;
            bool bisIModel = false;
            Exception caughtException = null;
            CreateExtendedData createData = null;
            try
            {
                DgnApiLogger.StartPerformanceLog("IModelDgnServices::CreateIDgn");

                createData = extendedData as CreateExtendedData;
                if (null == createData)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "extendedData");
                    throw ThrowingPolicy.Apply( new ArgumentException( errorMessage ));
                }

                IIModelCreate plugin = IModelEnginePlugin.GetIModelPlugin(productName, productVersion, identifier) as IIModelCreate;
                if (null == plugin)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("PluginNotFound"), identifier);
                    throw ThrowingPolicy.Apply( new Exception(errorMessage) );
                }

                if ((createData.Policy & CreateExtendedData.PolicyOptions.UseBisFormat) == CreateExtendedData.PolicyOptions.UseBisFormat)
                {
                    bisIModel = true;
                }
                if (((createData.Policy & CreateExtendedData.PolicyOptions.UseCustomSeedFile) == CreateExtendedData.PolicyOptions.UseCustomSeedFile) && File.Exists(createData.SeedFilePath))
                {
                    iModelServices = new IModelServices(location, createData.SeedFilePath, bisIModel);
                }
                else
                {
                    iModelServices = new IModelServices(location, 1, bisIModel);
                }

                if (null == iModelServices)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("CouldNotCreateDGNFile"), location);
                    throw ThrowingPolicy.Apply( new Exception(errorMessage) );
                }

                CreateExternalExtendedData data = new CreateExternalExtendedData(createData, iModelServices);

				result = plugin.Create(location, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, data);
                if (!result)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("PluginFailed"), identifier);
                    throw ThrowingPolicy.Apply( new Exception(errorMessage) );
                }

                iModelServices.SaveChanges();  // Do an intermediate save.

                string provenanceFile = null;
                if (((createData.Policy & CreateExtendedData.PolicyOptions.UseCustomProvenanceSourceFile) == CreateExtendedData.PolicyOptions.UseCustomProvenanceSourceFile) && File.Exists(createData.ProvenanceSourceFilePath))
                {
                    provenanceFile = createData.ProvenanceSourceFilePath;
                }
                else
                {
                    provenanceFile = schemaFullPath;
                }

                productSchema = provenanceFile;

                int status = iModelServices.AddFileProvenance(provenanceFile, productName, productVersion, "Configuration");
                if (0 != status)
                {
                    DgnApiLogger.Log.info(DgnApiLogger.GetLocalizedString("AddingProvenanceFailed"));
                    throw ThrowingPolicy.Apply( new Exception(DgnApiLogger.GetLocalizedString("AddingProvenanceFailed")) );
                }

                string originalFile = IModelUtilities.ReplaceExtendedData(extendedData);

                if (((createData.Policy & CreateExtendedData.PolicyOptions.CreatePackage) == CreateExtendedData.PolicyOptions.CreatePackage) && (createData.CreatePackageSettings != null))
                {
                    idgnFile = iModelServices.CreatePackage(createData.CreatePackageSettings);

                }
                else
                {
                    idgnFile = iModelServices.Publish();
                }

                IModelUtilities.ReplaceExtendedData(originalFile, extendedData);

                if (!File.Exists(idgnFile))
                {
                    throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("CouldNotPublishIDGN")));
                }
            }
            catch (Exception e)
            {
                caughtException = e;
                string logError = String.Format(DgnApiLogger.GetLocalizedString("FailedToCreateIDGN"), identifier, productName, productVersion);
                DgnApiLogger.Log.info(logError);
                DgnApiLogger.Log.trace(caughtException.Message);
                DgnApiLogger.Log.trace(caughtException.StackTrace);
                throw ThrowingPolicy.Apply( new Exception(caughtException.Message) );
            }
            finally
            {
                if (null != iModelServices)
                {
                    iModelServices.Close();
                }

				DgnApiLogger.EndPerformanceLog();
			}

            return idgnFile;
        }

        /// <summary>
        ///     Creates an iDGN of the type defined by identifer and publishes it from the DGN file named in extendedData.
        /// </summary>
        /// <param name="location">The location of where the resulting file will be published</param>
        /// <param name="schemaFullPath">The location and name of the format schema to attach as reference in the iDGN</param>
        /// <param name="schemaMajorVersion">This is the major version of the schema used to load the schema </param>
        /// <param name="schemaMinorVersion">This is the min version of the schema used to load the schema </param>
        /// <param name="productName">Product name to use in provenance</param>
        /// <param name="productVersion">Product version to use in provenance</param>
        /// <param name="identifier">IModel identifier of the type to create e.g. "DWG" or "DGNDB"</param>
        /// <param name="extendedData">IExtendedData used to pass data about how to process the creation</param>
        /// <remarks>
        ///     extendedData must be a CreateExtendedData whose DgnFileName names the DGN file written by the plugin.
        ///     If not then an exception will be thrown.
        /// </remarks>
        /// <see cref="CreateExtendedData" />
        /// <returns>The full path and filename of the created IDGN.</returns>
        static public string CreateIDgnInternal(string location, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string productName, string productVersion,
			string identifier, IExtendedData extendedData)
        {
            string idgnFile = string.Empty;
            string basefileName = string.Empty;
            string errorMessage = null;
            string productSchema =null;

            CreateExtendedData createData = null;
            IIModelCreate   plugin = null;
            bool            result = false;
            bool bisIModel = false;
            Exception caughtException = null;
            try
            {
                DgnApiLogger.StartPerformanceLog("IModelDgnServices::CreateIDgnInternal");

                createData = extendedData as CreateExtendedData;
                if (null == createData)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "extendedData");
                    throw ThrowingPolicy.Apply( new ArgumentException( errorMessage ));
                }

                plugin = IModelEnginePlugin.GetIModelPlugin(productName, productVersion, identifier) as IIModelCreate;
                if (null == plugin)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("PluginNotFound"), identifier);
                    throw ThrowingPolicy.Apply( new Exception(errorMessage) );
                }
                if ((createData.Policy & CreateExtendedData.PolicyOptions.UseBisFormat) == CreateExtendedData.PolicyOptions.UseBisFormat)
                {
                    bisIModel = true;
                }

                IModelServices iModelServices = new IModelServices(bisIModel);
                result = plugin.Create(location, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, createData);
                if (!result)
                {
                    errorMessage = String.Format(DgnApiLogger.GetLocalizedString("PluginFailed"), identifier);
                    throw ThrowingPolicy.Apply( new Exception(errorMessage) );
                }

                // DgnFileName is used just so the FileProvenance has to target a proper file
                basefileName = createData.DgnFileName;
                if (!File.Exists(basefileName))
                {
                    throw ThrowingPolicy.Apply(new Exception( DgnApiLogger.GetLocalizedString("DgnFileNotFound") ));
                }

                string provenanceFile = null;
                if (((createData.Policy & CreateExtendedData.PolicyOptions.UseCustomProvenanceSourceFile) == CreateExtendedData.PolicyOptions.UseCustomProvenanceSourceFile) && File.Exists(createData.ProvenanceSourceFilePath))
                {
                    provenanceFile = createData.ProvenanceSourceFilePath;
                }
                else
                {
                    provenanceFile = schemaFullPath;
                }

                productSchema = provenanceFile;

                int status = IModelServices.AddFileProvenance(provenanceFile, basefileName,  productName, productVersion, "Configuration");
                if (0 != status)
                {
                    DgnApiLogger.Log.info(DgnApiLogger.GetLocalizedString("AddingProvenanceFailed"));
                    throw ThrowingPolicy.Apply( new Exception("Could not add file level provenance") );
                }

                string originalFile = IModelUtilities.ReplaceExtendedData(extendedData);

                if (((createData.Policy & CreateExtendedData.PolicyOptions.CreatePackage) == CreateExtendedData.PolicyOptions.CreatePackage) && (createData.CreatePackageSettings != null))
                {
                    idgnFile = iModelServices.CreatePackage(createData.CreatePackageSettings, basefileName);

                }
                else
                {
                    idgnFile = iModelServices.Publish(basefileName);
                }

                IModelUtilities.ReplaceExtendedData(originalFile, extendedData);

                if (!File.Exists(idgnFile))
                {
                    throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("CouldNotPublishIDGN")));
                }
            }
            catch (Exception e)
            {
                caughtException = e;
                string logError = String.Format(DgnApiLogger.GetLocalizedString("FailedToCreateIDGN"), identifier, productName, productVersion);
                DgnApiLogger.Log.info(logError);
                DgnApiLogger.Log.trace(caughtException.Message);
                DgnApiLogger.Log.trace(caughtException.StackTrace);
                throw ThrowingPolicy.Apply( new Exception(caughtException.Message) );
            }
            finally
            {
                if ((null != createData) && ((createData.Policy & CreateExtendedData.PolicyOptions.DeleteTemporaryDgnFile) == CreateExtendedData.PolicyOptions.DeleteTemporaryDgnFile))
                {
                    if (File.Exists(basefileName))
                    {
                        File.Delete(basefileName);
                    }
                }

                DgnApiLogger.EndPerformanceLog();
            }

            return idgnFile;
        }


        /// <summary>
        ///     Executes an operation defined by identifier to merge the input in extendedData with the target iDGN
        /// </summary>
        /// <param name="identifier">The identifer used to lookup the plugin to execute an IModel operation</param>
        /// <param name="extendedData">The additional data needed to process the request. Must be derived from IExtendedData</param>
        /// <remarks>
        ///     The operation consists of merging two existing and seperate ECDBs. The ECDB in the target iDGN is overriden if it exist
        ///     and replaced by the merging of the target data and the input source iDGN file. The policies are defined in the extendedDAta.
        /// </remarks>
        /// <returns>true if process was completed otherwises and exception is thrown.</returns>
		static public bool ExecuteOperation(string productName, string productVersion, string identifier, IExtendedData extendedData)
        {
            bool            result = false;
            try
            {
                DgnApiLogger.StartPerformanceLog("IModelDgnServices::ExecuteOperation");

                ExecuteExtendedData execData = extendedData as ExecuteExtendedData;
                if (null == execData)
                {
                    throw ThrowingPolicy.Apply( new ArgumentException(String.Format( DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "extendedData" )));
                }

                // Since we call the plugin based on identifier they have to be very tightly in sync. No guess work.
                IIModelExecute plugin = IModelEnginePlugin.GetIModelPlugin(productName,
                    productVersion, identifier) as IIModelExecute;
                if (null == plugin)
                {
                    throw ThrowingPolicy.Apply( new Exception(String.Format(DgnApiLogger.GetLocalizedString("PluginNotFound"), identifier)));
                }

                IModelServices iModelServices = new IModelServices();

                ExecuteExternalExtendedData data = new ExecuteExternalExtendedData(execData, iModelServices);

                string originalFile = IModelUtilities.ReplaceExtendedData(extendedData);

                result = plugin.Execute(data);

                IModelUtilities.ReplaceExtendedData(originalFile, extendedData);

                if (!result)
                {
                    throw ThrowingPolicy.Apply(new Exception(String.Format(DgnApiLogger.GetLocalizedString("PluginFailed"), identifier)));
                }
            }
            catch (Exception e)
            {
                string logError = String.Format(DgnApiLogger.GetLocalizedString("FailedToExecuteIDGN"), identifier, productName,
                    productVersion);
                DgnApiLogger.Log.info(logError);
                DgnApiLogger.Log.trace(e.Message);
                DgnApiLogger.Log.trace(e.StackTrace);
                throw ThrowingPolicy.Apply( new Exception(e.Message) );
            }
            finally
            {
                DgnApiLogger.EndPerformanceLog();
            }

            return result;
        }

        /// <summary>
        ///     Creates an instance of the relationship defined by relationshipInstanceXml and Associates it with the schema file schemaFullPath.
        /// </summary>
        /// <param name="fileNamePath">The target file of the request</param>
        /// <param name="schemaFullPath">The full path and filename of the schema to associates the instance with</param>
        /// <param name="schemaMajorVersion">This is the major version of the schema used to load the schema </param>
        /// <param name="schemaMinorVersion">This is the min version of the schema used to load the schema</param>
        /// <param name="relationshipInstanceXml">The relationship instance defined in XML to write into the iDGN</param>
        /// <param name="extendedData">Customization data to process the request</param>
        /// <returns>true if sucess false otherwise</returns>
        static public bool CreateRelationshipInstance(string fileNamePath, string schemaFullPath, int schemaMajorVersion,
                                                        int schemaMinorVersion, string relationshipInstanceXml, IExtendedData extendedData)
        {
            bool createdInstance = false;
            IECSchema schema = null;
            Exception caughtException = null;
            IModelServices iModelServices = null;
            CreateExternalExtendedData createData = null;
            string schemaName = string.Empty;
            string argErrorString = null;
            string argErrorString1 = null;
            string argErrorString2 = null;

            try
            {
                if (string.IsNullOrEmpty(schemaFullPath) || !File.Exists(schemaFullPath))
                {
                    argErrorString = String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "schemaFullPath");
                    throw ThrowingPolicy.Apply(new ArgumentException(argErrorString));
                }

                if (string.IsNullOrEmpty(relationshipInstanceXml))
                {
                    argErrorString1 = String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "relationshipInstanceXml");
                    throw ThrowingPolicy.Apply(new ArgumentException(argErrorString1));
                }

                createData = extendedData as CreateExternalExtendedData;
                if (null == createData)
                {
                    argErrorString2 = String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "extendedData");
                    throw ThrowingPolicy.Apply(new ArgumentException(argErrorString2));
                }

                iModelServices = createData.IModelServicesInstance;
                if (null == iModelServices)
                {
                    throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("InvalidIModelServiceInstance")));
                }

                // Locate the schema and see if it loading was successful.
                schema = iModelServices.LocateECSchemaFromXMLFile(schemaFullPath, schemaMajorVersion, schemaMinorVersion);
                if (null == schema)
                {
                    throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("UnableToLocateSchema")));
                }

                schemaName = schema.Name;

                ECInstanceXmlStringReader reader = new ECInstanceXmlStringReader(schema, relationshipInstanceXml);
                IECRelationshipInstance relationshipInstance = (IECRelationshipInstance)reader.Deserialize();

                createdInstance = iModelServices.AddECRelationship(relationshipInstance);
            }
            catch (Exception e)
            {
                caughtException = e;
                string logError = String.Format(DgnApiLogger.GetLocalizedString("FailedCreateInstance"), schemaName, Environment.NewLine, relationshipInstanceXml);
                DgnApiLogger.Log.info(logError);
                DgnApiLogger.Log.trace(caughtException.Message);
                DgnApiLogger.Log.trace(caughtException.StackTrace);
                throw ThrowingPolicy.Apply( new Exception(caughtException.Message) );
            }

			return createdInstance;
		}

		static public bool ReadIDgn(string idgnFile, string ixmlFile, IExtendedData extendedData)
		{
			bool result = false;
			Exception caughtException = null;

			try
			{
				ExecuteExternalExtendedData execData = extendedData as ExecuteExternalExtendedData;
				if (null == execData)
				{
					throw ThrowingPolicy.Apply(new ArgumentException(String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "extendedData")));
				}

				IModelServices iModelServices = execData.IModelServicesInstance;
				if (null == iModelServices)
				{
					throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("InvalidIModelServiceInstance")));
				}

				IModelServices.ReadIDgn( idgnFile , ixmlFile);

				result = true;
			}
			catch (Exception e)
			{
				caughtException = e;
				String logError = DgnApiLogger.GetLocalizedString("FailedReadIDGN");
				DgnApiLogger.Log.info(logError);
				DgnApiLogger.Log.trace(caughtException.Message);
				DgnApiLogger.Log.trace(caughtException.StackTrace);
				throw ThrowingPolicy.Apply(new Exception(caughtException.Message));
			}

			return result;
        }
	}

	/// <summary>
    ///     This interface defines the IModel conversion capability
    /// </summary>
    /// <remarks>
    ///     Users implementing a new iDGN converter must implement this interface
    /// </remarks>
    public interface IIModelCreate : IIModelEnginePlugin
    {
		[return: MarshalAs(UnmanagedType.U1)]
		bool Create(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string productName, string productVersion, IExtendedData extendedData);
    }

    public interface IIModelEnginePlugin
    {
        /// <summary>
        ///     This string is present in the iDGN as proof of origination
        /// </summary>
        /// <returns></returns>
        String GetIdentifier();
    }

    /// <summary>
    ///     This interface allows callers to perform operations on I-DGNs
    /// </summary>
    public interface IIModelExecute : IIModelEnginePlugin
    {
		[return: MarshalAs(UnmanagedType.U1)]
		bool Execute(IExtendedData extendedData);
    }
}
