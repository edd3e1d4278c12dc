/*
 * Choice field that stores a value, marks the owning report property grid editor model dirty, then
 * raises the value-set notification.
 */
using System;
using Syrofen.Framework.Adapting;
using Syrofen.Support.Support;
using Syrofen.Reporting.Presentation.Forms.EditorModel;

namespace Syrofen.Reporting.Presentation.Forms.Adapting
{
    public class ReportingChoiceFieldDefinition : ChoiceFieldDefinition
    {
        public ReportingChoiceFieldDefinition(IElementEditorModel aam, IField aad, String asName)
            : base(aam, aad, asName)
        {
        }

        /// <summary>
        /// The cast below throws InvalidCastException if EditorModel is not a
        /// ReportPropertyGridEditorModel.
        /// </summary>
        public override void SetValueAt(int aposition, Object avalue)
        {
            SetAttributeValue(aposition, avalue);

            ((ReportPropertyGridEditorModel)EditorModel).MakeDirty();
            OnValueSet();
        }
    }
}
