using System;
using System.Runtime.InteropServices;
using Bentley.IModelToolkit.Api;

namespace Bentley.IModelToolkit.DgnApi
    {
    /// <summary>
    /// The Api layer instance
    /// </summary>
    public class IModelEngineApi
        {
        /// <summary>
        /// The product is static, so constructing a second IModelEngineApi replaces the product
        /// used by every existing instance.
        /// </summary>
        private static IIModelProduct s_imodelProduct = null;

        /// <summary>
        /// Inject the i-model product
        /// </summary>
        /// <param name="imodelProduct">Instance of an imodel product</param>
        public IModelEngineApi(IIModelProduct imodelProduct)
            {
            s_imodelProduct = imodelProduct;
            }

        /// <summary>
        /// API to create an DGnFile
        /// </summary>
        /// <param name="location">location of the .dgn file</param>
        /// <param name="schemaFullPath">Path names of any ECSchema for the DgnFile</param>
        /// <param name="schemaMajorVersion">Major version of the ECDb</param>
        /// <param name="schemaMinorVersion">Minor version of the DgnFile</param>
        /// <param name="identifier">the plug-in identifier</param>
        /// <param name="extendedData">extra data</param>
        /// <returns>The name of the ecschema created</returns>
        ///<exception type="DgnApi">
        ///Errors are reported thru this exception
        ///</exception>
        public string CreateIDgn(string location, string schemaFullPath, int schemaMajorVersion,
                                  int schemaMinorVersion, string identifier, IExtendedData extendedData)
            {
            // Name and DisplayVersion come from the injected product, so calling this before any
            // instance has been built throws a null reference.
            return IModelDgnServices.CreateIDgn(location, schemaFullPath, schemaMajorVersion,
                                        schemaMinorVersion, s_imodelProduct.Name, s_imodelProduct.DisplayVersion,
                                        identifier, extendedData);
            }

        /// <summary>
        /// Same inputs as CreateIDgn but routed to the internal create path in IModelDgnServices.
        /// </summary>
        public string CreateIDgnInternal(string location, string schemaFullPath, int schemaMajorVersion,
                                          int schemaMinorVersion, string identifier, IExtendedData extendedData)
            {
            return IModelDgnServices.CreateIDgnInternal(location, schemaFullPath, schemaMajorVersion,
                                        schemaMinorVersion, s_imodelProduct.Name, s_imodelProduct.DisplayVersion,
                                        identifier, extendedData);
            }

        /// <summary>
        /// Performs an operation represented by an ExtendedData object.
        /// </summary>
        /// <param name="identifier">the plugin identifier</param>
        /// <param name="extendedData">the data</param>
        /// <returns>boolean. True if succeeded, false if failed.</returns>
        /// throws Exception if operation failed.
        [return: MarshalAs(UnmanagedType.U1)]
        public bool ExecuteOperation(string identifier, IExtendedData extendedData)
            {
            return IModelDgnServices.ExecuteOperation(s_imodelProduct.Name, s_imodelProduct.DisplayVersion, identifier, extendedData);
            }
        }
    }
