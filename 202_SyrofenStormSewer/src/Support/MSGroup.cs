namespace Syrofen.StormSewer.Support
{
    /// <summary>
    /// Code-analysis rule categories named in SuppressMessage attributes.
    /// </summary>
    public static class MSGroup
    {
        public const string Microsoft_Design = "Microsoft.Design";
        public const string Microsoft_Maintainability = "Microsoft.Maintainability";
    }
}
