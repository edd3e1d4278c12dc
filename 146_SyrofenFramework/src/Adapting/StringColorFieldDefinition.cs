using Syrofen.Support.Support;

namespace Syrofen.Framework.Adapting
{
    /// <summary>
    /// Field definition of a colour value that tables show and edit with a colour picker.
    /// </summary>
    public class StringColorFieldDefinition : FieldDefinition, IStringColorFieldDefinition
    {
        public StringColorFieldDefinition(IElementEditorModel aeditormodel, IField afield, string aname)
            : base(aeditormodel, afield, aname)
        { }

        /// <summary>
        /// The colour as the text that tables read ("alpha,red,green,blue").
        /// </summary>
        public override object GetValueAt(int aposition)
        {
            object value = base.GetValueAt(aposition);
            return value is DrawingColor ? ((DrawingColor)value).ToARGBString() : value;
        }
    }
}
