namespace Bentley.EngineeringContent.SelectionCriteria
{
    /// <summary>
    /// Enumeration defining the combination operations that are supported by ECSQL.
    /// </summary>
    public enum ECCombinationOperations
    {
        /// <summary>
        /// Combines criteria using the 'And' operator.
        /// </summary>
        COMBO_And = 1,
        /// <summary>
        /// Combines criteria using the 'Or' operator.
        /// </summary>
        COMBO_Or
    }
}
