using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Channels.Tcp;
using System.Threading;
using System.Windows.Forms;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.ApiDgnImp;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Support.Library;
using Syrofen.Support.Support;
using Syrofen.Support.Units;
using Syrofen.Support.User;
using Microsoft.Win32;

namespace Syrofen.Domain.DataExchange.IModel
{
	// Wrapper class around iModelToolkit's product, engine and plugin classes.
	public class PublishDriver
	{
		private const int  ProcessBufferSize = 8192;
		
		// if true; then the iModel PlugIn is registered before publishing
		// and unregistered once the publish operation is done
		private bool m_registerPlugIn;

		///<summary>Constructs a new instance</summary>
		public PublishDriver()
		{
		}

		/// <summary>
		/// Gets the registered iModel PlugIn path.
		/// </summary>
		/// <param name="productName">Name of the product.</param>
		/// <param name="engineVersion">The engine version.</param>
		/// <returns>path of assembly with the iMPlugIn.. null if not found</returns>
		public static string GetRegisteredPlugInPath(string productName, Version engineVersion)
		{
			// Disposing the LocalMachine base key here is harmless; every opened subkey is also
			// closed, in the finally block or by its own using.
			using (RegistryKey root = Registry.LocalMachine)
			{
				RegistryKey extensionDiscoveryKey = null;

				try
				{
					// look on the 32 bit view of a 64 bit registry
					extensionDiscoveryKey = root.OpenSubKey(@"Software\Wow6432Node\Bentley\Extension Discovery", false);
					// A null key from the Wow6432Node path means no 32-bit registration exists, so
					// the native view is tried next.
					if (extensionDiscoveryKey == null)
					{  // fallback on the native registry view
						extensionDiscoveryKey = root.OpenSubKey(@"Software\Bentley\Extension Discovery", false);
						if (extensionDiscoveryKey == null)
						{
							return null;
						}
					}

					// name format: maj.min.rev e.g. 14.0.11
					using (RegistryKey versionedKey = extensionDiscoveryKey.OpenSubKey(string.Format(CultureInfo.InvariantCulture,
						@"Extensions\{0}\{1}.{2}.{3}",
						productName,
						engineVersion.Major,
						engineVersion.Minor,
						engineVersion.Build)))
					{
						if (versionedKey == null)
						{
							return null;
						}

						// The first subkey that has a Location value wins; subkeys that lack one
						// are skipped, and the search returns null if none has it.
						foreach (string nameValuePair in versionedKey.GetSubKeyNames())
						{
							using (RegistryKey appNameKey = versionedKey.OpenSubKey(nameValuePair))
							{
								if (appNameKey == null)
								{
									continue;
								}

								object value = appNameKey.GetValue("Location");
								if (value == null)
								{
									continue;
								}

								// Location holds the assembly file path, so only its directory is
								// returned.
								return Path.GetDirectoryName((string)value);
							}
						}
						return null;
					}
				}
				finally
				{
					if (extensionDiscoveryKey != null)
					{
						extensionDiscoveryKey.Close();
					}
				}
			}
		}

		/// <summary>
		/// Indicates whether to enable debugging.
		/// </summary>
		/// <value>true keeps the generated ECSchema file after publishing</value>
		public static bool Debug
		{
			get;
			set;
		}

		/// <summary>
		/// Outputs an iModel with the specified IDomainDataSet.
		/// </summary>
		/// <param name="targetIDgnPath"></param>
		/// <param name="productContext"></param>
		/// <param name="engineContext"></param>
		/// <param name="plugInContext"></param>
		/// <param name="domainDataSet"></param>
		/// <param name="use3DMode"></param>
		/// <param name="progressIndicator"></param>
		/// <param name="extraIDgnsGenerated"></param>
		public void Publish(string targetIDgnPath, IProductContext productContext, IModelEngineContext engineContext,
		                    IModelPlugInContext plugInContext, IDomainDataSet domainDataSet, bool use3DMode,
		                    IProgressIndicator progressIndicator, ref IList<string> extraIDgnsGenerated)
		{
			Publish(targetIDgnPath, productContext, engineContext, plugInContext, domainDataSet, use3DMode,
			        progressIndicator, ref extraIDgnsGenerated, null);
		}

		/// <summary>
		/// Outputs an iModel with the specified IDomainDataSet. Sets whether to include the
		/// SyncId property and GeometryHash property.
		/// </summary>
		/// <param name="targetIDgnPath"></param>
		/// <param name="productContext"></param>
		/// <param name="engineContext"></param>
		/// <param name="plugInContext"></param>
		/// <param name="domainDataSet"></param>
		/// <param name="use3DMode"></param>
		/// <param name="progressIndicator"></param>
		/// <param name="extraIDgnsGenerated"></param>
		/// <param name="includeSyncId">whether to include the SyncId property in the iModel</param>
		/// <param name="includeGeometryHashProperty">whether to include the GeometryHash property in the iModel</param>
		public void Publish(string targetIDgnPath, IProductContext productContext, IModelEngineContext engineContext,
							IModelPlugInContext plugInContext, IDomainDataSet domainDataSet, bool use3DMode,
							IProgressIndicator progressIndicator, ref IList<string> extraIDgnsGenerated, bool includeSyncId, 
							bool includeGeometryHashProperty)
		{
			Publish(targetIDgnPath, productContext, engineContext, plugInContext, domainDataSet, use3DMode,
					progressIndicator, ref extraIDgnsGenerated, null, includeSyncId, includeGeometryHashProperty);
		}

		/// <summary>
		/// Outputs an iModel using the specified IDomainDataSet. Additionally, allows
        /// specifying which attributes should be made searchable in the 
        /// Takeoff Manager.
		/// </summary>
		/// <param name="targetIDgnPath"></param>
		/// <param name="productContext"></param>
		/// <param name="engineContext"></param>
		/// <param name="plugInContext"></param>
		/// <param name="domainDataSet"></param>
		/// <param name="use3DMode"></param>
		/// <param name="progressIndicator"></param>
		/// <param name="extraIDgnsGenerated"></param>
		/// <param name="searchableAttributes">Dictionary mapping the iModel model index to
		/// a dictionary of attribute name/searchable boolean pairs.  If this is <CODE>null</CODE>,
		/// no searchable attributes are set. Available indices are available in the 
		/// iModel Publisher plug-in's code.</param>
		public void Publish(string targetIDgnPath, IProductContext productContext, IModelEngineContext engineContext,
		                    IModelPlugInContext plugInContext, IDomainDataSet domainDataSet, bool use3DMode,
		                    IProgressIndicator progressIndicator, ref IList<string> extraIDgnsGenerated,
		                    IDictionary<int, IDictionary<string, bool>> searchableAttributes)
        {
            Publish(targetIDgnPath, productContext, engineContext, plugInContext, domainDataSet, use3DMode,
                progressIndicator, ref extraIDgnsGenerated, searchableAttributes, false, false);
        }

        /// <summary>
        /// This is the delegate for the AppDomain.CurrentDomain.AssemblyResolve event, registered
        /// from Publish(). This method's signature is largely fixed by ResolveEventHandler.
        /// For more inforamtion: http://msdn.microsoft.com/en-us/library/system.appdomain.assemblyresolve.aspx
        /// </summary>
        private System.Reflection.Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            // Dependencies are looked up only beside this assembly, by simple name, so any version
            // found there is accepted.
            string interfaceAssemblyPath = Path.Combine(
                Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
                new AssemblyName(args.Name).Name + ".dll");
                           
            if (!File.Exists(interfaceAssemblyPath))
            {
                return null;
            }

            var asmb = Assembly.LoadFrom(interfaceAssemblyPath);
                                    
            // A version mismatch is still returned to the caller; it is traced only so that silent
            // binding redirects can be seen in the log.
            if (asmb != null && asmb.FullName != args.Name)
            {
                TraceLibrary.WriteLine(HmTraceLevel.Error,
                 string.Format(
                      "Binding Redirection: requested assembly \'{0}\' resolved with '{1}'",
                      args.Name,
                      asmb.FullName));
            }

            return asmb;
        }

		/// <summary>
		/// The actual publish.
		/// </summary>
		/// <param name="targetIDgnPath"></param>
		/// <param name="productContext"></param>
		/// <param name="engineContext"></param>
		/// <param name="plugInContext"></param>
		/// <param name="domainDataSet"></param>
		/// <param name="use3DMode"></param>
		/// <param name="progressIndicator"></param>
		/// <param name="extraIDgnsGenerated"></param>
		/// <param name="searchableAttributes"></param>
		/// <param name="includeSyncId">whether to include the SyncId property in the iModel</param>
		/// <param name="includeGeometryHashProperty">whether to include the GeometryHash property in the iModel</param>
		public void Publish(string targetIDgnPath, IProductContext productContext, IModelEngineContext engineContext,
						 IModelPlugInContext plugInContext, IDomainDataSet domainDataSet, bool use3DMode,
						 IProgressIndicator progressIndicator, ref IList<string> extraIDgnsGenerated,
						 IDictionary<int, IDictionary<string, bool>> searchableAttributes, bool includeSyncId, 
		                 bool includeGeometryHashProperty)
		{
			// various initializations
			try
			{
				// Used to resolve dependencies within this dll. This should be done
				// before jitting methods that use iModel assemblies
				AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

				// The toolkit environment variables must be set before the product and engine are
				// created, because the engine reads them.
				SetUpIModelToolkitEnvironment(plugInContext.AssemblyResolutionPath);
                // settings from constructor		
				IIModelProduct imodelProduct = new IModelProduct(
					productContext.Name + " " + productContext.PlatformName,
					productContext.Name,
					engineContext.Version.Major, engineContext.Version.Minor, engineContext.Version.Build,
					productContext.Label, productContext.Version.ToString(), productContext.RunInProcess);
                
				object outProcApi = null;
				// This call can overwrite engineContext.PlugInId with the generic plug-in id,
				// which CreateIDgn later uses.
				string plugInAssemblyPath = GetPlugInAssemblyPath(ref engineContext);
				// Only out-of-process engines are handled; in-process publishing throws before any
				// temporary file is written.
				if (!productContext.RunInProcess)
				{
					outProcApi = InitializeOutProcEngine(engineContext, imodelProduct, plugInAssemblyPath);
				}
				else
				{
					throw new NotSupportedException();
				}

				Version schemaVersion;
				// The schema path depends only on the schema name and version, so two publishes of
				// the same schema use the same temporary file.
				string schemaFullPath = GetECSchemaFileName(domainDataSet, out schemaVersion);
				string plugInContextPath = null;
				string seedFilePath = null;
				IChannel channel = null;
				try
				{
					// Create Auxiliary files				
					RemoveUnsupportedFields(domainDataSet, plugInContext);
					plugInContextPath = SerializePlugInContext(plugInContext, domainDataSet);
					SerializeECSchema(schemaFullPath, plugInContext, domainDataSet, searchableAttributes, includeSyncId,
					                  includeGeometryHashProperty);
					seedFilePath = ExtractSeedFile(use3DMode, IsSIUnits(plugInContext));
					CreateExtendedData createExtendedData = GetCreateExtendedData(plugInContextPath, schemaFullPath,
					                                                              schemaVersion, productContext.Name,                                                                 
					                                                              engineContext.Version, seedFilePath);
                   
					// Initialize progress indicator

					// register a progress reporting service endpoint which will forward to 
					// the local progress indicator
					channel = InitializeProgressIndicator(createExtendedData, progressIndicator);
                   
					// generate the file
					progressIndicator.AddTask(TextManager.Current["hddi_info_StartingEngine"]);
					progressIndicator.IncrementTask();
					progressIndicator.BeginTask(1);

					if (productContext.RunInProcess)
					{
						throw new NotSupportedException();
					}
					
					// Call Flush once more to ensure nothing is left uncommitted before actually exporting
				    var dataSource = (IDataSourceConnection)domainDataSet.DomainDataSetManager.DataSource;
					// The caches are cleared and flushed right before export so that the external
					// engine reads committed data from the data source.
					dataSource.ClearConnectionCaches();
					dataSource.Flush();
					PublishOutProc(targetIDgnPath, createExtendedData, schemaFullPath, schemaVersion, engineContext,
					               outProcApi, ref extraIDgnsGenerated);

					progressIndicator.IncrementStep();
					progressIndicator.EndTask();
				}
				finally
				{
                    // unregister the progress reporting service endpoint
					UnitializeProgressIndicator(channel);

					// housekeeping				
					if (!Debug)
					{
						// The schema file is kept when Debug is true so that it can be inspected.
						if (File.Exists(schemaFullPath))
						{
							File.Delete(schemaFullPath);
						}
					}
					// File.Exists returns false for a null path, so files that were never created
					// are skipped.
					if (File.Exists(seedFilePath))
					{
						File.Delete(seedFilePath);
					}
					if (File.Exists(plugInContextPath))
					{
						File.Delete(plugInContextPath);
					}
                    // Unregistering mirrors the registration done in InitializeOutProcEngine while
                    // m_registerPlugIn is set.
                    if (m_registerPlugIn)
                    {
                        if (productContext.RunInProcess)
                        {
                            throw new NotSupportedException();
                        }
                        else
                        {
                            IModelApiDgnImplementation.UnregisterExtension(plugInAssemblyPath);
                        }
                    }
				}
			}
			finally
			{
				// The resolve handler is detached on every exit path so that later assembly loads
				// in the process do not probe this folder.
				AppDomain.CurrentDomain.AssemblyResolve -= ResolveAssembly;
				
			}
		}
		

		/// <summary>
		/// Gets or sets whether or not to register the plugin during the publish
		/// operation
		/// </summary>
		public bool RegisterPlugIn
		{
			get { return m_registerPlugIn; }
			set { m_registerPlugIn = value; }
		}

		/// <summary>
		/// Points the iModel toolkit at its dlls and configuration file.
		/// </summary>
		/// <param name="imodelDllsPath"></param>
		private void SetUpIModelToolkitEnvironment(string imodelDllsPath)
		{
			Environment.SetEnvironmentVariable("IMODEL_DIR", imodelDllsPath);
			string configFilePath = Path.Combine(imodelDllsPath, "imodel.cfg");
			Environment.SetEnvironmentVariable("IMODEL_CONFIG_FILE_PATH", configFilePath);
			Environment.SetEnvironmentVariable("IMODEL_MSCONFIG_PATH", configFilePath);
		}

		/// <summary>
		/// Intializes progress indictor remoting channel and registers the local
		/// progress indicator;  Adds the channel name and port to 
		/// to the create extended datat credentials
		/// </summary>
		/// <param name="createExtendedData"></param>
		/// <param name="progressIndicator"></param>
		/// <returns></returns>
		private IChannel InitializeProgressIndicator(CreateExtendedData createExtendedData,
		                                                      IProgressIndicator progressIndicator)
		{
			var channelName = (string)createExtendedData.Credentials[StandardCredentials.ProgressChannelName];

			// Part 1/3:  open specified channel
			var properties = new Dictionary<string, string>
			                 	{
			                 		{"port", "0"},
			                 		{"name", channelName}
			                 	};
		    // Remote requests are rejected, so only processes on this machine can report progress.
		    properties.Add("rejectRemoteRequests", "true");
			// Port 0 lets the system choose a free port; the port actually used is read back from
			// the channel URIs below.
			var channel = new TcpChannel(properties, null, null);
			ChannelServices.RegisterChannel(channel, false);

			// Part 2/3: publish the remote object (once a process: the framework replaces an entry
			// registered again, Mono refuses it with "Uri already in use")
			if (Array.Find(RemotingConfiguration.GetRegisteredWellKnownServiceTypes(), entry => entry.ObjectUri == "CrossProcessProgressIndicator") == null)
				RemotingConfiguration.RegisterWellKnownServiceType(typeof(CrossProcessProgressIndicator),
				                                                   "CrossProcessProgressIndicator",
				                                                   WellKnownObjectMode.Singleton);
			CrossProcessProgressIndicator.SetLocalProgressIndicator(progressIndicator);

			// Part 3/3: pass the endpoint URI to the engine
			var channelData = (ChannelDataStore)channel.ChannelData;
			if (channelData.ChannelUris == null || channelData.ChannelUris.Length == 0)
			{
				throw new RemotingException();
			}
			int startIndex = channelData.ChannelUris[0].IndexOf(':', 6); // 6 is where ip starts (after "tcp://")
			string port = channelData.ChannelUris[0].Substring(startIndex + 1);
			createExtendedData.AddCredential(StandardCredentials.ProgressChannelPort, port);
			// The UI culture is passed on so that the engine can report progress in the same
			// language.
			createExtendedData.AddCredential(StandardCredentials.ThreadUICultureName, Thread.CurrentThread.CurrentUICulture.Name);

			return channel;
		}

		private void UnitializeProgressIndicator(IChannel channel)
		{
			CrossProcessProgressIndicator.SetLocalProgressIndicator(null);
			if (channel != null)
			{
				ChannelServices.UnregisterChannel(channel);
			}
		}

		private string GetECSchemaFileName(IDomainDataSet domainDataSet, out Version schemaVersion)
		{
			schemaVersion = domainDataSet.DomainDataSetType().GetSchemaVersion();
			// For a schema named Network at version 3.5, the file name is
			// Network.03.05.ecschema.xml.
			return Path.Combine(Path.GetTempPath(),
			                    string.Format(CultureInfo.InvariantCulture, "{0}.{1:00}.{2:00}.ecschema.xml",
			                                  domainDataSet.DomainDataSetType().Name, schemaVersion.Major,
			                                  schemaVersion.Minor));
		}

		private string SerializePlugInContext(IModelPlugInContext plugInContext, IDomainDataSet domainDataSet)
		{
			// A scenario id of 0 means none was chosen, so the active scenario is published.
			if (plugInContext.DataSourceScenarioIDToPublish == 0)
			{
				plugInContext.DataSourceScenarioIDToPublish = 
					domainDataSet.ScenarioManager.ActiveScenarioID;
			}
			// A time step of -1 means none was chosen, so the scenario's active time step is used.
			if (plugInContext.DataSourceTimeStepToPublish == -1)
			{
				IScenario scenario =
					(IScenario)
					domainDataSet.ScenarioManager.Element(plugInContext.DataSourceScenarioIDToPublish);
				plugInContext.DataSourceTimeStepToPublish = scenario.ActiveTimeStep;
			}

			// GetTempFileName creates an empty file, so OpenOrCreate opens that existing file.
			string plugInContextPath = Path.GetTempFileName();
			using (var stream = new FileStream(plugInContextPath, FileMode.OpenOrCreate,
			                                   FileAccess.ReadWrite, FileShare.None))
			{
				plugInContext.Serialize(stream);
			}
			return plugInContextPath;
		}

		private void SerializeECSchema(string schemaFullPath, IModelPlugInContext plugInContext,
		                               IDomainDataSet domainDataSet, 
                                       IDictionary<int, IDictionary<string, bool>> searchableAttributes, 
		                               bool includeSyncId, bool includeGeometryHashProperty)
		{
			using (var stream = new FileStream(schemaFullPath, FileMode.Create, FileAccess.ReadWrite, FileShare.None))
			{
				Bentley.ECObjects.Schema.IECSchema library = ECSchemaLibrary.Generate(domainDataSet, plugInContext, searchableAttributes, 
					includeSyncId, includeGeometryHashProperty);
				ECSchemaLibrary.Serialize(library, stream);
			}
		}

		private object InitializeOutProcEngine(IModelEngineContext engineContext, IIModelProduct imodelProduct,
		                                       string plugInAssemblyPath)
		{
			IIModelEngine engine = DiscoverEngine(engineContext);
			// The fallback takes the first discovered engine whose version starts with "0811", in
			// discovery order.
			if (engine == null && engineContext.UseAnyEngineAvailableIfNotFound)
			{
				// Fall back on any discovered engine whose version starts with 0811
				IList<IIModelEngine> engines = IModelEngineImpl.DiscoverEngines();
				for (int i = 0; i < engines.Count; i++)
				{
					if ( engines[i].Version.StartsWith("0811"))
					{
						engine = engines[i];
 						break;
					}
				}
			}
			if (engine == null)
			{
				throw new
					ApplicationException(TextManager.Current["hddi_error_noimodelengineinstalled"]);
			}
			TraceLibrary.WriteLine(HmTraceLevel.Informational,
			                       string.Format("Running iModelEngine {0} Version={1}", engine.DisplayName,
			                                     engine.DisplayVersion));
			IModelApiDgnImplementation.Initialize(imodelProduct, engine);

			// Initialize iModeleToolkit
			string error;
			IIModelApi api = IModelApiDgnImplementation.GetApi(out error);
			if (m_registerPlugIn)
			{
				// Any stale registration is removed before registering again; an empty Guid means
				// registration failed.
				IModelApiDgnImplementation.UnregisterExtension(plugInAssemblyPath);
				if (Guid.Empty == IModelApiDgnImplementation.RegisterExtension(plugInAssemblyPath))
				{
                    throw new ApplicationException();
				}
			}
			return api;
		}

		private CreateExtendedData GetCreateExtendedData(string plugInContextPath, string schemaFullPath,
		                                                 Version schemaVersion, string productContextName,
                                                         Version engineContextVersion,
		                                                 string seedFilePath)
		{
			//Create Extended Data and Engine Context		
			var createExtendedData = new CreateExtendedData();
			createExtendedData.AddCredential(StandardCredentials.PlugInContextFilePath, plugInContextPath);
			createExtendedData.AddCredential(StandardCredentials.ECSchemaFileName, schemaFullPath);
			createExtendedData.AddCredential(StandardCredentials.ECSchemaVersion, schemaVersion.ToString());
			createExtendedData.AddCredential(StandardCredentials.IModelProductName, productContextName);
			createExtendedData.AddCredential(StandardCredentials.IModelProductVersion, engineContextVersion.ToString());
		    int currentProcessId = Process.GetCurrentProcess().Id;
		    string uniqueId = currentProcessId.ToString();
            // The channel name carries the process id, so two instances of the product on one
            // machine do not collide.
            createExtendedData.AddCredential(StandardCredentials.ProgressChannelName, productContextName + uniqueId);
        
			createExtendedData.Policy = CreateExtendedData.PolicyOptions.DataLinksImportAsTables
			                          | CreateExtendedData.PolicyOptions.IndexFieldsIfPossible
			                          | CreateExtendedData.PolicyOptions.CreateFileProvenance;
			createExtendedData.SeedFilePath = seedFilePath;
			return createExtendedData;
		}

		private void PublishOutProc(string targetIDgnPath, IExtendedData extendedData, string schemaFullPath,
		                            Version schemaVersion, IModelEngineContext engineContext,
		                            object modelApi, ref IList<string> extraIDgnsGenerated)
		{
			string expectedIDgn;
			targetIDgnPath = Path.GetFullPath(targetIDgnPath);
            // The engine is given the path without the ".i.dgn" suffix; for C:\out\net.i.dgn it
            // receives C:\out\net.
            string dummyDgnFileName = targetIDgnPath;
            // remove the ".i.dgn" extension
            if (targetIDgnPath.ToLower().EndsWith(".i.dgn"))
            {
                dummyDgnFileName = targetIDgnPath.Substring(0, targetIDgnPath.Length - ".i.dgn".Length);
            }
			var createExtendedData = (CreateExtendedData)extendedData;
			string error = null;
		    bool finished = false;
		    Exception workerException = null;
            // CreateIDgn blocks, so it runs on a worker thread while this thread keeps pumping UI
            // messages and forwarding progress.
            Thread backgroundThread = new Thread(() =>
                                                 	{
														 try
														 {
														 	 error = ((IModelApi) modelApi).CreateIDgn(
														 	 	 dummyDgnFileName, schemaFullPath,
														 	 	 schemaVersion.Major, schemaVersion.Minor,
														 	 	 engineContext.PlugInId, ref createExtendedData, out expectedIDgn);
														 }
														 catch (Exception ex)
														 {
														 	 workerException = ex;
														 }
														 finally
														 {
														 	 // This flag is set whether CreateIDgn returns or
														 	 // throws, so the loop below always ends.
														 	 finished = true;
														 }
                                                	}
                );

            backgroundThread.Start();
            while (!finished)
            {
                // DoEvents lets the window repaint and the progress indicator update every 50 ms
                // while the export runs.
                Application.DoEvents();
                Thread.Sleep(50);
                CrossProcessProgressIndicator.UpdateProgressIndicator();
            }
            if (workerException != null)
            {
                throw new ApplicationException(workerException.Message, workerException);
            }
            if (!string.IsNullOrEmpty(error) )
			{
				throw new ApplicationException(error);
			}
			CrossProcessProgressIndicator.GetExtraIDgnsGenerated(ref extraIDgnsGenerated);
		}

		private IIModelEngine DiscoverEngine(IModelEngineContext engineContext)
		{
			// The caller's context is tried first, then the fixed fallbacks in order; the first
			// engine found is used.
			var imodelEngineContexts = new List<IModelEngineContext>(3);
			imodelEngineContexts.Add(engineContext);
			imodelEngineContexts.Add(IModelEngineContext.NewSyrofenEngineContext());
            imodelEngineContexts.Add(IModelEngineContext.NewUstn8_11_7EngineContext());
            imodelEngineContexts.Add(IModelEngineContext.NewUstn8_11_9EngineContext());
			IIModelEngine result = null;
			for (int i = 0; i < imodelEngineContexts.Count; i++)
			{
				IModelEngineContext context = imodelEngineContexts[i];
				result = IModelEngineImpl.DiscoverEngine(context.Name, context.Version.Major, context.Version.Minor,
				                                         context.Version.Build);

				// Discovery attempts are traced only when the trace level is above Error.
				if (TraceLibrary.CurrentTraceLevel > HmTraceLevel.Error)
				{
					string engineDescription = result == null
					                           	? string.Empty
					                           	: string.Format("Name={0}, Version={1}, ProgrammFullPath={2}",
					                           	                result.DisplayName, result.DisplayVersion,
					                           	                result.ProgramFullPath);
					string contextDescription = string.Format("Name={0}, Version={1}", context.Name, context.Version);
					TraceLibrary.WriteLine(HmTraceLevel.Informational,
					                       string.Format("Discovering IModel Engine '{0}' for context '{1}'",
					                                     engineDescription, contextDescription));
				}
				
				if (result != null)
				{
					break;
				}
			}
			return result;
		}

		private bool IsSIUnits(IModelPlugInContext context)
		{
            if (context.NumericPresentationManager == null)
            {
                return false;
            }
			NumericFormatter coordinateFormatter = context.NumericPresentationManager["coordinate"];
			if (coordinateFormatter == null)
			{
				return false;
			}

			// Only metric display units of the coordinate formatter select the SI seed file; every
			// other unit falls back to US.
			switch ((LengthUnit) coordinateFormatter.DisplayUnit.EnumValue)
			{
				case LengthUnit.Miles:
				case LengthUnit.Kilometers:
				case LengthUnit.Meters:
				case LengthUnit.Centimeters:
				case LengthUnit.Millimeters:
					return true;
				default:
					return false;
			}
		}

		private delegate string GetTempFileNameDelegate(string fileName);

		private string GetTempFileName(GetTempFileNameDelegate callback)
		{
			string tempFileName = null;
			// The loop retries until the transformed name does not already exist, deleting the
			// placeholder file from each attempt.
			do
			{
				if (tempFileName != null)
				{
					File.Delete(tempFileName);
				}
				tempFileName = Path.GetTempFileName();
				// The placeholder is deleted at once, since only its unique name is needed before
				// the callback changes the extension.
				File.Delete(tempFileName);
				tempFileName = callback(tempFileName);
			} while (File.Exists(tempFileName));

			return tempFileName;
		}

		private string ExtractSeedFile(bool use3DMode, bool useSIUnits)
		{
			const int BufferSize = ProcessBufferSize * 2;

			// For a 3D, SI publish, the seed file name becomes hmimodelseed3dsi.dgn.
			string prefix = use3DMode ? "hmimodelseed3d" : "hmimodelseed2d";
			string units = useSIUnits ? "si.dgn" : "us.dgn";
			string fileName = prefix + units;

			// Create a temp dgn file with the same file name as the
			// original one, minus the extension;
			// This will avoid registration as missing links files in the engine
			// at open time. This would ultimately be such a file saved as a new dgn
			string tempPath = GetTempFileName(path =>
			                                  string.Format(CultureInfo.InvariantCulture, "{0}.dgn",
			                                                Path.Combine(Path.GetDirectoryName(path),
			                                                             Path.GetFileNameWithoutExtension(path))));

			string localCopy = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), fileName);
			// A seed file beside the assembly takes precedence over the embedded resource.
			if (File.Exists(localCopy))
			{
				File.Copy(localCopy, tempPath, true);
				return tempPath;
			}

			// otherwise try assembly resources
			fileName = "Syrofen.Domain.DataExchange.IModel." + fileName;
			using (Stream istream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fileName))
			{
				var breader = new BinaryReader(istream);

				using (var fs = new FileStream(tempPath, FileMode.OpenOrCreate, FileAccess.ReadWrite))
				{
					var bwriter = new BinaryWriter(fs);
					byte[] buffer;
					do
					{
						buffer = breader.ReadBytes(BufferSize);
						bwriter.Write(buffer);
					} while (buffer.Length == BufferSize);
					bwriter.Flush();
				}
			}
			return tempPath;
		}

		private string GetPlugInAssemblyPath(ref IModelEngineContext engineContext)
		{
			string plugInAssemblyPath = engineContext.PlugInAssemblyPath;
			if (string.IsNullOrEmpty(plugInAssemblyPath))
			{
				// just use the generic plug-in located beside this assembly
				plugInAssemblyPath = Path.Combine(
					Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location),
					"Syrofen.Domain.DataExchange.IModelPlugIn.dll");

				engineContext.PlugInId = StandardPlugInIdentifiers.GenericPlugIn;
			}
			return plugInAssemblyPath;
		}

		private void RemoveUnsupportedFields(IDomainDataSet domainDataSet, IModelPlugInContext context)
		{
			IList<string> typeNames = context.GetTypeNames(ModelingElementType.Nodal);
			foreach (string typeName in typeNames)
			{
				IDomainElementManager manager = domainDataSet.DomainElementManager(typeName);

				IList<FieldDescriptor> fieldDescriptors = context.GetFieldDescriptors(ModelingElementType.Nodal, typeName);

				// trim read only and calculated field that can't have default
				// to avoid run time validation error in the plug in
				var fieldCollection = manager.SupportedFields();
				fieldCollection.AddRange(manager.SupportedResultFields());

				foreach (IField field in fieldCollection)
				{
					// Only field names that match an Auto or CalculatedValue field are removed,
					// and only the first matching descriptor for each.
					if (field.FieldDataType == FieldDataType.AutoNumber
					    || field.FieldDataType == FieldDataType.CalculatedValue)
					{
						for (int j = 0; j < fieldDescriptors.Count; j++)
						{
							if (field.Name == fieldDescriptors[j].FieldName)
							{
								fieldDescriptors.RemoveAt(j);
								break;
							}
						}
					}
				}
			}
		}
	}
}
