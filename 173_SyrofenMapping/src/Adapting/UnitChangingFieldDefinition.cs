/*
 * A field definition whose inherited NumericFormatter can be read and replaced through public
 * methods after construction, changing how its values are formatted.
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Mapping.Adapting
{
    public class UnitChangingFieldDefinition : UnitizedFieldDefinition
    {
        #region Constructors
        public UnitChangingFieldDefinition(IElementEditorModel editorModel, IField field, string name)
            : base(editorModel, field, name)
        {
        }
        #endregion

        public void SetNumericFormatter(NumericFormatter numericFormatter)
        {
            NumericFormatter = numericFormatter;
        }

        public NumericFormatter GetNumericFormatter()
        {
            return NumericFormatter;
        }
    }
}
