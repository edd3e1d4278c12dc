using System;
using System.Linq;
using System.Resources;
using Bentley.ECObjects.Schema;
using Bentley.IModelToolkit.DgnUtilities;
using Bentley.IModelToolkit.Api;
using Bentley.ExtensionDiscovery;
using Bentley.Exceptions;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// Custom attribute tagging a DGN converter extension to create a DGN. The Create phase is used to prepare DGN related structures.
    /// It is used by the IModelDgnServices to create the ECSchema and other setups (DgnCacheFile) when a user is creating an iModel from an iModel product.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public class IModelCreateExtensionAttribute : IModelExtensionAttribute
        {
        }

    /// <summary>
    /// Custom Extended Data for Create extension defined by iModelEngine Plugins for DGN
    /// </summary>
    public class CreateExternalExtendedData : CreateExtendedData
        {
        /// <summary>
        /// Set only by the constructor; the property below just hands it out.
        /// </summary>
        private IModelServices _imodelServicesInstance;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="createExtendedData">Create extended data</param>
        /// <param name="imodelServices">Instance of iModel services object</param>
        public CreateExternalExtendedData(CreateExtendedData createExtendedData, IModelServices imodelServices)
            {
            // Only Credentials and DgnFileName are copied. Policy and any other fields of the
            // source keep their defaults.
            Credentials = createExtendedData.Credentials;
            DgnFileName = createExtendedData.DgnFileName;

            _imodelServicesInstance = imodelServices;
            }

        /// <summary>
        /// Gets an instance of iModel services object
        /// </summary>
        public IModelServices IModelServicesInstance { get { return _imodelServicesInstance; } }
        }
    }
