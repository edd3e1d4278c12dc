namespace Syrofen.Framework
{
    /// <summary>
    /// Fixed strings of the framework that are no user text of their own.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// Added to a field's name to give the string table key of its description, as
        /// CalculationOptionsField does with the engine type name.
        /// </summary>
        internal static string StrFieldDefinitionSuffix
        {
            get { return "_def"; }
        }
    }
}
