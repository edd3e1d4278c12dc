/*
 * A generic exporter data target that adds nothing to ExporterDataTarget, so all of its behaviour
 * comes from the base class.
 */
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnApi;

using Syrofen.Domain;
using Syrofen.Domain.DataExchange;
using Syrofen.Domain.DataExchange.IModel.Support;
using Syrofen.Framework;

namespace Syrofen.Domain.DataExchange.IModelPlugIn
{
    internal class GenericExporterDataTarget : ExporterDataTarget
    {
        /// <summary>
        /// Forwards all four arguments, including the is3DDgn flag, to the base constructor
        /// unchanged.
        /// </summary>
        public GenericExporterDataTarget( IModelPlugInContext context, IModelCreateContext imodelCreateContext, IDomainDataSet dataSet, bool is3DDgn ) 
            : base( context, imodelCreateContext, dataSet, is3DDgn )
        {
        }
    }
}
