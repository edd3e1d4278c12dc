/*
 * Defines fixed string names used as keys for the parameters and environment variables passed to
 * the engine. It also defines the standard operation name and plug-in identifier values. Each
 * struct holds only static fields, so its members are read through the type name and no instance
 * is required. Every value is a literal starting with SYROFEN_.
 */
namespace Syrofen.Domain.DataExchange.IModel.Support
{
    /// <summary>
    /// Collection of variable names for parameters/environment variables
    /// that may be passed to the engine.
    /// </summary>
    public struct StandardCredentials
    {
        /// <summary>
        /// Each field holds a key name rather than the setting it refers to. For example,
        /// PlugInContextFilePath names the entry that carries a plug-in context file path, not the
        /// path itself.
        /// </summary>
        public static string PlugInContextFilePath = "SYROFEN_PLUGIN_CONTEXT_FILEPATH";
        public static string ExporterDataTargetClassName = "SYROFEN_DATATARGET_CLASSNAME";
        public static string ExporterDataTargetAssemblyName = "SYROFEN_DATATARGET_ASSEMBLYNAME";
        public static string DomainDataSourceClassName = "SYROFEN_DATASOURCE_CLASSNAME";
        public static string DomainDataSourceAssemblyName = "SYROFEN_DATASOURCE_ASSEMBLYNAME";
        public static string MapDriverBuilderClassName = "SYROFEN_MAPDRIVERBUILDER_CLASSNAME";
        public static string MapDriverBuilderAssemblyName = "SYROFEN_MAPDRIVERBUILDER_ASSEMBLYNAME";
        public static string ECSchemaFileName = "SYROFEN_ECSCHEMA_FILENAME";
        public static string ECSchemaVersion = "SYROFEN_ECSCHEMA_VERSION";
        public static string IModelProductName = "SYROFEN_PRODUCT_NAME";
        public static string IModelProductVersion = "SYROFEN_PRODUCT_VERSION";
        public static string ExecuteOperationName = "SYROFEN_EXECUTE_OPERATION_NAME";
        public static string WorkingDgnFileName = "SYROFEN_WORKINGDGN_FILENAME";
        public static string UstnLinkageAppId = "SYROFEN_LINKAGE_APPID";
        public static string UstnLinkageAnnotationId = "SYROFEN_LINKAGE_ANNOTATIONID";
        /// <summary>
        /// The progress channel's port and name are passed under two separate keys.
        /// </summary>
        public static string ProgressChannelPort = "SYROFEN_PROGRESS_CHANNEL_PORT";
        public static string ProgressChannelName = "SYROFEN_PROGRESS_CHANNEL_NAME";
        public static string ThreadUICultureName = "SYROFEN_THREAD_UICULTURE_NAME";
    }

    public struct StandardExecuteOperationNames
    {
        /// <summary>
        /// Operation name for an exchange to the working dgn file.
        /// </summary>
        public static string ExchangeToWorkingDgnFile = "SYROFEN_EXCHANGE_TOWORKINGDGNFILE";
    }

    public struct StandardPlugInIdentifiers
    {
        /// <summary>
        /// Identifier of the generic plug-in.
        /// </summary>
        public static string GenericPlugIn = "SYROFEN_GENERIC_PLUGIN_ID";
    }
}
