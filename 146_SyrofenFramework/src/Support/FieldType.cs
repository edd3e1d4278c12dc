namespace Syrofen.Framework.Support
{
    /// <summary>
    /// The possible sources of an IField's data.
    /// </summary>
    public enum FieldType
    {
        /// <summary>
        /// Not yet assigned.
        /// </summary>
        Unassigned,

        /// <summary>
        /// From the modeling object's properties, obtained through 
        /// <c>IModelingElement.GetPropertyValue</c> and 
        /// set with <c>IModelingElement.SetPropertyValue</c>.
        /// </summary>
        Modeling,

        /// <summary>
        /// From somewhere in the domain data (this is Flow, Pressure, etc.).
        /// </summary>
        Domain,

        /// <summary>
        /// From the results of a network solve if the modeling object 
        /// is <c>IAnalysisElement</c> description
        /// </summary>
        Result,

        /// <summary>
        /// a flextable record.
        /// </summary>
        Collection,

        /// <summary>
        /// From an analysis system element.
        /// </summary>
        Support,

        /// <summary>
        /// The free-form text pseudo-field of an annotation.
        /// </summary>
        FreeFormText,
    }
}
