namespace Bentley.EngineeringContent.Storage.ObjectToRelationalStorage
{
    /// <summary>
    /// Looks up the library's messages in its string table.
    /// </summary>
    internal static class StringResourceManager
    {
        internal static string GetString(string name)
        {
            return ObjectToRelationalStorage.StringResourceManager.GetString(name);
        }
    }
}
