namespace Bentley.Civil.MX.ModelFile
{
    /// <summary>
    /// What a model or string is opened for in the model file: reading or writing.
    /// </summary>
    public static class ModelObject
    {
        public enum OpenStatus
        {
            OpenForRead,
            OpenForWrite,
        }
    }
}
