namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    using Bentley.IModelToolkit.Api;
    using Syrofen.Domain.DataExchange.IModel.Support;
    using System;
    using System.IO;

    // The create half of IModelPlugInBase: the plug-in context is read from the file its credential
    // names, the model is opened, its active scenario set to the one to publish, the exporter
    // (reporting progress to the application) writes each element (business data and graphics) into
    // the design file through the target, and the first view is fitted to them.
    public abstract partial class IModelPlugInBase
    {
        private void PublishImpl(string fileNamePath, string schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, string productName, string productVersion, IExtendedData extendedData)
        {
            using (FileStream stream = new FileStream((string)extendedData.GetCredential(StandardCredentials.PlugInContextFilePath), FileMode.Open, FileAccess.Read))
            {
                this.currentContext = new IModelPlugInContext(stream);
            }
            ResolveEventHandler resolver = new ResolveEventHandler(this.HandleAssemblyResolve);
            AppDomain.CurrentDomain.AssemblyResolve += resolver;
            IDataSourceConnection connection = null;
            try
            {
                connection = this.OpenDataSource();
                IDataSource dataSource = (IDataSource)connection;
                int dataSetTypeID = dataSource.GetDomainDataSetTypeID(this.currentContext.DataSetTypeName);
                IDomainDataSet dataSet = dataSource.DomainDataSetManager.DomainDataSets(dataSetTypeID)[0];
                if (this.currentContext.DataSourceScenarioIDToPublish > 0)
                {
                    dataSet.ScenarioManager.ActiveScenarioID = this.currentContext.DataSourceScenarioIDToPublish;
                }

                IModelCreateContext createContext = new IModelCreateContext(fileNamePath, schemaFullPath, schemaMajorVersion,
                    schemaMinorVersion, productName, productVersion, extendedData);
                // The design file's dimension is the one of the seed it was made from.
                bool is3DDgn = Module1.mdlModelRef_is3D();
                IExporterDataTarget target = this.NewExporterDataTarget(createContext, dataSet, is3DDgn);
                IImporterDataSource source = this.NewImporterDataSource(dataSet);
                Exporter exporter = new Exporter(source, target, dataSet, this.currentContext.NumericPresentationManager);
                // Progress goes back to the application over the remoting channel its publish
                // driver opened (the port and name it put in the credentials).
                string progressPort = (string)extendedData.GetCredential(StandardCredentials.ProgressChannelPort);
                if (progressPort != null)
                {
                    exporter.Initialize(new CrossProcessProgressIndicatorWrapper(progressPort, (string)extendedData.GetCredential(StandardCredentials.ProgressChannelName)));
                }
                exporter.Execute();
                target.Close();
                // The first view is turned on and fitted to the elements written, in every model.
                unsafe
                {
                    this.ZoomView(0, null, true);
                }
            }
            finally
            {
                if (connection != null && connection.IsOpen())
                {
                    connection.Close();
                }
                AppDomain.CurrentDomain.AssemblyResolve -= resolver;
            }
        }
    }
}
