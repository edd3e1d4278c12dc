using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Syrofen.Support.Support;
using Syrofen.Support.Units;

namespace Syrofen.Drawing.Control.Forms
{
	/// <summary>
	/// Picks a unit of the same dimension as the one given (which starts selected).
	/// </summary>
	public class UnitChooserForm : Form
	{
		private readonly ComboBox comboBoxUnits = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(12, 12), Size = new Size(276, 21) };

		public UnitChooserForm(Unit unit)
		{
			Text = TextManager.Current["Units"];
			FormBorderStyle = FormBorderStyle.FixedDialog;
			MaximizeBox = MinimizeBox = ShowInTaskbar = false;
			StartPosition = FormStartPosition.CenterParent;
			ClientSize = new Size(300, 76);
			comboBoxUnits.DisplayMember = "Label";
			foreach (UnitConversionManager.UnitIndex index in Enum.GetValues(typeof(UnitConversionManager.UnitIndex)).Cast<UnitConversionManager.UnitIndex>().Distinct())
			{
				Unit candidate = index == UnitConversionManager.UnitIndex.None ? null : Unit.FromIndex(index);
				if (candidate != null && candidate.Dimension == unit.Dimension && !comboBoxUnits.Items.Contains(candidate))
					comboBoxUnits.Items.Add(candidate);
			}
			comboBoxUnits.SelectedItem = unit;
			Button ok = new Button { Text = TextManager.Current["buttonOK"], DialogResult = DialogResult.OK, Location = new Point(132, 44), Size = new Size(75, 23) };
			Button cancel = new Button { Text = TextManager.Current["buttonCancel"], DialogResult = DialogResult.Cancel, Location = new Point(213, 44), Size = new Size(75, 23) };
			Controls.AddRange(new System.Windows.Forms.Control[] { comboBoxUnits, ok, cancel });
			AcceptButton = ok;
			CancelButton = cancel;
		}

		public Unit SelectedUnit
		{
			get { return (Unit)comboBoxUnits.SelectedItem; }
		}
	}
}
