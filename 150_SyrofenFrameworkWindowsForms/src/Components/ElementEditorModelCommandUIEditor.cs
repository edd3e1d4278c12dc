/*
 * Backs a property-grid field whose definition carries a command. The grid shows a modal-style
 * button, and pressing it runs that command instead of editing a value.
 */
using System;
using System.ComponentModel;


using System.Drawing.Design;

using Syrofen.Framework.Adapting;
using Syrofen.Framework.Support;
using Syrofen.Support.Support;

namespace Syrofen.Framework.Windows.Forms.Components
{
	public class ElementEditorModelCommandUIEditor : UITypeEditor
	{
		public ElementEditorModelCommandUIEditor()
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
            
            if (icfd is ICommandFieldDefinition)
            {
                // Only a command object implementing ICommandItem is run; any other object, or a
                // definition that is not an ICommandFieldDefinition, makes the button do nothing.
                object o = ((ICommandFieldDefinition)icfd).Command;
                if (o is ICommandItem)
                    ((ICommandItem)o).Execute();
            }

		    // The incoming value is returned unchanged, so running the command never changes the
		    // grid value through this editor.
		    return value;
		}

		#endregion
	}
}
