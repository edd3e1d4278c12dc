/*
 * Exposes one IField as a column of a table editor model. The name, data type and label all come
 * from that field, and values are read by row position. Edits arrive as strings, are parsed to
 * doubles in the current culture and are written through the field's IEditField interface. The
 * read-only flag is fixed at construction and applies to every row.
 */
using System.Globalization;
using Syrofen.Support.Support;
using Syrofen.Framework.Adapting;
using Syrofen.Framework.Manager;
using Syrofen.Support.Units;
using Syrofen.Framework.Support;
using Syrofen.Framework.EditorModel;

namespace Syrofen.Drawing.Control.Adapting
{
    public class TablePositioningFieldDefinition : FieldDefinitionBase
    {
        private IField m_field;
        private bool m_readOnly;

        public TablePositioningFieldDefinition(ITableEditorModel amodel, IField afield, bool areadOnly)
            :
            base(amodel)
        {
            m_field = afield;
            m_readOnly = areadOnly;
        }

        public override string Name
        {
            get
            {
                return Field.Name;
            }
        }

        public override FieldDataType FieldDataType
        {
            get
            {
                return Field.FieldDataType;
            }
        }

        protected override string DefaultLabel
        {
            get
            {
                return Field.Label;
            }
        }

        public override object GetValueAt(int aposition)
        {
            return Field.GetValue(aposition);
        }

        /// <summary>
        /// Requires avalue to be a string and the field to implement IEditField. With a comma
        /// decimal separator, "1,5" is stored as 1.5, and text that is not a number makes
        /// double.Parse throw.
        /// </summary>
        public override void SetValueAt(int aposition, object avalue)
        {
            ((IEditField)Field).SetValue(aposition, double.Parse((string)avalue, CultureInfo.CurrentCulture));
        }

        /// <summary>
        /// Returns the same flag for every position.
        /// </summary>
        public override bool GetReadOnlyAt(int aposition)
        {
            return m_readOnly;
        }

        protected IField Field
        {
            get
            {
                return m_field;
            }
        }
    }
}
