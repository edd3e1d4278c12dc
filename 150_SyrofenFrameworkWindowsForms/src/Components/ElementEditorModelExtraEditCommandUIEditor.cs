/*
 * Gives a field a modal-style button that runs the definition's first extra edit command and
 * leaves the grid value as it was. A definition with no extra edit commands does nothing.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;

using Syrofen.Framework.Adapting;

using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class ElementEditorModelExtraEditCommandUIEditor : UITypeEditor
	{
		public ElementEditorModelExtraEditCommandUIEditor()
		{
		}

		#region UITypeEditor Members

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider sp, object value)
		{
            IFieldDefinition icfd = ((ElementEditorModelPropertyDescriptor)context.PropertyDescriptor).FieldDefinition;
            if (icfd.ExtraEditCommands.Count > 0)
            {
                //assume that there is only 1
                icfd.ExtraEditCommands[0].Execute();
            }
			// Returned unchanged, so the grid takes no new value from this editor.
			return value;
		}
		#endregion
	}
}
