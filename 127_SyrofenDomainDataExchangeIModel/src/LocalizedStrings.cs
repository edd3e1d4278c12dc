/*
 * Supplies the message texts that the engine validation logs and returns, each property looking
 * its key up in TextManager.Current on every read with no caching, so a message reflects whichever
 * text table is current when it is built.
 */
using Syrofen.Support.Support;

namespace Syrofen.Domain.DataExchange.IModel
{
    internal static class LocalizedStrings
    {
        /// <summary>
        /// Validate logs this text only at info level and still returns true, so it marks missing
        /// display data rather than a failure.
        /// </summary>
        internal static string InfoEngineOrProductMissing { get { return TextManager.Current["_InfoEngineOrProductMissing"]; } }
        internal static string IModelEngineConfigNotFound { get { return TextManager.Current["_IModelEngineConfigNotFound"]; } }
        internal static string EngineNotInstalled { get { return TextManager.Current["_EngineNotInstalled"]; } }
        internal static string IModelProductOrEngineNotCompatibleVersion { get { return TextManager.Current["_IModelProductOrEngineNotCompatibleVersion"]; } }
        internal static string IModelEnginePublishDgnNotAllowed { get { return TextManager.Current["_IModelEnginePublishDgnNotAllowed"]; } }
        internal static string IModelEngineProvenanceDgnNotAllowed { get { return TextManager.Current["_IModelEngineProvenanceDgnNotAllowed"]; } }
        internal static string IModelProductInvalid { get { return TextManager.Current["_IModelProductInvalid"]; } }
        internal static string IModelProductOrEngineInvalid { get { return TextManager.Current["_IModelProductOrEngineInvalid"]; } }
        /// <summary>
        /// This text serves as a String.Format pattern; Validate fills its first placeholder with
        /// the minimum supported version, "08.11.05.xx".
        /// </summary>
        internal static string IModelEngineWrongVersion { get { return TextManager.Current["_IModelEngineWrongVersion"]; } }
    }
}
