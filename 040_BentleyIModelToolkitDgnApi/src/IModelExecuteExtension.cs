using System;
using System.Resources;
using Bentley.ECObjects.Schema;
using Bentley.IModelToolkit.DgnUtilities;
using Bentley.IModelToolkit.Api;
using Bentley.ExtensionDiscovery;
using Bentley.Exceptions;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// Custom attribute tagging a DGN converter extension to execute conversion.
    /// The extension finally deposits the product's element into the DGN file.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IModelExecuteExtensionAttribute : IModelExtensionAttribute
        {
        }

    /// <summary>
    /// Custom Extended Data for extension defined by iModelEngine Plugins for DGN
    /// </summary>
    public class ExecuteExternalExtendedData : ExecuteExtendedData
        {
        private IModelServices _imodelServicesInstance;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="executeExtendedData">Execute extended data</param>
        /// <param name="imodelServices">Instance of iModel services object</param>
        public ExecuteExternalExtendedData(ExecuteExtendedData executeExtendedData, IModelServices imodelServices)
            {
            // Only Credentials is copied, so Policy and the other fields of the source keep their
            // defaults.
            Credentials = executeExtendedData.Credentials;

            _imodelServicesInstance = imodelServices;
            }

        /// <summary>
        /// Gets an instance of iModel services object
        /// </summary>
        public IModelServices IModelServicesInstance { get { return _imodelServicesInstance; } }
        }
    }
