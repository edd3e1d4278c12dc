using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Domain field definition which stores text formatting details.  This is only used in the 
    /// context of the documents.
    /// </summary>
    public class DomainStringColorFieldDefinition : DomainFieldDefinition, IStringColorFieldDefinition
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="aeditormodel">The element editor model or table editor model that provides context to this field definition.</param>
        /// <param name="anattribute">The attribute or field to associate with this field definition.</param>
        /// <param name="aname">The name string for this field definition.</param>
        /// <param name="adefaultValue">The default value for this field definition.</param>
        public DomainStringColorFieldDefinition(IElementEditorModel aeditormodel, IField anattribute, string aname, object adefaultValue)
            : base(aeditormodel, anattribute, aname, adefaultValue)
        { }
    }
}
