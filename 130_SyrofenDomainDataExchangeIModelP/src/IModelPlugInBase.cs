/*
 * Base for a plug-in that either publishes data (Create) or runs a named operation (Execute).
 * Execute loads an IModelPlugInContext from the file named by a credential, once, and later calls
 * reuse it. The data-source, exporter-target and assembly-resolve helpers all read that context,
 * so it must be loaded before they run. Custom classes are created by reflection from
 * assembly/class credentials, with generic types as fallback. Optional logging is set up in the
 * constructor and released on Dispose.
 */
namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    using Bentley.IModelToolkit.Api;
    using Bentley.IModelToolkit.DgnApi;
    using Syrofen.Domain;
    using Syrofen.Domain.DataExchange.IModel.Support;
    using Syrofen.Framework.Support;
    using Syrofen.Support.Library;
    using System;
    using System.IO;
    using System.Reflection;
    using System.Runtime.InteropServices;

    public abstract partial class IModelPlugInBase : IIModelCreate, IIModelExecute, IDisposable
    {
        private IModelPlugInContext currentContext;
        private ILog m_syrofenLog = null;

        /// <summary>
        /// Logging is attempted first; a missing or failing log file leaves the log null and does
        /// not stop construction.
        /// </summary>
        public IModelPlugInBase()
        {
            this.TryCreateAndOpenLogFile();
            RealDWGLibrary.ResetRealDWGDllDirctory();
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual bool Create(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string productName, string productVersion, IExtendedData extendedData)
        {
            // Returns true whenever PublishImpl returns without throwing.
            this.PublishImpl(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, extendedData);
            return true;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public virtual unsafe bool Execute(IExtendedData extendedData)
        {
            // The context is read from disk only on the first call; later calls keep the cached
            // instance even if the credential path changes.
            if (this.currentContext == null)
            {
                using (FileStream stream = new FileStream((string)extendedData.GetCredential(StandardCredentials.PlugInContextFilePath), FileMode.Open, FileAccess.Read))
                {
                    this.currentContext = new IModelPlugInContext(stream);
                }
            }
            if (((string)extendedData.GetCredential(StandardCredentials.ExecuteOperationName)).Equals(StandardExecuteOperationNames.ExchangeToWorkingDgnFile))
            {
                int num;
                IModelPlugInContext currentContext = this.currentContext;
                // Drops the last 7 characters of the data-source name and appends "dgn", e.g.
                // "plant.sqlite3" becomes "plant.dgn"; names shorter than 7 characters make
                // Substring throw ArgumentOutOfRangeException.
                IntPtr ptr = Marshal.StringToCoTaskMemAnsi(string.Concat(new object[] { currentContext.DataSourceFileName.Substring(0, currentContext.DataSourceFileName.Length - 7), "dgn" }));
                try
                {
                    // A nonzero status from the exchange call is turned into a UstnException
                    // carrying that status.
                    if ((num = global::Module1.mdlSystem_exchangeDesignFile((sbyte*)((void*)ptr), 0)) != 0)
                    {
                        throw new UstnException(num);
                    }
                }
                finally
                {
                    // Frees the unmanaged path copy whether or not the exchange succeeded.
                    Marshal.FreeCoTaskMem(ptr);
                }
            }
            return true;
        }

        public virtual string GetIdentifier()
        {
            return StandardPlugInIdentifiers.GenericPlugIn;
        }

        protected IDataSourceConnection OpenDataSource()
        {
            // LoadType yields null when either credential is empty or loading fails, which selects
            // the generic data source from the ModelingObjects assembly.
            Type type = this.LoadType(this.currentContext.GetCredential(StandardCredentials.DomainDataSourceAssemblyName), this.currentContext.GetCredential(StandardCredentials.DomainDataSourceClassName)) ?? this.LoadType("Syrofen.Domain.ModelingObjects.dll", "Syrofen.Domain.ModelingObjects.GenericDataSource");
            // The chosen type needs a public parameterless constructor.
            IDataSourceConnection connection = (IDataSourceConnection)type.GetConstructor(new Type[0]).Invoke(new object[0]);
            connection.SetConnectionProperty(ConnectionProperty.ConnectionType, this.currentContext.DataSourceConnectionType);
            connection.SetConnectionProperty(ConnectionProperty.FileName, this.currentContext.DataSourceFileName);
            connection.SetConnectionProperty(ConnectionProperty.LongFileNames, false);
            connection.SetConnectionProperty(ConnectionProperty.ParseOutShortFileNames, false);
            connection.SetConnectionProperty(ConnectionProperty.ReadOnlyFlag, false);
            connection.Open();
            return connection;
        }

        protected virtual IExporterDataTarget NewExporterDataTarget(IModelCreateContext imodelCreateContext, IDomainDataSet dataSet, [MarshalAs(UnmanagedType.U1)] bool is3DDgn)
        {
            string credential = this.currentContext.GetCredential(StandardCredentials.ExporterDataTargetAssemblyName);
            // With no assembly credential the generic target is used; otherwise the named class
            // must have a public constructor taking exactly (IModelPlugInContext,
            // IModelCreateContext, IDomainDataSet, bool).
            if (credential != null)
            {
                string className = this.currentContext.GetCredential(StandardCredentials.ExporterDataTargetClassName);
                return (IExporterDataTarget)Assembly.Load(credential).GetType(className).GetConstructor(new Type[] { typeof(IModelPlugInContext), typeof(IModelCreateContext), typeof(IDomainDataSet), typeof(bool) }).Invoke(new object[] { this.currentContext, imodelCreateContext, dataSet, is3DDgn });
            }
            return new GenericExporterDataTarget(this.currentContext, imodelCreateContext, dataSet, is3DDgn);
        }

        protected virtual IImporterDataSource NewImporterDataSource(IDomainDataSet dataSet)
        {
            return new GenericExporterDataSource(this.currentContext, dataSet);
        }

        protected virtual CreateExtendedData NewCreateExtendedData(string dgnFileName, IExtendedData extendedData)
        {
            // Copies the context-file path and the six assembly/class-name credentials under the
            // same keys, so the receiving side can rebuild the same plug-in setup.
            CreateExtendedData data = new CreateExtendedData();
            data.DgnFileName = dgnFileName;
            data.AddCredential(StandardCredentials.PlugInContextFilePath, extendedData.GetCredential(StandardCredentials.PlugInContextFilePath));
            data.AddCredential(StandardCredentials.DomainDataSourceAssemblyName, extendedData.GetCredential(StandardCredentials.DomainDataSourceAssemblyName));
            data.AddCredential(StandardCredentials.DomainDataSourceClassName, extendedData.GetCredential(StandardCredentials.DomainDataSourceClassName));
            data.AddCredential(StandardCredentials.ExporterDataTargetAssemblyName, extendedData.GetCredential(StandardCredentials.ExporterDataTargetAssemblyName));
            data.AddCredential(StandardCredentials.ExporterDataTargetClassName, extendedData.GetCredential(StandardCredentials.ExporterDataTargetClassName));
            data.AddCredential(StandardCredentials.MapDriverBuilderAssemblyName, extendedData.GetCredential(StandardCredentials.MapDriverBuilderAssemblyName));
            data.AddCredential(StandardCredentials.MapDriverBuilderClassName, extendedData.GetCredential(StandardCredentials.MapDriverBuilderClassName));
            return data;
        }

        protected IModelPlugInContext CurrentContext
        {
            get
            {
                // Null until Execute has loaded the context.
                return this.currentContext;
            }
        }

        private void ResetDllProbablingPath()
        {
            RealDWGLibrary.ResetRealDWGDllDirctory();
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // The log is flushed and closed only on explicit disposal.
            if (disposing)
            {
                ILog log = this.m_syrofenLog;
                if (log != null)
                {
                    log.Flush();
                    this.m_syrofenLog.Close();
                    IDisposable disposable = this.m_syrofenLog;
                    if (disposable != null)
                    {
                        disposable.Dispose();
                    }
                }
            }
        }

        protected Type LoadType(string assemblyName, string className)
        {
            // Null or empty input returns null instead of throwing, so callers can chain a
            // fallback with ??.
            if (string.IsNullOrEmpty(assemblyName) || string.IsNullOrEmpty(className))
            {
                return null;
            }
            try
            {
                return Assembly.Load(assemblyName).GetType(className);
            }
            catch (Exception)
            {
                return null;
            }
        }

        protected virtual Assembly HandleAssemblyResolve(object sender, ResolveEventArgs e)
        {
            string name = e.Name;
            // First tries the full requested name as a file name, then only the part before the
            // first comma plus ".dll", e.g. "Foo.Bar, Culture=neutral" becomes "Foo.Bar.dll";
            // returning null lets the runtime report the load failure.
            string path = System.IO.Path.Combine(this.currentContext.AssemblyResolutionPath, name);
            if (System.IO.File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }
            char[] separator = new char[] { ',' };
            name = name.Split(separator)[0] + ".dll";
            path = System.IO.Path.Combine(this.currentContext.AssemblyResolutionPath, name);
            if (System.IO.File.Exists(path))
            {
                return Assembly.LoadFile(path);
            }
            return null;
        }

        protected int GetTotalExpectedElementCount(IDomainDataSet dataSet)
        {
            int num2;
            DomainElementTypeCollection types = dataSet.DomainDataSetType().DomainElementTypes();
            int num = 0;
            // Sums element counts over every element type of the data set, skipping non-positive
            // counts: counts 3, 0 and 5 give 8.
            for (num2 = 0; num2 < types.Count; num2++)
            {
                int num3 = dataSet.DomainElementManager(types[num2].Id).Count;
                if (num3 > 0)
                {
                    num = num3 + num;
                }
            }
            return num;
        }

        protected unsafe void ZoomView(int view, DgnModelRefList* modelRefs, [MarshalAs(UnmanagedType.U1)] bool turnOn)
        {
            // The view is optionally switched on, then fitted to the given model references, then
            // redrawn so the fit becomes visible.
            if (turnOn)
            {
                global::Module1.mdlView_turnOn(view);
            }
            global::Module1.mdlView_fit(view, modelRefs);
            global::Module1.mdlView_updateSingle(view);
        }

        private void TryCreateAndOpenLogFile()
        {
            try
            {
                string logFileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), @"Bentley\Logs\Syrofen.Domain.DataExchange.IModel.IModelPlugIn.log");
                // Logging is opt-in: a log is opened only if the file already exists, and its
                // presence also raises tracing to at least Informational.
                if (File.Exists(logFileName))
                {
                    this.m_syrofenLog = new SyrofenLog(logFileName);
                    if (TraceLibrary.CurrentTraceLevel < HmTraceLevel.Informational)
                    {
                        TraceLibrary.CurrentTraceLevel = HmTraceLevel.Informational;
                    }
                }
            }
            catch (Exception)
            {
                // Any failure while opening the log disables logging instead of failing
                // construction.
                this.m_syrofenLog = null;
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
