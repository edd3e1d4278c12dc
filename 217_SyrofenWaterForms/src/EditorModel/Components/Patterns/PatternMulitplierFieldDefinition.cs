/*
 * Read-only text column that shows a fixed list of names, one per row, under the field name
 * "MultiplierLabel".
 */
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;

namespace Syrofen.Water.Forms.EditorModel.Components.Patterns
{
    public class PatternMulitplierFieldDefinition : FieldDefinitionBase
    {
        public PatternMulitplierFieldDefinition(IEditorModel editorModel,
                                                string[] names)
            : base(editorModel)
        {
            m_names = names;
        }

        /// <summary>
        /// Every row is read-only, consistent with SetValueAt, which ignores writes.
        /// </summary>
        public override bool GetReadOnlyAt(int aposition)
        {
            return true;
        }

        public override object GetValueAt(int aposition)
        {
            // Position indexes the names array directly, so a position outside the array throws
            // IndexOutOfRangeException.
            return m_names[aposition];
        }

        public override void SetValueAt(int aposition, object avalue)
        {
            // No changes made to this field.
        }

        public override string Name
        {
            // DailyMultiplierTableEditorModel looks up this column by this exact name.
            get { return "MultiplierLabel"; }
        }

        public override FieldDataType FieldDataType
        {
            get { return FieldDataType.Text; }
        }

        protected override string DefaultLabel
        {
            get { return string.Empty; }
        }

        #region Fields

        private string[] m_names;

        #endregion
    }
}
