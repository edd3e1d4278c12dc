/*
 * A generic exporter data source that adds no behaviour of its own and relies wholly on
 * ExporterDataSource.
 */
using Bentley.IModelToolkit.Api;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange.IModel.Support;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    internal class GenericExporterDataSource : ExporterDataSource
    {
        /// <summary>
        /// Passes the plug-in context and data set unchanged to the base constructor.
        /// </summary>
        public GenericExporterDataSource( IModelPlugInContext context, IDomainDataSet dataSet ) 
            : base( context, dataSet )
        {
        }
    }
}
