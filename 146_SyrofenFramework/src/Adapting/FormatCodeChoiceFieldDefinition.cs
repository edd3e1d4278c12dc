/*
 * Choice field definition that keeps each choice value as its raw string.
 */
using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    public class FormatCodeChoiceFieldDefinition : ChoiceFieldDefinition
    {
        public FormatCodeChoiceFieldDefinition(IElementEditorModel aam, IField aad)
            : base(aam, aad) { }

        /// <summary>
        /// The id or position is ignored; the input text, even null, is returned unchanged.
        /// </summary>
        protected override object ObjectFromString(int aintIdOrPosition, string astring)
        {
            return astring;
        }
    }
}
