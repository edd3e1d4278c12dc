using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
namespace Syrofen.SCADA.Forms.Adapting.Connections
{
    public class ConnectionPrefixSuffixDomainFieldDefinition : DomainFieldDefinition
    {
        /// <summary>
        /// Initializes a new instance of the ConnectionPrefixSuffixDomainFieldDefinition class.
        /// </summary>
        /// <param name="editorModel">
        /// The editor model the field definition is part of.
        /// </param>
        /// <param name="attribute">
        /// The field that returns the value.
        /// </param>
        public ConnectionPrefixSuffixDomainFieldDefinition(IElementEditorModel editorModel, IField attribute, string name, object defaultValue)
            : base(editorModel, attribute, name, defaultValue)
        {
        }

        /// <summary>
        /// An empty string is stored as a single space. Any other value, including null, is passed
        /// through unchanged.
        /// </summary>
        protected override void SetValueBasic(int aid, object avalue)
        {
            if( avalue is String && ( String )avalue == String.Empty )
                avalue = " ";

            base.SetValueBasic(aid, avalue);
        }
    }
}
