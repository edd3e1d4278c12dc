using System.Drawing;
using System.Windows.Forms;
using Syrofen.Framework.Support;
using Syrofen.Framework.Manager;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Shows the area that a drawn polyline encloses, in the project's area unit.
	/// </summary>
	public class PolylineAreaForm : Form
	{
		public PolylineAreaForm(double area, NumericPresentationManager numericPresentationManager)
		{
			Text = TextManager.Current["PolylineArea"];
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 80);
			// The drawing's lengths are in feet, so the area is in square feet.
			NumericFormatter formatter = numericPresentationManager[StandardNumericFormatters.Area.ToString()];
			Label label = new Label { Location = new Point(12, 15), Size = new Size(276, 20) };
			label.Text = formatter == null ? area.ToString("N2")
				: formatter.StringFromDoubleUnit(area, Unit.FromIndex(UnitConversionManager.UnitIndex.SquareFeet)) + " " + formatter.DisplayUnitLabel;
			Button ok = new Button { Text = TextManager.Current["buttonOK"], DialogResult = DialogResult.OK, Location = new Point(213, 47), Size = new Size(75, 23) };
			Controls.AddRange(new System.Windows.Forms.Control[] { label, ok });
			AcceptButton = ok;
			CancelButton = ok;
		}
	}
}
