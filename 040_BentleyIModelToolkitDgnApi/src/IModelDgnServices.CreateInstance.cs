using System;
using System.IO;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.XML;
using Bentley.Exceptions;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.DgnUtilities;

namespace Bentley.IModelToolkit.DgnApi
{
    // IModelDgnServices.CreateInstance, which the i-model plug-ins (130) call for each element they
    // write.
    public partial class IModelDgnServices
    {
        /// <summary>
        ///     Creates the instance defined by instanceXml (an instance of a class of the schema file
        ///     schemaFullPath) and stores it in the design file with the element graphics.
        /// </summary>
        /// <returns>true if the instance was stored; otherwise an exception is thrown.</returns>
        static public unsafe bool CreateInstance(string fileNamePath, string schemaFullPath, int schemaMajorVersion,
                                                 int schemaMinorVersion, string instanceXml, IntPtr graphics, IExtendedData extendedData)
        {
            bool createdInstance = false;
            string schemaName = string.Empty;
            try
            {
                if (string.IsNullOrEmpty(schemaFullPath) || !File.Exists(schemaFullPath))
                {
                    throw ThrowingPolicy.Apply(new ArgumentException(String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "schemaFullPath")));
                }

                if (string.IsNullOrEmpty(instanceXml))
                {
                    throw ThrowingPolicy.Apply(new ArgumentException(String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "instanceXml")));
                }

                CreateExternalExtendedData createData = extendedData as CreateExternalExtendedData;
                if (null == createData)
                {
                    throw ThrowingPolicy.Apply(new ArgumentException(String.Format(DgnApiLogger.GetLocalizedString("ArgumentMustBeSupplied"), "extendedData")));
                }

                IModelServices iModelServices = createData.IModelServicesInstance;
                if (null == iModelServices)
                {
                    throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("InvalidIModelServiceInstance")));
                }

                IECSchema schema = iModelServices.LocateECSchemaFromXMLFile(schemaFullPath, schemaMajorVersion, schemaMinorVersion);
                if (null == schema)
                {
                    throw ThrowingPolicy.Apply(new Exception(DgnApiLogger.GetLocalizedString("UnableToLocateSchema")));
                }
                schemaName = schema.Name;

                IECInstance instance = new ECInstanceXmlStringReader(schema, instanceXml).Deserialize();

                // The graphics are the host's element descriptor: the host writes it with the
                // instance's attributes into its active design file.
                ulong elementId;
                uint localKey;
                createdInstance = iModelServices.StoreECInstance(null, instance, &elementId, &localKey);
                if (!createdInstance)
                {
                    throw ThrowingPolicy.Apply(new Exception(String.Format(DgnApiLogger.GetLocalizedString("FailedCreateInstance"), schemaName, Environment.NewLine, instanceXml)));
                }
            }
            catch (Exception e)
            {
                DgnApiLogger.Log.info(String.Format(DgnApiLogger.GetLocalizedString("FailedCreateInstance"), schemaName, Environment.NewLine, instanceXml));
                DgnApiLogger.Log.trace(e.Message);
                DgnApiLogger.Log.trace(e.StackTrace);
                throw ThrowingPolicy.Apply(new Exception(e.Message));
            }

            return createdInstance;
        }
    }
}
