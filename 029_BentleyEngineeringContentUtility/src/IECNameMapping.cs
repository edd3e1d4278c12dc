namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// IECNameMapping is an interface to xml properties mapping 
    /// file for ec datasets.
    /// </summary>
    public interface IECNameMapping
    {
        /// <summary>
        /// Returns/sets a IECMappingEntry for a class.
        /// </summary>
        /// <param name="className">Full class name.</param>
        /// <returns>Returns a map entry for the class.</returns>
        IECNameMappingEntry this[string className] { get; set;}

        /// <summary>
        /// Erases all entries in the map.
        /// </summary>
        void Clear();
    }
}
