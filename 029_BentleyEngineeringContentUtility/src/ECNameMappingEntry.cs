using System;
using System.Collections.Specialized;

namespace Bentley.EngineeringContent.Utility
{
    /// <summary>
    /// Class ECNameMappingEntry.
    /// </summary>
    public class ECNameMappingEntry : IECNameMappingEntry
    {
        /// <summary>
        /// The mapped class name starts as null until MappedClassName is set.
        /// </summary>
        public ECNameMappingEntry(string className) : this(className, null)
        {
            
        }
        
        public ECNameMappingEntry(string className, string mappedClassName)
        {
            m_className = className;
            m_mappedClassName = mappedClassName;
        }
        
        /// <summary>
        /// Gets the name of the class.
        /// </summary>
        /// <value>The name of the class.</value>
        public string ClassName
        {
            get { return m_className; }
        }
        
        /// <summary>
        /// Gets or sets the name of the mapped class.
        /// </summary>
        /// <value>The name of the mapped class.</value>
        public string MappedClassName
        {
            get { return m_mappedClassName; }
            set { m_mappedClassName = value; }
        }
        
        /// <summary>
        /// Specifies whether the source EC property name is to be ignored (served with no value).
        /// </summary>
        /// <param name="propertyName">Name of the source EC property.</param>
        /// <returns>true if the property name is to be ignored.</returns>
        public bool GetIgnoreProperty(string propertyName)
        {
            return m_ignore.Contains(propertyName);
        }

        /// <summary>
        /// Specifies whether the source EC property name is to be ignored (served with no value). In other words the value of this source EC property
        /// is never to be served using the mapping scheme.
        /// </summary>
        /// <param name="propertyName">Name of the source EC property.</param>
        /// <param name="ignore">true to ignore; otherwise, false.</param>
        public void SetIgnoreProperty(string propertyName, bool ignore)
        {
            // Only true is ever stored, so key presence alone decides GetIgnoreProperty; clearing
            // a name that was never ignored is a no-op.
            if (ignore)
                m_ignore[propertyName] = ignore;
            else
                m_ignore.Remove(propertyName);
        }
        
        /// <summary>
        /// Gets or sets the name of the mapped property given the name of the specified source EC property name.
        /// </summary>
        /// <value>The name of the destination.</value>
        public string this[string propertyName]
        {
            // Returns null both for an unmapped property and for one mapped to null, so callers
            // cannot tell them apart.
            get { return m_properties[propertyName] as string; }
            set { m_properties[propertyName] = value; }
        }
        
        #region Private Members
        private string m_className;
        private string m_mappedClassName;
        /// <summary>
        /// Both dictionaries are built case-insensitive, so "Width" and "width" name the same
        /// source property for mapping and for ignoring.
        /// </summary>
        private HybridDictionary m_properties = new HybridDictionary(true);
        private HybridDictionary m_ignore = new HybridDictionary(true);
        #endregion
    }
}
