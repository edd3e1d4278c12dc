/*
 * Wraps the IModelDgnServices calls that create an i-model DGN or run an operation, so that
 * failures come back as a string rather than as an exception. Each method checks the identifier
 * and calls the service. It turns an empty result or a false return into a thrown error, then
 * catches every exception, logs it to IModelLogger and Trace, and returns its message. The IPC
 * tasks call these methods on the engine's main thread and hand the returned string back to the
 * client as the task status.
 */
using System;
using System.Resources;

using Bentley.Interop.MicroStationDGN;
using Bentley.MicroStation;
using Bentley.MicroStation.InteropServices;
using Bentley.IModelToolkit.Api;
using Bentley.IModelToolkit.ApiDgnImp;
using Bentley.IModelToolkit.DgnApi;
using IModelEngineAddin;

namespace Bentley.IModelToolkit.Engine
{
    static public class IModelEngineUtilities
    {
        /// <summary>
        /// Returns an empty string on success and the exception message on failure. idgnPath
        /// receives whatever the service returned, so it stays empty when an exception is thrown
        /// before or inside the service call.
        /// </summary>
        static public String CreateIDgn(String fileNamePath, String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, String productName, String productVersion, String identifier, IExtendedData extendedData, out String idgnPath)
        {
            String strRetVal = null;
            idgnPath = string.Empty;
            try
            {
                // Set inside the try so that a successful run returns an empty string, whereas
                // CreateIDgnInternal and ExecuteOperation leave null on success.
                strRetVal = string.Empty;

                if (null == identifier)
                {
                    IModelExceptionHelper.ThrowArgumentInvalid("identifier", LocalizedStrings.PluginIdentifierProvide);
                }

                idgnPath = IModelDgnServices.CreateIDgn(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, identifier, extendedData);

                // An empty path is treated as a failure even though the service threw nothing, so
                // it goes through the same catch and logging as a thrown error.
                if (string.IsNullOrEmpty(idgnPath) == true)
                {
                    String error = String.Format(LocalizedStrings.ErrorCreatingIDGN, identifier, productName, productVersion);
                    IModelExceptionHelper.Throw(error);
                }
            }
            catch (System.Exception ex)
            {
                strRetVal = ex.Message;

                // The log line names the file path, while the returned string is the original
                // exception text, for example the ErrorCreatingIDGN message built above from the
                // identifier, product name and version.
                String error = String.Format(LocalizedStrings.ErrorCreatingIDGN2, fileNamePath);
                IModelLogger.error(error);
                IModelLogger.error(strRetVal);
                System.Diagnostics.Trace.WriteLine(error);
            }

            return strRetVal;
        }

        static public String CreateIDgnInternal(String fileNamePath, String schemaFullPath, int schemaMajorVersion, int schemaMinorVersion, String productName, String productVersion, String identifier, IExtendedData extendedData, out String idgnPath)
        {
            String strRetVal = null;
            idgnPath = string.Empty;
            try
            {
                if (null == identifier)
                {
                    IModelExceptionHelper.ThrowArgumentInvalid("identifier", LocalizedStrings.PluginIdentifierProvide);
                }

                idgnPath = IModelDgnServices.CreateIDgnInternal(fileNamePath, schemaFullPath, schemaMajorVersion, schemaMinorVersion, productName, productVersion, identifier, extendedData);

                if (string.IsNullOrEmpty(idgnPath) == true)
                {
                    String error = String.Format(LocalizedStrings.ErrorCreatingIDGN, identifier, productName, productVersion);
                    IModelExceptionHelper.Throw(error);
                }
            }
            catch (System.Exception ex)
            {
                strRetVal = ex.Message;

                String error = String.Format(LocalizedStrings.ErrorCreatingIDGN2, fileNamePath);
                IModelLogger.error(error);
                IModelLogger.error(strRetVal);
                System.Diagnostics.Trace.WriteLine(error);
            }

            return strRetVal;
        }

        static public String ExecuteOperation(String productName, String productVersion, String identifier, IExtendedData extendedData)
        {
            String strRetVal = null;
            try
            {
                if (null == identifier)
                {
                    IModelExceptionHelper.ThrowArgumentInvalid("identifier", LocalizedStrings.PluginIdentifierProvide);
                }

                // A false return is turned into an exception here, so it is logged and reported
                // exactly like an error thrown inside the service.
                if (false == IModelDgnServices.ExecuteOperation(productName, productVersion, identifier, extendedData))
                {
                    String error = String.Format(LocalizedStrings.ExecuteOperationError, identifier, productName, productVersion);
                    IModelExceptionHelper.Throw(error);
                }
            }
            catch (System.Exception ex)
            {
                strRetVal = ex.Message;

                String error = LocalizedStrings.ExecuteOperationFailed;
                IModelLogger.error(error);
                IModelLogger.error(strRetVal);
                System.Diagnostics.Trace.WriteLine(error);
            }

            return strRetVal;
        }
    }
}
