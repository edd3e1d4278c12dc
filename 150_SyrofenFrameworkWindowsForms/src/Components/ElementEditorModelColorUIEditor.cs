using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;

namespace Syrofen.Framework.Windows.Forms.Components
{
	/// <summary>
	/// Edits a colour field of the property grid: a swatch beside the value and the colour dialog
	/// to pick another. The picked Color goes back to the property descriptor, which stores it.
	/// </summary>
	public class ElementEditorModelColorUIEditor : UITypeEditor
	{
		private readonly PropertyGridControl m_propertyGridControl;

		public ElementEditorModelColorUIEditor(PropertyGridControl apropertyGridControl)
		{
			m_propertyGridControl = apropertyGridControl;
		}

		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			using (ColorDialog dialog = new ColorDialog())
			{
				dialog.FullOpen = true;
				if (value is Color)
				{
					dialog.Color = (Color)value;
				}

				IWin32Window owner = m_propertyGridControl == null ? null : m_propertyGridControl.FindForm();
				DialogResult result = owner == null ? dialog.ShowDialog() : dialog.ShowDialog(owner);

				return result == DialogResult.OK ? dialog.Color : value;
			}
		}

		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			if (e.Value is Color)
			{
				using (SolidBrush brush = new SolidBrush((Color)e.Value))
				{
					e.Graphics.FillRectangle(brush, e.Bounds);
				}
			}
		}
	}
}
