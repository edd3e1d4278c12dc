namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// Maps ec names to other names for dynamic connectors/services.
    /// Typicallly used to update a generic ec named dataset/classes/properties/values
    /// to custom names.
    /// Used with IECNameMapping.
    /// </summary>
    public interface IECNameMappingEntry
    {
        /// <summary>
        /// Returns the full ECClass name mapped by this entry.
        /// </summary>
        string ClassName { get; }

        /// <summary>
        /// Returns/sets the name to substitute for the className.
        /// </summary>
        string MappedClassName { get; set; }

        /// <summary>
        /// Returns/sets a mapped name for an EC property name.
        /// </summary>
        /// <param name="propertyName">Full or qualifed ECProperty path name.</param>
        string this[string propertyName] { get; set; }

        /// <summary>
        /// Returns true if the property should be ignored when converting
        /// to a object based on the ECProperty name.
        /// </summary>
        /// <param name="propertyName">Full or qualifed ECProperty path name.</param>
        /// <returns>Returns if an ECProperty should be ignored when write as a
        /// LOB or other object.</returns>
        bool GetIgnoreProperty(string propertyName);

        /// <summary>
        /// Sets if a ECProperty should be ignored when another object is created
        /// for the property. An example is a LOB which is somewhat special in datasets
        /// and classes but looks like any other object in the .NET or Java world.
        /// </summary>
        /// <param name="propertyName">Full or qualifed ECProperty path name.</param>
        /// <param name="ignore">True if the property should be ignored.</param>
        void SetIgnoreProperty(string propertyName, bool ignore);
    }
}
